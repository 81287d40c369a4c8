/*
 * Tests of the device dialogs (007 008 009 010 011 015 022): each view model that a caller opens
 * through DialogService has the view the service looks for, and the statuses and units their
 * publishers send mean what their listeners test.
 */
using System.IO;
using System.Linq;
using DialogWindow.Dialogs.DialogService;
using WEnumerations;
using WUtils;
using Xunit;

namespace BrateRen.Tests.Dialogs
{
    public class DeviceDialogTests
    {
        /// <summary>
        /// Whether the program holds the type. A WPF view is found but cannot be loaded under Mono,
        /// which lacks PresentationFramework; a missing type is not found at all.
        /// </summary>
        private static bool Exists(string typeName)
        {
            try
            {
                return typeof(DialogViewLocator).Assembly.GetType(typeName, false) != null;
            }
            catch (FileNotFoundException)
            {
                return true;
            }
        }

        [Theory]
        [InlineData("ContaminationWindow.ViewModels.ContaminationWindowViewModel")]
        [InlineData("DeviceSettings.ViewModels.DeviceSettingsViewModel")]
        [InlineData("DeviceSettings.ViewModels.NDeviceSettingsViewModel")]
        [InlineData("DeviceSettings.ViewModels.ACDeviceSettingsViewModel")]
        [InlineData("DeviceTeachIn.ViewModels.DeviceTeachInViewModel")]
        [InlineData("ErrorLog.ViewModels.ErrorLogViewModel")]
        [InlineData("DeviceDetailsWindow.ViewModels.DeviceDetailsWindowViewModel")]
        [InlineData("DeviceProperties.ViewModels.DevicePropertiesViewModel")]
        [InlineData("NetworkSettings.ViewModels.NetworkSettingsViewModel")]
        public void EveryDeviceDialogHasItsView(string viewModel)
        {
            Assert.True(Exists(viewModel), viewModel);
            Assert.True(Exists(DialogViewLocator.GetViewTypeName(viewModel)), viewModel);
        }

        [Fact]
        public void TeachInStatusesOf009MeanWhatTheListenersTest()
        {
            // 009 publishes | 002 progress view | 003 view and panel | 020 menu.
            Assert.All(new[] { FieldLearningStatusEnum.TEACH_IN_IN_PROGRESS, FieldLearningStatusEnum.Learning, FieldLearningStatusEnum.InProgress },
                status => Assert.Equal(FieldLearningStatusEnum.StartRequested, status));
            Assert.All(new[] { FieldLearningStatusEnum.NONE, FieldLearningStatusEnum.Detected, FieldLearningStatusEnum.Finalize, FieldLearningStatusEnum.Completed },
                status => Assert.Equal(FieldLearningStatusEnum.MeasureComplete, status));
            Assert.Equal(FieldLearningStatusEnum.MeasureAbort, FieldLearningStatusEnum.Abort);

            // Progress reports and errors restore nothing and start nothing.
            Assert.Equal(5, new[] { FieldLearningStatusEnum.StartRequested, FieldLearningStatusEnum.MeasureStarted, FieldLearningStatusEnum.MeasureAbort,
                FieldLearningStatusEnum.MeasureError, FieldLearningStatusEnum.MeasureComplete }.Distinct().Count());
        }

        [Fact]
        public void UnitsTheMenuPassesAreTheOnesTheDialogsConvertFor()
        {
            // 020 passes Imperial or Si; the AC settings dialog converts for Inches, teach-in for IMPERIAL.
            Assert.Equal(MeasurmentUnit.Inches, MeasurmentUnit.Imperial);
            Assert.Equal(MeasurmentUnit.IMPERIAL, MeasurmentUnit.Imperial);
            Assert.Equal(MeasurmentUnit.METRIC, MeasurmentUnit.Si);
            Assert.NotEqual(MeasurmentUnit.Si, MeasurmentUnit.Imperial);
        }
    }
}
