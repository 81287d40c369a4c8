/*
 * Opens a dialog view model in a modal window. The view is found by the naming rule of
 * DialogViewLocator in the view model's assembly and is created fresh for each opening; the view
 * model becomes its DataContext. A view that is itself a Window is shown as it is; any other view
 * becomes the content of a new window sized to it. The window is owned by the main window when
 * that window is loaded and is not the dialog itself. The call runs on the application's
 * dispatcher, so a worker thread may call it too, and it returns when the window has closed.
 */
using System;
using System.Windows;
using GallaVik.Enum;

namespace DialogWindow.Dialogs.DialogService
{
    public static class DialogService
    {
        /// <summary>
        /// Shows the view of viewModel modally and returns the result the view model holds when the
        /// window closes. Throws InvalidOperationException when the program has no view for the
        /// view model, naming the view that is missing.
        /// </summary>
        public static DialogResult OpenDialog(DialogViewModelBase viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            Type viewModelType = viewModel.GetType();
            string viewTypeName = DialogViewLocator.GetViewTypeName(viewModelType.FullName);
            if (viewTypeName == null)
            {
                throw new InvalidOperationException($"The dialog view model {viewModelType.FullName} does not follow the naming rule A.ViewModels.FooViewModel -> A.Views.FooView, so its view cannot be found.");
            }

            Type viewType = viewModelType.Assembly.GetType(viewTypeName, false);
            if (viewType == null || !typeof(FrameworkElement).IsAssignableFrom(viewType))
            {
                throw new InvalidOperationException($"The view {viewTypeName} of the dialog view model {viewModelType.FullName} is missing from {viewModelType.Assembly.GetName().Name}.");
            }

            return Application.Current.Dispatcher.Invoke(() => ShowDialog(viewModel, viewType));
        }

        private static DialogResult ShowDialog(DialogViewModelBase viewModel, Type viewType)
        {
            var view = (FrameworkElement)Activator.CreateInstance(viewType);
            view.DataContext = viewModel;

            Window window = view as Window;
            if (window == null)
            {
                window = new Window
                {
                    Content = view,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ShowInTaskbar = false
                };
                window.SetResourceReference(Window.BackgroundProperty, "PrimaryBackgroundColor");
                window.SetResourceReference(Window.ForegroundProperty, "PrimaryTextColor");
            }

            window.DataContext = viewModel;
            if (!string.IsNullOrEmpty(viewModel.Title))
            {
                window.Title = viewModel.Title;
            }

            Window mainWindow = Application.Current.MainWindow;
            if (mainWindow != null && mainWindow != window && mainWindow.IsLoaded)
            {
                window.Owner = mainWindow;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            window.ShowDialog();
            return viewModel.UserDialogResult;
        }
    }
}
