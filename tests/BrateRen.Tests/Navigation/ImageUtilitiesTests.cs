/*
 * Tests of the logo conversion of NavigationDeviceConfiguration.ViewModels.ImageUtilities that
 * hold under Mono: any image is resized to the sensor's 160 x 80 logo. libgdiplus has no RGB565
 * (a clone to Format16bppRgb565 comes back 24 bpp, a BMP is saved with 24 bpp and LockBits in
 * RGB565 fails), so the pixel format, the 20 segments and their rebuild are not testable here.
 */
using System.Drawing;
using System.Drawing.Imaging;
using NavigationDeviceConfiguration.ViewModels;
using Xunit;

namespace BrateRen.Tests.Navigation
{
    public class ImageUtilitiesTests
    {
        [Fact]
        public void AnyImageIsResizedToThe160By80Logo()
        {
            Bitmap logo = ImageUtilities.ResizeAndConvertToRGB565(new Bitmap(320, 240, PixelFormat.Format24bppRgb));

            Assert.Equal(new Size(160, 80), logo.Size);
        }
    }
}
