/*
 * Tests of GallaVik.RegistryHelper.StarfleetRegistry on the current user's registry (under Mono,
 * its emulated registry): defaults after a clean, and round trips of each value.
 */
using GallaVik.RegistryHelper;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class StarfleetRegistryTests
    {
        [Fact]
        public void DefaultsAfterCleanAndRoundTrips()
        {
            StarfleetRegistry.GetTheme();
            StarfleetRegistry.CleanRegistry();

            Assert.Equal("en-us", StarfleetRegistry.GetAppLanguage());
            Assert.Equal(0, StarfleetRegistry.GetTheme());
            Assert.True(StarfleetRegistry.GetSettingsConfirm());

            StarfleetRegistry.SetAppLanguage("de-de");
            StarfleetRegistry.SetTheme(1);
            StarfleetRegistry.SetSettingsConfirm(false);
            Assert.Equal("de-de", StarfleetRegistry.GetAppLanguage());
            Assert.Equal(1, StarfleetRegistry.GetTheme());
            Assert.False(StarfleetRegistry.GetSettingsConfirm());

            StarfleetRegistry.CleanRegistry();
            Assert.Equal("en-us", StarfleetRegistry.GetAppLanguage());
        }
    }
}
