/*
 * Drives the application's menu bar and title bar as a Prism view model whose bindable flags
 * enable, hide or tick menu entries. Nearly all work passes through the event aggregator. Menu
 * commands and key bindings publish MenuActionsEvent and other events for other modules to act on.
 * Subscriptions to connection, recorder, MDI, settings, graph and sensor-type events rewrite the
 * flags. A few private fields (_isDeviceConnected, _isMDIStopped, _isRecordOpened,
 * _isHighlightReflectorsCheckmark) carry state between handlers, so the same event can produce
 * different flags depending on what came before. The constructor must run InitializeUI first, then
 * subscribe, build the commands and finally seed the window-state and enable flags.
 */
using GallaVik;
using GallaVik.Configuration;
using GallaVik.Enum;
using GallaVik.FileHelper;
using GallaVik.Menu;
using GallaVik.Project;
using GallaVik.Recorder;
using GallaVik.RegistryHelper;
using GallaVik.Settings;
using GallaVik.Singletons;
using DialogWindow.Dialogs.DialogService;
using ErrorLog.ViewModels;
using Microsoft.Win32;
using PDFViewerPopup.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using PelroVo;
using WEnumerations;
using CustomInteractiveMessageBoxPopup.ViewModels;
using LanguageSupport.Properties;
using AboutPopup.ViewModels;

namespace MenuHeaderMain.ViewModels
{
    /// <summary>
    /// Menu bar view model: every public Is...Enable/Enabled and ...Visibility property raises
    /// change notification through SetProperty, so assigning one is enough to update the bound menu
    /// entry; the commands only publish events or open dialogs.
    /// </summary>
    public class MenuHeaderMainViewModel : BindableBase
    {
        /// <summary>
        /// Injected services, kept for publishing and subscribing and for passing into the dialog
        /// view models this class creates; they are still null while InitializeUI runs.
        /// </summary>
        private IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;
        /// <summary>
        /// Supplies the recorder's working file path for SaveRecord and is handed to the network
        /// settings dialog.
        /// </summary>
        private ConfigurationHelper _configHelper;
        /// <summary>
        /// Default file name offered by the save dialogs in SaveRecord and ExportRecord; the user
        /// can change it in the dialog.
        /// </summary>
        private string _recordFileName = "RawdataRecord";
        /// <summary>
        /// Set when the recorder reports Idle and cleared when Recording starts; the Stopped and
        /// Exported cases read it to decide whether Play, and after Stopped also Export, stay
        /// available.
        /// </summary>
        private bool _isRecordOpened;
        /// <summary>
        /// Last connection state seen on ConnectSensorStatusEvent; the recorder handlers read it to
        /// choose chart and connect/disconnect flags, and OpenProject reads it to decide whether to
        /// ask about applying the project.
        /// </summary>
        private bool _isDeviceConnected;
        /// <summary>
        /// True after MdiStatusChangedEvent reports Stop and false after Run or Pause; keeps chart
        /// actions off when the recorder stops while the MDI is also stopped.
        /// </summary>
        private bool _isMDIStopped;
        /// <summary>
        /// Remembers the user's highlight-reflectors choice while a polar graph hides the tick, so
        /// that switching to another graph type restores it; the constructor starts it at true.
        /// </summary>
        private bool _isHighlightReflectorsCheckmark;
        /// <summary>
        /// Unit last announced through UnitChange; the unit commands compare against it, so
        /// choosing the active unit again publishes nothing and leaves the ticks alone.
        /// </summary>
        private WUtils.MeasurmentUnit _currentMeasurementUnit;
        /// <summary>
        /// Backing field for ImagePath, the last logo file chosen.
        /// </summary>
        private string imagePath;
        public MenuHeaderMainViewModel(IRegionManager regionManager, IEventAggregator eventAggregator, ConfigurationHelper configHelper)
        {
            // Runs before the services are stored because it only sets bindable properties and
            // reads the registry and AppState; anything added to it must not use _eventAggregator,
            // which is still null at this point.
            InitializeUI();

            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _configHelper = configHelper;
            // Matches the tick that InitializeUI shows for highlight reflectors, so the flag and
            // the visible tick agree from the start.
            _isHighlightReflectorsCheckmark = true;
            // Replaces the Visible default set by InitializeUI with the option saved in the
            // registry, so the settings-confirmation tick survives restarts.
            DisplayConfirmSettingsCheckVisibility = GallaVik.RegistryHelper.StarfleetRegistry.GetSettingsConfirm() ? Visibility.Visible : Visibility.Hidden;

            // The menu starts hidden by InitializeUI; this event reveals it and refreshes the
            // per-device entries for whatever device is selected by then.
            _eventAggregator.GetEvent<MenuVisibilityEvent>().Subscribe(() => ShowMenu());

            // Receives the new window state from outside, for example after a double-click on the
            // title bar, so the caption buttons and the state text follow changes not made through
            // SwitchState.
            _eventAggregator.GetEvent<WindowStateEvent>().Subscribe((item) =>
            {
                UpdateWindowStateVisibility(item);
                UpdateWindowStateText();
            });

            // Keyboard shortcuts reuse the same methods as the menu commands, so their guards
            // apply too: CloseProject returns unless IsCloseProjectEnable is set, and Undo and
            // Redo do nothing unless their flags are set. Actions not listed here are ignored.
            _eventAggregator.GetEvent<KeyBindingEvent>().Subscribe((action) =>
            {
                switch (action)
                {
                    case MenuActionsEnum.ProjectNew:
                        NewProject();
                        break;
                    case MenuActionsEnum.ProjectClose:
                        CloseProject();
                        break;
                    case MenuActionsEnum.ProjectSave:
                        SaveProjcet();
                        break;
                    case MenuActionsEnum.ProjectSaveAs:
                        SaveAsProject();
                        break;
                    case MenuActionsEnum.ProjectOpen:
                        OpenProject();
                        break;
                    case MenuActionsEnum.Undo:
                        Undo();
                        break;
                    case MenuActionsEnum.Redo:
                        Redo();
                        break;
                }
            });

            // Listens to the same event this class publishes, so its own new, open (with or without
            // apply), save and save-as actions enable Close Project at the moment of publishing,
            // and ProjectClose disables it. For example, SaveAsProject publishing ProjectSaveAs sets
            // IsCloseProjectEnable at once. Every other action leaves the flag unchanged.
            _eventAggregator.GetEvent<MenuActionsEvent>().Subscribe((MenuAction menuAction) =>
            {
                switch (menuAction.Action)
                {
                    case MenuActionsEnum.ProjectNew:
                    case MenuActionsEnum.ProjectOpen:
                    case MenuActionsEnum.ProjectOpenAndApply:
                    case MenuActionsEnum.ProjectSave:
                    case MenuActionsEnum.ProjectSaveAs:
                        IsCloseProjectEnable = true;
                        break;
                    case MenuActionsEnum.ProjectClose:
                        IsCloseProjectEnable = false;
                        break;
                    default:
                        break;
                }
            });
            // A null payload is ignored. The menu flags are updated first, because
            // DataRecorderHandler blocks until the UI thread has applied them, and only then does
            // a recording that has just ended open the save dialog.
            _eventAggregator.GetEvent<DataRecorderEvent>().Subscribe((RecorderInfo action) =>
            {
                if (action != null)
                {
                    DataRecorderHandler(action);

                    // Only the Recording-to-Stopped transition offers to save; stopping playback
                    // (Running to Stopped) does not.
                    if (action.ActualStatus == RecorderStatusEnum.Stopped && action.PreviousStatus == RecorderStatusEnum.Recording) 
                    {
                        SaveRecord();
                    }
                    // Rewinding keeps the current chart flag. During playback (Running or Paused)
                    // chart actions are on regardless of the device; otherwise they need a
                    // connected device whose MDI is not stopped. For example, Stopped with the
                    // device connected and MDI on Run gives true, and Stopped with the device
                    // disconnected gives false.
                    if (action.ActualStatus != RecorderStatusEnum.Rewinding)
                    {
                        if (action.ActualStatus == RecorderStatusEnum.Running || action.ActualStatus == RecorderStatusEnum.Paused)
                        {
                            IsChartActionEnabled = true;
                        }
                        else
                        {
                            if (!_isDeviceConnected)
                            {
                                IsChartActionEnabled = false;
                            }
                            else if (_isMDIStopped)
                            {
                                IsChartActionEnabled = false;
                            }
                            else
                            {
                                IsChartActionEnabled = true;
                            }
                        }
                    }
                }
            });

            // Undo and Redo mirror whatever the settings module last reported; a null payload
            // leaves them unchanged, and Undo and Redo themselves check these flags before
            // publishing.
            _eventAggregator.GetEvent<SettingsEvent>().Subscribe((SettingsMenuFeedback action) =>
            {
                if (action != null)
                {
                    IsUndoEnable = action.CanDisplayUndo;
                    IsRedoEnable = action.CanDisplayRedo;
                }
            });

            // On Connected, EnableMenuItem(true) first sets IsPlayerMenuEnabled to true and the
            // product check then overrides it, so ROAP_AC1100 ends with the player menu off. Any
            // status other than Connected is handled as a disconnection.
            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe((status) =>
            {
                if (status.Status == ConnectionStatus.Connected)
                {
                    EnableMenuItem(true);
                    if (status.ProductType == ProjectModel.ROAP_AC1100)
                    {
                        IsPlayerMenuEnabled = false;
                    }
                    else
                    {
                        IsPlayerMenuEnabled = true;
                    }
                    IsConnectEnable = false;
                    IsDisconnectEnable = true;

                    _isDeviceConnected = true;
                }
                else
                {
                    // EnableMenuItem(false) also turns chart actions and Record off, so a
                    // disconnect during playback disables chart actions until the next recorder
                    // status re-evaluates them.
                    EnableMenuItem(false);
                    IsConnectEnable = true;
                    IsDisconnectEnable = false;

                    _isDeviceConnected = false;
                }
            });

            // While reconnecting, only the entries that talk to the device are blocked;
            // Disconnected re-enables those five flags, and any other status leaves them as they
            // are.
            _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Subscribe((status) =>
            {
                switch (status)
                {
                    case ConnectionStatusEnum.Disconnected:
                        UpdateReconnectingUI(false);
                        break;
                    case ConnectionStatusEnum.Reconnecting:
                        UpdateReconnectingUI(true);
                        break;
                    default:
                        break;
                }
            });

            // Save and Save As follow the project-name check together, so an invalid name blocks
            // both the menu entries and the matching bindings.
            _eventAggregator.GetEvent<ProjectNameValidityChangeEvent>().Subscribe((isValid) => {
                IsSaveAsEnable = isValid;
                IsSaveEnable = isValid;
            });

            // Run and Pause both count as active; Stop turns chart actions off even during
            // playback, until the next recorder status other than Rewinding recomputes the flag.
            _eventAggregator.GetEvent<MdiStatusChangedEvent>().Subscribe((status) =>
            {
                switch (status)
                {
                    case MDIStatusEnum.Pause:
                    case MDIStatusEnum.Run:
                        IsChartActionEnabled = true;
                        _isMDIStopped = false;
                        break;
                    case MDIStatusEnum.Stop:
                        IsChartActionEnabled = false;
                        _isMDIStopped = true;
                        break;
                    default:
                        break;
                }
            });

            // A polar graph disables the entry and hides the tick but keeps
            // _isHighlightReflectorsCheckmark, so the earlier choice reappears on the next
            // non-polar graph. Nothing is published here, so the chart is not told about the
            // change.
            _eventAggregator.GetEvent<GraphTypeChangeEvent>().Subscribe((graphType) =>
            {
                if (graphType == GraphTypeEnum.Polar)
                {
                    IsHighlightReflectorsEnabled = false;
                    HighlightReflectorsCheckVisibility = Visibility.Hidden;
                }
                else
                {
                    IsHighlightReflectorsEnabled = true;
                    HighlightReflectorsCheckVisibility = _isHighlightReflectorsCheckmark ? Visibility.Visible : Visibility.Hidden;
                }
            });

            // Unlike the graph-type handler, this one overwrites the remembered choice and
            // republishes it. A packet type without intensity therefore turns highlighting off in
            // the chart, and a later switch back to distance and intensity turns it on again.
            _eventAggregator.GetEvent<PacketTypeIsDistanceAndIntensityEvent>().Subscribe((isDistanceAndIntensity) =>
            {
                IsHighlightReflectorsEnabled = isDistanceAndIntensity;
                _isHighlightReflectorsCheckmark = isDistanceAndIntensity;
                HighlightReflectorsCheckVisibility = isDistanceAndIntensity ? Visibility.Visible : Visibility.Hidden;
                _eventAggregator.GetEvent<HighlightReflectorsVisibilityEvent>().Publish(HighlightReflectorsCheckVisibility);
            });

            // Both the menu toggle (ViewDisplayConfirmSettings) and any other publisher end up
            // here, which makes this handler the single place where the option is written to the
            // registry.
            _eventAggregator.GetEvent<DisplaySettingsDialogEvent>().Subscribe((isSettingsBoxDisplayed) =>
            {
                DisplayConfirmSettingsCheckVisibility = isSettingsBoxDisplayed ? Visibility.Visible : Visibility.Hidden;
                GallaVik.RegistryHelper.StarfleetRegistry.SetSettingsConfirm(isSettingsBoxDisplayed);
            });

            // The payload is not used; UpdateItemVisibility reads the selected device from
            // AppState instead.
            _eventAggregator.GetEvent<SensorTypeChangeEvent>().Subscribe((sensorType) =>
            {
                UpdateItemVisibility();
            });

            // Zoom is enabled only while the last reported screen path is exactly
            // "AnticollisionFieldsettingView"; any other path, including a differently cased one,
            // disables it.
            _eventAggregator.GetEvent<MenuItemVisibilityEvent>()
                .Subscribe((screenpath) =>
                {
                    if (screenpath == "AnticollisionFieldsettingView")
                    {
                        IsZoomEnabled = true;
                    }
                    else
                    {
                        IsZoomEnabled = false;
                    }
                });

            // Commands are created after the subscriptions; each simply forwards to a private
            // method, with no CanExecute, so the menu's enabled state comes only from the bound
            // Is...Enable properties.
            CloseButtonCommand = new DelegateCommand(CloseApplication);
            MinimizeButtonCommand = new DelegateCommand(MinimizeApplication);
            SwitchWindowStateCommand = new DelegateCommand(SwitchWindowState);

            NewProjectCommand = new DelegateCommand(NewProject);
            CloseProjectCommand = new DelegateCommand(CloseProject);
            SaveProjectCommand = new DelegateCommand(SaveProjcet);
            SaveAsProjectCommand = new DelegateCommand(SaveAsProject);
            OpenProjectCommand = new DelegateCommand(OpenProject);

            NetworkSettingsCommand = new DelegateCommand(NetworkSettings);
            ConnectCommand = new DelegateCommand(Connect);
            DisconnectCommand = new DelegateCommand(Disconnect);
            AddLogoCommand = new DelegateCommand(DeviceAddLogo);
            ErrorLogCommand = new DelegateCommand(ErrorLog);

            DevicePropertiesCommand = new DelegateCommand(DeviceProperties);
            ContaminationWindowCommand = new DelegateCommand(ContaminationWindow);

            UndoCommand = new DelegateCommand(Undo);
            RedoCommand = new DelegateCommand(Redo);
            ImportCommand = new DelegateCommand(Import);
            ExportCommand = new DelegateCommand(Export);
            ReadCommand = new DelegateCommand(Read);

            FactoryResetCommand = new DelegateCommand(FactoryReset);

            // The only command that takes a parameter: the culture code string that ChangeLanguage
            // switches on.
            ChangeLanguageCommand = new DelegateCommand<object>(ChangeLanguage);

            OpenRecordCommand = new DelegateCommand(OpenRecord);
            RecordCommand = new DelegateCommand(Record);
            PlayCommand = new DelegateCommand(Play);
            PauseCommand = new DelegateCommand(Pause);
            StopCommand = new DelegateCommand(Stop);
            ExportRecordCommand = new DelegateCommand(ExportRecord);

            GridCommand = new DelegateCommand(ViewGrid);
            AxisCommand = new DelegateCommand(ViewAxis);
            HighlightReflectorsCommand = new DelegateCommand(ViewHighlightReflectors);
            ZoomInCommand = new DelegateCommand(ViewZoomIn);
            ZoomOutCommand = new DelegateCommand(ViewZoomOut);
            FitToScreenCommand = new DelegateCommand(FitToScreen);
            Rotate90Command = new DelegateCommand(ViewRotate90);
            Rotate180Command = new DelegateCommand(ViewRotate180);
            Rotate270Command = new DelegateCommand(ViewRotate270);
            MirrorCommand = new DelegateCommand(ViewMirror);
            ResetRotationCommand = new DelegateCommand(ViewResetRotation);
            RealTimeMeasurementCommand = new DelegateCommand(ViewRealTimeMeasurement);
            UnitsMillimetersCommand = new DelegateCommand(ViewUnitsMillimeters);
            UnitsInchesCommand = new DelegateCommand(ViewUnitsInches);
            FullScreenCommand = new DelegateCommand(ViewFullScreen);
            DefaultViewCommand = new DelegateCommand(ViewDefault);
            DeviceDisplayCommand = new DelegateCommand(ViewDeviceDisplay);
            DisplayConfirmSettingsCommand = new DelegateCommand(ViewDisplayConfirmSettings);
            LightModeCommand = new DelegateCommand(ViewLightMode);

            AboutCommand = new DelegateCommand(About);
            UserGuideCommand = new DelegateCommand(UserGuide);
            LicenseAgreementCommand = new DelegateCommand(LicenseAgreement);
            StartingGuideCommand = new DelegateCommand(StartingGuide);
            ParameterGuideCommand = new DelegateCommand(ParameterGuide);
            UserNoteCommand = new DelegateCommand(UserNote);
            CommunicationProtocolCommand = new DelegateCommand(CommunicationProtocol);
            OperatingInstructionsCommand = new DelegateCommand(OperatingInstructions);

            // Seeds the caption buttons and text from the main window's current state, because no
            // WindowStateEvent has arrived yet. InitMenuItemEnable runs last, after all the
            // subscriptions, and sets the starting enable flags.
            UpdateWindowStateVisibility(Application.Current.MainWindow.WindowState);
            UpdateWindowStateText();
            InitMenuItemEnable();
        }

