using System.Windows;
using System.Windows.Input;
using Prism.Events;
using Prism.Regions;
using GallaVik.Configuration;
using System;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;
using GallaVik.Plotter;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls;
using PelroVo;
using LanguageSupport.Properties;
using Telerik.Windows.Data;
using Binding = System.Windows.Data.Binding;
using System.Windows.Controls.Primitives;
using System.Text.RegularExpressions;
using WUtils;
using WEnumerations;
using GallaVik.Singletons;
using System.Linq;
using System.Windows.Media;
using Telerik.Windows.Automation.Peers;

namespace RawdataDataVisualization.Views
{
    /// <summary>
    /// Interaction logic for RawdataDataVisualizationView.xaml
    /// </summary> 
    public partial class RawdataDataVisualizationView : UserControl
    {
        private IEventAggregator _eventAggregator;
        private bool isScatteredPlotGraphType = false;
        private GallaVik.Enum.GraphTypeEnum _plotGraphType;
        private bool isDatPointsSelected = false;
        private bool isDragModeZoomSelected = false;
        private GallaVik.Enum.CoordinatesTypeEnum selectedCoordinateType;

        private readonly RawdataDataVisualization.ViewModels.RawdataDataVisualizationViewModel _viewModel;

        public ObservableCollection<DataTuple> _rulerPoints = new ObservableCollection<DataTuple>();
        private ErrorUserControl _errorUserControl;
        public bool isShowingRuler = false;

        private bool _isMirrorActivated = false;

