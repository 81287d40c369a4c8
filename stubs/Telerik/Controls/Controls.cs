/*
 * Stands in for Telerik.Windows.Controls.RadTabControl and the ChildrenOfType<T> extension method
 * of Telerik UI for WPF; this is not Telerik's code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>Only placed in XAML with an x:Name, so a TabControl keeping the TabControl style is enough.</summary>
    public class RadTabControl : TabControl
    {
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>
        /// All descendants of type T (not the element itself), breadth-first along the visual
        /// tree. An element with no visual children yet (template not applied) is followed
        /// through its logical children, so XAML content is found before the first layout.
        /// </summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var pending = new Queue<DependencyObject>(GetChildren(element));
            while (pending.Count > 0)
            {
                DependencyObject current = pending.Dequeue();
                if (current is T match)
                {
                    yield return match;
                }
                foreach (DependencyObject child in GetChildren(current))
                {
                    pending.Enqueue(child);
                }
            }
        }

        private static IEnumerable<DependencyObject> GetChildren(DependencyObject element)
        {
            int count = element is Visual ? VisualTreeHelper.GetChildrenCount(element) : 0;
            return count > 0
                ? Enumerable.Range(0, count).Select(i => VisualTreeHelper.GetChild(element, i))
                : LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>();
        }
    }
}
