/*
 * Reads up to ten entries from the connected sensor's error log into a bindable collection, and
 * can write them, together with the sensor's version numbers, to a CSV file. The constructor picks
 * the sensor object by product type, creates an empty code table and starts the first read. Both
 * the code table and the rows are built through the application dispatcher, so the bound
 * collection only changes on the UI thread. Each read first fetches the version on a worker
 * thread, then clears and rebuilds the rows, looking up every code in the table. Save and Refresh
 * are exposed as commands and reuse the state left by the last read.
 */
using GallaVik.Enum;
using GallaVik.Singletons;
using CustomInteractiveMessageBoxPopup.ViewModels;
using DialogWindow.Dialogs.DialogService;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using TaltaNia;
using Com.AgvSensorWrapper.Sensor;
using static Com.AgvSensorWrapper.Sensor.WAgvSensor;
using WUtils;
using LanguageSupport.Properties;

namespace ErrorLog.ViewModels
{
    /// <summary>
    /// Dialog view model behind the error log DataGrid; it raises its own PropertyChanged, which
    /// the Width and Height setters use.
    /// </summary>
    public class ErrorLogViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        #region HELPERS

        private Prism.Regions.IRegionManager _regionManager;
        private Prism.Events.IEventAggregator _eventAggregator;

        public Action FinishInteraction { get; set; }
        /// <summary>
        /// Rows bound to the DataGrid; they are cleared and refilled on every read, and Save writes
        /// its CSV rows from them.
        /// </summary>
        public ObservableCollection<Models.ErrorLogModel> errorLogModels { get; set; }
        /// <summary>
        /// Maps an error code, written as its decimal text, to a name, a second text value and a
        /// recommended fix; this class only reads the first and third items.
        /// </summary>
        public Dictionary<string, (string, string, string)> ErrorLogDictionary { get; set; }

        public DataTable table;
        /// <summary>
        /// Sensor chosen in the constructor from the selected product type; it stays null for any
        /// product type not listed there.
        /// </summary>
        private TaltaNia.TaltaNiaSensor _sensorWrapper;
        /// <summary>
        /// Version read by GetHardwareVersionAsync; Save formats its fields into the CSV version
        /// row, so it holds the values from the latest read.
        /// </summary>
        private WSoftwareVersion version;

        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand<object> CloseButtonCommand { get; set; }
        /// <summary>
        /// Version, revision and prototype joined with dots and left unpadded, then copied into
        /// every row; for example, 2, 5 and 7 give 2.5.7.
        /// </summary>
        public string ConnectedProductHardwareVersionDetails { get; set; }
        public DateTime datecalulcation { get; set; }
        /// <summary>
        /// Uses the running application's dispatcher and falls back to the calling thread's
        /// dispatcher when no application object exists.
        /// </summary>
        private Dispatcher AppDispatcher => Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        #endregion

        #region LANGUAGE TEXT CHANGE NOTIFY

        /// <summary>
        /// Upper-cased column titles read from resources once at construction; Save writes them as
        /// the CSV row header, and no change notification is raised for them, so they keep their
        /// initial text.
        /// </summary>
        public string SnoHeader { get; set; } = Resources.ERROR_LOG_NUMBER.ToUpper();
        public string ErrorHeader { get; set; } = Resources.ERROR_LOG_ERROR.ToUpper();
        public string ErrorCodeHeader { get; set; } = Resources.ERROR_LOG_ERROR_CODE.ToUpper();
        public string ErrorDateHeader { get; set; } = Resources.ERROR_LOG_DATE.ToUpper();
        public string RecommendationHeader { get; set; } = Resources.ERROR_LOG_RECOMMENDANTION.ToUpper();
        public string VersionHeader { get; set; } = Resources.ERROR_LOG_VERSION.ToUpper();
        #endregion

        public ErrorLogViewModel()
        {

        }

        /// <summary>
        /// Order matters here: the sensor is chosen before the two loads start, and the collection
        /// and empty dictionary are created first so that a read finishing early finds non-null
        /// objects.
        /// </summary>
        public ErrorLogViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            this._regionManager = regionManager;
            this._eventAggregator = eventAggregator;