        /// <summary>
        /// Builds its own view model rather than receiving one, so the view owns it; Chart and
        /// RealTimeGrid are handed to it below and must exist, which is why this runs after
        /// InitializeComponent.
        /// </summary>
        public RawdataDataVisualizationView(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper configHelper)
        {
            this._eventAggregator = eventAggregator;

            // Telerik UI automation is switched off process-wide before any Telerik control is
            // created, so it already applies to the chart built by InitializeComponent.
            AutomationManager.AutomationMode = AutomationMode.Disabled;

            InitializeComponent();

            isScatteredPlotGraphType = false;
            ChangeGraphTypeBackground(GallaVik.Enum.GraphTypeEnum.GRAPH_SHADEDPLOT);
            rulerDistanceLabel.Visibility = Visibility.Collapsed;
            MirrorBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
            RulerBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");


            
            _viewModel = new RawdataDataVisualization.ViewModels.RawdataDataVisualizationViewModel(eventAggregator, regionManager, configHelper);

            this.DataContext = _viewModel;

            _viewModel.RealTimeGrid = RealTimeDataGridView;
            // LastScale sets a square initial range: both axes run from LastScale to its absolute
            // value, so a negative LastScale such as -50 gives -50..50 centered on the origin,
            // while a positive one gives a zero-width range.
            var iv = _viewModel.LastScale;

            ((NumericalAxis)RadCartesianChart.HorizontalAxis).Minimum = iv;
            ((NumericalAxis)RadCartesianChart.HorizontalAxis).Maximum = Math.Abs(iv);

            ((NumericalAxis)RadCartesianChart.VerticalAxis).Minimum = iv;
            ((NumericalAxis)RadCartesianChart.VerticalAxis).Maximum = Math.Abs(iv);

            // Pan is the default drag mode; the zoom-to-selection event below switches between Pan
            // and ZoomToSelection.
            PanAndZoomBeahavior.DragMode = ChartDragMode.Pan;

            SizeChanged += GetScichartWidthHeight;

            _viewModel.Chart = RadCartesianChart;

            // The shaded plot is the starting graph type, matching the button highlight set by
            // ChangeGraphTypeBackground above.
            this.UpdateItemSource(GallaVik.Enum.GraphTypeEnum.GRAPH_SHADEDPLOT);

            // Each mirror event flips the stored state and the button highlight; the flag is read
            // before it is toggled, so the colors show the new state.
            _eventAggregator.GetEvent<MirrorEvent>().Subscribe(() =>
            {
                if (_isMirrorActivated)
                {
                    MirrorBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(MirrorBtn, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                }
                else
                {
                    MirrorBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    SwitchButtonContentColor(MirrorBtn, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                }
                _isMirrorActivated = !_isMirrorActivated;
            });

            _eventAggregator.GetEvent<DataPointsEvent>().Subscribe(visibility =>
            {
                isDatPointsSelected = visibility == Visibility.Visible;
                SwitchDataPointsColor();
            });

            _eventAggregator.GetEvent<ZoomToSelectionEvent>().Subscribe(() =>
            {
                // Each event toggles the mode, so every publish, including the one from a finished
                // zoom in RadCartesianChart_OnZoomChanged, flips the drag mode.
                isDragModeZoomSelected = !isDragModeZoomSelected;
                if (isDragModeZoomSelected)
                {
                    PanAndZoomBeahavior.DragMode = ChartDragMode.ZoomToSelection;
                    ZoomToSelectionBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    SwitchButtonContentColor(ZoomToSelectionBtn, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                }
                else
                {
                    PanAndZoomBeahavior.DragMode = ChartDragMode.Pan;
                    ZoomToSelectionBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(ZoomToSelectionBtn, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                }
            });

            // A graph type published elsewhere (the view reset publishes the shaded plot) switches
            // the series and the button highlight the way the graph type buttons do.
            _eventAggregator.GetEvent<GraphTypeChangeEvent>().Subscribe(graphType =>
            {
                UpdateItemSource(graphType);
                ChangeGraphTypeBackground(graphType);
            });

            // Converts the ruler annotations in place when the unit changes, so the drawn ruler
            // keeps its position in the new unit, e.g. 25.4 mm becomes 1 inch. The distance in the
            // view model is not recomputed here.
            _eventAggregator.GetEvent<UnitChange>().Subscribe((unit) =>
                {
                    if (unit == MeasurmentUnit.Inches)
                    {
                        rulerFromPointAnnotation.HorizontalValue = this.MillimetersToInches(rulerFromPointAnnotation.HorizontalValue);
                        rulerFromPointAnnotation.VerticalValue = this.MillimetersToInches(rulerFromPointAnnotation.VerticalValue);

                        rulerPointAnnotation.HorizontalFrom = this.MillimetersToInches(rulerPointAnnotation.HorizontalFrom);
                        rulerPointAnnotation.VerticalFrom = this.MillimetersToInches(rulerPointAnnotation.VerticalFrom);
                        rulerPointAnnotation.HorizontalTo = this.MillimetersToInches(rulerPointAnnotation.HorizontalTo);
                        rulerPointAnnotation.VerticalTo = this.MillimetersToInches(rulerPointAnnotation.VerticalTo);

                        rulerToPointAnnotation.HorizontalValue = this.MillimetersToInches(rulerToPointAnnotation.HorizontalValue);
                        rulerToPointAnnotation.VerticalValue = this.MillimetersToInches(rulerToPointAnnotation.VerticalValue);
                    }
                    else
                    {
                        rulerFromPointAnnotation.HorizontalValue = this.InchesToMillimeters(rulerFromPointAnnotation.HorizontalValue);
                        rulerFromPointAnnotation.VerticalValue = this.InchesToMillimeters(rulerFromPointAnnotation.VerticalValue);

                        rulerPointAnnotation.HorizontalFrom = this.InchesToMillimeters(rulerPointAnnotation.HorizontalFrom);
                        rulerPointAnnotation.VerticalFrom = this.InchesToMillimeters(rulerPointAnnotation.VerticalFrom);
                        rulerPointAnnotation.HorizontalTo = this.InchesToMillimeters(rulerPointAnnotation.HorizontalTo);
                        rulerPointAnnotation.VerticalTo = this.InchesToMillimeters(rulerPointAnnotation.VerticalTo);

                        rulerToPointAnnotation.HorizontalValue = this.InchesToMillimeters(rulerToPointAnnotation.HorizontalValue);
                        rulerToPointAnnotation.VerticalValue = this.InchesToMillimeters(rulerToPointAnnotation.VerticalValue);
                    }
                });

            _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Subscribe((status) =>
            {
                // Connection changes only affect this view for the listed product types; other
                // devices get no reconnect banner or reconnect state.
                if (AppState.Instance.SelectedDevice.ProductType == GallaVik.Enum.ProjectModel.MPA600 || AppState.Instance.SelectedDevice.ProductType == GallaVik.Enum.ProjectModel.MPA630Ub || AppState.Instance.SelectedDevice.ProductType == GallaVik.Enum.ProjectModel.PLA || AppState.Instance.SelectedDevice.ProductType == GallaVik.Enum.ProjectModel.AWSM)
                {
                    switch (status)
                    {
                        case ConnectionStatusEnum.HasConnectionToSensor:
                        case ConnectionStatusEnum.PreparingForMeasurement:
                            HideErrorContainer();
                            // Clearing the reconnect state also lets channel availability messages
                            // through again, since that handler ignores them while IsReconnecting
                            // is true.
                            _viewModel.UpdateUIReconnecting(false);
                            break;
                        case ConnectionStatusEnum.ConnectionReestablishment:
                            DisplayErrorContainer(LanguageSupport.Properties.Resources.ERROR_CONNECTION_RECONNECTING);
                            _viewModel.UpdateUIReconnecting(true);
                            break;
                        default:
                            break;
                    };
                }
            });

            _eventAggregator.GetEvent<ChannelAvailabilityChangeEvent>().Subscribe((availability) =>
            {
                // Missing-data messages are suppressed while reconnecting so they don't replace
                // the reconnect error, and are only shown in measuring mode.
                if (!_viewModel.IsReconnecting)
                {
                    if(_viewModel.CurrentMDIStatus == GallaVik.Enum.MDIStatusEnum.MEASURING_MODE)
                    {
                        switch (availability)
                        {
                            case DataAvailabilityEnum.DataAvailable:
                                this.HideErrorContainer();
                                break;
                            case DataAvailabilityEnum.NoDataAvailable:
                                DisplayErrorContainer(LanguageSupport.Properties.Resources.ERROR_NO_DATA_ON_CHANNEL);
                                break;
                        }
                        ;
                    }
                }
            });

            // After a theme change, the highlighted tools are re-pointed to the highlight brush
            // and their icons re-colored; inactive tools keep their resource references.
            _eventAggregator.GetEvent<ThemeChangedEvent>().Subscribe(() =>
            {
                if (_isMirrorActivated)
                {
                    MirrorBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    SwitchButtonContentColor(MirrorBtn, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                }

                if (isShowingRuler)
                {
                    RulerBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    SwitchButtonContentColor(rulerBtn, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                }

                switch (_plotGraphType)
                {
                    case GallaVik.Enum.GraphTypeEnum.GRAPH_SHADEDPLOT:
                        LinePlotShadedPlaneBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                        SwitchButtonContentColor(LinePlotShadedPlane, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                        break;
                    case GallaVik.Enum.GraphTypeEnum.GRAPH_LINEPLOT:
                        LinePlotBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                        SwitchButtonContentColor(LinePlot, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                        break;
                    case GallaVik.Enum.GraphTypeEnum.GRAPH_SCATTERED:
                        ScatteredPlotBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                        SwitchButtonContentColor(ScatteredPlot, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                        break;
                }
            });
        }

        /// <summary>
        /// Only one data series gets the data collection at a time; the others are set to null so
        /// just one plot style is drawn. The amplitude data is shown only for the shaded and
        /// scattered styles.
        /// </summary>
        private void UpdateItemSource(GallaVik.Enum.GraphTypeEnum graphType)
        {
            switch (graphType)
            {
                case GallaVik.Enum.GraphTypeEnum.GRAPH_SHADEDPLOT:
                    TelerikDataScatterAreaSeries.ItemsSource = _viewModel.TelerikChartData;
                    TelerikDataScatterLineSeries.ItemsSource = null;
                    TelerikDataScatterPointSeries.ItemsSource = null;

                    TelerikAmplitudeScatterAreaSeries.ItemsSource = _viewModel.TelerikChartDataAmplitude;
                    TelerikAmplitudeScatterPointSeries.ItemsSource = null;
                    break;
                case GallaVik.Enum.GraphTypeEnum.GRAPH_LINEPLOT:
                    TelerikDataScatterAreaSeries.ItemsSource = null;
                    TelerikDataScatterLineSeries.ItemsSource = _viewModel.TelerikChartData;
                    TelerikDataScatterPointSeries.ItemsSource = null;

                    TelerikAmplitudeScatterAreaSeries.ItemsSource = null;
                    TelerikAmplitudeScatterPointSeries.ItemsSource = null;
                    break;
                case GallaVik.Enum.GraphTypeEnum.GRAPH_SCATTERED:
                    TelerikDataScatterAreaSeries.ItemsSource = null;
                    TelerikDataScatterLineSeries.ItemsSource = null;
                    TelerikDataScatterPointSeries.ItemsSource = _viewModel.TelerikChartData;
                    TelerikAmplitudeScatterAreaSeries.ItemsSource = null;
                    TelerikAmplitudeScatterPointSeries.ItemsSource = _viewModel.TelerikChartDataAmplitude;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Marshals to the UI thread, since event aggregator callbacks can arrive on other threads.
        /// Each call replaces any existing error control with a new one.
        /// </summary>
        private void DisplayErrorContainer(string message)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _errorUserControl = new ErrorUserControl();
                PopupErrorContainer.Children.Clear();
                PopupErrorContainer.Children.Add(_errorUserControl);
                _errorUserControl.DisplayErrorMessage(message);
            }));
        }

        /// <summary>
        /// Clears the info popup container and hides the last error control, which stays in the
        /// error container.
        /// </summary>
        private void HideErrorContainer()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                PopupInfoContainer.Children.Clear();
                if (_errorUserControl != null)
                {
                    _errorUserControl.HideErrorMessage();
                }
            }));
        }

        /// <summary>
        /// Null is passed through so an unset annotation coordinate stays unset. Other values go
        /// through their string form, so the value must print in a form double.Parse accepts under
        /// the current culture.
        /// </summary>
        private double? MillimetersToInches(object valueToConvert)
        {
            if (valueToConvert == null)
            {
                return null;
            }
            double convertedValue = double.Parse(valueToConvert.ToString());
            return convertedValue / 25.4;
        }

        private double? InchesToMillimeters(object valueToConvert)
        {
            if (valueToConvert == null)
            {
                return null;
            }
            double convertedValue = double.Parse(valueToConvert.ToString());
            return convertedValue * 25.4;
        }

        /// <summary>
        /// Runs on every size change so the grid is recomputed for the new chart size at the
        /// current scale.
        /// </summary>
        private void GetScichartWidthHeight(object sender, SizeChangedEventArgs e)
        {
            _viewModel.RecomputeGrid(RadCartesianChart, _viewModel.LastScale);
        }

        private void RadCartesianChart_OnZoomChanged(object sender, ChartZoomChangedEventArgs e)
        {
            // Only the vertical zoom factor is passed to the view model; horizontal and vertical
            // zoom are set independently by ZoomMode="Both".
            _viewModel.ZoomFactor = e.NewZoom.Height;
            if (isDragModeZoomSelected)
            {
                // After a selection zoom, publishing the event toggles the mode back to Pan, so
                // zoom-to-selection applies to one drag.
                _eventAggregator.GetEvent<ZoomToSelectionEvent>().Publish();
            }
        }

        private void RadCartesianChart_OnMouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Point position = e.GetPosition(RadCartesianChart);

            double minDistance = double.MaxValue;
            ScatterDataPoint closestPoint = null;

            // The cursor is converted to data coordinates before any series check, so the plot
            // info and ruler update even when no series has points.
            DataTuple telerikMousePlotInfo = RadCartesianChart.ConvertPointToData(position);
            _viewModel.TelerikMousePlotInfo = telerikMousePlotInfo;

            if (RadCartesianChart.Series.Count > 0)
            {
                DataPointCollection<ScatterDataPoint> dataPoints = null;
                // Only the series that matches the current graph type is searched; the amplitude
                // and highlight series are never searched for the nearest point.
                switch (_plotGraphType)
                {
                    case GallaVik.Enum.GraphTypeEnum.GRAPH_SHADEDPLOT:
                        dataPoints = TelerikDataScatterAreaSeries?.DataPoints;
                        break;
                    case GallaVik.Enum.GraphTypeEnum.GRAPH_LINEPLOT:
                        dataPoints = TelerikDataScatterLineSeries?.DataPoints;
                        break;
                    case GallaVik.Enum.GraphTypeEnum.GRAPH_SCATTERED:
                        dataPoints = TelerikDataScatterPointSeries?.DataPoints;
                        break;
                }

                if (dataPoints == null)
                    return;

                foreach (ScatterDataPoint scatterPoint in dataPoints)
                {
                    // LayoutSlot is in unpanned chart space, so the pan offset is added to compare
                    // it with the mouse position, which is in the chart's own coordinates.
                    double distance = RadMath.GetPointDistance(position.X, scatterPoint.LayoutSlot.X + RadCartesianChart.PanOffset.X, position.Y, scatterPoint.LayoutSlot.Y + RadCartesianChart.PanOffset.Y);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        closestPoint = scatterPoint;
                    }
                }

                // Any failure here, including a DataItem that is not a GraphPlotInformation, is
                // caught and discarded, leaving the previous marker and plot info as they were.
                try
                {
                    if (closestPoint != null)
                    {
                        closestDataPointAnnotation.Visibility = Visibility.Visible;
                        closestDataPointAnnotation.HorizontalValue = closestPoint.XValue;
                        closestDataPointAnnotation.VerticalValue = closestPoint.YValue;

                        _viewModel.MousePlotInfo = (GraphPlotInformation)closestPoint.DataItem;
                    }
                }
                catch (Exception)
                {
                }
            }

            // Ruler states by point count: 0 means not started, 1 means the start point is set, 2
            // means the end point follows the cursor. The first move after a start adds the second
            // point.
            if (isShowingRuler)
            {
                if (_rulerPoints.Count == 1)
                {
                    _rulerPoints.Add(telerikMousePlotInfo);
                }
                else if (_rulerPoints.Count == 2)
                {
                    _rulerPoints[1] = telerikMousePlotInfo;

                    // The unboxing casts require the converted coordinates to be doubles; they
                    // throw on any other type.
                    double horizontalValue = (double)telerikMousePlotInfo.FirstValue;
                    double verticalValue = (double)telerikMousePlotInfo.SecondValue;

                    rulerMeasureAnnotation.Visibility = Visibility.Visible;
                    rulerMeasureAnnotation.HorizontalValue = horizontalValue;
                    rulerMeasureAnnotation.VerticalValue = verticalValue;

                    rulerToPointAnnotation.Visibility = Visibility.Visible;
                    rulerToPointAnnotation.HorizontalValue = horizontalValue;
                    rulerToPointAnnotation.VerticalValue = verticalValue;
                }

                PlotPointsAndCalculateDistance();
            }
        }

        /// <summary>
        /// Right-click runs the ruler: the first click starts a line, the second click while the
        /// end point is following the cursor clears the points, and the next click starts a new
        /// line.
        /// </summary>
        private void RadCartesianChart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (isShowingRuler && e.ChangedButton == MouseButton.Right)
            {
                System.Windows.Point position = e.GetPosition(RadCartesianChart);
                DataTuple telerikPosition = RadCartesianChart.ConvertPointToData(position);

                if (_rulerPoints.Count == 0)
                {
                    // Annotations from the previous measurement are reset only when a new one
                    // starts, so a finished line stays visible until then.
                    ResetCutomLineAnnotation();

                    rulerFromPointAnnotation.Visibility = Visibility.Visible;
                    rulerFromPointAnnotation.HorizontalValue = telerikPosition.FirstValue;
                    rulerFromPointAnnotation.VerticalValue = telerikPosition.SecondValue;

                }
                if (_rulerPoints.Count == 2)
                {
                    _rulerPoints.Clear();
                    return;
                }

                // Count can only be 0 or 1 at this point, so this branch does not run; with 1
                // point, the click replaces the end of the line, giving 2 points.
                if (_rulerPoints.Count > 1)
                {
                    _rulerPoints.Clear();
                }

                _rulerPoints.Add(telerikPosition);
            }
        }

