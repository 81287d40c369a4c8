/*
 * Sets a window's title-bar icon from an icon file packed as an application resource, and does
 * nothing when given no window.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace BrateRen.Helpers
{
    public static class AppIconHelper
    {
        public static void InitAppIcon(Window window)
        {
            if (window == null)
            {
                return;
            }
             
            Uri iconFilePathUri = new Uri("pack://application:,,,/ROD_Red_bg.ico");
            window.Icon = BitmapFrame.Create(iconFilePathUri);
        }
    }
}
