/*
 * Tests of the navigation panel's data (NavigationDeviceConfiguration.Data): the spinner limits
 * of Boundary, which refresh every binding only when a limit moves. ScreenValues is tested with
 * the other panels' values (DeviceConfiguration/ScreenValuesTests).
 */
using System.Collections.Generic;
using NavigationDeviceConfiguration.Data;
using Xunit;

namespace BrateRen.Tests.Navigation
{
    public class NavigationDataTests
    {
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
