/*
 * Tests of the anticollision device configuration and output settings values of 001, over the
 * 016 wrapper structs: the shared screen values contract with the ';' line of SerializeObject as
 * the stored text and Clone as the copy, and equality that takes the same reference or two nulls
 * as equal and a single null or another type as unequal.
 */
using System;
using AnticollisionDataModel;
using GallaVik.Project;
using WEnumerations;
using Xunit;

namespace BrateRen.Tests.Anticollision
{
    public abstract class AnticollisionValuesTests<T> : ScreenValuesContract<T> where T : BaseScreenValues, new()
    {
        protected override T RoundTrip(T values)
        {
            var read = new T();
            read.DeserializeObject(values.SerializeObject());
            return read;
        }

        [Fact]
        public void NullsAndOtherTypesFollowTheEqualityRules()
        {
            var values = new T();
            Assert.True(Same(values, values) && Same(null, null));
            Assert.False(Same(values, null) || Same(null, values));
            Assert.True(Differ(values, null));
            Assert.False(values.Equals(null) || values.Equals("values"));
        }
    }

    public class DeviceConfigurationScreenValuesTests : AnticollisionValuesTests<DeviceConfigurationScreenValues>
    {
        protected override object[] Fields(DeviceConfigurationScreenValues v) => new object[]
        {
            v.AngleRange.Start, v.AngleRange.Stop, v.ObjectSize.Near, v.ObjectSize.Middle, v.ObjectSize.Far,
            v.WarningSpot.Near, v.WarningSpot.Middle, v.WarningSpot.Far, v.ContaminationThreshold.Error, v.ContaminationThreshold.Warning,
            v.OnDelays.Near, v.OnDelays.Middle, v.OnDelays.Far, v.OffDelays.Near, v.OffDelays.Middle, v.OffDelays.Far,
            v.SensorName, v.ZoneMode
        };

        protected override object[] FactoryValues => new object[]
        {
            -13760, 13760, ObjSizeEnum.dia70mm, ObjSizeEnum.Object20mm, ObjSizeEnum.Object20mm,
            5u, 5u, 5u, 95, 80, 0u, 0u, 0u, 0u, 0u, 0u, "VISIOSCAN_AC", ZoneModeEnum.NoRestart
        };

        protected override Action<DeviceConfigurationScreenValues>[] Changes => new Action<DeviceConfigurationScreenValues>[]
        {
            v => v.AngleRange.Start = -5000, v => v.AngleRange.Stop = 6000,
            v => v.ObjectSize.Near = ObjSizeEnum.Object30mm, v => v.ObjectSize.Middle = ObjSizeEnum.Object40mm, v => v.ObjectSize.Far = ObjSizeEnum.Object50mm,
            v => v.WarningSpot.Near = 1, v => v.WarningSpot.Middle = 2, v => v.WarningSpot.Far = 3,
            v => v.ContaminationThreshold.Error = 70, v => v.ContaminationThreshold.Warning = 60,
            v => v.OnDelays.Near = 100, v => v.OnDelays.Middle = 200, v => v.OnDelays.Far = 300,
            v => v.OffDelays.Near = 400, v => v.OffDelays.Middle = 500, v => v.OffDelays.Far = 600,
            v => v.SensorName = "AC-1", v => v.ZoneMode = ZoneModeEnum.NumberSpots
        };

        protected override bool Same(DeviceConfigurationScreenValues a, DeviceConfigurationScreenValues b) => a == b;

        protected override bool Differ(DeviceConfigurationScreenValues a, DeviceConfigurationScreenValues b) => a != b;

        protected override DeviceConfigurationScreenValues Copy(DeviceConfigurationScreenValues source) => source.Clone();
    }

    public class OutputSettingsScreenValuesTests : AnticollisionValuesTests<OutputSettingsScreenValues>
    {
        protected override object[] Fields(OutputSettingsScreenValues v) => new object[]
        {
            v.OutputFunction.Output1, v.OutputFunction.Output2, v.OutputFunction.Output3, v.OutputFunction.Output4,
            v.OutputActiveLevel.Level1, v.OutputActiveLevel.Level2, v.OutputActiveLevel.Level3, v.OutputActiveLevel.Level4, v.OutputActiveLevel.ErrorLevel,
            v.AgvSensorLeds.StatusLed, v.AgvSensorLeds.LogoLed, v.AgvSensorLeds.ContaminationLed
        };

        protected override object[] FactoryValues => new object[]
        {
            FunctionEnum.AllZonesOff, FunctionEnum.AllZonesOff, FunctionEnum.AllZonesOff, FunctionEnum.AllZonesOff,
            ActiveLevelEnum.High, ActiveLevelEnum.High, ActiveLevelEnum.High, ActiveLevelEnum.High, ActiveLevelEnum.High,
            true, true, true
        };

        protected override Action<OutputSettingsScreenValues>[] Changes => new Action<OutputSettingsScreenValues>[]
        {
            v => v.OutputFunction.Output1 = FunctionEnum.NearField, v => v.OutputFunction.Output2 = FunctionEnum.MiddleField,
            v => v.OutputFunction.Output3 = FunctionEnum.FarField, v => v.OutputFunction.Output4 = FunctionEnum.Contamination,
            v => v.OutputActiveLevel.Level1 = ActiveLevelEnum.Low, v => v.OutputActiveLevel.Level2 = ActiveLevelEnum.Low,
            v => v.OutputActiveLevel.Level3 = ActiveLevelEnum.Low, v => v.OutputActiveLevel.Level4 = ActiveLevelEnum.Low,
            v => v.OutputActiveLevel.ErrorLevel = ActiveLevelEnum.Low,
            v => v.AgvSensorLeds.StatusLed = false, v => v.AgvSensorLeds.LogoLed = false, v => v.AgvSensorLeds.ContaminationLed = false
        };

        protected override bool Same(OutputSettingsScreenValues a, OutputSettingsScreenValues b) => a == b;

        protected override bool Differ(OutputSettingsScreenValues a, OutputSettingsScreenValues b) => a != b;

        protected override OutputSettingsScreenValues Copy(OutputSettingsScreenValues source) => source.Clone();
    }
}
