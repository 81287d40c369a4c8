/*
 * Runs one field teach-in on the sensor and reports its progress. StartTeachIn stops any learning
 * still running, converts the reduction to millimetres, starts a background poll and then asks the
 * sensor to learn. The poll reads the status every 200 ms, applies button and progress changes
 * through the dispatcher, and ends on abort, error or completion. The Abort and Finish commands,
 * the retry prompt and the unexpected-abort prompt all end in CloseWindow, which publishes a
 * status event and can reopen the settings dialog with the same values. _isAbortedByUser is shared
 * between the UI thread and the poll thread.
 */
using Com.AgvSensorWrapper.Sensor;
using DialogWindow.Dialogs.DialogService;
using LanguageSupport.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GallaVik.Enum;
using System.Windows;
using static CustomInteractiveMessageBoxPopup.ViewModels.MessageWindowViewModel;
using WUtils;
using WEnumerations;
using GallaVik.Singletons;
using AnticollisionDataModel.TeachInModel;
using PelroVo;
using Visibility = System.Windows.Visibility;

namespace DeviceTeachIn.ViewModels
{
    public class DeviceTeachInInProgressViewModel : DialogWindow.Dialogs.DialogService.DialogViewModelBase, INotifyPropertyChanged
    {

        #region Fileds
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        private WAgvSensor _sensorWrapper;
        private MeasurmentUnit _currentUnit;
        private double _currentFieldReduction;
        private ZoneTypeEnum _currentZoneType;
        private int _currentFieldSet;
        #endregion
        /// <summary>
        /// Set only by the Abort command and cleared by StartTeachIn; it tells the poll that a
        /// MeasureAbort status was requested from here, so no unexpected-abort prompt is shown.
        /// </summary>
        private bool _isAbortedByUser;
        /// <summary>
        /// Assigned by the view when it loads; HandlError closes only when it has been set.
        /// </summary>
        public Window CurrentWindow { get; set; }
        #region Properties
        public DelegateCommand<object> AbortCommand { get; set; }
        public DelegateCommand<object> FinishCommand { get; set; }

        private double _width;
        private double _height;
        private Visibility _progressBarVisibility;
        private bool _isAbortEnabled;
        private bool _isFinishEnabled;
        #endregion
        public DeviceTeachInInProgressViewModel()
        {

        }

        public DeviceTeachInInProgressViewModel(IRegionManager regionManager, IEventAggregator eventAggregator,
            ZoneTypeEnum currentZoneType,
            int currentFieldSet,
           MeasurmentUnit unit = MeasurmentUnit.METRIC, double fieldReductionValue = 0)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _currentUnit = unit;
            _currentFieldReduction = fieldReductionValue;
            _currentZoneType = currentZoneType;
            _currentFieldSet = currentFieldSet;

            // The dialog takes the main window's size as it is at the moment of construction.
            Width = System.Windows.Application.Current.MainWindow.ActualWidth;
            Height = System.Windows.Application.Current.MainWindow.ActualHeight;

            // The sensor is taken from AnticollisionSingleton.Instance once and kept for all later
            // calls.
            _sensorWrapper = GallaVik.Singletons.AnticollisionSingleton.Instance.Sensor;
            InitUI();
            AbortCommand = new DelegateCommand<object>(Abort);
            FinishCommand = new DelegateCommand<object>(Finish);


        }

