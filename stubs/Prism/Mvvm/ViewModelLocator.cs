/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. Setting the attached
 * property ViewModelLocator.AutoWireViewModel to true on a view X.Views.FooView sets its
 * DataContext to a new X.ViewModels.FooViewModel from the view's assembly, made by the factory
 * set with ViewModelLocationProvider.SetDefaultViewModelFactory (the bootstrapper sets it to
 * the Unity container's Resolve).
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Prism.Mvvm
{
    /// <summary>
    /// Attached property that gives a view its view model by naming convention.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoWireViewModelProperty, value);
        }

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue || DesignerProperties.GetIsInDesignMode(d))
            {
                return;
            }

            ViewModelLocationProvider.AutoWireViewModelChanged(d, (view, viewModel) =>
            {
                if (view is FrameworkElement element)
                {
                    element.DataContext = viewModel;
                }
                else if (view is FrameworkContentElement contentElement)
                {
                    contentElement.DataContext = viewModel;
                }
            });
        }
    }

    /// <summary>
    /// Finds and creates the view model of a view.
    /// </summary>
    public static class ViewModelLocationProvider
    {
        private static Func<Type, object> _defaultViewModelFactory = Activator.CreateInstance;

        /// <summary>
        /// Sets how view models are created; Activator.CreateInstance until this is called.
        /// </summary>
        public static void SetDefaultViewModelFactory(Func<Type, object> viewModelFactory)
        {
            _defaultViewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
        }

        /// <summary>
        /// Creates the view model of view and passes both to setDataContextCallback. Does nothing
        /// if no view model type matches the view's name.
        /// </summary>
        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            Type viewModelType = GetViewModelType(view.GetType());
            if (viewModelType == null)
            {
                return;
            }

            setDataContextCallback(view, _defaultViewModelFactory(viewModelType));
        }

        /// <summary>
        /// X.Views.FooView becomes X.ViewModels.FooViewModel, and X.Views.Foo becomes
        /// X.ViewModels.FooViewModel; the type is looked for in the view's assembly.
        /// </summary>
        private static Type GetViewModelType(Type viewType)
        {
            string[] segments = (viewType.Namespace ?? string.Empty).Split('.');
            int viewsIndex = Array.LastIndexOf(segments, "Views");
            if (viewsIndex >= 0)
            {
                segments[viewsIndex] = "ViewModels";
            }

            string suffix = viewType.Name.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel";
            string name = string.Join(".", segments) + "." + viewType.Name + suffix;
            return viewType.Assembly.GetType(name.TrimStart('.'), false);
        }
    }
}
