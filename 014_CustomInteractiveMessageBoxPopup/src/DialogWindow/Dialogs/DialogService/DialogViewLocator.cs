/*
 * The naming rule that pairs a dialog view model with its view, on type names only (no WPF type),
 * so that the rule can be tested without a running application: A.ViewModels.FooViewModel is
 * shown by A.Views.FooView, and A.ViewModels.B.FooViewModel by A.Views.B.FooView.
 */
using System;

namespace DialogWindow.Dialogs.DialogService
{
    public static class DialogViewLocator
    {
        private const string ViewModelsSegment = "ViewModels";
        private const string ViewsSegment = "Views";
        private const string ViewModelSuffix = "ViewModel";

        /// <summary>
        /// Returns the full name of the view for the full name of a view model: the last
        /// "ViewModels" namespace segment becomes "Views" and the "ViewModel" ending of the type
        /// name becomes "View". Returns null for a name that does not follow the rule.
        /// </summary>
        public static string GetViewTypeName(string viewModelTypeName)
        {
            if (string.IsNullOrEmpty(viewModelTypeName))
            {
                return null;
            }

            string[] segments = viewModelTypeName.Split('.');
            int last = segments.Length - 1;
            if (last < 1 || !segments[last].EndsWith(ViewModelSuffix, StringComparison.Ordinal))
            {
                return null;
            }

            int viewModelsIndex = Array.LastIndexOf(segments, ViewModelsSegment, last - 1);
            if (viewModelsIndex < 0)
            {
                return null;
            }

            segments[viewModelsIndex] = ViewsSegment;
            segments[last] = segments[last].Substring(0, segments[last].Length - "Model".Length);
            return string.Join(".", segments);
        }
    }
}
