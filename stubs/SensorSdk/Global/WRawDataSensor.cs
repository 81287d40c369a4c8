/*
 * Stands in for the sensor vendor's raw data sensor; it is not the vendor's code. Every call goes
 * to its in-process stand-in device over the open link: Get* returns the stored value, Set*
 * stores a value in range and reports Result true, or leaves the setting and reports false.
 * RetrieveRawData waits one frame period and returns a scan computed from the stored settings
 * while measurement data is on (SendMdi) and the link is open, else an empty frame; it feeds or
 * reads the attached data recorder. GetErrorLog returns the faults the stand-in device logged.
 */
using System;
using System.Collections.Generic;
using System.Net;
using TaltaNia;
using WEnumerations;
using WRecorder;
using WSensorData;

public class WRawDataSensor : TaltaNiaSensor
{
    public WRawDataSensor()
        : this(new SimulatedDevice(DeviceKind.RawData))
    {
    }

    internal WRawDataSensor(SimulatedDevice device)
        : base(device)
    {
    }

    public WRawData RetrieveRawData()
    {
        WFileDataRecorder recorder = DataRecorder;
        if (recorder != null && recorder.IsReplaying())
        {
            SimulatedDevice.WaitForFrame(_device);
            return recorder.NextFrame();
        }

        SimulatedDevice device = _device;
        SimulatedDevice.WaitForFrame(device);
        TaltaNiaCommunication communication = Communication;
        if (communication == null || !communication.IsConnectedTo(device))
        {
            // The graph's read loop goes on while the link is down (disconnected or reconnecting).
            return new WRawData();
        }
        WRawData frame;
        lock (device.Sync)
        {
            frame = device.MdiSending ? device.Scan() : new WRawData();
        }
        if (frame.Distances != null && recorder != null)
        {
            recorder.Append(frame);
        }
        return frame;
    }

    public void SendMdi()
    {
        Write(device => device.MdiSending = true);
    }

    public void StopMdi()
    {
        Write(device => device.MdiSending = false);
    }

    public Protocol GetRawDataExchangeMode()
    {
        return Read(device => device.Protocol);
    }

    public WConfigurationResult SetRawDataExchangeMode(Protocol pProtocol)
    {
        return Set(Enum.IsDefined(typeof(Protocol), pProtocol), device => device.Protocol = pProtocol);
    }

    public WAngleRange GetAngleRange()
    {
        return Read(device => new WAngleRange { Start = device.AngleStart, Stop = device.AngleStop });
    }

    /// <summary>Bounds in hundredths of a degree within ±137.6°, at least 1° apart.</summary>
    public WConfigurationResult SetAngleRange(WAngleRange pAngleRange)
    {
        bool valid = pAngleRange != null
            && pAngleRange.Start >= -SimulatedDevice.FieldSpan
            && pAngleRange.Stop <= SimulatedDevice.FieldSpan
            && pAngleRange.Stop - pAngleRange.Start >= 100;
        return Set(valid, device =>
        {
            device.AngleStart = pAngleRange.Start;
            device.AngleStop = pAngleRange.Stop;
        });
    }

    public ScanPacketType GetDataPacketType()
    {
        return Read(device => device.PacketType);
    }

    public WConfigurationResult SetDataPacketType(ScanPacketType pPacketType)
    {
        return Set(Enum.IsDefined(typeof(ScanPacketType), pPacketType), device => device.PacketType = pPacketType);
    }

    public uint GetImmunityLevel()
    {
        return Read(device => device.ImmunityLevel);
    }

    public WConfigurationResult SetImmunityLevel(int pImmunityLevel)
    {
        return Set(pImmunityLevel >= 0 && pImmunityLevel <= 255, device => device.ImmunityLevel = (uint)pImmunityLevel);
    }

    public WContaminationThreshold GetContaminationThreshold()
    {
        return Read(device => new WContaminationThreshold { Warning = device.ContaminationWarning, Error = device.ContaminationError });
    }

    /// <summary>Percentages with the warning not above the error.</summary>
    public WConfigurationResult SetContaminationThreshold(WContaminationThreshold pContaminationThreshold)
    {
        bool valid = pContaminationThreshold != null
            && pContaminationThreshold.Warning >= 0
            && pContaminationThreshold.Warning <= pContaminationThreshold.Error
            && pContaminationThreshold.Error <= 100;
        return Set(valid, device =>
        {
            device.ContaminationWarning = pContaminationThreshold.Warning;
            device.ContaminationError = pContaminationThreshold.Error;
        });
    }