            // Each product type maps to one shared sensor object; the read later casts it to the
            // concrete sensor class according to the same product type.
            switch (AppState.Instance.SelectedDevice.ProductType)
            {
                case ProjectModel.Monitoring:
                    _sensorWrapper = RawDataSingleton.Instance.Sensor;
                    break;
                case ProjectModel.Protection:
                case ProjectModel.FieldConfigurator:
                case ProjectModel.NG300_FieldConfigurator:
                    _sensorWrapper = NavigationSingleton.Instance.Sensor;
                    break;
                case ProjectModel.AGV:
                case ProjectModel.NG300_Monitoring:
                case ProjectModel.NG300_Protection:
                    _sensorWrapper = AnticollisionSingleton.Instance.Sensor;
                    break;
            }
            // Initial Load
            this.errorLogModels = new ObservableCollection<Models.ErrorLogModel>();
            // Starts empty so lookups are valid before InitializeDictionaryAsync replaces it; an
            // entry processed before the replacement is shown as unknown.
            this.ErrorLogDictionary = new Dictionary<string, (string, string, string)>();
            // RELAY COMMAND
            this.CloseButtonCommand = new DelegateCommand<object>(Close);
            this.RefreshCommand = new DelegateCommand(Refresh);
            this.SaveCommand = new DelegateCommand(Save);
            table = new DataTable();

