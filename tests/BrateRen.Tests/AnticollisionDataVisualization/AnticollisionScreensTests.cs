/*
 * Tests of the rules beneath the anticollision screens (002) that load under Mono: a combo
 * selection built from a device value meets the item of its list. The teach-in status join is
 * tested with the teach-in dialogs (Dialogs/DeviceDialogTests).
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
    }
}
