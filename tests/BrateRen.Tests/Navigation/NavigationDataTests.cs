/*
 * Tests of the navigation panel's data (NavigationDeviceConfiguration.Data): the factory values
 * of ScreenValues, its field by field comparison that decides whether Apply has anything to
 * write, the deep copy that keeps the applied values apart from the edited ones, and the spinner
 * limits of Boundary, which refresh every binding only when a limit moves.
 */
using System;
using System.Collections.Generic;
using NavigationDeviceConfiguration.Data;
using WEnumerations;
using Xunit;

namespace BrateRen.Tests.Navigation
{
    public class NavigationDataTests
    {
        [Fact]
        public void NewScreenValuesHoldTheFactoryValues()
        {
            var values = new ScreenValues();

            Assert.Equal(ScanPacketType.PP1, values.PacketType);
            Assert.Equal(0u, values.SkipScan);
            Assert.Equal((-13760, 13760), (values.AngleRange.Start, values.AngleRange.Stop));
            Assert.Equal(ScanningDirection.CounterClockwise, values.DataOutputDirection);
            Assert.Equal(AngularResolution.R0_333__30HZ, values.ResolutionAndFrequency);
            Assert.Equal((0, 0u, 0u), (values.DataFilterType, values.NumS, values.NumH));
            Assert.Equal((95, 100), (values.ContaminationThreshold.Warning, values.ContaminationThreshold.Error));
            Assert.Equal((true, true), (values.Leds.StatusLed, values.Leds.LogoLed));
            Assert.Equal(Protocol.SAB, values.Protocol);
            Assert.Equal("QUAVOVIK_VISIO_SN_", values.SensorName);
        }

        [Fact]
        public void ScreenValuesDifferWhenAnyOneSettingDiffers()
        {
            var changes = new List<Action<ScreenValues>>
            {
                v => v.PacketType = ScanPacketType.DISTANCE_AMPLITUDE,
                v => v.SkipScan = 3,
                v => v.AngleRange.Start = -13000,
                v => v.AngleRange.Stop = 13000,
                v => v.DataOutputDirection = ScanningDirection.CLOCKWISE,
                v => v.ResolutionAndFrequency = AngularResolution.POINTS_18000_ANGULAR_RES_0_08_DEG,
                v => v.DataFilterType = 2,
                v => v.NumS = 1,
                v => v.NumH = 1,
                v => v.ContaminationThreshold.Warning = 50,
                v => v.ContaminationThreshold.Error = 60,
                v => v.Leds.StatusLed = false,
                v => v.Leds.LogoLed = false,
                v => v.Protocol = Protocol.UDP,
                v => v.SensorName = "NAV_1"
            };
            var applied = new ScreenValues();

            foreach (var change in changes)
            {
                var edited = new ScreenValues();
                Assert.True(edited == applied && !(edited != applied) && edited.Equals(applied));

                change(edited);

                Assert.True(edited != applied && !(edited == applied) && !edited.Equals(applied));
            }
        }

        [Fact]
        public void CopyFromTakesEverySettingWithoutSharingTheParts()
        {
            var source = new ScreenValues { PacketType = ScanPacketType.DISTANCE_AMPLITUDE, SkipScan = 5, DataFilterType = 3, NumS = 2, NumH = 4, Protocol = Protocol.TCP, SensorName = "ROD" };
            source.AngleRange.Start = -9000;
            source.ContaminationThreshold.Error = 80;
            source.Leds.LogoLed = false;
            var copy = new ScreenValues();

            copy.CopyFrom(source);
            Assert.True(copy == source);

            copy.AngleRange.Start += 10;
            copy.ContaminationThreshold.Warning -= 1;
            copy.Leds.StatusLed = false;
            Assert.Equal(-9000, source.AngleRange.Start);
            Assert.Equal(95, source.ContaminationThreshold.Warning);
            Assert.True(source.Leds.StatusLed);
        }

        [Fact]
        public void BoundaryRefreshesEveryBindingOnlyWhenALimitMoves()
        {
            var boundary = new Boundary<int> { Minimum = 0, Maximum = 100 };
            var changed = new List<string>();
            boundary.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            boundary.Minimum = 0;
            boundary.Maximum = 100;
            Assert.Empty(changed);

            boundary.Minimum = 31;
            boundary.Maximum = 59;
            Assert.Equal(new string[] { null, null }, changed);
            Assert.Equal((31, 59), (boundary.Minimum, boundary.Maximum));
        }
    }
}
