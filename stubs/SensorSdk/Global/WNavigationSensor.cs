/*
 * Stands in for the sensor vendor's navigation sensor, a raw data sensor with a filter, a display
 * and a logo; it is not the vendor's code. Its in-process stand-in device reports the NAV350
 * product and keeps every setting in memory, as WRawDataSensor describes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaltaNia;
using WEnumerations;
using WUtils;

public class WNavigationSensor : WRawDataSensor
{
    public WNavigationSensor()
        : base(new SimulatedDevice(DeviceKind.Navigation))
    {
    }

    public WFilterType GetFilterType()
    {
        return Read(device => new WFilterType { FilterTypeValue = device.FilterMode, NumS = device.FilterNumS, NumH = device.FilterNumH });
    }

    /// <summary>At most 7 neighbouring spots in all.</summary>
    public WConfigurationResult SetFilterType(WFilterType pFilterType)
    {
        bool valid = pFilterType != null
            && Enum.IsDefined(typeof(FilterMode), pFilterType.FilterTypeValue)
            && pFilterType.NumS + pFilterType.NumH <= 7;
        return Set(valid, device =>
        {
            device.FilterMode = pFilterType.FilterTypeValue;
            device.FilterNumS = pFilterType.NumS;
            device.FilterNumH = pFilterType.NumH;
        });
    }

    /// <summary>The resolutions of this sensor's product.</summary>
    public List<WAvailableResolution> GetAvailableResolutions()
    {
        return GetAvailableResolutions(Read(device => device.Product));
    }

    public DisplayMode GetDisplayMode()
    {
        return Read(device => device.DisplayMode);
    }

    public WConfigurationResult SetDisplayMode(DisplayMode pMode)
    {
        return Set(Enum.IsDefined(typeof(DisplayMode), pMode), device => device.DisplayMode = pMode);
    }

    public DisplayWakeUpRange GetDisplayWakeUpRange()
    {
        return Read(device => device.WakeUpRange);
    }

    public WConfigurationResult SetDisplayWakeUpRange(DisplayWakeUpRange pRange)
    {
        return Set(Enum.IsDefined(typeof(DisplayWakeUpRange), pRange), device => device.WakeUpRange = pRange);
    }

    public DisplayWakeUpTime GetDisplayWakeUpTime()
    {
        return Read(device => device.WakeUpTime);
    }

    public WConfigurationResult SetDisplayWakeUpTime(DisplayWakeUpTime pTime)
    {
        return Set(Enum.IsDefined(typeof(DisplayWakeUpTime), pTime), device => device.WakeUpTime = pTime);
    }

    public WConfigurationResult SetDisplayPageDirection(PageDirection pDirection)
    {
        return Set(Enum.IsDefined(typeof(PageDirection), pDirection), device => device.PageDirection = pDirection);
    }

    public DisplayPageIndex GetDisplayPageIndex()
    {
        return Read(device => device.PageIndex);
    }

    public WConfigurationResult SetDisplayPageIndex(DisplayPageIndex pPageIndex)
    {
        return Set(Enum.IsDefined(typeof(DisplayPageIndex), pPageIndex), device => device.PageIndex = pPageIndex);
    }

    /// <summary>The logo: 160 by 80 pixels in RGB565, as 20 segments of 4 rows of 160 pixels.</summary>
    public List<List<ushort>> GetLogoImage()
    {
        return Read(device => device.Logo.Select(segment => new List<ushort>(segment)).ToList());
    }

    public WConfigurationResult SetLogoImage(List<List<ushort>> pImage)
    {
        bool valid = pImage != null && pImage.Count == 20 && pImage.All(segment => segment != null && segment.Count == 160 * 4);
        return Set(valid, device => device.Logo = pImage.Select(segment => new List<ushort>(segment)).ToList());
    }

    public void ResetLogoImage()
    {
        Write(device => device.Logo = SimulatedDevice.BlankLogo());
    }

    public TransmissionStatus GetMdiTransmissionStatus()
    {
        return Read(device => device.MdiSending ? TransmissionStatus.Transmit : TransmissionStatus.Idle);
    }
}
