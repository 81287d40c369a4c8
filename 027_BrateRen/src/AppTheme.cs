/*
 * Changes the application theme by replacing the last merged resource dictionary with one loaded
 * from the given URI.
 */
using System;
using System.Windows;

namespace Themes
{
    public class AppTheme
    {
        public static void ChangeTheme(Uri themeuri)
        {
            ResourceDictionary langRd;
            langRd = new ResourceDictionary()
            { Source = themeuri };

            // Assumes the theme is always the last merged dictionary; if MergedDictionaries is
            // empty, RemoveAt(-1) throws ArgumentOutOfRangeException.
            Application.Current.Resources.MergedDictionaries.RemoveAt(Application.Current.Resources.MergedDictionaries.Count - 1);
            Application.Current.Resources.MergedDictionaries.Add(langRd);
        }
    }
}
