/*
 * Tests that the shared enums join the parts: each name a part publishes has the value that the
 * receiving part tests under its own name, and names that a receiver tells apart keep apart.
 */
using System;
using System.Linq;
using AntiCollision.Enum;
using GallaVik.Enum;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class EnumJoinTests
    {
        private static void Joined<T>(params T[][] groups) where T : struct
        {
            foreach (var group in groups)
            {
                Assert.All(group, name => Assert.Equal(group[0], name));
            }
        }

        private static void Apart<T>(params T[] values) where T : struct
        {
            Assert.Equal(values.Length, values.Distinct().Count());
        }

        [Fact]
        public void MenuActionsFromTheMenuAndShellReachEveryPanel()
        {
            // 020, 027 | 003 | 021 | 025 | 024 | FileHelper.
            Joined(
                new[] { MenuActionsEnum.ProjectNew, MenuActionsEnum.New, MenuActionsEnum.NEW, MenuActionsEnum.NewProject },
                new[] { MenuActionsEnum.ProjectClose, MenuActionsEnum.Close, MenuActionsEnum.CLOSE },
                new[] { MenuActionsEnum.ProjectSave, MenuActionsEnum.Save, MenuActionsEnum.SAVE, MenuActionsEnum.SaveAsProject },
                new[] { MenuActionsEnum.ProjectSaveAs, MenuActionsEnum.SaveAs, MenuActionsEnum.SAVEAS, MenuActionsEnum.SaveProject },
                new[] { MenuActionsEnum.ProjectOpen, MenuActionsEnum.Open, MenuActionsEnum.LoadRecent, MenuActionsEnum.OPEN, MenuActionsEnum.OpenProjectFromHistory },
                new[] { MenuActionsEnum.ProjectOpenAndApply, MenuActionsEnum.Load, MenuActionsEnum.OPEN_AND_APPLY, MenuActionsEnum.OpenProject },
                new[] { MenuActionsEnum.FactoryReset, MenuActionsEnum.Factoryreset, MenuActionsEnum.FACTORY_RESET },
                new[] { MenuActionsEnum.Undo, MenuActionsEnum.UNDO },
                new[] { MenuActionsEnum.Redo, MenuActionsEnum.REDO },
                new[] { MenuActionsEnum.PlayerOpen, MenuActionsEnum.OPEN_RDF },
                new[] { MenuActionsEnum.RecorderStart, MenuActionsEnum.START_RECORDING },
                new[] { MenuActionsEnum.Play, MenuActionsEnum.PLAY_RECORD },
                new[] { MenuActionsEnum.Pause, MenuActionsEnum.PAUSE_RECORD },
                new[] { MenuActionsEnum.Stop, MenuActionsEnum.STOP_RECORD },
                new[] { MenuActionsEnum.ExportCVS, MenuActionsEnum.EXPORT_TO_CSV },
                new[] { MenuActionsEnum.RealTimeMeasurement, MenuActionsEnum.OPEN_REALTIME_MEASUREMENT });
        }

        [Fact]
        public void MenuActionsThatAHandlerTellsApartStayApart()
        {
            // The switches of 003, 021, 025 and the 023 notices nobody handles.
            Apart(MenuActionsEnum.New, MenuActionsEnum.Load, MenuActionsEnum.LoadRecent, MenuActionsEnum.Close, MenuActionsEnum.Factoryreset,
                MenuActionsEnum.Save, MenuActionsEnum.SaveAs, MenuActionsEnum.ExportToExcel, MenuActionsEnum.ExportToPdf,
                MenuActionsEnum.Preferences, MenuActionsEnum.SensorManagement, MenuActionsEnum.NewAntiColision, MenuActionsEnum.Undo,
                MenuActionsEnum.Redo, MenuActionsEnum.OpenRecord, MenuActionsEnum.StartRecord, MenuActionsEnum.PlayRecord,
                MenuActionsEnum.PauseRecord, MenuActionsEnum.StopRecordOrPlay, MenuActionsEnum.ExportRecord,
                MenuActionsEnum.RealtimeMeasurement, MenuActionsEnum.Configuration, MenuActionsEnum.CurrentlySelectedDevice,
                MenuActionsEnum.MenuVisibilityStatus);
        }

        [Fact]
        public void EveryProductPickedIn023ReachesThePartsOfItsFamily()
        {
            var navigation021 = new[] { ProjectModel.NAV350, ProjectModel.ROD300, ProjectModel.ROD500 };
            var anticollision003 = new[] { ProjectModel.AntiCollisionFlexi, ProjectModel.NavigationFlexi, ProjectModel.AaliaFlexi };
            var refused003 = new[] { ProjectModel.Unknown, ProjectModel.RawDataMeasurement, ProjectModel.AntiCollision, ProjectModel.AntiCollisionAgvDriving };

            // Page, popup and wizards of 023.
            Joined(new[] { ProjectModel.RawData, ProjectModel.Rawdata, ProjectModel.RD, ProjectModel.RawDataSensor });
            Assert.All(new[] { ProjectModel.Navigation, ProjectModel.Navigation300, ProjectModel.NAVIGATION, ProjectModel.Rod300, ProjectModel.Rod500 },
                pick => Assert.Contains(pick, navigation021));
            Assert.All(new[] { ProjectModel.Anticollision, ProjectModel.Anticollision30, ProjectModel.Rod100, ProjectModel.ROD_100 },
                pick => { Assert.Contains(pick, anticollision003); Assert.DoesNotContain(pick, refused003); });
            Assert.Equal(ProjectModel.AntiCollisionFlexi, ProjectModel.Antikollision);

            // The same product under each part's own list, in the parts' order.
            Joined(
                new[] { ProjectModel.RawData, ProjectModel.MPA600, ProjectModel.ROD4, ProjectModel.RAW_DATA_SENSOR, ProjectModel.Perceiver4, ProjectModel.Monitoring },
                new[] { ProjectModel.NAV350, ProjectModel.NuwaMicro, ProjectModel.MPA630Ub, ProjectModel.NAVIGATION_SENSOR, ProjectModel.WMOptimNX2, ProjectModel.Protection },
                new[] { ProjectModel.ROD300, ProjectModel.StelaMicro, ProjectModel.PLA, ProjectModel.ROAP1100, ProjectModel.SAFETY_NAVIGATION_SENSOR, ProjectModel.WMOptlmNV, ProjectModel.FieldConfigurator },
                new[] { ProjectModel.ROD500, ProjectModel.StelaMega, ProjectModel.AWSM, ProjectModel.ROAP1103, ProjectModel.AGV_SENSOR, ProjectModel.RASTERE3, ProjectModel.NG300_FieldConfigurator },
                new[] { ProjectModel.AntiCollisionFlexi, ProjectModel.REMOTE_2D, ProjectModel.RSL424, ProjectModel.ROAP_AC1100, ProjectModel.ANTICOLLISION, ProjectModel.SZ_R5, ProjectModel.AGV },
                new[] { ProjectModel.NavigationFlexi, ProjectModel.AntiCollisionG2, ProjectModel.REMOTE_3D, ProjectModel.RLS424c, ProjectModel.ROAP_AC1103, ProjectModel.SAFETY_ANTICOLLISION, ProjectModel.SZ_TV, ProjectModel.NG300_Monitoring },
                new[] { ProjectModel.AaliaFlexi, ProjectModel.AntiCollisionS3000G2, ProjectModel.SAFETY_MODULE, ProjectModel.NTDF, ProjectModel.NG300_Protection });

            Apart(ProjectModel.RAWDATA, ProjectModel.NAV350, ProjectModel.ROD300, ProjectModel.ROD500, ProjectModel.EOS2, ProjectModel.EVO,
                ProjectModel.TRANSPORT_202, ProjectModel.TRANSPORT_232, ProjectModel.ANTICOLL, ProjectModel.NavigationFlexi, ProjectModel.AaliaFlexi,
                ProjectModel.AntiCollision, ProjectModel.AntiCollisionAgvDriving, ProjectModel.Unknown);
        }

        [Fact]
        public void ConnectionStatusOfThePanelsAnswersTheWizards()
        {
            // Panels 003 | 021 | 025, the wizards for navigation | raw data | anticollision, 024, 002.
            Joined(
                new[] { ConnectionStatus.Connected, ConnectionStatus.CONNECTED, ConnectionStatus.Success },
                new[] { ConnectionStatus.Unknown, ConnectionStatus.NONE, ConnectionStatus.None, ConnectionStatus.ConnectionError, ConnectionStatus.Failure, ConnectionStatus.IpCheckFailed },
                new[] { ConnectionStatus.Error, ConnectionStatus.NO_CONNECTION, ConnectionStatus.SocketInUse, ConnectionStatus.SocketException, ConnectionStatus.BadTcpSocket },
                new[] { ConnectionStatus.Disconnected, ConnectionStatus.DISCONNECTED, ConnectionStatus.CONNECTION_LOST });
            Apart(ConnectionStatus.Connected, ConnectionStatus.None, ConnectionStatus.Error, ConnectionStatus.Disconnected);
        }

        [Fact]
        public void StreamAndTaskStatesReachTheGraph()
        {
            // MDI: 003 | 021 | 025 | 020 | 024.
            Joined(
                new[] { MDIStatusEnum.PLAY, MDIStatusEnum.Connected, MDIStatusEnum.STARTED, MDIStatusEnum.Running, MDIStatusEnum.Run, MDIStatusEnum.MEASURING_MODE },
                new[] { MDIStatusEnum.PAUSE, MDIStatusEnum.Pause },
                new[] { MDIStatusEnum.STOP, MDIStatusEnum.Disconnected, MDIStatusEnum.Stop });
            Apart(MDIStatusEnum.PLAY, MDIStatusEnum.PAUSE, MDIStatusEnum.STOP);

            // Realtime and LED tasks: 025 | 021 | 022 | 024.
            Joined(
                new[] { TaskStatusEnum.RUNNING, TaskStatusEnum.Running, TaskStatusEnum.PLAYING, TaskStatusEnum.TaskPending },
                new[] { TaskStatusEnum.PAUSE, TaskStatusEnum.Paused, TaskStatusEnum.STOPPING, TaskStatusEnum.TaskOngoing });
            Apart(TaskStatusEnum.RUNNING, TaskStatusEnum.PAUSE, TaskStatusEnum.EXIT);
        }

        [Fact]
        public void RecorderStatesFromTheGraphReachTheMenuAndPanels()
        {
            // 024 | 020 | 021 | 025.
            Joined(
                new[] { RecorderStatusEnum.STOPPED, RecorderStatusEnum.Idle },
                new[] { RecorderStatusEnum.SUSPENDED, RecorderStatusEnum.Stopped, RecorderStatusEnum.NON_ACTIVE, RecorderStatusEnum.Ready },
                new[] { RecorderStatusEnum.RECORDING, RecorderStatusEnum.Recording, RecorderStatusEnum.ACTIVE },
                new[] { RecorderStatusEnum.PLAYING, RecorderStatusEnum.Running },
                new[] { RecorderStatusEnum.PAUSED, RecorderStatusEnum.Paused },
                new[] { RecorderStatusEnum.TIMEBAR_UPDATED, RecorderStatusEnum.Rewinding },
                new[] { RecorderStatusEnum.EXPORTING, RecorderStatusEnum.Exporting },
                new[] { RecorderStatusEnum.FINISHED, RecorderStatusEnum.Exported });
            Apart(RecorderStatusEnum.STOPPED, RecorderStatusEnum.SUSPENDED, RecorderStatusEnum.RECORDING, RecorderStatusEnum.PLAYING,
                RecorderStatusEnum.PAUSED, RecorderStatusEnum.TIMEBAR_UPDATED, RecorderStatusEnum.EXPORTING, RecorderStatusEnum.FINISHED,
                RecorderStatusEnum.REACHED_END, RecorderStatusEnum.InitFailed, RecorderStatusEnum.Error);
        }

        [Fact]
        public void AnticollisionScreenModesOf003ReachTheScreensOf002()
        {
            Joined(
                new[] { AntiCollisionScreenMode.DeviceSetting, AntiCollisionScreenMode.Basic },
                new[] { AntiCollisionScreenMode.OutputSetting, AntiCollisionScreenMode.OutputSettings },
                new[] { AntiCollisionScreenMode.FieldSetting, AntiCollisionScreenMode.DeviceEditor },
                new[] { AntiCollisionScreenMode.Monitoring, AntiCollisionScreenMode.Reset },
                new[] { AntiCollisionScreenMode.Unknown, AntiCollisionScreenMode.FullApply, AntiCollisionScreenMode.FalseScreenMode, AntiCollisionScreenMode.NotSet, AntiCollisionScreenMode.Default });
            Apart(AntiCollisionScreenMode.DeviceSetting, AntiCollisionScreenMode.OutputSetting, AntiCollisionScreenMode.FieldSetting,
                AntiCollisionScreenMode.Monitoring, AntiCollisionScreenMode.TeachIn, AntiCollisionScreenMode.Unknown);
        }

        [Fact]
        public void MessageBoxAnswersMeanTheButtonsTheCallersAskFor()
        {
            // 014 shows OK / OK_CANCEL / OK_CANCLE_CUSTOM and answers OK / Cancel / Custom / None.
            Joined(
                new[] { MessagePopupButtonTypes.OK, MessagePopupButtonTypes.Ok, MessagePopupButtonTypes.OkOnly },
                new[] { MessagePopupButtonTypes.OK_CANCEL, MessagePopupButtonTypes.OkCancel, MessagePopupButtonTypes.YesNo, MessagePopupButtonTypes.YESNO, MessagePopupButtonTypes.YN_Buttons },
                new[] { MessagePopupButtonTypes.OK_CANCLE_CUSTOM, MessagePopupButtonTypes.OkCancelCustom, MessagePopupButtonTypes.ThreeButtons, MessagePopupButtonTypes.YesNoCancel });
            Joined(
                new[] { MessagePopupResultTypes.OK, MessagePopupResultTypes.Ok, MessagePopupResultTypes.Yes, MessagePopupResultTypes.YES },
                new[] { MessagePopupResultTypes.Cancel, MessagePopupResultTypes.CANCEL },
                new[] { MessagePopupResultTypes.Custom, MessagePopupResultTypes.OptionTwo, MessagePopupResultTypes.OKCUSTOM, MessagePopupResultTypes.Save, MessagePopupResultTypes.SaveAndApplyNow, MessagePopupResultTypes.ApplyAndOpenPreviewMode },
                new[] { MessagePopupResultTypes.None, MessagePopupResultTypes.BackToNeedAction, MessagePopupResultTypes.SaveAndApplyLater });
            Apart(MessagePopupResultTypes.OK, MessagePopupResultTypes.Cancel, MessagePopupResultTypes.Custom, MessagePopupResultTypes.None);
            Joined(
                new[] { MessagePopupTypes.ERROR, MessagePopupTypes.Error, MessagePopupTypes.error, MessagePopupTypes.ConnectionFailure },
                new[] { MessagePopupTypes.INFORMATION, MessagePopupTypes.Information },
                new[] { MessagePopupTypes.QUESTION, MessagePopupTypes.Question },
                new[] { MessagePopupTypes.WARNING, MessagePopupTypes.Warning });
        }

        [Fact]
        public void OtherSharedNamesMeetAcrossParts()
        {
            Joined(
                new[] { ProjectConnectionType.ETHERNET, ProjectConnectionType.Ethernet, ProjectConnectionType.ETH, ProjectConnectionType.TcpIp });
            Joined(new[] { ImperialEnum.EtherNet, ImperialEnum.Ethernet }, new[] { ImperialEnum.USB, ImperialEnum.Usb });
            Joined(
                new[] { InteratcionTypes.NecessaryViewRequest, InteratcionTypes.RequireForDemo, InteratcionTypes.NECESSARY },
                new[] { InteratcionTypes.RealistaionDisplayed, InteratcionTypes.VideoProcedure, InteratcionTypes.VIDEO },
                new[] { InteratcionTypes.PerformConnection, InteratcionTypes.IPAddressEntry, InteratcionTypes.SENSOR_INSPECTION });
            Joined(
                new[] { ProductConnectionTypeEnum.Mdi, ProductConnectionTypeEnum.Connection, ProductConnectionTypeEnum.Normal },
                new[] { ProductConnectionTypeEnum.Load, ProductConnectionTypeEnum.Opening, ProductConnectionTypeEnum.KeepCurrentConnection });
            Assert.NotEqual(ProductConnectionTypeEnum.Imperial, ProductConnectionTypeEnum.UDPConnection);
            Joined(
                new[] { ProjectChange.Changed, ProjectChange.ModifiedChange, ProjectChange.ProjectSaveChanges },
                new[] { ProjectChange.Unchanged, ProjectChange.NonModifiedChange, ProjectChange.ProjectNoChange });
            Joined(
                new[] { GraphTypeEnum.LINE_PLOT_SHADED, GraphTypeEnum.GRAPH_SHADEDPLOT },
                new[] { GraphTypeEnum.LINE_PLOT, GraphTypeEnum.GRAPH_LINEPLOT },
                new[] { GraphTypeEnum.SCATTERED_PLOT, GraphTypeEnum.GRAPH_SCATTERED });
            Joined(new[] { ThemesEnum.Light, ThemesEnum.LIGHT });
            Joined(new[] { FileFormatsEnum.Project, FileFormatsEnum.Antico, FileFormatsEnum.QUAVOVIK_PROJECT_FORMAT, FileFormatsEnum.JSON });
        }
    }
}
