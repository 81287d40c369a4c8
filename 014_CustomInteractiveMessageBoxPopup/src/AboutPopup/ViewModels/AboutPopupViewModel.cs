/*
 * Dialog view model of Help > About: the application's name and description from the language
 * resources (the Ixmerix texts, as the shell and the menu show the Ixmerix name) and the version
 * of the program's assembly as major.minor.build, the form the shell shows.
 */
using System.Reflection;
using System.Windows;
using DialogWindow.Dialogs.DialogService;
using LanguageSupport.Properties;
using Prism.Commands;

namespace AboutPopup.ViewModels
{
    public class AboutPopupViewModel : DialogViewModelBase
    {
        public AboutPopupViewModel()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            Title = Resources.MENU_ABOUT;
            ApplicationName = Resources.GENERAL_IXMERIX_APPLICATION_NAME;
            AboutText = Resources.ABOUT_TEXT_IXMERIX;
            VersionText = $"{Resources.ABOUT_SOFTWARE_VERSION} {version.Major}.{version.Minor}.{version.Build}";
            CloseCommand = new DelegateCommand<object>(parameter => CloseDialog(parameter as Window));
        }

        public string ApplicationName { get; }

        public string AboutText { get; }

        public string VersionText { get; }

        public DelegateCommand<object> CloseCommand { get; }
    }
}