        private void RadCartesianChart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point position = e.GetPosition(RadCartesianChart);
            DataTuple telerikPosition = RadCartesianChart.ConvertPointToData(position);
            // Mouse-up sets the end point only while two points exist; this runs for any button
            // and only while the ruler is on.
            if (isShowingRuler && _rulerPoints.Count == 2)
            {
                _rulerPoints[1] = telerikPosition;
                PlotPointsAndCalculateDistance();
            }
        }

        /// <summary>
        /// Does nothing with fewer than two points. The distance is Euclidean in data units, e.g.
        /// from (0,0) to (3,4) it is 5.
        /// </summary>
        private void PlotPointsAndCalculateDistance()
        {
            if (_rulerPoints.Count > 1)
            {
                rulerPointAnnotation.HorizontalFrom = _rulerPoints[0].FirstValue;
                rulerPointAnnotation.VerticalFrom = _rulerPoints[0].SecondValue;
                rulerPointAnnotation.HorizontalTo = _rulerPoints[1].FirstValue;
                rulerPointAnnotation.VerticalTo = _rulerPoints[1].SecondValue;

                double distance = this.GetDistanceBetweenPoints(_rulerPoints[0], _rulerPoints[1]);
                _viewModel.RulerDistanceMeasure = distance;
            }
        }

