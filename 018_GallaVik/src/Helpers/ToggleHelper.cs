/*
 * Registers attached OnText and OffText string properties so any WPF element, such as a toggle
 * template, can carry its own labels for the two states, falling back to ON and OFF.
 */
using System.Windows;

namespace GallaVik.Helpers
{
    public static class ToggleHelper
    {
        // Attached Property for On Text
        public static readonly DependencyProperty OnTextProperty =
            DependencyProperty.RegisterAttached(
                "OnText",
                typeof(string),
                typeof(ToggleHelper),
                new PropertyMetadata("ON"));

        // Attached Property for Off Text
        public static readonly DependencyProperty OffTextProperty =
            DependencyProperty.RegisterAttached(
                "OffText",
                typeof(string),
                typeof(ToggleHelper),
                new PropertyMetadata("OFF"));

        // Getter and Setter for OnText
        public static void SetOnText(UIElement element, string value)
        {
            element.SetValue(OnTextProperty, value);
        }

        public static string GetOnText(UIElement element)
        {
            // Returns the value set on the element, or the registered default ON when none was
            // set; the cast assumes only strings were stored.
            return (string)element.GetValue(OnTextProperty);
        }

        // Getter and Setter for OffText
        public static void SetOffText(UIElement element, string value)
        {
            element.SetValue(OffTextProperty, value);
        }

        public static string GetOffText(UIElement element)
        {
            // Same lookup as GetOnText, defaulting to OFF.
            return (string)element.GetValue(OffTextProperty);
        }
    }
}