    /// <summary>Copies of the faults the stand-in device has logged, newest first.</summary>
    public List<WRawDataError> GetErrorLog()
    {
        return Read(device => device.ErrorLog());
    }

    public WNetworkInformation GetNetworkInformation()
    {
        return Read(device => new WNetworkInformation
        {
            IpAddress = device.IpAddress,
            SubnetMask = device.SubnetMask,
            Gateway = device.Gateway,
            MacAddress = device.MacAddress,
            IpPort = device.IpPort
        });
    }

    /// <summary>Addresses must parse and the port be valid; the MAC address is the device's own.</summary>
    public WConfigurationResult SetNetworkInformation(WNetworkInformation pNetwork)
    {
        bool valid = pNetwork != null
            && IPAddress.TryParse(pNetwork.IpAddress ?? string.Empty, out _)
            && IPAddress.TryParse(pNetwork.SubnetMask ?? string.Empty, out _)
            && IPAddress.TryParse(pNetwork.Gateway ?? string.Empty, out _)
            && pNetwork.IpPort > 0 && pNetwork.IpPort <= 65535;
        return Set(valid, device =>
        {
            device.IpAddress = pNetwork.IpAddress;
            device.SubnetMask = pNetwork.SubnetMask;
            device.Gateway = pNetwork.Gateway;
            device.IpPort = pNetwork.IpPort;
        });
    }

    /// <summary>One to 20 characters.</summary>
    public WConfigurationResult SetDeviceName(string pName)
    {
        return Set(!string.IsNullOrWhiteSpace(pName) && pName.Length <= 20, device => device.DeviceName = pName);
    }

    /// <summary>Factory values; measurement data stops until the next SendMdi.</summary>
    public void ResetDevice()
    {
        Write(device =>
        {
            device.ApplyFactoryValues();
            device.MdiSending = false;
        });
    }

    public void RebootDevice()
    {
        Write(device => device.Reboot());
    }

    public AngularResolution GetAngularResolution()
    {
        return Read(device => device.Resolution);
    }

    /// <summary>One of the product's resolutions; a change sets skip scan back to 0.</summary>
    public WConfigurationResult SetAngularResolution(AngularResolution pResolution)
    {
        SimulatedDevice checkedDevice = ConnectedDevice();
        bool valid = SimulatedDevice.ResolutionsOf(checkedDevice.Product).Contains(pResolution);
        return Set(valid, device =>
        {
            if (device.Resolution != pResolution)
            {
                device.SkipScan = 0;
            }
            device.Resolution = pResolution;
        });
    }

    public ScanningDirection GetScanningDirection()
    {
        return Read(device => device.Direction);
    }

    public WConfigurationResult SetScanningDirection(ScanningDirection pDirection)
    {
        return Set(Enum.IsDefined(typeof(ScanningDirection), pDirection), device => device.Direction = pDirection);
    }

    public FilterStatus GetFilterStatus()
    {
        return Read(device => device.FilterStatus);
    }

    public WConfigurationResult SetFilterStatus(FilterStatus pFilterStatus)
    {
        return Set(Enum.IsDefined(typeof(FilterStatus), pFilterStatus), device => device.FilterStatus = pFilterStatus);
    }

    public uint GetSkipScan()
    {
        return Read(device => device.SkipScan);
    }

    /// <summary>Scans skipped between two frames, 0 to 1376.</summary>
    public WConfigurationResult SetSkipScan(int pSkipScan)
    {
        return Set(pSkipScan >= 0 && pSkipScan <= 1376, device => device.SkipScan = (uint)pSkipScan);
    }

    public WSensorLeds GetSensorLeds()
    {
        return Read(device => new WSensorLeds { StatusLed = device.StatusLed, LogoLed = device.LogoLed });
    }

    public WConfigurationResult SetSensorLeds(WSensorLeds pLeds)
    {
        return Set(pLeds != null, device =>
        {
            device.StatusLed = pLeds.StatusLed;
            device.LogoLed = pLeds.LogoLed;
        });
    }

    public WSensorLamps GetSensorLamps()
    {
        return Read(device => device.Lamps());
    }
}
