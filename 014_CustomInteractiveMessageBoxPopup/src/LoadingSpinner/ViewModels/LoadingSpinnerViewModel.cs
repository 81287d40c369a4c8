/*
 * The busy indicator shown while settings are written to or read from the sensor. OpenSpinnerView
 * shows one small borderless window over the active window and disables that window, so the user
 * waits as under a modal dialog; CloseSpinnerView closes it and enables the window again. Both run
 * on the application's dispatcher, so the worker tasks that end an operation may call them; a
 * second Open while the spinner is shown and a Close without one do nothing.
 */
using System.Linq;
using System.Windows;
using LanguageSupport.Properties;
using LoadingSpinner.Views;
using Prism.Mvvm;

namespace LoadingSpinner.ViewModels
{
    public class LoadingSpinnerViewModel : BindableBase
    {
        private static LoadingSpinnerView _spinnerView;
        private static Window _disabledOwner;

        private string _message = Resources.SPLASHSCREEN_APPLICATION_LOADING;

        /// <summary>
        /// Text shown beside the running bar.
        /// </summary>
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public static void OpenSpinnerView()
        {
            Application application = Application.Current;
            if (application == null)
            {
                return;
            }

            application.Dispatcher.Invoke(() =>
            {
                if (_spinnerView != null)
                {
                    return;
                }

                Window owner = application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application.MainWindow;
                _spinnerView = new LoadingSpinnerView
                {
                    DataContext = new LoadingSpinnerViewModel()
                };
                if (owner != null && owner.IsLoaded)
                {
                    _spinnerView.Owner = owner;
                    _spinnerView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    owner.IsEnabled = false;
                    _disabledOwner = owner;
                }

                _spinnerView.Show();
            });
        }

        public static void CloseSpinnerView()
        {
            Application application = Application.Current;
            if (application == null)
            {
                return;
            }

            application.Dispatcher.Invoke(() =>
            {
                if (_disabledOwner != null)
                {
                    _disabledOwner.IsEnabled = true;
                    _disabledOwner = null;
                }

                if (_spinnerView != null)
                {
                    _spinnerView.Close();
                    _spinnerView = null;
                }
            });
        }
    }
}