        /// <summary>
        /// Blocks or restores the five device dialogs together; it does not touch Connect or
        /// Disconnect, which stay under ConnectSensorStatusEvent and the recorder handler.
        /// </summary>
        private void UpdateReconnectingUI(bool isReconnecting)
        {
            IsNetworkSettingsEnable = !isReconnecting;
            IsDevicePropertiesEnabled = !isReconnecting;
            IsDeviceContaminationEnabled = !isReconnecting;
            IsErrorLogEnabled = !isReconnecting;
            IsDeviceSettingsEnabled = !isReconnecting;
        }

        /// <summary>
        /// Each call builds a new DeviceDetailsWindow view model, so the dialog never keeps state
        /// from an earlier opening.
        /// </summary>
        public void ViewDeviceDisplay()
        {
            var dlg = new DeviceDetailsWindow.ViewModels.DeviceDetailsWindowViewModel(_regionManager, _eventAggregator);

            DialogService.OpenDialog(dlg);

        }

        /// <summary>
        /// Loads the image file, stretches it to 160 by 80 pixels without keeping its aspect ratio,
        /// converts it with ConvertToRGB565 and cuts the result into bands of four rows each.
        /// Returns null if the file cannot be read or any step throws, so a caller must test for
        /// null, not only for an empty list.
        /// </summary>
        private List<byte[]> ConvertImageToRGB565Segments(string imagePath)
        {
            var segments = new List<byte[]>();

            try
            {
                using (Bitmap originalImage = new Bitmap(imagePath))
                {
                    // Source and target are both disposed by the using blocks before the segments
                    // are returned; the segments are separate arrays copied out of the converted
                    // buffer.
                    int targetWidth = 160;
                    int targetHeight = 80;

                    // Resize the image to 160x80
                    using (Bitmap resizedImage = new Bitmap(targetWidth, targetHeight))
                    {
                        using (Graphics graphics = Graphics.FromImage(resizedImage))
                        {
                            graphics.DrawImage(originalImage, 0, 0, targetWidth, targetHeight);
                        }

                        // Convert the resized image to RGB565 format
                        var rgb565Data = ConvertToRGB565(resizedImage);


                        // With 160 pixels of 2 bytes each, a row is 320 bytes and a band is 1280
                        // bytes; 80 rows give 20 bands. The height must stay a multiple of the
                        // band height, or the last Array.Copy would read past the end of the
                        // buffer.
                        int segmentHeight = 4; // 4 rows in each segment
                        int bytesPerRow = targetWidth * 2; // Each pixel is 2 bytes in RGB565

                        for (int i = 0; i < targetHeight; i += segmentHeight)
                        {
                            var segment = new byte[bytesPerRow * segmentHeight];
                            // i counts rows, so the source offset is i times the row length: band
                            // 0 starts at byte 0, band 1 at row 4 or byte 1280, and the last band
                            // at row 76 or byte 24320, ending exactly at 25600 = 160 * 80 * 2.
                            Array.Copy(rgb565Data, i * bytesPerRow, segment, 0, segment.Length);
                            segments.Add(segment);
                        }
                    }
                    return segments;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Walks the image row by row from left to right, packs each pixel into 16 bits and stores
        /// the low byte first, giving a little-endian, row-major buffer of exactly width * height *
        /// 2 bytes; alpha is dropped.
        /// </summary>
        private byte[] ConvertToRGB565(Image originalImage)
        {
            int width = originalImage.Width;
            int height = originalImage.Height;
            byte[] rgb565Bytes = new byte[width * height * 2]; // 2 bytes per pixel

            int byteIndex = 0;

            // Works on a Bitmap copy so GetPixel is available for any Image; the copy is disposed
            // here, and the caller keeps ownership of the image passed in.
            using (Bitmap bitmap = new Bitmap(originalImage))
            {
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Example: R=200, G=100, B=50 keeps the top 5, 6 and 5 bits. 200 & 0xF8 =
                        // 200, shifted left 8 gives 0xC800; 100 & 0xFC = 100, shifted left 3 gives
                        // 0x0320; 50 >> 3 = 6; so rgb565 = 0xCB26, stored as 0x26 and then 0xCB.
                        System.Drawing.Color pixelColor = bitmap.GetPixel(x, y);

                        // Convert 8-bit RGB to 5-6-5 format
                        ushort rgb565 = (ushort)(
                            ((pixelColor.R & 0xF8) << 8) | // Red: 5 bits
                            ((pixelColor.G & 0xFC) << 3) |  // Green: 6 bits
                            (pixelColor.B >> 3));           // Blue: 5 bits

                        // Split into two bytes
                        rgb565Bytes[byteIndex++] = (byte)(rgb565 & 0xFF); // Low byte
                        rgb565Bytes[byteIndex++] = (byte)(rgb565 >> 8);   // High byte
                    }
                }
            }

            return rgb565Bytes;
        }

        /// <summary>
        /// Path of the last logo image picked in DeviceAddLogo; the same string is the payload of
        /// SendLogoToDevice.
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                SetProperty(ref imagePath, value);
            }
        }