        /// <summary>
        /// Both buttons start disabled and the progress bar visible; the poll enables the buttons
        /// once the sensor reports MeasureStarted.
        /// </summary>
        private void InitUI()
        {
            ProgressBarVisibility = Visibility.Visible;
            IsAbortEnabled = false;
            IsFinishEnabled = false;
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter passes null, which WPF treats as a change of all properties, so each
        /// assignment refreshes every binding of this view model.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public double Width
        {
            get => _width;
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public double Height
        {
            get => _height;
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public Visibility ProgressBarVisibility
        {
            get => _progressBarVisibility;
            set
            {
                if (_progressBarVisibility != value)
                {
                    _progressBarVisibility = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public bool IsAbortEnabled
        {
            get => _isAbortEnabled;
            set
            {
                if (_isAbortEnabled != value)
                {
                    _isAbortEnabled = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public bool IsFinishEnabled
        {
            get => _isFinishEnabled;
            set
            {
                if (_isFinishEnabled != value)
                {
                    _isFinishEnabled = value;
                    OnPropertyChanged(null);
                }

            }
        }

        /// <summary>
        /// Asks for confirmation first. On Yes it marks the abort as the user's before aborting the
        /// sensor, so the poll's MeasureAbort branch skips its own prompt; it then reopens the
        /// settings dialog.
        /// </summary>
        private void Abort(object parameter)
        {
            var popupResult = MsgShow(Resources.ANTICOLLISION_TEACHIN_ABORT_CONFIRM, MessagePopupButtonTypes.YesNo,
                MessagePopupTypes.Warning, Resources.GENERAL_CONFIRM);
            if (popupResult == MessagePopupResultTypes.Yes)
            {
                _isAbortedByUser = true;
                _sensorWrapper.AbortLearning();
                CloseWindow(true);
            }
        }

        /// <summary>
        /// Stops learning on the sensor and publishes the closing status without reopening the
        /// settings dialog.
        /// </summary>
        private void Finish(object parameter)
        {
            _sensorWrapper.StopLearning();
            CloseWindow();
        }

        /// <summary>
        /// Called by the view and again from HandlError on retry. It first stops any learning left
        /// running and blocks the calling thread for 500 ms. Both buttons stay disabled until the
        /// poll sees MeasureStarted.
        /// </summary>
        public void StartTeachIn()
        {
            _isAbortedByUser = false;
            _sensorWrapper.StopLearning();
            Thread.Sleep(500);

            IsAbortEnabled = false;
            IsFinishEnabled = false;

            // The sensor receives millimetres. An imperial entry of 19.685 in becomes 499.999 mm,
            // which Convert.ToUInt32 rounds to 500. Metric values pass as entered, rounded to a
            // whole number.
            double reduction = _currentFieldReduction;
            if (_currentUnit == MeasurmentUnit.IMPERIAL)
            {
                reduction = _currentFieldReduction * 25.4;
            }

            // Only the Near object size is passed to the sensor.
            var objectSize = _sensorWrapper.GetObjectSize().Near;
            // The poll is launched before StartLearning; its first status read comes only after
            // its first 200 ms delay.
            HandleTeachInStatus();
            _sensorWrapper.StartLearning(_currentFieldSet, _currentZoneType, Convert.ToUInt32(reduction), objectSize);
        }

        private void HandleTeachInStatus()
        {
            Task.Run(() =>
            {
                // msHelper counts the milliseconds waited since the last progress event; loop
                // turns false on the first terminal status.
                int msHelper = 0;
                var loop = true;
                do
                {
                    msHelper += 200;
                    Task.Delay(200).Wait();
                    // A status matched by none of the cases below keeps the loop running.
                    var status = _sensorWrapper.GetLearningStatus();
                    switch (status)
                    {
                        case FieldLearningStatusEnum.MeasureStarted:
                            // Bound properties are changed on the dispatcher thread. Every
                            // MeasureStarted poll enables Abort and Finish again.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                IsAbortEnabled = true;
                                IsFinishEnabled = true;
                            });
                            // Progress is published roughly every 800 ms. The counter grows by 200
                            // per poll, so the check passes on about the fourth poll (200, 400,
                            // 600, 800), and the publish resets it to 0.
                            Task.Run(() =>
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    if (msHelper % 800 == 0)
                                    {
                                        _eventAggregator.GetEvent<TeachInStatusEvent>().Publish(new TeachInDto()
                                        {
                                            ZoneType = _currentZoneType,
                                            FieldSetIndex = _currentFieldSet,
                                            MeasurmentUnit = _currentUnit,
                                            FieldReductionValue = _currentFieldReduction,
                                            LearningStatus = FieldLearningStatusEnum.MeasureStarted
                                        });
                                        msHelper = 0;
                                    }

                                });
                            });
                            break;
                        case FieldLearningStatusEnum.MeasureAbort:
                            loop = false;
                            // When the user aborted, the Abort command has already gone through
                            // CloseWindow, so here the loop only ends.
                            if (!_isAbortedByUser)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    //this message popup is blocking so the command request from the other thread is lost
                                    //the code bust be run on main thread so this request is not ignored
                                    var popupResult = MsgShow(Resources.ANTICOLLISION_TEACHIN_ABORTED, MessagePopupButtonTypes.YesNo, MessagePopupTypes.Warning); 
                                    // Only a Yes result publishes MeasureAbort and reopens the
                                    // settings dialog; CloseWindow then publishes a second event
                                    // with MeasureComplete.
                                    if (popupResult == MessagePopupResultTypes.Yes)
                                    {
                                        _eventAggregator.GetEvent<TeachInStatusEvent>().Publish(new TeachInDto()
                                        {
                                            ZoneType = _currentZoneType,
                                            FieldSetIndex = _currentFieldSet,
                                            MeasurmentUnit = _currentUnit,
                                            FieldReductionValue = _currentFieldReduction,
                                            LearningStatus = FieldLearningStatusEnum.MeasureAbort
                                        });
                                        CloseWindow(true);
                                    }
                                   
                                });
                            }
                            break;
                        case FieldLearningStatusEnum.MeasureError:
                            loop = false;
                            // Error and completion are both handled on the dispatcher, since they
                            // show prompts or change bound properties.
                            Application.Current.Dispatcher.Invoke(HandlError);
                            break;
                        case FieldLearningStatusEnum.MeasureComplete:
                            loop = false;
                            Application.Current.Dispatcher.Invoke(CompleteTeachIn);
                            break;
                    }
                } while (loop);
            });
        }

        /// <summary>
        /// Runs when the sensor reports completion. Learning is stopped, the progress bar hidden
        /// and only Finish left enabled, so the operator closes the dialog through Finish.
        /// </summary>
        private void CompleteTeachIn()
        {
            _sensorWrapper.StopLearning();
            ProgressBarVisibility = Visibility.Hidden;
            IsAbortEnabled = false;
            IsFinishEnabled = true;
        }

        /// <summary>
        /// Offers a retry. Yes restarts the whole sequence, which starts a new poll because this
        /// one has ended. No reopens the settings dialog, but only if the view has supplied its
        /// window.
        /// </summary>
        private void HandlError()
        {
            var popupResult = MsgShow(Resources.ANTICOLLISION_TEACHIN_UNEXPECTED_ABORT,
                MessagePopupButtonTypes.YesNo, MessagePopupTypes.Warning, Resources.GENERAL_RETRY);
            if (popupResult == MessagePopupResultTypes.Yes)
            {
                StartTeachIn();
            }
            else
            {
                if (CurrentWindow != null)
                {
                    CloseWindow(true);
                }
                
            }
        }

        /// <summary>
        /// Every exit path ends here, and it always publishes MeasureComplete with the current
        /// settings, whatever the outcome. When openTeachIn is true it also opens a new settings
        /// dialog prefilled with the same zone, field set, unit and reduction.
        /// </summary>
        private void CloseWindow(bool openTeachIn = false)
        {
            _eventAggregator.GetEvent<TeachInStatusEvent>().Publish(new TeachInDto()
            {
                ZoneType = _currentZoneType,
                FieldSetIndex = _currentFieldSet,
                MeasurmentUnit = _currentUnit,
                FieldReductionValue = _currentFieldReduction,
                LearningStatus = FieldLearningStatusEnum.MeasureComplete
            });
            if (openTeachIn)
            {
                var deviceTeachinViewModel = new DeviceTeachInViewModel(_regionManager, _eventAggregator, _currentZoneType, _currentFieldSet, _currentUnit, _currentFieldReduction);
                DialogService.OpenDialog(deviceTeachinViewModel);
            }
        }
    }
}