        /// <summary>
        /// Records the current graph type, which the theme and mouse-move handlers read, and
        /// highlights only the matching button.
        /// </summary>
        private void ChangeGraphTypeBackground(GallaVik.Enum.GraphTypeEnum graphType)
        {
            _plotGraphType = graphType;
            switch (graphType)
            {
                case GallaVik.Enum.GraphTypeEnum.GRAPH_SHADEDPLOT:
                    LinePlotShadedPlaneBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    SwitchButtonContentColor(LinePlotShadedPlane, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                    LinePlotBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(LinePlot, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    ScatteredPlotBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(ScatteredPlot, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    isScatteredPlotGraphType = false;
                    break;
                case GallaVik.Enum.GraphTypeEnum.GRAPH_LINEPLOT:
                    LinePlotShadedPlaneBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(LinePlotShadedPlane, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    LinePlotBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    SwitchButtonContentColor(LinePlot, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                    ScatteredPlotBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(ScatteredPlot, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);

                    isScatteredPlotGraphType = false;
                    break;
                case GallaVik.Enum.GraphTypeEnum.GRAPH_SCATTERED:
                    LinePlotShadedPlaneBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(LinePlotShadedPlane, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    LinePlotBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(LinePlot, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    ScatteredPlotBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    isScatteredPlotGraphType = true;
                    SwitchButtonContentColor(ScatteredPlot, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Matches on the button's x:Name, so renaming a button in the XAML silently stops its case
        /// from running.
        /// </summary>
        private void GraphTypeButton_Click(object sender, RoutedEventArgs e)
        {
            var senderName = (sender as Button).Name;
            switch (senderName)
            {
                case "LinePlotShadedPlane":
                    LinePlotShadedPlaneBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    SwitchButtonContentColor(LinePlotShadedPlane, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                    LinePlotBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(LinePlot, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    ScatteredPlotBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(ScatteredPlot, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    isScatteredPlotGraphType = false;

                    break;
                case "LinePlot":

                    LinePlotShadedPlaneBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(LinePlotShadedPlane, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    LinePlotBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    SwitchButtonContentColor(LinePlot, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                    ScatteredPlotBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    isScatteredPlotGraphType = false;
                    SwitchButtonContentColor(ScatteredPlot, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    break;
                case "ScatteredPlot":
                    LinePlotShadedPlaneBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(LinePlotShadedPlane, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    LinePlotBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                    SwitchButtonContentColor(LinePlot, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
                    ScatteredPlotBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
                    isScatteredPlotGraphType = true;
                    SwitchButtonContentColor(ScatteredPlot, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
                    break;
                default:
                    break;
            }
        }

        private void HandleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // block Cut, Copy and Paste commands
            if (e.Command == ApplicationCommands.Cut || e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Paste)
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Checks each typed chunk alone, allowing only digits; the minus sign and decimal
        /// separators are rejected. Pasting does not raise PreviewTextInput.
        /// </summary>
        private void NumericTextBoxInput(object sender, TextCompositionEventArgs e)
        {
            var regex = new Regex(@"^[0-9]\d*$");
            if (regex.IsMatch(e.Text))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void NegativeNumericTextBoxInput(object sender, TextCompositionEventArgs e)
        {
            // Allows an optional leading minus per typed chunk, so "-" can appear anywhere in the
            // text; parsing of the bound value is left to the binding.
            var regex = new Regex(@"^-?\d*$");
            if (regex.IsMatch(e.Text))
                e.Handled = false;
            else
           e.Handled = true;
        }

        /// <summary>
        /// Compares brush references, not colors, so a border set via SetResourceReference is
        /// treated as the tools background only if it resolves to the same brush instance.
        /// </summary>
        private void SwitchButtonColor(ref Border border, ButtonBase button)
        {
            SolidColorBrush solidColorBrush = (SolidColorBrush)Application.Current.Resources["ToolsBackgroundColor"];
            if (border.Background != null && border.Background != solidColorBrush)
            {
                border.SetResourceReference(BackgroundProperty, "SecondaryIconColor");
                SwitchButtonContentColor(button, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
            }
            else
            {
                border.SetResourceReference(BackgroundProperty, "HighlightBrushColor");

                SwitchButtonContentColor(button, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
            }
        }

        /// <summary>
        /// Only the Fill of Path, Polygon and Ellipse children is changed; Stroke is not touched,
        /// so line-only icons keep their stroke color.
        /// </summary>
        private void SwitchButtonContentColor(ButtonBase button, SolidColorBrush brushColor)
        {
            var paths = button.ChildrenOfType<System.Windows.Shapes.Path>().ToList();
            foreach (var path in paths)
            {
                path.Fill = brushColor;
            }

            var polygons = button.ChildrenOfType<System.Windows.Shapes.Polygon>().ToList();
            foreach (var polygon in polygons)
            {
                polygon.Fill = brushColor;
            }

            var ellipses = button.ChildrenOfType<System.Windows.Shapes.Ellipse>().ToList();
            foreach (var ellipse in ellipses)
            {
                ellipse.Fill = brushColor;
            }
        }

        private void SwitchDataPointsColor()
        {

            if (isDatPointsSelected)
            {
                DataPointsButtonLabel.SetResourceReference(ForegroundProperty, "PrimaryIconColor");
                DataPointsBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
            }
            else
            {
                DataPointsBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
                DataPointsButtonLabel.SetResourceReference(ForegroundProperty, "SecondaryIconColor");
            }
        }

        /// <summary>
        /// Works in data units, with no axis scaling, so the value depends on the active unit.
        /// </summary>
        private double GetDistanceBetweenPoints(DataTuple startPoint, DataTuple endPoint)
        {
            var startFirstValue = (double)startPoint.FirstValue;
            var startSecondValue = (double)startPoint.SecondValue;
            var endFirstValue = (double)endPoint.FirstValue;
            var endSecondValue = (double)endPoint.SecondValue;
            double diffX = endFirstValue - startFirstValue;
            double diffY = endSecondValue - startSecondValue;
            return Math.Sqrt((diffX * diffX) + (diffY * diffY));
        }

        /// <summary>
        /// Turning the ruler on clears old points, so a new measurement starts fresh, and shows a
        /// timed hint in the info popup.
        /// </summary>
        public void rulerBtn_Checked(object sender, RoutedEventArgs e)
        {
            TimedUserControl timedUserControl = new TimedUserControl();
            timedUserControl.LabelText = LanguageSupport.Properties.Resources.RULER_INFO_TEXT;

            PopupInfoContainer.Children.Clear();
            PopupInfoContainer.Children.Add(timedUserControl);

            rulerDistanceLabel.Visibility = Visibility.Visible;

            isShowingRuler = true;
            _rulerPoints.Clear();
            RulerBorder.SetResourceReference(BackgroundProperty, "HighlightBrushColor");
            SwitchButtonContentColor(rulerBtn, (SolidColorBrush)Application.Current.Resources["PrimaryIconColor"]);
        }

        /// <summary>
        /// Turning the ruler off resets the distance to 0 and hides all ruler annotations, so
        /// nothing stays visible.
        /// </summary>
        public void rulerBtn_Unchecked(object sender, RoutedEventArgs e)
        {
            PopupInfoContainer.Children.Clear();
            isShowingRuler = false;
            _viewModel.RulerDistanceMeasure = 0;
            ResetCutomLineAnnotation();
            _rulerPoints.Clear();
            rulerDistanceLabel.Visibility = Visibility.Collapsed;
            RulerBorder.SetResourceReference(BackgroundProperty, "ToolsBackgroundColor");
            SwitchButtonContentColor(rulerBtn, (SolidColorBrush)Application.Current.Resources["SecondaryIconColor"]);
        }

        private void ResetCutomLineAnnotation()
        {
            rulerMeasureAnnotation.Visibility = Visibility.Hidden;
            rulerPointAnnotation.HorizontalFrom = 0;
            rulerPointAnnotation.VerticalFrom = 0;
            rulerPointAnnotation.HorizontalTo = 0;
            rulerPointAnnotation.VerticalTo = 0;

            rulerFromPointAnnotation.Visibility = Visibility.Hidden;
            rulerToPointAnnotation.Visibility = Visibility.Hidden;
        }

        private void RawdataDataVisualizationView_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        void HandleLogoDataComboBoxOnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only the first added item is used; a selection change with no added items would
            // throw here.
            string value = e.AddedItems[0].ToString();
            _viewModel.UpdateHandleLogoData(value);
        }

        private void RotationDegree_OnKeyUp(object sender, KeyEventArgs e)
        {
            // The name check limits the arrow keys to the rotation box; each press changes the
            // angle by one degree, and the origin image's RotateTransform follows it through its
            // binding.
            if ((sender is TextBox && (sender as TextBox).Name == RotationDegree.Name))
            {
                if (e.Key == Key.Up)
                {
                    _viewModel.RotationInDegree++;
                }
                else if (e.Key == Key.Down)
                {
                    _viewModel.RotationInDegree--;
                }
            }
        }

        /// <summary>
        /// The series are switched first, then the view model is told, then the button highlight
        /// and recorded type are updated for mouse-move lookups.
        /// </summary>
        private void LinePlotShadedPlane_OnClick(object sender, RoutedEventArgs e)
        {
            this.UpdateItemSource(GallaVik.Enum.GraphTypeEnum.GRAPH_SHADEDPLOT);
            _viewModel.LinePlotShadedPlane();
            ChangeGraphTypeBackground(GallaVik.Enum.GraphTypeEnum.GRAPH_SHADEDPLOT);
        }

        private void LinePlot_OnClick(object sender, RoutedEventArgs e)
        {
            this.UpdateItemSource(GallaVik.Enum.GraphTypeEnum.GRAPH_LINEPLOT);
            _viewModel.LinePlot();
            ChangeGraphTypeBackground(GallaVik.Enum.GraphTypeEnum.GRAPH_LINEPLOT);
        }

        private void ScatteredPlot_OnClick(object sender, RoutedEventArgs e)
        {
            this.UpdateItemSource(GallaVik.Enum.GraphTypeEnum.GRAPH_SCATTERED);
            _viewModel.ScatteredPlot();
            ChangeGraphTypeBackground(GallaVik.Enum.GraphTypeEnum.GRAPH_SCATTERED);
        }

        /// <summary>
        /// The highlight series is bound once and kept while highlighting is active; it is unbound
        /// when no highlight is active, so shared toggles turn the series on or off together.
        /// </summary>
        private void ToggleButton_OnClicked(object sender, RoutedEventArgs e)
        {
            if (_viewModel.checkHighlightActivated())
            {
                if (TelerikHighlightScatterPointSeries.ItemsSource == null)
                    TelerikHighlightScatterPointSeries.ItemsSource = _viewModel.HighlightAsyncData;
            }
            else
            {
                if (TelerikHighlightScatterPointSeries != null)
                    TelerikHighlightScatterPointSeries.ItemsSource = null;
            }
        }
    }
}
