/*
 * Stands in for the sensor vendor's base class of all sensors; it is not the vendor's code. Each
 * sensor object talks to one in-process stand-in device through the communication it is given;
 * Initialize opens that link, and every device call needs it open (else WCommunicationException).
 * A setting the device refuses is logged in its error log; the contamination status is read from
 * the stand-in window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WRecorder;
using WToolboxException;
using WUtils;

namespace TaltaNia
{
    public abstract class TaltaNiaSensor : IDisposable
    {
        /// <summary>Translate code of a call made without an open link.</summary>
        internal const string NotConnectedCode = "COMM_00001";

        internal readonly SimulatedDevice _device;

        internal TaltaNiaSensor(SimulatedDevice device)
        {
            _device = device;
        }

        public TaltaNiaCommunication Communication { get; set; }

        public WFileDataRecorder DataRecorder { get; set; }

        /// <summary>The resolutions a product offers.</summary>
        public static List<WAvailableResolution> GetAvailableResolutions(ProductIdentification product)
        {
            return SimulatedDevice.ResolutionsOf(product)
                .Select(code => new WAvailableResolution(code, SimulatedDevice.ResolutionName(code)))
                .ToList();
        }

        /// <summary>Opens the link; the status is Connected, or Error when the link cannot be opened.</summary>
        public virtual WCommunicationStatus Initialize()
        {
            if (Communication == null)
            {
                throw new WCommunicationException(NotConnectedCode, "No communication is set.");
            }
            return Communication.Open(_device);
        }

        public virtual WSoftwareVersion GetVersion()
        {
            SimulatedDevice device = ConnectedDevice();
            lock (device.Sync)
            {
                return new WSoftwareVersion
                {
                    Version = (int)device.Version,
                    Revision = (int)device.Revision,
                    Prototype = (int)device.Prototype,
                    CanNumber = device.CanNumber,
                    HardwareVersion = device.HardwareVersion,
                    PartNumber = 0,
                    ProductTypeIdentification = device.Product
                };
            }
        }

        public string GetDeviceName()
        {
            SimulatedDevice device = ConnectedDevice();
            lock (device.Sync)
            {
                return device.DeviceName;
            }
        }

        public uint GetPlatformVersion()
        {
            SimulatedDevice device = ConnectedDevice();
            return device.HardwareVersion;
        }

        public int GetRuntimeHours()
        {
            return ConnectedDevice().RuntimeHours;
        }

        /// <summary>In hundredths of a degree Celsius.</summary>
        public int GetTemperature()
        {
            return ConnectedDevice().Temperature;
        }

        /// <summary>Contamination of the window areas in percent, as the stand-in window has gathered it.</summary>
        public WContaminationStatus GetContaminationStatus()
        {
            int[] areas = Read(device => device.Contamination.Select(area => (int)area).ToArray());
            return new WContaminationStatus
            {
                DataLeft = areas[0],
                DataMiddle = areas[1],
                DataRight = areas[2],
                Z1 = areas[3],
                Z2 = areas[4],
                Z3 = areas[5],
                Z4 = areas[6],
                Z5 = areas[7],
                Z6 = areas[8]
            };
        }

        public virtual void Dispose()
        {
        }

        /// <summary>The device, when the link to it is open.</summary>
        internal SimulatedDevice ConnectedDevice()
        {
            TaltaNiaCommunication communication = Communication;
            if (communication == null || !communication.IsConnectedTo(_device))
            {
                throw new WCommunicationException(NotConnectedCode, "The sensor is not connected.");
            }
            return _device;
        }

        internal T Read<T>(Func<SimulatedDevice, T> read)
        {
            SimulatedDevice device = ConnectedDevice();
            lock (device.Sync)
            {
                return read(device);
            }
        }

        internal void Write(Action<SimulatedDevice> write)
        {
            SimulatedDevice device = ConnectedDevice();
            lock (device.Sync)
            {
                write(device);
            }
        }

        /// <summary>Stores the value when it is valid, else logs the refusal; the result says whether it was.</summary>
        internal WConfigurationResult Set(bool valid, Action<SimulatedDevice> write)
        {
            SimulatedDevice device = ConnectedDevice();
            lock (device.Sync)
            {
                if (valid)
                {
                    write(device);
                }
                else
                {
                    device.LogError(SimulatedDevice.SettingRefusedCode);
                }
            }
            return new WConfigurationResult(valid);
        }
    }
}
