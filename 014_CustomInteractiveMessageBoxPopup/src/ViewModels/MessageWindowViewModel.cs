/*
 * Shows a modal popup and returns which button closed it. The static MsgShow closes any popup
 * already open. On the UI dispatcher it then builds a new MessageWindowView owned by the main
 * window, fills in the text, labels, icon and buttons, and blocks in ShowDialog. Prism's
 * AutoWireViewModel gives the view its own instance of this class, which sizes the window to the
 * main window. That instance's command handler writes the static Result and closes the static
 * window. MsgShow then returns that Result, so the static fields are the only link between the two
 * halves.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using GallaVik.Enum;
using CustomInteractiveMessageBoxPopup.Views;
using LanguageSupport.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace CustomInteractiveMessageBoxPopup.ViewModels
{
    public class MessageWindowViewModel : BindableBase
    {


        /// <summary>
        /// Set by MsgShow to 1, 2 or 3 for the OK, OK/Cancel and OK/Cancel/custom button layouts.
        /// </summary>
        public static int Btnn;
        /// <summary>
        /// Written by the button handler and read by MsgShow once ShowDialog returns; it stays None
        /// if the window closes without a button click.
        /// </summary>
        public static MessagePopupResultTypes Result;
        private double _width;
        private double _height;

        /// <summary>
        /// The one open popup; it is static so the per-view instance's handler can close the window
        /// that the static MsgShow created.
        /// </summary>
        private static MessageWindowView _newMessageBox;

        #region Properties
        public DelegateCommand<object> UserClickResponseCommand { get; set; }



        /// <summary>
        /// Runs when the view is built, so Application.Current.MainWindow must already exist;
        /// copying its size lets the half-transparent window cover the owner while the white border
        /// stays centred.
        /// </summary>
        public MessageWindowViewModel()
        {
            UserClickResponseCommand = new DelegateCommand<object>(InputClickResponse);
            Width = Application.Current.MainWindow.ActualWidth;
            Height = Application.Current.MainWindow.ActualHeight;

        }
        /// <summary>
        /// Bound to the window's Width and Height in the XAML.
        /// </summary>
        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }
        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }
        /// <summary>
        /// Each button passes one of these values as its CommandParameter to
        /// UserClickResponseCommand.
        /// </summary>
        public MessagePopupResultTypes OKCommandParameter => MessagePopupResultTypes.OK;
        public MessagePopupResultTypes CancelCommandParameter => MessagePopupResultTypes.Cancel;
        public MessagePopupResultTypes CustomCommandParameter => MessagePopupResultTypes.Custom;

        private static readonly object LockObject = new object();

        private string _caption;
        public string Caption
        {
            get { return _caption; }
            set { SetProperty(ref _caption, value); }
        }

        #endregion

        #region Command Method
        /// <summary>
        /// Any parameter that is not a MessagePopupResultTypes is recorded as None; closing the
        /// window ends the ShowDialog call that MsgShow is blocked in.
        /// </summary>
        private void InputClickResponse(object parameter)
        {
            if (parameter is MessagePopupResultTypes)
            {
                Result = (MessagePopupResultTypes)parameter;
            }
            else
            {
                Result = MessagePopupResultTypes.None;
            }

            _newMessageBox.Close();
            // Clearing the field stops the next MsgShow from closing this window a second time.
            _newMessageBox = null;

        }
        #endregion


        public enum CyButtons
        {
            Ok,
            OkCancel,
            YesNo
        }

        // Message box that shows the backend error text for the error code, or the given message
        public static MessagePopupResultTypes MsgShow(string errorCode, string mes, MessagePopupButtonTypes btnType, MessagePopupTypes type, string okButton = null, string cancelButton = null, string customButton = null)
        {
            // For example, errorCode "42" looks up the resource key "ERROR_BACKEND_42" in the
            // language resources.
            string keyLanguage = "ERROR_BACKEND_" + errorCode;
            string result = Resources.ResourceManager.GetString(keyLanguage);           

            // A missing key makes GetString return null, so the caller's mes is kept whenever no
            // non-empty translation exists.
            if (!string.IsNullOrEmpty(result))
            {
                mes = result;
            }

            return MsgShow(mes, btnType, type, okButton, cancelButton, customButton);
        }
        // Message box that displays message, icon and buttons
        public static MessagePopupResultTypes MsgShow(string mes, MessagePopupButtonTypes btnType, MessagePopupTypes type, string okButtonText = null, string cancelButtonText = null, string customButtonText = null)
        {
            // Only one popup is kept at a time, so a popup that is still open is closed before the
            // new one replaces it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_newMessageBox != null)
                {
                    _newMessageBox.Close();
                    _newMessageBox = null;
                }
            });



            // Invoke runs synchronously on the UI thread, so a caller on a worker thread also
            // waits until the popup closes, and Result is read only after that.
            Application.Current.Dispatcher.Invoke(() =>
            {
                {

                    // Setting the main window as Owner keeps the popup above it and lets
                    // CenterOwner place it there.
                    _newMessageBox = new MessageWindowView
                    {
                        Owner = Application.Current.MainWindow
                    };
                    // Reset first, so an answer from an earlier popup cannot be returned for this
                    // one.
                    Result = MessagePopupResultTypes.None;
                    _newMessageBox.txtblockmessage.Text = mes;
                    {
                        // A null or empty label keeps the default text from the XAML.
                        if (!string.IsNullOrEmpty(okButtonText))
                            _newMessageBox.okButton.Content = okButtonText;
                        if (!string.IsNullOrEmpty(cancelButtonText))
                            _newMessageBox.cancelButton.Content = cancelButtonText;
                        if (!string.IsNullOrEmpty(customButtonText))
                            _newMessageBox.customButton.Content = customButtonText;

                        // Exactly one of the four icon paths is left visible; Hidden rather than
                        // Collapsed keeps the 48-pixel icon cell the same size.
                        switch (type)
                        {
                            case MessagePopupTypes.ERROR:
                                Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Error.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                                _newMessageBox.patherror.Visibility = Visibility.Visible;
                                _newMessageBox.pathWarning.Visibility = Visibility.Hidden;
                                _newMessageBox.pathinfo.Visibility = Visibility.Hidden;
                                _newMessageBox.pathque.Visibility = Visibility.Hidden;
                                break;
                            case MessagePopupTypes.INFORMATION:
                                Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Information.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                                _newMessageBox.pathinfo.Visibility = Visibility.Visible;
                                _newMessageBox.patherror.Visibility = Visibility.Hidden;
                                _newMessageBox.pathWarning.Visibility = Visibility.Hidden;
                                _newMessageBox.pathque.Visibility = Visibility.Hidden;
                                break;
                            case MessagePopupTypes.QUESTION:
                                Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Question.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                                _newMessageBox.pathque.Visibility = Visibility.Visible;
                                _newMessageBox.patherror.Visibility = Visibility.Hidden;
                                _newMessageBox.pathWarning.Visibility = Visibility.Hidden;
                                _newMessageBox.pathinfo.Visibility = Visibility.Hidden;
                                break;
                            case MessagePopupTypes.WARNING:
                                Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Warning.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                                _newMessageBox.pathWarning.Visibility = Visibility.Visible;
                                _newMessageBox.patherror.Visibility = Visibility.Hidden;
                                _newMessageBox.pathinfo.Visibility = Visibility.Hidden;
                                _newMessageBox.pathque.Visibility = Visibility.Hidden;
                                break;
                        }
                        // Hidden buttons still take up their space in the right-aligned row, so
                        // OK, which is last in the panel, stays at the right edge in every layout.
                        switch (btnType)
                        {
                            case MessagePopupButtonTypes.OK:
                                Btnn = 1;
                                _newMessageBox.okButton.Visibility = Visibility.Visible;
                                _newMessageBox.cancelButton.Visibility = Visibility.Hidden;
                                _newMessageBox.customButton.Visibility = Visibility.Hidden;
                                break;
                            case MessagePopupButtonTypes.OK_CANCEL:
                                Btnn = 2;
                                _newMessageBox.okButton.Visibility = Visibility.Visible;
                                _newMessageBox.cancelButton.Visibility = Visibility.Visible;
                                _newMessageBox.customButton.Visibility = Visibility.Hidden;
                                break;
                            case MessagePopupButtonTypes.OK_CANCLE_CUSTOM:
                                Btnn = 3;
                                _newMessageBox.okButton.Visibility = Visibility.Visible;
                                _newMessageBox.cancelButton.Visibility = Visibility.Visible;
                                _newMessageBox.customButton.Visibility = Visibility.Visible;
                                break;
                        }
                        // Blocks here until a button click runs InputClickResponse, which closes
                        // the window.
                        _newMessageBox.ShowDialog();
                    }
                }
            });
            // Returns OK, Cancel or Custom for the button pressed, or None if the window closed
            // some other way.
            return Result;
        }
    }
}