        /// <summary>
        /// Switches every device-dependent entry together on connect or disconnect. Connect and
        /// Disconnect are set by the caller, and of the transport flags only Record is touched; the
        /// connect handler may override IsPlayerMenuEnabled right after this call.
        /// </summary>
        private void EnableMenuItem(bool isEnabled)
        {
            IsDevicePropertiesEnabled = isEnabled;
            IsDeviceContaminationEnabled = isEnabled;
            IsDeviceAddLogoEnabled = isEnabled;
            IsErrorLogEnabled = isEnabled;
            IsNetworkSettingsEnable = isEnabled;
            IsDeviceSettingsEnabled = isEnabled;
            IsPlayerRecordEnable = isEnabled;
            IsChartActionEnabled = isEnabled;
            IsDeviceDetailsEnabled = isEnabled;
            IsPlayerMenuEnabled = isEnabled;
            IsFactoryResetEnabled = isEnabled;
        }

        /// <summary>
        /// Maps each recorder status to the player and file menu flags. Dispatcher.Invoke blocks
        /// until the UI thread has run the delegate, so statuses raised on a worker thread still
        /// set bindable properties on the UI thread, and the subscriber's next steps already see
        /// the new flags.
        /// </summary>
        private void DataRecorderHandler(RecorderInfo recInfo)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                if (recInfo != null)
                {
                    switch (recInfo.ActualStatus)
                    {
                        // Both failure statuses show the same error popup and leave every flag as
                        // it was.
                        case RecorderStatusEnum.InitFailed:
                        case RecorderStatusEnum.Error:
                                MessageWindowViewModel.MsgShow(Resources.POPUP_RECORDER_INITIALIZATION_FAILED, MessagePopupButtonTypes.Ok, MessagePopupTypes.Error);
                            break;
                        // A record is loaded and nothing is playing: every transport control
                        // except Pause and Stop is on, project entries are available, and
                        // _isRecordOpened is set for the later Stopped and Exported cases.
                        case RecorderStatusEnum.Idle:
                            IsPlayerOpenEnable = true;
                            IsPlayerRecordEnable = true;
                            IsPlayerPlayEnable = true;
                            IsPlayerPauseEnable = false;
                            IsPlayerStopEnable = false;
                            IsPlayerExportEnable = true;

                            IsFileNewProjectEnable = true;
                            IsFileOpenEnable = true;
                            _isRecordOpened = true;
                            break;
                        // Playback: only Pause and Stop are usable, and new or open project is
                        // blocked so the project cannot change under the player.
                        case RecorderStatusEnum.Running:
                            IsPlayerOpenEnable = false;
                            IsPlayerRecordEnable = false;
                            IsPlayerPlayEnable = false;
                            IsPlayerPauseEnable = true;
                            IsPlayerStopEnable = true;
                            IsPlayerExportEnable = false;
                            IsFileNewProjectEnable = false;
                            IsFileOpenEnable = false;
                            break;
                        // While recording, only Stop stays usable, and Connect, Disconnect and
                        // Network Settings are locked as well; _isRecordOpened is cleared, so a
                        // later Stop leaves Play off.
                        case RecorderStatusEnum.Recording:
                            _isRecordOpened = false;
                            IsPlayerOpenEnable = false;
                            IsPlayerRecordEnable = false;
                            IsPlayerPlayEnable = false;
                            IsPlayerPauseEnable = false;
                            IsPlayerStopEnable = true;
                            IsPlayerExportEnable = false;
                            IsFileNewProjectEnable = false;
                            IsFileOpenEnable = false;
                            IsConnectEnable = false;
                            IsDisconnectEnable = false;
                            IsNetworkSettingsEnable = false;
                            break;
                        case RecorderStatusEnum.Paused:
                            IsPlayerOpenEnable = false;
                            IsPlayerRecordEnable = false;
                            IsPlayerPlayEnable = true;
                            IsPlayerPauseEnable = false;
                            IsPlayerStopEnable = true;
                            IsPlayerExportEnable = false;
                            IsFileNewProjectEnable = false;
                            IsFileOpenEnable = false;
                            break;
                        // Play and Export depend on what happened before. Stopping playback of a
                        // loaded record keeps both on. Stopping a recording leaves Play off,
                        // because Recording cleared _isRecordOpened, but forces Export on so the
                        // new data can be exported. The connection entries are rebuilt from
                        // _isDeviceConnected because Recording had disabled them.
                        case RecorderStatusEnum.Stopped:
                            IsPlayerOpenEnable = true;
                            IsPlayerRecordEnable = true;
                            IsPlayerPlayEnable = _isRecordOpened;
                            IsPlayerPauseEnable = false;
                            IsPlayerStopEnable = false;
                            IsPlayerExportEnable = _isRecordOpened;
                            IsFileNewProjectEnable = true;
                            IsFileOpenEnable = true;

                            if (recInfo.PreviousStatus == RecorderStatusEnum.Recording)
                            {
                                IsPlayerExportEnable = true;
                            }

                            if (_isDeviceConnected)
                            {
                                IsConnectEnable = false;
                                IsDisconnectEnable = true;
                                IsNetworkSettingsEnable = true;
                            }
                            else
                            {
                                IsConnectEnable = true;
                                IsDisconnectEnable = false;
                                IsNetworkSettingsEnable = false;
                            }
                            break;
                        case RecorderStatusEnum.Rewinding:
                            // Treated as playback reaching the end only when the previous status
                            // was Running or REACHED_END and the position is past zero and at or beyond
                            // TotalFrame. Example: TotalFrame 500 and position 500 resets the
                            // controls as for Idle; position 120, or any earlier status, changes
                            // nothing.
                            if ((recInfo.PreviousStatus == RecorderStatusEnum.Running || recInfo.PreviousStatus == RecorderStatusEnum.REACHED_END) && recInfo.CurrentFramePosition > 0 &&
                                recInfo.CurrentFramePosition >= recInfo.TotalFrame)
                            {
                                IsPlayerOpenEnable = true;
                                IsPlayerRecordEnable = true;
                                IsPlayerPlayEnable = true;
                                IsPlayerPauseEnable = false;
                                IsPlayerStopEnable = false;
                                IsPlayerExportEnable = true;
                                IsFileNewProjectEnable = true;
                                IsFileOpenEnable = true;
                            }
                            break;
                        // Every player and project entry is off until Exported arrives.
                        case RecorderStatusEnum.Exporting:
                            IsPlayerOpenEnable = false;
                            IsPlayerRecordEnable = false;
                            IsPlayerPlayEnable = false;
                            IsPlayerPauseEnable = false;
                            IsPlayerStopEnable = false;
                            IsPlayerExportEnable = false;
                            IsFileNewProjectEnable = false;
                            IsFileOpenEnable = false;
                            break;
                        // Matches Stopped after playback, except that Play still depends on
                        // whether a record was opened; connection entries are not touched here.
                        case RecorderStatusEnum.Exported:
                            IsPlayerOpenEnable = true;
                            IsPlayerRecordEnable = true;
                            IsPlayerPauseEnable = false;
                            IsPlayerStopEnable = false;
                            IsPlayerExportEnable = true;
                            IsFileNewProjectEnable = true;
                            IsFileOpenEnable = true;
                            IsPlayerPlayEnable = _isRecordOpened;
                            break;
                        default:
                            break;
                    }
                }
            }));
        }

        /// <summary>
        /// Starting flags before any device or recorder event. In the player menu only Open is
        /// available; project entries are on; Undo and Redo wait for SettingsEvent; Connect is on
        /// and Disconnect off. It does not touch the device entries that EnableMenuItem controls.
        /// </summary>
        public void InitMenuItemEnable()
        {
            IsPlayerOpenEnable = true;
            IsPlayerRecordEnable = false;
            IsPlayerPlayEnable = false;
            IsPlayerPauseEnable = false;
            IsPlayerStopEnable = false;
            IsPlayerExportEnable = false;
            IsFileNewProjectEnable = true;
            IsFileOpenEnable = true;
            IsSaveEnable = true;
            IsSaveAsEnable = true;
            IsHighlightReflectorsEnabled = true;
            IsUndoEnable = false;
            IsRedoEnable = false;
            IsConnectEnable = true;
            IsDisconnectEnable = false;
            IsRotationEnabled = false;
            IsPlayerMenuEnabled = true;
        }

        #region Properties
        #region Application Name/Icon
        private string _applicationName;
        /// <summary>
        /// Title shown in the caption; InitializeUI sets it from the resources.
        /// </summary>
        public string ApplicationName
        {
            get { return _applicationName; }
            set { SetProperty(ref _applicationName, value); }
        }
        private object _applicationIcon;
        /// <summary>
        /// Typed as object so the caption can bind to the BitmapImage that InitializeUI creates.
        /// </summary>
        public object ApplicationIcon
        {
            get { return _applicationIcon; }
            set { SetProperty(ref _applicationIcon, value); }
        }
        #endregion

        #region Global Button Commands
        public DelegateCommand CloseButtonCommand { get; set; }
        public DelegateCommand MinimizeButtonCommand { get; set; }
        public DelegateCommand SwitchWindowStateCommand { get; set; }
        #endregion
        #region File Menu
        // File SubMenu
        public DelegateCommand NewProjectCommand { get; set; }
        public DelegateCommand CloseProjectCommand { get; set; }
        public DelegateCommand SaveProjectCommand { get; set; }
        public DelegateCommand OpenProjectCommand { get; set; }
        public DelegateCommand SaveAsProjectCommand { get; set; }
        #endregion

        #region Device Menu
        // Device SubMenu
        public DelegateCommand NetworkSettingsCommand { get; set; }
        public DelegateCommand ConnectCommand { get; set; }
        public DelegateCommand DisconnectCommand { get; set; }
        public DelegateCommand AddLogoCommand { get; set; }
        public DelegateCommand ContaminationWindowCommand { get; set; }
        public DelegateCommand ErrorLogCommand { get; set; }
        public DelegateCommand DevicePropertiesCommand { get; set; }
        #endregion
        #region Settings Menu
        // Setting SubMenu
        public DelegateCommand UndoCommand { get; set; }
        public DelegateCommand RedoCommand { get; set; }
        public DelegateCommand ImportCommand { get; set; }
        public DelegateCommand ExportCommand { get; set; }
        public DelegateCommand ReadCommand { get; set; }
        #endregion


        #region Factory Reset Menu
        public DelegateCommand FactoryResetCommand { get; set; }
        #endregion

        #region Language Menu
        // Language SubMenu        

        private Visibility _languageENCheckVisibility;
        /// <summary>
        /// Language ticks: after InitLanguage exactly one of the nine is Visible, and
        /// ChangeLanguage reads them to detect re-selection of the active language; nothing else
        /// changes them in this class, since a switch restarts the application.
        /// </summary>
        public Visibility LanguageENCheckVisibility
        {
            get { return _languageENCheckVisibility; }
            set { SetProperty(ref _languageENCheckVisibility, value); }
        }
        private Visibility _languageCNCheckVisibility;
        public Visibility LanguageCNCheckVisibility
        {
            get { return _languageCNCheckVisibility; }
            set { SetProperty(ref _languageCNCheckVisibility, value); }
        }
        private Visibility _languageKOCheckVisibility;
        public Visibility LanguageKOCheckVisibility
        {
            get { return _languageKOCheckVisibility; }
            set { SetProperty(ref _languageKOCheckVisibility, value); }
        }
        private Visibility _languageDECheckVisibility;
        public Visibility LanguageDECheckVisibility
        {
            get { return _languageDECheckVisibility; }
            set { SetProperty(ref _languageDECheckVisibility, value); }
        }
        private Visibility _languageJACheckVisibility;
        public Visibility LanguageJACheckVisibility
        {
            get { return _languageJACheckVisibility; }
            set { SetProperty(ref _languageJACheckVisibility, value); }
        }
        private Visibility _languageNLCheckVisibility;
        public Visibility LanguageNLCheckVisibility
        {
            get { return _languageNLCheckVisibility; }
            set { SetProperty(ref _languageNLCheckVisibility, value); }
        }
        private Visibility _languageESCheckVisibility;
        public Visibility LanguageESCheckVisibility
        {
            get { return _languageESCheckVisibility; }
            set { SetProperty(ref _languageESCheckVisibility, value); }
        }
        private Visibility _languageITCheckVisibility;
        public Visibility LanguageITCheckVisibility
        {
            get { return _languageITCheckVisibility; }
            set { SetProperty(ref _languageITCheckVisibility, value); }
        }
        private Visibility _languageFRCheckVisibility;
        public Visibility LanguageFRCheckVisibility
        {
            get { return _languageFRCheckVisibility; }
            set { SetProperty(ref _languageFRCheckVisibility, value); }
        }

        public DelegateCommand<object> ChangeLanguageCommand { get; set; }
        #endregion

        #region Player Menu
        public DelegateCommand OpenRecordCommand { get; set; }
        public DelegateCommand RecordCommand { get; set; }
        public DelegateCommand StopCommand { get; set; }
        public DelegateCommand PlayCommand { get; set; }
        public DelegateCommand PauseCommand { get; set; }
        public DelegateCommand ExportRecordCommand { get; set; }
        #endregion

        #region View Menu
        /// <summary>
        /// The View commands publish chart events or toggle ticks; none of them depend on the
        /// device connection, except through the enable flags bound in the view.
        /// </summary>
        public DelegateCommand GridCommand { get; set; }
        public DelegateCommand AxisCommand { get; set; }
        public DelegateCommand HighlightReflectorsCommand { get; set; }
        public DelegateCommand ZoomInCommand { get; set; }
        public DelegateCommand ZoomOutCommand { get; set; }
        public DelegateCommand FitToScreenCommand { get; set; }
        public DelegateCommand Rotate90Command { get; set; }
        public DelegateCommand Rotate180Command { get; set; }
        public DelegateCommand Rotate270Command { get; set; }
        public DelegateCommand ResetRotationCommand { get; set; }
        public DelegateCommand MirrorCommand { get; set; }
        public DelegateCommand RealTimeMeasurementCommand { get; set; }
        public DelegateCommand UnitsMillimetersCommand { get; set; }
        public DelegateCommand UnitsInchesCommand { get; set; }
        public DelegateCommand FullScreenCommand { get; set; }
        public DelegateCommand DefaultViewCommand { get; set; }
        public DelegateCommand DeviceDisplayCommand { get; }
        public DelegateCommand DisplayConfirmSettingsCommand { get; set; }
        public DelegateCommand LightModeCommand { get; set; }

        /// <summary>
        /// Set per product type in UpdateItemVisibility; the AC products collapse it.
        /// </summary>
        private Visibility _realTimeMeasurementVisibility;
        public Visibility RealTimeMeasurementVisibility
        {
            get { return _realTimeMeasurementVisibility; }
            set { SetProperty(ref _realTimeMeasurementVisibility, value); }
        }
        /// <summary>
        /// Set per product type alongside the rotation commands; IsRotationEnabled is a separate
        /// flag that InitMenuItemEnable starts at false.
        /// </summary>
        private Visibility _rotationVisibility;
        public Visibility RotationVisibility
        {
            get { return _rotationVisibility; }
            set { SetProperty(ref _rotationVisibility, value); }
        }

        private Visibility _highlightReflectorsVisibility;
        public Visibility HighlightReflectorsVisibility
        {
            get { return _highlightReflectorsVisibility; }
            set { SetProperty(ref _highlightReflectorsVisibility, value); }
        }

        private Visibility _fitToScreenVisibility;
        public Visibility FitToScreenVisibility
        {
            get { return _fitToScreenVisibility; }
            set { SetProperty(ref _fitToScreenVisibility, value); }
        }

        /// <summary>
        /// Doubles as the grid state: ViewGrid toggles it between Visible and Hidden and publishes
        /// the new value to the chart.
        /// </summary>
        private Visibility _gridCheckVisibility;
        public Visibility GridCheckVisibility
        {
            get { return _gridCheckVisibility; }
            set { SetProperty(ref _gridCheckVisibility, value); }
        }

        /// <summary>
        /// Same pattern as the grid tick, published through AxisVisibilityEvent.
        /// </summary>
        private Visibility _axisCheckVisibility;
        public Visibility AxisCheckVisibility
        {
            get { return _axisCheckVisibility; }
            set { SetProperty(ref _axisCheckVisibility, value); }
        }

        /// <summary>
        /// Off while a polar graph is shown or when the packet type carries no intensity; on
        /// otherwise.
        /// </summary>
        private bool _isHighlightReflectorsEnabled;
        public bool IsHighlightReflectorsEnabled
        {
            get { return _isHighlightReflectorsEnabled; }
            set { SetProperty(ref _isHighlightReflectorsEnabled, value); }
        }

        /// <summary>
        /// Visible means highlighting is on; it is published as the highlight state itself, so
        /// Hidden from the polar handler is a display change only, while Hidden from
        /// ViewHighlightReflectors also reaches the chart.
        /// </summary>
        private Visibility _highlightReflectorsCheckVisibility;
        public Visibility HighlightReflectorsCheckVisibility
        {
            get { return _highlightReflectorsCheckVisibility; }
            set { SetProperty(ref _highlightReflectorsCheckVisibility, value); }
        }

        /// <summary>
        /// The millimetre and inch ticks are always set as an opposite pair; Read also checks
        /// InchesCheckVisibility to pick the unit passed to the AC settings dialog.
        /// </summary>
        private Visibility _millimetersCheckVisibility;
        public Visibility MillimetersCheckVisibility
        {
            get { return _millimetersCheckVisibility; }
            set { SetProperty(ref _millimetersCheckVisibility, value); }
        }

        private Visibility _inchesCheckVisibility;
        public Visibility InchesCheckVisibility
        {
            get { return _inchesCheckVisibility; }
            set { SetProperty(ref _inchesCheckVisibility, value); }
        }

        /// <summary>
        /// Starts from the registry and is kept in step with DisplaySettingsDialogEvent, which both
        /// reads and writes it.
        /// </summary>
        private Visibility _displayConfirmSettingsCheckVisibility;
        public Visibility DisplayConfirmSettingsCheckVisibility
        {
            get { return _displayConfirmSettingsCheckVisibility; }
            set { SetProperty(ref _displayConfirmSettingsCheckVisibility, value); }
        }

        private Visibility _displayModeVisibility;
        public Visibility DisplayModeVisibility
        {
            get { return _displayModeVisibility; }
            set { SetProperty(ref _displayModeVisibility, value); }
        }

        /// <summary>
        /// Set only by InitDisplayMode, which this class calls after each theme toggle; the two are
        /// always opposite.
        /// </summary>
        private Visibility _darkModeCheckVisibility;
        public Visibility DarkModeCheckVisibility
        {
            get { return _darkModeCheckVisibility; }
            set { SetProperty(ref _darkModeCheckVisibility, value); }
        }

        private Visibility _lightModeCheckVisibility;
        public Visibility LightModeCheckVisibility
        {
            get { return _lightModeCheckVisibility; }
            set { SetProperty(ref _lightModeCheckVisibility, value); }
        }
        #endregion

        #region Help Menu
        public DelegateCommand AboutCommand { get; set; }
        public DelegateCommand UserGuideCommand { get; set; }
        public DelegateCommand LicenseAgreementCommand { get; set; }
        public DelegateCommand StartingGuideCommand { get; set; }
        public DelegateCommand ParameterGuideCommand { get; set; }
        public DelegateCommand UserNoteCommand { get; set; }
        public DelegateCommand CommunicationProtocolCommand { get; set; }
        public DelegateCommand OperatingInstructionsCommand { get; set; }

        /// <summary>
        /// Collapsed by InitializeUI; UpdateItemVisibility only collapses it further for some
        /// products and never shows it.
        /// </summary>
        private Visibility _userGuideVisibility;
        public Visibility UserGuideVisibility
        {
            get { return _userGuideVisibility; }
            set { SetProperty(ref _userGuideVisibility, value); }
        }

        private Visibility _licenseAgreementVisibility;

        public Visibility LicenseAgreementVisibility
        {
            get { return _licenseAgreementVisibility; }
            set { SetProperty(ref _licenseAgreementVisibility, value); }
        }

        private Visibility _startingGuideVisibility;
        public Visibility StartingGuideVisibility
        {
            get { return _startingGuideVisibility; }
            set { SetProperty(ref _startingGuideVisibility, value); }
        }

        private Visibility _parameterGuideVisibility;
        public Visibility ParameterGuideVisibility
        {
            get { return _parameterGuideVisibility; }
            set { SetProperty(ref _parameterGuideVisibility, value); }
        }

        /// <summary>
        /// The user note, communication protocol and operating instructions entries start collapsed
        /// here and are made Visible by InitializeUI.
        /// </summary>
        private Visibility _userNoteVisibility = Visibility.Collapsed;
        public Visibility UserNoteVisibility
        {
            get { return _userNoteVisibility; }
            set { SetProperty(ref _userNoteVisibility, value); }
        }

        private Visibility _communicationProtocolVisibility = Visibility.Collapsed;
        public Visibility CommunicationProtocolVisibility
        {
            get { return _communicationProtocolVisibility; }
            set { SetProperty(ref _communicationProtocolVisibility, value); }
        }

        private Visibility _operatingInstructionsVisibility = Visibility.Collapsed;
        public Visibility OperatingInstructionsVisibility
        {
            get { return _operatingInstructionsVisibility; }
            set { SetProperty(ref _operatingInstructionsVisibility, value); }
        }
        /// <summary>
        /// Hidden by InitializeUI and shown by ShowMenu when MenuVisibilityEvent arrives.
        /// </summary>
        private Visibility _menuVisibility;
        public Visibility MenuVisibility
        {
            get { return _menuVisibility; }
            set { SetProperty(ref _menuVisibility, value); }
        }

        /// <summary>
        /// Maximize and RestoreDown are always set as a pair, one Visible and one Collapsed, so
        /// only one of the two caption buttons is shown.
        /// </summary>
        private Visibility _maximizeVisibility;
        public Visibility MaximizeVisibility
        {
            get { return _maximizeVisibility; }
            set { SetProperty(ref _maximizeVisibility, value); }
        }

        private Visibility _restoreDownVisibility;
        public Visibility RestoreDownVisibility
        {
            get { return _restoreDownVisibility; }
            set { SetProperty(ref _restoreDownVisibility, value); }
        }

        /// <summary>
        /// Written by the connection, MDI and recorder handlers, and the last event wins. For
        /// example, MDI Stop turns it off during playback until the next non-Rewinding recorder
        /// status computes it again.
        /// </summary>
        private bool _isChartActionEnabled;
        public bool IsChartActionEnabled
        {
            get { return _isChartActionEnabled; }
            set { SetProperty(ref _isChartActionEnabled, value); }
        }

        private bool _isDeviceDetailsEnabled;
        public bool IsDeviceDetailsEnabled
        {
            get { return _isDeviceDetailsEnabled; }
            set { SetProperty(ref _isDeviceDetailsEnabled, value); }
        }

        private Visibility _deviceDetailsVisibility;
        public Visibility DeviceDetailsVisibility
        {
            get { return _deviceDetailsVisibility; }
            set { SetProperty(ref _deviceDetailsVisibility, value); }
        }

        private bool _isNetworkSettingsEnable;
        public bool IsNetworkSettingsEnable
        {
            get { return _isNetworkSettingsEnable; }
            set { SetProperty(ref _isNetworkSettingsEnable, value); }
        }

        private bool _isConnectEnable;
        public bool IsConnectEnable
        {
            get { return _isConnectEnable; }
            set { SetProperty(ref _isConnectEnable, value); }
        }

        private bool _isDisConnectEnable;
        public bool IsDisconnectEnable
        {
            get { return _isDisConnectEnable; }
            set { SetProperty(ref _isDisConnectEnable, value); }
        }

        private bool _isDeviceSettingsEnabled;
        public bool IsDeviceSettingsEnabled
        {
            get { return _isDeviceSettingsEnabled; }
            set { SetProperty(ref _isDeviceSettingsEnabled, value); }
        }

        private bool _isFactoryResetEnabled;
        public bool IsFactoryResetEnabled
        {
            get { return _isFactoryResetEnabled; }
            set { SetProperty(ref _isFactoryResetEnabled, value); }
        }

        private bool _isUndoEnable;
        public bool IsUndoEnable
        {
            get { return _isUndoEnable; }
            set { SetProperty(ref _isUndoEnable, value); }
        }

        private bool _isRedoEnable;
        public bool IsRedoEnable
        {
            get { return _isRedoEnable; }
            set { SetProperty(ref _isRedoEnable, value); }
        }

        private bool _isFileNewProjectEnable;
        public bool IsFileNewProjectEnable
        {
            get { return _isFileNewProjectEnable; }
            set { SetProperty(ref _isFileNewProjectEnable, value); }
        }

        /// <summary>
        /// Controlled only by MenuActionsEvent: true after new, open, save or save-as, false after
        /// close; CloseProject also checks it, so the shortcut obeys it.
        /// </summary>
        private bool _isCloseProjectEnable;
        public bool IsCloseProjectEnable
        {
            get { return _isCloseProjectEnable; }
            set { SetProperty(ref _isCloseProjectEnable, value); }
        }

        private bool _isFileOpenEnable;
        public bool IsFileOpenEnable
        {
            get { return _isFileOpenEnable; }
            set { SetProperty(ref _isFileOpenEnable, value); }
        }

        private bool _isSaveEnable;
        public bool IsSaveEnable
        {
            get { return _isSaveEnable; }
            set { SetProperty(ref _isSaveEnable, value); }
        }

        private bool _isSaveAsEnable;
        public bool IsSaveAsEnable
        {
            get { return _isSaveAsEnable; }
            set { SetProperty(ref _isSaveAsEnable, value); }
        }

        /// <summary>
        /// The player transport flags are rewritten together for each recorder status in
        /// DataRecorderHandler, so a value set elsewhere lasts only until the next status.
        /// </summary>
        private bool _isPlayerOpenEnable;
        public bool IsPlayerOpenEnable
        {
            get { return _isPlayerOpenEnable; }
            set { SetProperty(ref _isPlayerOpenEnable, value); }
        }

        private bool _isPlayerRecordEnable;
        public bool IsPlayerRecordEnable
        {
            get { return _isPlayerRecordEnable; }
            set { SetProperty(ref _isPlayerRecordEnable, value); }
        }

        private bool _isPlayerPlayEnable;
        public bool IsPlayerPlayEnable
        {
            get { return _isPlayerPlayEnable; }
            set { SetProperty(ref _isPlayerPlayEnable, value); }
        }

        private bool _isPlayerPauseEnable;
        public bool IsPlayerPauseEnable
        {
            get { return _isPlayerPauseEnable; }
            set { SetProperty(ref _isPlayerPauseEnable, value); }
        }

        private bool _isPlayerStopEnable;
        public bool IsPlayerStopEnable
        {
            get { return _isPlayerStopEnable; }
            set { SetProperty(ref _isPlayerStopEnable, value); }
        }

        private bool _isPlayerExportEnable;
        public bool IsPlayerExportEnable
        {
            get { return _isPlayerExportEnable; }
            set { SetProperty(ref _isPlayerExportEnable, value); }
        }

        /// <summary>
        /// Written by EnableMenuItem, the connect handler, UpdateItemVisibility and
        /// InitMenuItemEnable; ROAP_AC1100 is kept off by the connect handler, and both AC types by
        /// UpdateItemVisibility.
        /// </summary>
        private bool _isPlayerMenuEnabled;
        public bool IsPlayerMenuEnabled
        {
            get { return _isPlayerMenuEnabled; }
            set { SetProperty(ref _isPlayerMenuEnabled, value); }
        }

        private bool _isRotationEnabled;
        public bool IsRotationEnabled
        {
            get { return _isRotationEnabled; }
            set { SetProperty(ref _isRotationEnabled, value); }
        }

        /// <summary>
        /// True only while the last MenuItemVisibilityEvent named the anticollision field-setting
        /// screen.
        /// </summary>
        private bool _isZoomEnabled;
        public bool IsZoomEnabled
        {
            get { return _isZoomEnabled; }
            set { SetProperty(ref _isZoomEnabled, value); }
        }
        #endregion

        private bool _isDevicePropertiesEnabled;
        public bool IsDevicePropertiesEnabled
        {
            get { return _isDevicePropertiesEnabled; }
            set { SetProperty(ref _isDevicePropertiesEnabled, value); }
        }

        private bool _isDeviceAddLogoEnabled;
        public bool IsDeviceAddLogoEnabled
        {
            get { return _isDeviceAddLogoEnabled; }
            set { SetProperty(ref _isDeviceAddLogoEnabled, value); }
        }

        private Visibility _deviceHeaderVisibility;
        public Visibility DeviceHeaderVisibility
        {
            get { return _deviceHeaderVisibility; }
            set { SetProperty(ref _deviceHeaderVisibility, value); }
        }

        private bool _isDeviceContaminationEnabled;
        public bool IsDeviceContaminationEnabled
        {
            get { return _isDeviceContaminationEnabled; }
            set { SetProperty(ref _isDeviceContaminationEnabled, value); }
        }

        /// <summary>
        /// Collapsed for ROD4 and visible for the other listed product types; left unchanged for
        /// unknown ones.
        /// </summary>
        private Visibility _deviceContaminationItemVisibility;
        public Visibility DeviceContaminationItemVisibility
        {
            get { return _deviceContaminationItemVisibility; }
            set { SetProperty(ref _deviceContaminationItemVisibility, value); }
        }

        private bool _isErrorLogEnabled;
        public bool IsErrorLogEnabled
        {
            get { return _isErrorLogEnabled; }
            set { SetProperty(ref _isErrorLogEnabled, value); }
        }

        private string _windowStateText;
        /// <summary>
        /// Caption tooltip or label text, either "Restore down" or "Maximize".
        /// </summary>
        public string WindowStateText
        {
            get { return _windowStateText; }
            set { SetProperty(ref _windowStateText, value); }
        }
        #endregion

        /// <summary>
        /// Reads the main window itself rather than a parameter, so it must run after the state has
        /// changed, as both callers do.
        /// </summary>
        private void UpdateWindowStateText()
        {
            if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
            {
                WindowStateText = "Restore down";
            }
            else
            {
                WindowStateText = "Maximize";
            }
        }

        /// <summary>
        /// Uses the state passed in; Minimized counts as not maximized and shows the Maximize
        /// button.
        /// </summary>
        private void UpdateWindowStateVisibility(WindowState state)
        {
            if (state == WindowState.Maximized)
            {
                MaximizeVisibility = Visibility.Collapsed;
                RestoreDownVisibility = Visibility.Visible;
            }
            else
            {
                MaximizeVisibility = Visibility.Visible;
                RestoreDownVisibility = Visibility.Collapsed;
            }
        }

        private void SwitchWindowState()
        {
            SwitchState();
        }

        private void MinimizeApplication()
        {
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Ends the process at once with exit code 0 through Environment.Exit instead of closing
        /// the main window, so window Closing handlers do not run and no prompt is shown from here;
        /// it therefore asks the device panels to disconnect first, as the shell's Closing does.
        /// </summary>
        private void CloseApplication()
        {
            _eventAggregator.GetEvent<DisconnectEvent>().Publish();
            Environment.Exit(0);
        }

        /// <summary>
        /// Toggles only between Normal and Maximized; a Minimized window is left alone, although
        /// the caption text is still refreshed. The button visibilities are set directly here as
        /// well, without waiting for WindowStateEvent.
        /// </summary>
        private void SwitchState()
        {
            switch (Application.Current.MainWindow.WindowState)
            {
                case WindowState.Normal:
                    Application.Current.MainWindow.WindowState = WindowState.Maximized;
                    MaximizeVisibility = Visibility.Collapsed;
                    RestoreDownVisibility = Visibility.Visible;
                    break;
                case WindowState.Maximized:
                    Application.Current.MainWindow.WindowState = WindowState.Normal;
                    MaximizeVisibility = Visibility.Visible;
                    RestoreDownVisibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }

            UpdateWindowStateText();
        }
        /// <summary>
        /// A project with no file path is sent to Save As, so the first save always asks for a
        /// location; otherwise ProjectSave is published without a path, and the subscriber uses the
        /// existing one.
        /// </summary>
        private void SaveProjcet()
        {
            if (!IsSaveEnable) return;
            if (string.IsNullOrEmpty(ProjectSingleton.Instance.Project.FilePath))
            {
                SaveAsProject();
            }
            else
            {
                var menuAction = new MenuAction()
                {
                    Action = MenuActionsEnum.ProjectSave
                };

                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
            }
        }

        /// <summary>
        /// Only publishes ProjectSaveAs; choosing the file and writing it happen in subscribers.
        /// When a subscriber runs on the publishing thread, an exception it throws reaches this
        /// catch and shows the save-failed popup.
        /// </summary>
        private void SaveAsProject()
        {
            if (!IsSaveAsEnable) return;
            try
            {
                var menuAction = new MenuAction()
                {
                    Action = MenuActionsEnum.ProjectSaveAs
                };

                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
            }
            catch
            {
                MessageWindowViewModel.MsgShow(Resources.POPUP_FILE_SAVE_FAILED, MessagePopupButtonTypes.Ok, MessagePopupTypes.Error);
            }
        }

        private void OpenProject()
        {
            // Treats an empty result as a cancelled dialog and returns without publishing
            // anything.
            string receivedFilePath = FileHelper.GetCompleteFilePath(MenuActionsEnum.ProjectOpen, null, new List<FileFormatsEnum>() { FileFormatsEnum.Project }, Resources.MENU_OPEN);
            if (string.IsNullOrEmpty(receivedFilePath)) return;

            MenuAction menuAction = new MenuAction()
            {
                Action = MenuActionsEnum.ProjectOpen,
                Value = receivedFilePath,
            };

            // With a device connected, the user picks how to open: Yes keeps ProjectOpen,
            // OptionTwo switches to ProjectOpenAndApply, and No, Cancel or closing the popup
            // returns without publishing. With no device the project is opened without a prompt.
            if (_isDeviceConnected)
            {
                var pressedButtonResult = MessageWindowViewModel.MsgShow(Resources.POPUP_LOAD_PROJECT_MESSAGE, MessagePopupButtonTypes.YesNoCancel, MessagePopupTypes.Information, Resources.GENERAL_PREVIEW, null, Resources.GENERAL_APPLY);

                switch (pressedButtonResult)
                {
                    case MessagePopupResultTypes.Yes:
                        menuAction.Action = MenuActionsEnum.ProjectOpen;
                        break;
                    case MessagePopupResultTypes.OptionTwo:
                        menuAction.Action = MenuActionsEnum.ProjectOpenAndApply;
                        break;
                    default:
                        return;
                }
            }
            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
        }

        private void NewProject()
        {
            // Anything other than Yes cancels. The panel of the current product makes the new
            // untitled project on ProjectNew; the product selection dialog is then opened for a UDP
            // connection.
            if (MessageWindowViewModel.MsgShow(Resources.POPUP_DATA_WILL_BE_REPLACED, MessagePopupButtonTypes.YesNo, MessagePopupTypes.Warning) == MessagePopupResultTypes.Yes)
            {
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(new MenuAction() { Action = MenuActionsEnum.ProjectNew });
                var dlg = new NewProductSelection.ViewModels.NewProductSelectionPopupViewModel(_eventAggregator, _regionManager, ProductConnectionTypeEnum.UDPConnection);

                DialogService.OpenDialog(dlg);
            }
        }

        private void CloseProject()
        {
            // The guard matters for the keyboard shortcut, which reaches this method even when the
            // menu entry is disabled.
            if (!IsCloseProjectEnable) return;
            var pressedButtonResult = MessageWindowViewModel.MsgShow(Resources.POPUP_PROJECT_WILL_BE_CLOSED, MessagePopupButtonTypes.YesNo, MessagePopupTypes.Warning);

            if (pressedButtonResult == MessagePopupResultTypes.Yes)
            {
                var menuAction = new MenuAction()
                {
                    Action = MenuActionsEnum.ProjectClose
                };

                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
            }
        }

        /// <summary>
        /// Receives the configuration helper so the dialog can use the same stored configuration as
        /// the rest of this class.
        /// </summary>
        private void NetworkSettings()
        {
            var dlg = new global::NetworkSettings.ViewModels.NetworkSettingsViewModel(_regionManager, _eventAggregator, _configHelper);

            DialogService.OpenDialog(dlg);
        }

        /// <summary>
        /// Only asks for a connection; the menu flags change later, when ConnectSensorStatusEvent
        /// reports the result.
        /// </summary>
        private void Connect()
        {
            _eventAggregator.GetEvent<ConnectEvent>().Publish();
        }

        private void Disconnect()
        {
            _eventAggregator.GetEvent<DisconnectEvent>().Publish();
        }

        private void ErrorLog()
        {
            var dlg = new ErrorLogViewModel(_regionManager, _eventAggregator);

            DialogService.OpenDialog(dlg);
        }

        private void DeviceProperties()
        {
            var dlg = new global::DeviceProperties.ViewModels.DevicePropertiesViewModel(_regionManager, _eventAggregator);

            DialogService.OpenDialog(dlg);
        }

        public void ContaminationWindow()
        {
            var dlg = new global::ContaminationWindow.ViewModels.ContaminationWindowViewModel(_regionManager, _eventAggregator);

            DialogService.OpenDialog(dlg);
        }

        private void DeviceAddLogo()
        {
            // A cancelled dialog publishes nothing and leaves ImagePath unchanged; on success the
            // file path, not the image data, is published.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Image files|*.png;*.jpg;*.jpeg;*.bmp|All files|*.*";

            if (openFileDialog.ShowDialog() == true)
            {
                ImagePath = openFileDialog.FileName;
                _eventAggregator.GetEvent<SendLogoToDevice>().Publish(ImagePath);
            }
        }

        /// <summary>
        /// Checking the flag makes the keyboard shortcut a no-op when SettingsEvent last reported
        /// nothing to undo; Redo below follows the same rule.
        /// </summary>
        private void Undo()
        {
            if (IsUndoEnable)
            {
                var menuAction = new MenuAction()
                {
                    Action = MenuActionsEnum.Undo
                };

                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
            }
        }

        private void Redo()
        {
            if (IsRedoEnable)
            {
                var menuAction = new MenuAction()
                {
                    Action = MenuActionsEnum.Redo
                };

                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
            }
        }

        private void Import()
        {
            MessageBox.Show("Setting Import");
        }

        private void Export()
        {
            MessageBox.Show("Export Command");
        }

        /// <summary>
        /// Chooses the settings dialog from the selected device's product type: ROD4 gets
        /// DeviceSettingsViewModel; ROAP1100, ROAP1103 and NAV350 share NDeviceSettingsViewModel;
        /// ROAP_AC1103 and any other type get ACDeviceSettingsViewModel.
        /// </summary>
        private void Read()
        {
            DialogWindow.Dialogs.DialogService.DialogViewModelBase dlg;

            switch (AppState.Instance.SelectedDevice.ProductType)
            {
                case ProjectModel.ROD4:
                    dlg = new DeviceSettings.ViewModels.DeviceSettingsViewModel(_regionManager, _eventAggregator);
                    break;
                case ProjectModel.ROAP1100:
                case ProjectModel.ROAP1103:
                case ProjectModel.NAV350:
                    dlg = new DeviceSettings.ViewModels.NDeviceSettingsViewModel(_regionManager, _eventAggregator);
                    break;
                case ProjectModel.ROAP_AC1103:
                default:
                    // The AC dialog takes its unit from the View menu ticks: Imperial when the
                    // inch tick is visible, Si in every other case.
                    WUtils.MeasurmentUnit measurementUnit = InchesCheckVisibility == Visibility.Visible ? WUtils.MeasurmentUnit.Imperial : WUtils.MeasurmentUnit.Si;
                    dlg = new DeviceSettings.ViewModels.ACDeviceSettingsViewModel(_regionManager, _eventAggregator, measurementUnit);
                    break;
            }

            DialogService.OpenDialog(dlg);

        }

        private void FactoryReset()
        {
            // Anything other than Yes cancels; the reset itself is left to the MenuActionsEvent
            // subscribers.
            if (MessageWindowViewModel.MsgShow(Resources.POPUP_FACTORY_RESET_CONFIRM, MessagePopupButtonTypes.YesNo, MessagePopupTypes.Information) == MessagePopupResultTypes.Yes)
            {
                var menuAction = new MenuAction()
                {
                    Action = MenuActionsEnum.FactoryReset
                };

                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
            }
        }

        /// <summary>
        /// Selecting the language that is already ticked does nothing, and an unknown code is
        /// compared with the English tick, matching InitLanguage's fallback. Otherwise, after
        /// confirmation, the code is saved in the registry, a new instance is started from
        /// Application.ResourceAssembly's location and the current one shuts down, so the new
        /// language is loaded at start-up.
        /// </summary>
        private void ChangeLanguage(object language)
        {
            bool isLanguageSelected;
            switch (language.ToString())
            {
                case "en-us":
                    isLanguageSelected = LanguageENCheckVisibility == Visibility.Visible;
                    break;
                case "zh-cn":
                    isLanguageSelected = LanguageCNCheckVisibility == Visibility.Visible;
                    break;
                case "ko-kr":
                    isLanguageSelected = LanguageKOCheckVisibility == Visibility.Visible;
                    break;
                case "de-de":
                    isLanguageSelected = LanguageDECheckVisibility == Visibility.Visible;
                    break;
                case "ja-jp":
                    isLanguageSelected = LanguageJACheckVisibility == Visibility.Visible;
                    break;
                case "nl-nl":
                    isLanguageSelected = LanguageNLCheckVisibility == Visibility.Visible;
                    break;
                case "es-es":
                    isLanguageSelected = LanguageESCheckVisibility == Visibility.Visible;
                    break;
                case "it-it":
                    isLanguageSelected = LanguageITCheckVisibility == Visibility.Visible;
                    break;
                case "fr-fr":
                    isLanguageSelected = LanguageFRCheckVisibility == Visibility.Visible;
                    break;
                default:
                    isLanguageSelected = LanguageENCheckVisibility == Visibility.Visible;
                    break;
            }
            if (isLanguageSelected)
            {
                return;
            }
            else
            {
                if (MessageWindowViewModel.MsgShow(Resources.POPUP_LANGUAGE_CHANGE_CONFIRMATION, MessagePopupButtonTypes.YesNo, MessagePopupTypes.Warning) == MessagePopupResultTypes.Yes)
                {
                    GallaVik.RegistryHelper.StarfleetRegistry.SetAppLanguage(language.ToString());
                    Process.Start(Application.ResourceAssembly.Location);
                    Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Shows or hides device-specific entries by product type. Nothing happens when no device
        /// is selected, and unknown product types leave every entry as it is. The help entries are
        /// only ever collapsed here.
        /// </summary>
        private void UpdateItemVisibility()
        {
            var device = AppState.Instance.SelectedDevice;
            if (device == null)
                return;

            switch (device.ProductType)
            {
                case ProjectModel.ROD4:
                    DeviceContaminationItemVisibility = Visibility.Collapsed;
                    DeviceDetailsVisibility = Visibility.Collapsed;
                    RealTimeMeasurementVisibility = Visibility.Visible;
                    RotationVisibility = Visibility.Visible;
                    HighlightReflectorsVisibility = Visibility.Visible;
                    FitToScreenVisibility = Visibility.Visible;
                    IsPlayerMenuEnabled = true;
                    break;
                case ProjectModel.ROAP1100:
                case ProjectModel.ROAP1103:
                case ProjectModel.NAV350:
                    DeviceContaminationItemVisibility = Visibility.Visible;
                    DeviceDetailsVisibility = Visibility.Visible;
                    RealTimeMeasurementVisibility = Visibility.Visible;
                    RotationVisibility = Visibility.Visible;
                    HighlightReflectorsVisibility = Visibility.Visible;
                    FitToScreenVisibility = Visibility.Visible;
                    IsPlayerMenuEnabled = true;

                    UserGuideVisibility = Visibility.Collapsed;
                    StartingGuideVisibility = Visibility.Collapsed;
                    ParameterGuideVisibility = Visibility.Collapsed;
                    break;
                case ProjectModel.ROAP_AC1100:
                case ProjectModel.ROAP_AC1103:
                    RealTimeMeasurementVisibility = Visibility.Collapsed;
                    RotationVisibility = Visibility.Collapsed;
                    DeviceContaminationItemVisibility = Visibility.Visible;
                    DeviceDetailsVisibility = Visibility.Visible;
                    HighlightReflectorsVisibility = Visibility.Collapsed;
                    FitToScreenVisibility = Visibility.Collapsed;
                    // Within the AC branch the user guide is collapsed only for ROAP_AC1103; for
                    // ROAP_AC1100 it keeps its current visibility, and UserGuide then opens the
                    // AC-specific document.
                    if (AppState.Instance.SelectedDevice.ProductType != ProjectModel.ROAP_AC1100)
                    {
                        UserGuideVisibility = Visibility.Collapsed;
                    }
                    StartingGuideVisibility = Visibility.Collapsed;
                    ParameterGuideVisibility = Visibility.Collapsed;
                    IsPlayerMenuEnabled = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called when a recording stops. The user chooses .dat or .csv, and a cancelled dialog
        /// saves nothing. The extension is upper-cased, so both "run.dat" and "RUN.DAT" copy the
        /// recorder's working file, overwriting an existing target; a CSV choice is handed to the
        /// recorder through ExportCSV, and any other extension does nothing.
        /// </summary>
        private void SaveRecord()
        {
            List<FileFormatsEnum> fileExtensions = new List<FileFormatsEnum>();
            fileExtensions.Add(FileFormatsEnum.Dat);
            fileExtensions.Add(FileFormatsEnum.CSV);

            string receivedFilePath = FileHelper.GetCompleteFilePath(MenuActionsEnum.ProjectSaveAs, _recordFileName, fileExtensions, Resources.MENU_SAVE_AS);
            if (string.IsNullOrEmpty(receivedFilePath)) return;

            string fileExtension = Path.GetExtension(receivedFilePath).ToUpper();

            if (fileExtension == ".DAT")
            {
                var recFilePath = _configHelper.GetRecorderFilePath();
                File.Copy(recFilePath, receivedFilePath, true);
            }
            else if (fileExtension == ".CSV")
            {
                ExportCSV(receivedFilePath);
            }
        }

        /// <summary>
        /// Only requests the file; the player entries change when the recorder reports Idle for the
        /// loaded record.
        /// </summary>
        private void OpenRecord()
        { 
            string receivedFilePath = FileHelper.GetCompleteFilePath(MenuActionsEnum.ProjectOpen, null, new List<FileFormatsEnum>() { FileFormatsEnum.Dat }, Resources.MENU_OPEN);
            if (string.IsNullOrEmpty(receivedFilePath)) return;

            MenuAction menuAction = new MenuAction()
            {
                Action = MenuActionsEnum.PlayerOpen,
                Value = receivedFilePath,
            };
            
            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
        }

        /// <summary>
        /// The transport commands only publish requests and never change flags; the menu follows
        /// when DataRecorderEvent reports the new status.
        /// </summary>
        private void Record()
        {
            var menuAction = new MenuAction()
            {
                Action = MenuActionsEnum.RecorderStart
            };

            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
        }

        private void Play()
        {
            var menuAction = new MenuAction()
            {
                Action = MenuActionsEnum.Play
            };

            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
        }

        private void Pause()
        {
            var menuAction = new MenuAction()
            {
                Action = MenuActionsEnum.Pause
            };

            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
        }

        private void Stop()
        {
            var menuAction = new MenuAction()
            {
                Action = MenuActionsEnum.Stop
            };

            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
        }

        /// <summary>
        /// Offers CSV only, using the same default file name as SaveRecord; a cancelled dialog
        /// exports nothing.
        /// </summary>
        private void ExportRecord()
        {
            List<FileFormatsEnum> fileExtensions = new List<FileFormatsEnum>();
            fileExtensions.Add(FileFormatsEnum.CSV);

            string receivedFilePath = FileHelper.GetCompleteFilePath(MenuActionsEnum.ProjectSaveAs, _recordFileName, fileExtensions, Resources.MENU_SAVE_AS);
            if (string.IsNullOrEmpty(receivedFilePath)) return;

            ExportCSV(receivedFilePath);
        }

        /// <summary>
        /// Shared by SaveRecord and ExportRecord; the file is written by the MenuActionsEvent
        /// subscriber that handles ExportCVS with the given path.
        /// </summary>
        private void ExportCSV(string completeFilePath)
        {
            var menuAction = new MenuAction()
            {
                Action = MenuActionsEnum.ExportCVS,
                Value = completeFilePath
            };

            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
        }

        /// <summary>
        /// The tick is the state: Visible becomes Hidden and any other value becomes Visible, and
        /// the new value is published to the chart.
        /// </summary>
        private void ViewGrid()
        {
            if (GridCheckVisibility == Visibility.Visible)
            {
                GridCheckVisibility = Visibility.Hidden;
            }
            else
            {
                GridCheckVisibility = Visibility.Visible;
            }
            _eventAggregator.GetEvent<GridVisibilityEvent>().Publish(GridCheckVisibility);
        }

        private void ViewAxis()
        {
            if (AxisCheckVisibility == Visibility.Visible)
            {
                AxisCheckVisibility = Visibility.Hidden;
            }
            else
            {
                AxisCheckVisibility = Visibility.Visible;
            }
            _eventAggregator.GetEvent<AxisVisibilityEvent>().Publish(AxisCheckVisibility);
        }

        /// <summary>
        /// Updates the remembered choice together with the tick, so a later polar graph and a
        /// return to another graph type keep this choice.
        /// </summary>
        private void ViewHighlightReflectors()
        {
            if (HighlightReflectorsCheckVisibility == Visibility.Visible)
            {
                HighlightReflectorsCheckVisibility = Visibility.Hidden;
                _isHighlightReflectorsCheckmark = false;
            }
            else
            {
                HighlightReflectorsCheckVisibility = Visibility.Visible;
                _isHighlightReflectorsCheckmark = true;
            }

            _eventAggregator.GetEvent<HighlightReflectorsVisibilityEvent>().Publish(HighlightReflectorsCheckVisibility);
        }

        /// <summary>
        /// Zoom in and zoom out carry no step size; the amount is decided by the subscribers.
        /// </summary>
        private void ViewZoomIn()
        {
            _eventAggregator.GetEvent<ZoomInEvent>().Publish();
        }

        private void ViewZoomOut()
        {
            _eventAggregator.GetEvent<ZoomOutEvent>().Publish();
        }

        /// <summary>
        /// Each rotation entry publishes a fixed angle of 90, 180 or 270, and ViewResetRotation
        /// publishes 0; how the angle is applied is up to the OrientationChangeEvent subscribers.
        /// </summary>
        private void ViewRotate90()
        {
            _eventAggregator.GetEvent<OrientationChangeEvent>().Publish(90);
        }

        private void ViewRotate180()
        {
            _eventAggregator.GetEvent<OrientationChangeEvent>().Publish(180);
        }

        private void ViewRotate270()
        {
            _eventAggregator.GetEvent<OrientationChangeEvent>().Publish(270);
        }

        private void ViewResetRotation()
        {
            _eventAggregator.GetEvent<OrientationChangeEvent>().Publish(0);
        }

        private void ViewMirror()
        {
            _eventAggregator.GetEvent<MirrorEvent>().Publish();
        }

        /// <summary>
        /// Goes through MenuActionsEvent, unlike the other View entries, which use their own
        /// events.
        /// </summary>
        private void ViewRealTimeMeasurement()
        {
            var menuAction = new MenuAction()
            {
                Action = MenuActionsEnum.RealTimeMeasurement
            };

            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
        }

        /// <summary>
        /// Publishes only when the unit actually changes; the tick pair is then switched so that
        /// the millimetre tick shows and the inch tick hides. ViewUnitsInches mirrors this for
        /// Imperial.
        /// </summary>
        private void ViewUnitsMillimeters()
        {
            if (_currentMeasurementUnit != WUtils.MeasurmentUnit.Si)
            {
                _currentMeasurementUnit = WUtils.MeasurmentUnit.Si;
                _eventAggregator.GetEvent<PelroVo.UnitChange>().Publish(WUtils.MeasurmentUnit.Si);
                MillimetersCheckVisibility = Visibility.Visible;
                InchesCheckVisibility = Visibility.Hidden;
            }

        }

        private void ViewUnitsInches()
        {
            if (_currentMeasurementUnit != WUtils.MeasurmentUnit.Imperial)
            {
                _currentMeasurementUnit = WUtils.MeasurmentUnit.Imperial;
                _eventAggregator.GetEvent<PelroVo.UnitChange>().Publish(WUtils.MeasurmentUnit.Imperial);
                MillimetersCheckVisibility = Visibility.Hidden;
                InchesCheckVisibility = Visibility.Visible;
            }
        }

        private void ViewFullScreen()
        {
            MessageBox.Show("View Full Screen ");
        }

        /// <summary>
        /// Fit to screen and the default view are published without a payload; the chart decides
        /// what they reset.
        /// </summary>
        private void FitToScreen()
        {
            _eventAggregator.GetEvent<FitToScreenEvent>().Publish();
        }

        private void ViewDefault()
        {
            _eventAggregator.GetEvent<ResetViewEvent>().Publish();
        }

        /// <summary>
        /// Toggles the tick and publishes the result; this class's own DisplaySettingsDialogEvent
        /// subscription then writes the value to the registry and sets the same visibility again.
        /// </summary>
        private void ViewDisplayConfirmSettings()
        {
            if (DisplayConfirmSettingsCheckVisibility == Visibility.Visible)
            {
                DisplayConfirmSettingsCheckVisibility = Visibility.Hidden;
            }
            else
            {
                DisplayConfirmSettingsCheckVisibility = Visibility.Visible;
            }
            _eventAggregator.GetEvent<DisplaySettingsDialogEvent>().Publish(DisplayConfirmSettingsCheckVisibility == Visibility.Visible);
        }

        /// <summary>
        /// Flips the shared theme between Light and Dark, where any theme other than Light counts
        /// as Dark and becomes Light. It then notifies listeners, refreshes the two ticks and
        /// stores the theme in the registry as its integer enum value.
        /// </summary>
        private void ViewLightMode()
        {
            if (GallaVik.GlobalVariables.ImperialGlobalVar.CurrentTheme == GallaVik.Enum.ThemesEnum.Light)
            {
                GallaVik.GlobalVariables.ImperialGlobalVar.CurrentTheme = GallaVik.Enum.ThemesEnum.Dark;
            }
            else
            {
                GallaVik.GlobalVariables.ImperialGlobalVar.CurrentTheme = GallaVik.Enum.ThemesEnum.Light;
            }

            _eventAggregator.GetEvent<ChangeThemeEvent>().Publish(GallaVik.GlobalVariables.ImperialGlobalVar.CurrentTheme);
            InitDisplayMode();
            GallaVik.RegistryHelper.StarfleetRegistry.SetTheme((int)GallaVik.GlobalVariables.ImperialGlobalVar.CurrentTheme);
        }

        /// <summary>
        /// A new About view model is created for each opening.
        /// </summary>
        private void About()
        {
            var dlg = new AboutPopupViewModel();

            DialogService.OpenDialog(dlg);
        }

        private void UserGuide()
        {
            // The document name depends on the selected device: ROAP_AC1100 opens "AC-user-guide",
            // and every other product opens "user-guide".
            string pdfName = "user-guide";
            if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.ROAP_AC1100)
            {
                pdfName = "AC-user-guide";
            }
            var dlg = new PDFViewerPopupViewModel(Resources.MENU_USER_GUIDE, pdfName);

            DialogService.OpenDialog(dlg);
        }

        private void LicenseAgreement()
        {
            var dlg = new PDFViewerPopupViewModel(Resources.MENU_LICENSE_AGREEMENT, "end-user-license-agreement");

            DialogService.OpenDialog(dlg);
        }

        private void StartingGuide()
        {
            // The prefix depends on the product: ROD4 gives "rd-starting-guide", ROAP1100 gives
            // "nav-starting-guide", and every other type gives plain "starting-guide".
            string pdfName = string.Empty;
            switch (AppState.Instance.SelectedDevice.ProductType)
            {
                case ProjectModel.ROD4:
                    pdfName = "rd-";
                    break;
                case ProjectModel.ROAP1100:
                    pdfName = "nav-";
                    break;
                default:
                    break;
            }

            pdfName += "starting-guide";

            var dlg = new PDFViewerPopupViewModel(Resources.MENU_STARTING_GUIDE, pdfName);
            DialogService.OpenDialog(dlg);
        }

        private void ParameterGuide()
        {
            var dlg = new PDFViewerPopupViewModel(Resources.MENU_PARAMETER_GUIDE, "parameter-guide");

            DialogService.OpenDialog(dlg);
        }

        private void UserNote()
        {
            var dlg = new PDFViewerPopupViewModel(Resources.MENU_USER_NOTE, "user-note");

            DialogService.OpenDialog(dlg);
        }

        private void CommunicationProtocol()
        {
            var dlg = new PDFViewerPopupViewModel(Resources.MENU_COMMUNICATION_PROTOCOL, "communication-protocol");

            DialogService.OpenDialog(dlg);
        }

        private void OperatingInstructions()
        {
            // The document name carries a language suffix; for example, a selected language of
            // "de-DE" gives "operating-instructions-de".
            var pdfName = $"operating-instructions-{GetFileLanguage()}";

            var dlg = new PDFViewerPopupViewModel(Resources.MENU_OPERATING_INSTRUCTIONS, pdfName);

            DialogService.OpenDialog(dlg);
        }

        /// <summary>
        /// Lower-cases first, so "FR-fr" maps to "fr". Chinese keeps the full code "zh-cn", and any
        /// code not listed falls back to "en".
        /// </summary>
        private string GetFileLanguage()
        {
            switch (GallaVik.GlobalVariables.ImperialGlobalVar.SelectedLanguage.ToLowerInvariant())
            {
                case "de-de":
                    return "de";
                case "ko-kr":
                    return "ko";
                case "zh-cn":
                    return "zh-cn";
                case "es-es":
                    return "es";
                case "it-it":
                    return "it";
                case "nl-nl":
                    return "nl";
                case "fr-fr":
                    return "fr";
                default:
                    return "en";
            }
        }

        #region Init Functions
        /// <summary>
        /// Sets the defaults shown before any event: the menu is hidden; the millimetre, axis,
        /// grid, highlight and settings-confirmation ticks are on; and in Help only the user note,
        /// communication protocol and operating instructions are visible. It runs before the
        /// constructor stores the event aggregator, so it and the methods it calls must not
        /// publish.
        /// </summary>
        private void InitializeUI()
        {
            MenuVisibility = Visibility.Hidden;
            MillimetersCheckVisibility = Visibility.Visible;
            InchesCheckVisibility = Visibility.Hidden;
            AxisCheckVisibility = Visibility.Visible;
            GridCheckVisibility = Visibility.Visible;
            HighlightReflectorsCheckVisibility = Visibility.Visible;
            DisplayConfirmSettingsCheckVisibility = Visibility.Visible;
            ApplicationName = Resources.GENERAL_APPLICATION_NAME;

            ApplicationName = Resources.GENERAL_IXMERIX_APPLICATION_NAME;
            // The pack URI loads the icon from the application's own resources, so the image must
            // be built into the main assembly under that path.
            ApplicationIcon = new BitmapImage(new Uri("pack://application:,,,/Images/Ixmerix/ROD_Red_bg.png"));

            DisplayModeVisibility = Visibility.Collapsed;
            UserGuideVisibility = Visibility.Collapsed;
            LicenseAgreementVisibility = Visibility.Collapsed;
            StartingGuideVisibility = Visibility.Collapsed;
            ParameterGuideVisibility = Visibility.Collapsed;
            UserNoteVisibility = Visibility.Visible;
            CommunicationProtocolVisibility = Visibility.Visible;
            OperatingInstructionsVisibility = Visibility.Visible;

            InitLanguage();
            UpdateItemVisibility();
        }

        /// <summary>
        /// Reads the shared theme: Light ticks the light-mode entry, and any other theme ticks dark
        /// mode.
        /// </summary>
        private void InitDisplayMode()
        {
            if (GallaVik.GlobalVariables.ImperialGlobalVar.CurrentTheme == GallaVik.Enum.ThemesEnum.Light)
            {
                LightModeCheckVisibility = Visibility.Visible;
                DarkModeCheckVisibility = Visibility.Hidden;
            }
            else
            {
                LightModeCheckVisibility = Visibility.Hidden;
                DarkModeCheckVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Clears all nine ticks, then marks the one matching the registry value compared in lower
        /// case, so exactly one is visible; an unknown or English code ticks English.
        /// </summary>
        private void InitLanguage()
        {
            LanguageCNCheckVisibility = Visibility.Hidden;
            LanguageENCheckVisibility = Visibility.Hidden;
            LanguageKOCheckVisibility = Visibility.Hidden;
            LanguageDECheckVisibility = Visibility.Hidden;
            LanguageJACheckVisibility = Visibility.Hidden;
            LanguageESCheckVisibility = Visibility.Hidden;
            LanguageITCheckVisibility = Visibility.Hidden;
            LanguageNLCheckVisibility = Visibility.Hidden;
            LanguageFRCheckVisibility = Visibility.Hidden;
            var langugage = GallaVik.RegistryHelper.StarfleetRegistry.GetAppLanguage().ToLowerInvariant();
            switch (langugage)
            {
                case "zh-cn":
                    LanguageCNCheckVisibility = Visibility.Visible;
                    break;
                case "ko-kr":
                    LanguageKOCheckVisibility = Visibility.Visible;
                    break;
                case "de-de":
                    LanguageDECheckVisibility = Visibility.Visible;
                    break;
                case "ja-jp":
                    LanguageJACheckVisibility = Visibility.Visible;
                    break;
                case "es-es":
                    LanguageESCheckVisibility = Visibility.Visible;
                    break;
                case "it-it":
                    LanguageITCheckVisibility = Visibility.Visible;
                    break;
                case "nl-nl":
                    LanguageNLCheckVisibility = Visibility.Visible;
                    break;
                case "fr-fr":
                    LanguageFRCheckVisibility = Visibility.Visible;
                    break;
                default:
                    LanguageENCheckVisibility = Visibility.Visible;
                    break;
            }

        }
        #endregion

        /// <summary>
        /// Reveals the menu and re-applies the per-device visibility, since the selected device may
        /// have changed while the menu was hidden.
        /// </summary>
        private void ShowMenu()
        {
            MenuVisibility = Visibility.Visible;
            UpdateItemVisibility();
        }
    }
}
