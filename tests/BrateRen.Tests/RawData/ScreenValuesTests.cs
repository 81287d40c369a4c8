/*
 * Tests of the raw-data panel's settings (RawDataDeviceConfiguration.Data.ScreenValues): the
 * factory values, the one-line project format, independent copies, and the comparison that
 * decides whether Apply has something to write.
 */
using System;
using WEnumerations;
using RawDataDeviceConfiguration.Data;
using Xunit;

namespace BrateRen.Tests.RawData
{
    public class ScreenValuesTests
    {
        private static ScreenValues Edited()
        {
            var values = new ScreenValues();
            values.PacketType = ScanPacketType.DataPacketIntensityAmplitude;
            values.SkipScan = 5;
            values.AngleRange = new WAngleRange { Start = -1000, Stop = 2000 };
            values.DataOutputDirection = ScanningDirection.CounterClockWise;
            values.ResolutionAndFrequency = AngularResolution.x013;
            values.DataFilter = FilterStatus.On;
            values.ContaminationThreshold = new WContaminationThreshold { Warning = 30, Error = 70 };
            values.Leds = new WSensorLeds { StatusLed = false, LogoLed = true };
            values.Protocol = Protocol.UDP;
            values.SensorName = "DEV_1";
            return values;
        }

        [Fact]
        public void NewValuesHoldTheFactorySettings()
        {
            var values = new ScreenValues();

            Assert.Equal(-13760, values.AngleRange.Start);
            Assert.Equal(13760, values.AngleRange.Stop);
            Assert.Equal(0u, values.SkipScan);
            Assert.Equal(FilterStatus.Off, values.DataFilter);
            Assert.Equal(80, values.ContaminationThreshold.Warning);
            Assert.Equal(90, values.ContaminationThreshold.Error);
            Assert.True(values.Leds.StatusLed && values.Leds.LogoLed);
            Assert.Equal("IXMERIX_SN_", values.SensorName);
        }

        [Fact]
        public void ProjectLineKeepsItsFieldOrderAndReadsBack()
        {
            string line = Edited().SerializeObject();

            Assert.Equal("1;5;-1000;2000;1;11;1;30;70;False;True;1;DEV_1", line);
            var read = new ScreenValues();
            read.DeserializeObject(line);
            Assert.True(read == Edited());
        }

        [Fact]
        public void ShortOrNonNumericLineIsRefused()
        {
            Assert.Throws<IndexOutOfRangeException>(() => new ScreenValues().DeserializeObject("1;5;-1000;2000"));
            Assert.Throws<FormatException>(() => new ScreenValues().DeserializeObject("x;5;-1000;2000;1;11;1;30;70;False;True;1;DEV_1"));
        }

        [Fact]
        public void CopyDoesNotShareItsParts()
        {
            var original = Edited();
            var copy = new ScreenValues();
            copy.CopyFrom(original);

            original.AngleRange.Start = 0;
            original.ContaminationThreshold.Error = 99;
            original.Leds.LogoLed = false;

            Assert.True(copy == Edited());
            Assert.True(copy != original);
        }

        [Fact]
        public void EveryFieldCountsInTheComparison()
        {
            var edits = new Action<ScreenValues>[]
            {
                v => v.PacketType = ScanPacketType.DataPacketDistance,
                v => v.SkipScan = 6,
                v => v.AngleRange.Stop = 2010,
                v => v.DataOutputDirection = ScanningDirection.ClockWise,
                v => v.ResolutionAndFrequency = AngularResolution.x025,
                v => v.DataFilter = FilterStatus.Off,
                v => v.ContaminationThreshold.Warning = 31,
                v => v.Leds.StatusLed = true,
                v => v.Protocol = Protocol.TCPIP,
                v => v.SensorName = "DEV_2",
            };

            Assert.True(Edited() == Edited());
            Assert.False(Edited() != Edited());
            foreach (var edit in edits)
            {
                var changed = Edited();
                edit(changed);
                Assert.True(changed != Edited());
                Assert.False(changed == Edited());
            }
        }
    }
}
