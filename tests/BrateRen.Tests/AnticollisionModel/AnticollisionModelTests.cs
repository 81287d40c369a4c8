/*
 * Tests of the anticollision data model (001) beneath the screens: the settings line a project
 * file keeps, the field numbering shared by the tree, the canvas and the sensor, and the I/O
 * snapshot the monitoring screen compares.
 */
using AnticollisionDataModel;
using AnticollisionDataModel.Enums;
using AnticollisionDataModel.InputOutputModel;
using Com.AgvSensorWrapper.Structs;
using WEnumerations;
using Xunit;

namespace BrateRen.Tests.AnticollisionModel
{
    public class AnticollisionModelTests
    {
        [Fact]
        public void ProjectSettingsSurviveTheSavedLineAndCompareByValue()
        {
            var saved = new GlobalAnticollisionValues();
            saved.DeviceConfigurationScreenValues.SensorName = "AGV_7";
            saved.DeviceConfigurationScreenValues.AngleRange.Start = -9000;
            saved.OutputSettingsScreenValues.OutputFunction.Output2 = FunctionEnum.FarField;

            var loaded = new GlobalAnticollisionValues();
            loaded.DeserializeObject(saved.SerializeObject());

            Assert.True(loaded.DeviceConfigurationScreenValues == saved.DeviceConfigurationScreenValues);
            Assert.Equal(saved.DeviceConfigurationScreenValues.GetHashCode(), loaded.DeviceConfigurationScreenValues.GetHashCode());
            Assert.True(loaded.OutputSettingsScreenValues == saved.OutputSettingsScreenValues);
            Assert.Empty(loaded.FieldSets);

            var clone = saved.Clone();
            clone.DeviceConfigurationScreenValues.WarningSpot.Far = 9;
            Assert.True(clone.DeviceConfigurationScreenValues != saved.DeviceConfigurationScreenValues);
        }

        [Fact]
        public void FieldTypesNumberTheSameFieldForTreeCanvasAndSensor()
        {
            // 003 names them FieldTypeEnum, ParentNode FieldType; the sensor zone is the type - 1.
            Assert.Equal((int)FieldType.WarningField, (int)FieldTypeEnum.NEAR_FIELD);
            Assert.Equal((int)FieldType.MediumProtectiveField, (int)FieldTypeEnum.MIDDLE_FIELD);
            Assert.Equal((int)FieldType.CriticalProtectiveField, (int)FieldTypeEnum.FAR_FIELD);
            Assert.Equal(ZoneTypeEnum.Near, (ZoneTypeEnum)((int)FieldTypeEnum.NEAR_FIELD - 1));
            Assert.Equal(ZoneTypeEnum.Middle, (ZoneTypeEnum)((int)FieldTypeEnum.MIDDLE_FIELD - 1));
            Assert.Equal(ZoneTypeEnum.Far, (ZoneTypeEnum)((int)FieldTypeEnum.FAR_FIELD - 1));

            // The near field is drawn on top, the far field at the bottom.
            Assert.True(ZIndex.Warning > ZIndex.Medium && ZIndex.Medium > ZIndex.Critical);
        }

        [Fact]
        public void IoSnapshotTakesTheWarningAndErrorOutputsFromLevel4AndTheErrorLevel()
        {
            var outputs = new WActiveLevel { Level1 = ActiveLevelEnum.High, Level4 = ActiveLevelEnum.High, ErrorLevel = ActiveLevelEnum.High };
            var snapshot = new InputOutputDataModel(null, outputs);

            Assert.Equal(ActiveLevelEnum.High, snapshot.Output1);
            Assert.Equal(ActiveLevelEnum.High, snapshot.WarningOutput);
            Assert.Equal(ActiveLevelEnum.High, snapshot.ErrorOutput);
            Assert.Equal(ActiveLevelEnum.Low, snapshot.Output2);
            Assert.True(snapshot == new InputOutputDataModel(new WActiveLevel(), outputs));
            Assert.False(snapshot == new InputOutputDataModel(new WActiveLevel { Level3 = ActiveLevelEnum.High }, outputs));
        }
    }
}
