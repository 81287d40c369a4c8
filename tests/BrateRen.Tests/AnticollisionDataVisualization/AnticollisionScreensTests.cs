/*
 * Tests of the rules beneath the anticollision screens (002) that load under Mono: a combo
 * selection built from a device value meets the item of its list, and the teach-in statuses
 * published by the teach-in dialogs (009) are the ones the field editor and the panel test.
 */
using System.Collections.Generic;
using AnticollisionDataVisualization.Data;
using WEnumerations;
using Xunit;

namespace BrateRen.Tests.AnticollisionDataVisualization
{
    public class AnticollisionScreensTests
    {
        [Fact]
        public void SelectionBuiltFromADeviceValueMeetsTheListItemWithItsKey()
        {
            var items = new List<ComboPresenter<int>>
            {
                new ComboPresenter<int> { PresenterKey = (int)FunctionEnum.NotUsed, Display = "Not used" },
                new ComboPresenter<int> { PresenterKey = (int)FunctionEnum.ProtectionFieldFarViolation, Display = "Far field" },
            };

            // DisplayData builds the selection from the key alone.
            var fromDevice = new ComboPresenter<int> { PresenterKey = (int)FunctionEnum.ProtectionFieldFarViolation };

            Assert.Equal(1, items.IndexOf(fromDevice));
            Assert.Equal(items[1].GetHashCode(), fromDevice.GetHashCode());
            Assert.DoesNotContain(new ComboPresenter<int> { PresenterKey = (int)FunctionEnum.WindowContaminationWarning }, items);
        }

        [Fact]
        public void TeachInStartAndEveryCloseOf009ReachTheFieldEditor()
        {
            // 009 publishes StartRequested when learning starts and MeasureComplete whenever its
            // progress window closes; 002 locks and unlocks the editor on TEACH_IN_IN_PROGRESS and
            // NONE, 003 on Learning and Detected, 020 on InProgress and Completed.
            Assert.Equal(FieldLearningStatusEnum.TEACH_IN_IN_PROGRESS, FieldLearningStatusEnum.StartRequested);
            Assert.Equal(FieldLearningStatusEnum.Learning, FieldLearningStatusEnum.StartRequested);
            Assert.Equal(FieldLearningStatusEnum.InProgress, FieldLearningStatusEnum.StartRequested);
            Assert.Equal(FieldLearningStatusEnum.NONE, FieldLearningStatusEnum.MeasureComplete);
            Assert.Equal(FieldLearningStatusEnum.Detected, FieldLearningStatusEnum.MeasureComplete);
            Assert.Equal(FieldLearningStatusEnum.Completed, FieldLearningStatusEnum.MeasureComplete);

            // The progress reports in between leave the editor locked.
            Assert.NotEqual(FieldLearningStatusEnum.NONE, FieldLearningStatusEnum.MeasureStarted);
            Assert.NotEqual(FieldLearningStatusEnum.NONE, FieldLearningStatusEnum.MeasureAbort);
        }
    }
}
