/*
 * Stands in for the half of the sensor vendor's anticollision sensor that the first commit's
 * WAgvSensor (016 Quavovik/AgvSensorWrapper/Sensor/WAgvSensor.cs) lacks; it is not the vendor's
 * code. The constructor gives the first commit's half its native sensor and the raw data sensor it
 * forwards to, both on one in-process stand-in device. The members here are the anticollision
 * ones: settings, field sets and their names (kept per field set, with a flash copy), teach-in,
 * inputs and outputs, lamps, factory values and the challenge, whose refused answer is logged.
 */
using System;
using System.Collections.Generic;
using Com.AgvSensorWrapper.Structs;
using TaltaNia;
using WEnumerations;
using WSensorData;

namespace Com.AgvSensorWrapper.Sensor
{
    public partial class WAgvSensor
    {
        private unsafe BaseSensor* _sensor;

        public unsafe WAgvSensor()
            : base(new SimulatedDevice(DeviceKind.AntiCollision))
        {
            _wRawData = new WRawDataSensor(_device);
            _sensor = (BaseSensor*)global::Module1.@new(1688);
        }

        public WObjectSize GetObjectSize()
        {
            return Read(device => new WObjectSize { Near = device.ObjectSize[0], Middle = device.ObjectSize[1], Far = device.ObjectSize[2] });
        }

        public WConfigurationResult SetObjectSize(WObjectSize pObjectSize)
        {
            bool valid = pObjectSize != null
                && Enum.IsDefined(typeof(ObjSizeEnum), pObjectSize.Near)
                && Enum.IsDefined(typeof(ObjSizeEnum), pObjectSize.Middle)
                && Enum.IsDefined(typeof(ObjSizeEnum), pObjectSize.Far);
            return Set(valid, device =>
            {
                device.ObjectSize[0] = pObjectSize.Near;
                device.ObjectSize[1] = pObjectSize.Middle;
                device.ObjectSize[2] = pObjectSize.Far;
            });
        }

        public WWarningSpot GetWarningSpot()
        {
            return Read(device => new WWarningSpot { Near = device.WarningSpot[0], Middle = device.WarningSpot[1], Far = device.WarningSpot[2] });
        }

        public WConfigurationResult SetWarningSpot(WWarningSpot pWarningSpot)
        {
            return Set(pWarningSpot != null, device =>
            {
                device.WarningSpot[0] = (byte)pWarningSpot.Near;
                device.WarningSpot[1] = (byte)pWarningSpot.Middle;
                device.WarningSpot[2] = (byte)pWarningSpot.Far;
            });
        }

        public WOnOffDelay GetOnDelay()
        {
            return Read(device => Delay(device.OnDelay));
        }

        public WConfigurationResult SetOnDelay(WOnOffDelay pDelay)
        {
            return Set(pDelay != null, device => StoreDelay(device.OnDelay, pDelay));
        }

        public WOnOffDelay GetOffDelay()
        {
            return Read(device => Delay(device.OffDelay));
        }

        public WConfigurationResult SetOffDelay(WOnOffDelay pDelay)
        {
            return Set(pDelay != null, device => StoreDelay(device.OffDelay, pDelay));
        }

        public WOutputFunction GetOutputFunction()
        {
            return Read(device => new WOutputFunction
            {
                Output1 = device.OutputFunction[0],
                Output2 = device.OutputFunction[1],
                Output3 = device.OutputFunction[2],
                Output4 = device.OutputFunction[3]
            });
        }

        public WConfigurationResult SetOutputFunction(WOutputFunction pFunction)
        {
            bool valid = pFunction != null
                && Enum.IsDefined(typeof(FunctionEnum), pFunction.Output1)
                && Enum.IsDefined(typeof(FunctionEnum), pFunction.Output2)
                && Enum.IsDefined(typeof(FunctionEnum), pFunction.Output3)
                && Enum.IsDefined(typeof(FunctionEnum), pFunction.Output4);
            return Set(valid, device =>
            {
                device.OutputFunction[0] = pFunction.Output1;
                device.OutputFunction[1] = pFunction.Output2;
                device.OutputFunction[2] = pFunction.Output3;
                device.OutputFunction[3] = pFunction.Output4;
            });
        }

        public WActiveLevel GetOutputActiveLevel()
        {
            return Read(device => Levels(device.OutputLevel));
        }

        public WConfigurationResult SetOutputActiveLevel(WActiveLevel pLevel)
        {
            return Set(pLevel != null, device =>
            {
                device.OutputLevel[0] = pLevel.Level1;
                device.OutputLevel[1] = pLevel.Level2;
                device.OutputLevel[2] = pLevel.Level3;
                device.OutputLevel[3] = pLevel.Level4;
                device.OutputLevel[4] = pLevel.ErrorLevel;
            });
        }