            // Neither call is awaited; the table fill and the log read each post their work to the
            // dispatcher, and the read posts only after the version has been fetched.
            InitializeDictionaryAsync();
            GetErroLogFromBEAsync();
            // Sizes the dialog to the main window's current rendered size; ActualWidth and
            // ActualHeight are zero if that window has not been laid out yet.
            this.Width = Application.Current.MainWindow.ActualWidth;
            this.Height = Application.Current.MainWindow.ActualHeight;
        }
        #region WINDOW HANDLER


        private double _width;
        private double _height;

        /// <summary>
        /// Raised by OnPropertyChanged; the Width and Height setters are its only callers here.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public double Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    // A null property name tells WPF bindings that every property of this object
                    // may have changed, so all bindings refresh, not only Width.
                    OnPropertyChanged(null);
                }
            }
        }

        public double Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged(null);
                }
            }
        }
        #endregion
        #region SAVE METHODS

        /// <summary>
        /// Shows a CSV save dialog and returns the chosen path, or an empty string when the user
        /// cancels; it must run on the UI thread because it opens a modal dialog.
        /// </summary>
        private static string GetCompleteFilePath()
        {
            var dialog = new SaveFileDialog();

            dialog.Title = "Save As";
            // The suggested name is ErrorLog_ followed by the device type text and the current
            // time; every space, including the one between the date and time parts, becomes an
            // underscore, and hh gives the hour on a 12-hour clock.
            dialog.FileName = ("ErrorLog_" + GallaVik.GlobalVariables.ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport + DateTime.Now.ToString("yyyy-MM-dd hh-mm-ss")).Replace(" ", "_");
            dialog.Filter = "Csv file (*.csv)|*.csv";

            if (dialog.ShowDialog() == true)
            {
                return dialog.FileName;
            }

            return String.Empty;
        }
        #endregion


        #region DELEGATE COMMAND METHODS

        /// <summary>
        /// Builds the whole CSV in memory and writes it at once. The work is posted to the
        /// dispatcher because the save dialog and the bound collection belong to the UI thread, so
        /// the worker thread only schedules it.
        /// </summary>
        private async void Save()
        {
            await Task.Run(() =>
            {
                AppDispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // GET FILE PATH IN WRITE MODE
                        string path = GetCompleteFilePath();
                        // A cancelled dialog ends the save with no file and no popup.
                        if (String.IsNullOrEmpty(path))
                            return;

                        // USE STRING BUILDER
                        StringBuilder data = new StringBuilder();
                        string header = string.Format("{0},{1},{2},{3},{4}", Resources.ERROR_LOG_HARDWARE_VERSION.ToUpper(), Resources.ERROR_LOG_FIRMWARE_VERSION.ToUpper(), Resources.ERROR_LOG_FIRMWARE_REVISION.ToUpper(),
                            Resources.ERROR_LOG_PROTOTYPE.ToUpper(), Resources.ERROR_LOG_CAN.ToUpper());
                        data.AppendLine(header);

                        // D2 pads to two digits and D3 to three, so hardware 3, version 2,
                        // revision 5 and prototype 7 become 03, 02, 05 and 007; the CAN number is
                        // written unpadded.
                        var line = string.Format("{0},{1},{2},{3},{4}", version.HardwareVersion.ToString("D2"),
                            version.Version.ToString("D2"), version.Revision.ToString("D2"), version.Prototype.ToString("D3"),
                            version.CanNumber.ToString());
                        data.AppendLine(line);

                        // The row header and every data row end with a comma, so each of these
                        // lines has an empty last field.
                        string header1 = string.Format("{0},{1},{2},{3},{4},{5},", SnoHeader, ErrorHeader, ErrorCodeHeader, ErrorDateHeader, RecommendationHeader, VersionHeader);
                        data.AppendLine(header1);
                        // Rows are written in collection order, which is the order read from the
                        // sensor, with at most ten of them.
                        for (int i = 0; i < errorLogModels.Count; i++)
                        {
                            string line1 = string.Format("{0},{1},{2},{3},{4},{5},", errorLogModels[i].Sno, errorLogModels[i].ErrorName, errorLogModels[i].ErrorCode, errorLogModels[i].ErrorDate, errorLogModels[i].ErrorSolution, errorLogModels[i].ErrorHardwareVersion);
                            data.AppendLine(line1);
                        }
                        // Overwrites any existing file at the path; Encoding.UTF8 writes a byte
                        // order mark before the text.
                        File.WriteAllText(path, data.ToString(), Encoding.UTF8);

                        data.Clear();

                        MessageWindowViewModel.MsgShow(Resources.POPUP_FILE_SAVED + " " + path, MessagePopupButtonTypes.Ok, MessagePopupTypes.Information);
                    }
                    catch
                    {
                        // Any exception while building or writing the file shows the generic
                        // failure popup, without the exception text.
                        MessageWindowViewModel.MsgShow(Resources.POPUP_FILE_SAVE_FAILED, MessagePopupButtonTypes.Ok, MessagePopupTypes.Error);
                    }
                }));
            });
        }

        /// <summary>
        /// Rebuilds the list through the same path as the initial load, including a new version
        /// read, so a later Save uses fresh version values.
        /// </summary>
        private async void Refresh()
        {
            await Task.Run(() => GetErroLogFromBEAsync());
        }

        #endregion
        #region ERROR LOG MSIL METHODS

        /// <summary>
        /// This attribute lets handlers in the attributed method catch corrupted-state exceptions
        /// such as access violations, which .NET Framework otherwise does not deliver to managed
        /// catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private int CalculateErrorDate(int errorLogTime)
        {
            var runHours = _sensorWrapper.GetRuntimeHours();
            var errorLogRuntime = errorLogTime;
            // Turns run hours into whole days with integer division and returns the distance to
            // the given day value; 250 run hours give 10 days, so an entry of 3 gives 7 and an
            // entry of 12 gives 2.
            return Math.Abs(runHours / 24 - errorLogRuntime);
        }

        [HandleProcessCorruptedStateExceptions]
        private async void GetErroLogFromBEAsync()
        {
            try
            {
                await GetHardwareVersionAsync();
            }
            catch (Exception ex)
            {
                AppDispatcher.BeginInvoke(new Action(() =>
                {
                    MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(ex.Message + Resources.POPUP_UNABLE_READ_ERROR
                        , MessagePopupButtonTypes.Ok, MessagePopupTypes.Error);
                }));
                return;
            }

            await Task.Run(() =>
            {
                List<WRawDataError> errors = null;
                Exception readError = null;
                try
                {
                    // The cast follows the product type; a wrapper of another class makes the
                    // cast throw, and the catch below reports it.
                    switch (AppState.Instance.SelectedDevice.ProductType)
                    {
                        case (ProjectModel.Monitoring):
                        case (ProjectModel.Protection):
                        case (ProjectModel.FieldConfigurator):
                        case (ProjectModel.NG300_FieldConfigurator):
                            errors = ((WRawDataSensor)_sensorWrapper).GetErrorLog();
                            break;
                        case (ProjectModel.AGV):
                        case (ProjectModel.NG300_Monitoring):
                        case (ProjectModel.NG300_Protection):
                            errors = ((WAgvSensor)_sensorWrapper).GetErrorLog();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    readError = ex;
                }

                AppDispatcher.BeginInvoke(new Action(async () =>
                {
                    try
                    {
                        // Clearing first makes a refresh replace the list; if the read above
                        // failed, the list stays empty.
                        errorLogModels.Clear();
                        if (readError != null)
                            ExceptionDispatchInfo.Capture(readError).Throw();

                        // A null log adds no rows and leaves the list empty after the clear.
                        if (errors != null)
                        {
                            uint count = 0;
                            // Only the first ten entries are shown; count rises on every pass, so
                            // serial numbers run from 1 to 10 in log order whether or not the code
                            // is known.
                            for (int i = 0; i < errors.Count && i < 10; i++)
                            {
                                count++;
                                // The numeric code is turned into text to match the dictionary
                                // keys, so code 112 finds the entry keyed 112.
                                string _errorKey = errors[i].ErrorCode.ToString();
                                // The date value is shown as stored in the entry, without
                                // conversion.
                                int _errorDate = errors[i].ErrorDate;
                                if (ErrorLogDictionary.ContainsKey(_errorKey))
                                {
                                    // The name comes from the first tuple item and the fix from
                                    // the third; the displayed code is the matched key, which
                                    // equals the code text.
                                    string _errorMessage = ErrorLogDictionary.FirstOrDefault(x => x.Key == _errorKey).Value.Item1;
                                    string _errorSolution = ErrorLogDictionary.FirstOrDefault(x => x.Key == _errorKey).Value.Item3;
                                    string _errorDisplay = ErrorLogDictionary.FirstOrDefault(x => x.Key == _errorKey).Key;
                                    errorLogModels.Add(new Models.ErrorLogModel
                                    {
                                        Sno = (int)count,
                                        ErrorCode = _errorDisplay,
                                        ErrorDate = _errorDate.ToString(),
                                        ErrorHardwareVersion = ConnectedProductHardwareVersionDetails,
                                        ErrorName = _errorMessage,
                                        ErrorSolution = _errorSolution
                                    });
                                }
                                else
                                {
                                    // Codes missing from the table keep their raw code and show
                                    // the unknown resource text as both name and fix.
                                    string _errorMessage = Resources.ERROR_LOG_UNKNOWN.ToString();
                                    string _errorSolution = Resources.ERROR_LOG_UNKNOWN.ToString();
                                    string _errorDisplay = _errorKey;
                                    errorLogModels.Add(new Models.ErrorLogModel
                                    {
                                        Sno = (int)count,
                                        ErrorCode = _errorDisplay,
                                        ErrorDate = _errorDate.ToString(),
                                        ErrorHardwareVersion = ConnectedProductHardwareVersionDetails,
                                        ErrorName = _errorMessage,
                                        ErrorSolution = _errorSolution
                                    });
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the block above, including a sensor read or cast error,
                        // shows the exception message followed by the read-failure text.
                        MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(ex.Message + Resources.POPUP_UNABLE_READ_ERROR
                            , MessagePopupButtonTypes.Ok, MessagePopupTypes.Error);
                    }
                }));
            });
        }

        [HandleProcessCorruptedStateExceptions]
        private async Task GetHardwareVersionAsync()
        {
            await Task.Run(() =>
            {
                version = _sensorWrapper.GetVersion();
                ConnectedProductHardwareVersionDetails = version.Version.ToString() + "." + version.Revision.ToString() + "." + version.Prototype.ToString();

            });
        }

        /// <summary>
        /// Replaces ErrorLogDictionary on the UI thread with the fixed code table; readers see the
        /// empty table until the posted work runs.
        /// </summary>
        private async void InitializeDictionaryAsync()
        {
            await Task.Run(() =>
            {
                AppDispatcher.BeginInvoke(new Action(() =>
                {
                    // Several codes share one name and fix, and a code not listed here goes to the
                    // unknown branch of the read. Keys must stay unique, because a duplicate key
                    // in this initializer throws when the table is built.
                    ErrorLogDictionary = new Dictionary<string, (string, string, string)>()
                    {
                        { "101", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "102", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "103", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "104", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "105", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "106", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "107", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "108", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "109", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },
                        { "110", ( Resources.ERROR_SYSTEM_ERROR, "32768", Resources.ERROR_LOG_REBOOT_OR_REPLACE_SENSOR ) },

                        { "112", ( Resources.ERROR_INTERNAL_VOLTAGE_ERROR, "12800", Resources.ERROR_LOG_CHECK_POWER_SUPPLY ) },

                        { "114", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "115", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "116", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "117", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "118", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "119", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "120", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "121", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "122", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "123", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "124", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "125", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },

                        { "129", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },

                        { "131", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "132", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "133", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },

                        { "134", ( Resources.ERROR_TEMPERATURE_ERROR, "16384", Resources.ERROR_LOG_CHECK_POWER_SUPPLY ) },
                        { "135", ( Resources.ERROR_TEMPERATURE_ERROR, "16384", Resources.ERROR_LOG_CHECK_POWER_SUPPLY ) },

                        { "136", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "137", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "138", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "139", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "140", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "141", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "142", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "143", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "144", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "145", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                        { "146", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },

                        { "201", ( Resources.ERROR_POWER_SUPPLY_ERROR, "12544", Resources.ERROR_LOG_CHECK_POWER_SUPPLY ) },

                        { "202", ( Resources.ERROR_TEMPERATURE_ERROR, "16384", Resources.ERROR_LOG_CHECK_AMBIENT_TEMPERATURE ) },
                        { "205", ( Resources.ERROR_TEMPERATURE_ERROR, "16384", Resources.ERROR_LOG_CHECK_AMBIENT_TEMPERATURE ) },
                        { "206", ( Resources.ERROR_TEMPERATURE_ERROR, "16384", Resources.ERROR_LOG_CHECK_AMBIENT_TEMPERATURE ) },

                        { "207", ( Resources.ERROR_HARDWARE_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },

                        { "208", ( Resources.ERROR_TEMPERATURE_ERROR, "16384", Resources.ERROR_LOG_CHECK_AMBIENT_TEMPERATURE ) },

                        { "307", ( Resources.ERROR_INTERNAL_COMMUNICATION_ERROR, "28688", Resources.ERROR_LOG_CHECK_ETHERNET_CONNECTION ) },

                        { "322", ( Resources.ERROR_INTERNAL_COMMUNICATION_ERROR, "28688", Resources.ERROR_LOG_CHECK_ETHERNET_CONNECTION ) },
                        { "323", ( Resources.ERROR_INTERNAL_COMMUNICATION_ERROR, "28688", Resources.ERROR_LOG_CHECK_ETHERNET_CONNECTION ) },
                        { "324", ( Resources.ERROR_INTERNAL_COMMUNICATION_ERROR, "28688", Resources.ERROR_LOG_CHECK_ETHERNET_CONNECTION ) },
                        { "325", ( Resources.ERROR_INTERNAL_COMMUNICATION_ERROR, "28688", Resources.ERROR_LOG_CHECK_ETHERNET_CONNECTION ) },

                        { "402", ( Resources.ERROR_EXTERNAL_ERROR, "20480", Resources.ERROR_LOG_CHECK_WINDOW_POLUTION_AND_MASKING ) },
                        { "405", ( Resources.ERROR_EXTERNAL_ERROR, "20480", Resources.ERROR_LOG_CHECK_WINDOW_POLUTION_AND_MASKING ) },

                        { "510", ( Resources.ERROR_ETHERNET_COMMUNICATION_ERROR, "28704", Resources.ERROR_LOG_CHECK_ETHERNET_CONNECTION ) },
                        { "518", ( Resources.ERROR_ETHERNET_COMMUNICATION_ERROR, "28704", Resources.ERROR_LOG_CHECK_ETHERNET_CONNECTION ) },

                        { "998", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_UNKNOWN ) },
                        { "999", ( Resources.ERROR_INTERNAL_ERROR, "20480", Resources.ERROR_LOG_REBOOT_SENSOR ) },
                    };

                }));
            });
        }
        #endregion
        #region CLOSE WINDOW METHODS
        private void Close(object parameter)
        {
            // Closes the dialog through the base class, passing the command parameter if it is a
            // Window and null otherwise.
            base.CloseDialog(parameter as Window);
        }
        #endregion
    }
}
