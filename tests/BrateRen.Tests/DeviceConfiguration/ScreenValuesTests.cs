/*
 * Tests of the navigation (021) and raw data (025) screen values as projects store them: the shared
 * screen values contract with the stored text going through a project file in a temp folder
 * (ProjectHelper.SaveProject, then OpenProject, with ProjectHasChanged false in between), and a
 * payload with a field too few or a field that is not a number failing to open.
 */
using System;
using System.IO;
using GallaVik.Enum;
using GallaVik.Project;
using WEnumerations;
using Xunit;
using NavigationValues = NavigationDeviceConfiguration.Data.ScreenValues;
using RawDataValues = RawDataDeviceConfiguration.Data.ScreenValues;

namespace BrateRen.Tests.DeviceConfiguration
{
    public abstract class ProjectValuesTests<T> : ScreenValuesContract<T>, IDisposable where T : BaseScreenValues, new()
    {
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        private string ProjectFile => Path.Combine(_folder, "device.project");

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        protected override T RoundTrip(T values)
        {
            var project = new Project { Name = "Line1", Model = ProjectModel.NAVIGATION, FilePath = ProjectFile, ScreenValues = values };
            ProjectHelper.SaveProject(project);
            Assert.False(ProjectHelper.ProjectHasChanged<T>(project));
            return (T)ProjectHelper.OpenProject<T>(ProjectFile).ScreenValues;
        }

        [Fact]
        public void PayloadWithAFieldTooFewOrANonNumberFailsToOpen()
        {
            string[] fields = new T().SerializeObject().Split(';');

            File.WriteAllText(ProjectFile, "P|1|" + string.Join(";", fields, 0, fields.Length - 1));
            Assert.Throws<IndexOutOfRangeException>(() => ProjectHelper.OpenProject<T>(ProjectFile));

            fields[2] = "x";
            File.WriteAllText(ProjectFile, "P|1|" + string.Join(";", fields));
            Assert.Throws<FormatException>(() => ProjectHelper.OpenProject<T>(ProjectFile));
        }
    }

    public class NavigationScreenValuesTests : ProjectValuesTests<NavigationValues>
    {
        protected override object[] Fields(NavigationValues v) => new object[]
        {
            v.PacketType, v.SkipScan, v.AngleRange.Start, v.AngleRange.Stop, v.DataOutputDirection, v.ResolutionAndFrequency,
            v.DataFilterType, v.NumS, v.NumH, v.ContaminationThreshold.Warning, v.ContaminationThreshold.Error,
            v.Leds.StatusLed, v.Leds.LogoLed, v.Protocol, v.SensorName
        };

        protected override object[] FactoryValues => new object[]
        {
            ScanPacketType.PP1, 0u, -13760, 13760, ScanningDirection.CounterClockwise, AngularResolution.R0_333__30HZ,
            0, 0u, 0u, 95, 100, true, true, Protocol.SAB, "QUAVOVIK_VISIO_SN_"
        };

        protected override Action<NavigationValues>[] Changes => new Action<NavigationValues>[]
        {
            v => v.PacketType = ScanPacketType.DISTANCE_AMPLITUDE, v => v.SkipScan = 2,
            v => v.AngleRange.Start = -5000, v => v.AngleRange.Stop = 6000,
            v => v.DataOutputDirection = ScanningDirection.ClockWise, v => v.ResolutionAndFrequency = AngularResolution.ResHz20,
            v => v.DataFilterType = 3, v => v.NumS = 4, v => v.NumH = 5,
            v => v.ContaminationThreshold.Warning = 70, v => v.ContaminationThreshold.Error = 85,
            v => v.Leds.StatusLed = false, v => v.Leds.LogoLed = false, v => v.Protocol = Protocol.UDP, v => v.SensorName = "Nav-7"
        };

        protected override bool Same(NavigationValues a, NavigationValues b) => a == b;

        protected override bool Differ(NavigationValues a, NavigationValues b) => a != b;

        protected override NavigationValues Copy(NavigationValues source)
        {
            var copy = new NavigationValues();
            copy.CopyFrom(source);
            return copy;
        }
    }

    public class RawDataScreenValuesTests : ProjectValuesTests<RawDataValues>
    {
        protected override object[] Fields(RawDataValues v) => new object[]
        {
            v.PacketType, v.SkipScan, v.AngleRange.Start, v.AngleRange.Stop, v.DataOutputDirection, v.ResolutionAndFrequency,
            v.DataFilter, v.ContaminationThreshold.Warning, v.ContaminationThreshold.Error, v.Leds.StatusLed, v.Leds.LogoLed,
            v.Protocol, v.SensorName
        };

        protected override object[] FactoryValues => new object[]
        {
            ScanPacketType.Standard, 0u, -13760, 13760, ScanningDirection.Clockwise, AngularResolution.ArOnePointTwo,
            FilterStatus.Off, 80, 90, true, true, Protocol.Usb, "IXMERIX_SN_"
        };

        protected override Action<RawDataValues>[] Changes => new Action<RawDataValues>[]
        {
            v => v.PacketType = ScanPacketType.DISTANCE_AMPLITUDE, v => v.SkipScan = 2,
            v => v.AngleRange.Start = -5000, v => v.AngleRange.Stop = 6000,
            v => v.DataOutputDirection = ScanningDirection.CounterClockWise, v => v.ResolutionAndFrequency = AngularResolution.ResHz20,
            v => v.DataFilter = FilterStatus.On, v => v.ContaminationThreshold.Warning = 70, v => v.ContaminationThreshold.Error = 85,
            v => v.Leds.StatusLed = false, v => v.Leds.LogoLed = false, v => v.Protocol = Protocol.UDP, v => v.SensorName = "Raw-7"
        };

        protected override bool Same(RawDataValues a, RawDataValues b) => a == b;

        protected override bool Differ(RawDataValues a, RawDataValues b) => a != b;

        protected override RawDataValues Copy(RawDataValues source)
        {
            var copy = new RawDataValues();
            copy.CopyFrom(source);
            return copy;
        }
    }
}