        public WAgvSensorLeds GetSensorLeds()
        {
            return Read(device => new WAgvSensorLeds
            {
                StatusLed = device.StatusLed,
                LogoLed = device.LogoLed,
                ContaminationLed = device.ContaminationLed
            });
        }

        public WConfigurationResult SetSensorLeds(WAgvSensorLeds pLeds)
        {
            return Set(pLeds != null, device =>
            {
                device.StatusLed = pLeds.StatusLed;
                device.LogoLed = pLeds.LogoLed;
                device.ContaminationLed = pLeds.ContaminationLed;
            });
        }

        public WSensorLamps GetSensorLamps()
        {
            return Read(device => device.Lamps());
        }

        public ZoneModeEnum GetZone1Mode()
        {
            return Read(device => device.Zone1Mode);
        }

        public WConfigurationResult SetZone1Mode(ZoneModeEnum pZoneMode)
        {
            return Set(Enum.IsDefined(typeof(ZoneModeEnum), pZoneMode), device => device.Zone1Mode = pZoneMode);
        }

        public InputControleModeStatus GetInputControlModeStatus()
        {
            return Read(device => device.InputMode);
        }

        public WConfigurationResult SetInputControlModeStatus(InputControleModeStatus pStatus)
        {
            return Set(Enum.IsDefined(typeof(InputControleModeStatus), pStatus), device => device.InputMode = pStatus);
        }

        /// <summary>Inputs 1 to 4 as Level1 to Level4.</summary>
        public WActiveLevel GetInputStatus()
        {
            return Read(device =>
            {
                var inputs = new WActiveLevel();
                inputs.Level1 = device.Inputs[0];
                inputs.Level2 = device.Inputs[1];
                inputs.Level3 = device.Inputs[2];
                inputs.Level4 = device.Inputs[3];
                return inputs;
            });
        }

        /// <summary>Outputs 1 to 4 as Level1 to Level4 and the error output as ErrorLevel.</summary>
        public WActiveLevel GetOutputStatus()
        {
            return Read(device => Levels(device.OutputStatus()));
        }

        /// <summary>Drives the inputs; in remote mode they select the field set.</summary>
        public WConfigurationResult SetInputsValue(ActiveLevelEnum pInput1, ActiveLevelEnum pInput2, ActiveLevelEnum pInput3, ActiveLevelEnum pInput4)
        {
            return Set(true, device =>
            {
                device.Inputs[0] = pInput1;
                device.Inputs[1] = pInput2;
                device.Inputs[2] = pInput3;
                device.Inputs[3] = pInput4;
            });
        }

        /// <summary>The field set the sensor monitors now, from 0.</summary>
        public uint GetSelectedField()
        {
            return Read(device => (uint)device.SelectedField());
        }

        public WFieldData GetField(int pFieldNumber, ZoneTypeEnum pZoneType)
        {
            CheckField(pFieldNumber, pZoneType);
            return Read(device =>
            {
                FieldRecord field = device.Fields[pFieldNumber, (int)pZoneType];
                return new WFieldData
                {
                    FieldNumber = field.FieldNumber,
                    ZoneType = field.ZoneType,
                    Parameter1 = field.Parameter1,
                    Parameter2 = field.Parameter2,
                    Crc = field.Crc,
                    GUID = field.Guid,
                    Data = new List<int>(field.Data),
                    DataCrc = field.DataCrc
                };
            });
        }

        /// <summary>Writes one zone of one field set; the points must fit the zone's rays.</summary>
        public WConfigurationResult SetField(WFieldData pField)
        {
            bool valid = pField != null
                && pField.FieldNumber >= 0 && pField.FieldNumber < SimulatedDevice.FieldSetCount
                && (int)pField.ZoneType >= 0 && (int)pField.ZoneType < SimulatedDevice.ZoneCount
                && pField.Data != null && pField.Data.Count == SimulatedDevice.RaysOf(pField.ZoneType);
            return Set(valid, device =>
            {
                device.Fields[pField.FieldNumber, (int)pField.ZoneType] = new FieldRecord
                {
                    FieldNumber = pField.FieldNumber,
                    ZoneType = pField.ZoneType,
                    Parameter1 = pField.Parameter1,
                    Parameter2 = pField.Parameter2,
                    Crc = pField.Crc,
                    Guid = pField.GUID ?? string.Empty,
                    Data = new List<int>(pField.Data),
                    DataCrc = SimulatedDevice.Checksum(pField.Data)
                };
            });
        }

        public WFieldName GetFieldName(int pFieldNumber)
        {
            CheckField(pFieldNumber, ZoneTypeEnum.Near);
            return Read(device => new WFieldName
            {
                FieldNumber = pFieldNumber,
                MainName = device.FieldNames[pFieldNumber, 0],
                NearZoneName = device.FieldNames[pFieldNumber, 1],
                MiddleZoneName = device.FieldNames[pFieldNumber, 2],
                FarZoneName = device.FieldNames[pFieldNumber, 3]
            });
        }

        public WConfigurationResult SetFieldName(WFieldName pFieldName)
        {
            bool valid = pFieldName != null && pFieldName.FieldNumber >= 0 && pFieldName.FieldNumber < SimulatedDevice.FieldSetCount;
            return Set(valid, device =>
            {
                device.FieldNames[pFieldName.FieldNumber, 0] = pFieldName.MainName;
                device.FieldNames[pFieldName.FieldNumber, 1] = pFieldName.NearZoneName;
                device.FieldNames[pFieldName.FieldNumber, 2] = pFieldName.MiddleZoneName;
                device.FieldNames[pFieldName.FieldNumber, 3] = pFieldName.FarZoneName;
            });
        }

        /// <summary>Empties every field set and name; flash keeps its copy until StoreInFlash.</summary>
        public void ResetAllFields()
        {
            Write(device => device.ResetAllFields());
        }

        /// <summary>Keeps the field sets and names over a restart.</summary>
        public void StoreInFlash()
        {
            Write(device => device.StoreInFlash());
        }

        /// <summary>Teaches one zone of one field set from what the sensor sees, brought closer by the reduction in mm.</summary>
        public void StartLearning(int pFieldSet, ZoneTypeEnum pZoneType, uint pReduction, ObjSizeEnum pObjectSize)
        {
            Write(device => device.StartLearning(pFieldSet, pZoneType, pReduction));
        }

        public void StopLearning()
        {
            Write(device => device.StopLearning());
        }

        public void AbortLearning()
        {
            Write(device => device.AbortLearning());
        }

        public FieldLearningStatusEnum GetLearningStatus()
        {
            return Read(device => device.LearningStatus());
        }

        /// <summary>Factory values, as the program's own Default() values state.</summary>
        public WDefaultValues GetDefaultValues()
        {
            ConnectedDevice();
            var factory = new SimulatedDevice(DeviceKind.AntiCollision);
            return new WDefaultValues
            {
                AngleRange = new WAngleRange { Start = factory.AngleStart, Stop = factory.AngleStop },
                ContaminationThreshold = new WContaminationThreshold { Warning = factory.ContaminationWarning, Error = factory.ContaminationError },
                ObjectSize = new WObjectSize { Near = factory.ObjectSize[0], Middle = factory.ObjectSize[1], Far = factory.ObjectSize[2] },
                DeviceName = factory.DeviceName,
                WarningSpot = new WWarningSpot { Near = factory.WarningSpot[0], Middle = factory.WarningSpot[1], Far = factory.WarningSpot[2] },
                OnDelays = Delay(factory.OnDelay),
                OffDelays = Delay(factory.OffDelay),
                ZoneMode = factory.Zone1Mode,
                SensorLeds = new WAgvSensorLeds { StatusLed = factory.StatusLed, LogoLed = factory.LogoLed, ContaminationLed = factory.ContaminationLed },
                OutputActiveLevel = Levels(factory.OutputLevel),
                OutputFunction = new WOutputFunction
                {
                    Output1 = factory.OutputFunction[0],
                    Output2 = factory.OutputFunction[1],
                    Output3 = factory.OutputFunction[2],
                    Output4 = factory.OutputFunction[3]
                }
            };
        }

        /// <summary>A new challenge for the program to answer with SendCypher.</summary>
        public string RequestChallenge()
        {
            ConnectedDevice();
            return Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
        }

        /// <summary>
        /// The answer is computed by the vendor's native Toolbox.dll, which the stand-in does not
        /// have, so it cannot check it: no answer is accepted, and the refusal is logged.
        /// </summary>
        public WConfigurationResult SendCypher(string pCypher)
        {
            Write(device => device.LogError(SimulatedDevice.ChallengeRefusedCode));
            return new WConfigurationResult(false);
        }

        private void CheckField(int fieldNumber, ZoneTypeEnum zoneType)
        {
            if (fieldNumber < 0 || fieldNumber >= SimulatedDevice.FieldSetCount || (int)zoneType < 0 || (int)zoneType >= SimulatedDevice.ZoneCount)
            {
                throw new ArgumentOutOfRangeException(nameof(fieldNumber), "No such field set or zone.");
            }
        }

        private static WOnOffDelay Delay(ushort[] delays)
        {
            return new WOnOffDelay { Near = delays[0], Middle = delays[1], Far = delays[2] };
        }

        private static void StoreDelay(ushort[] delays, WOnOffDelay delay)
        {
            delays[0] = (ushort)delay.Near;
            delays[1] = (ushort)delay.Middle;
            delays[2] = (ushort)delay.Far;
        }

        private static WActiveLevel Levels(ActiveLevelEnum[] levels)
        {
            return new WActiveLevel
            {
                Level1 = levels[0],
                Level2 = levels[1],
                Level3 = levels[2],
                Level4 = levels[3],
                ErrorLevel = levels[4]
            };
        }
    }
}
