using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Threading.Tasks;
using ContaminationWindow.ViewModels;

namespace ContaminationWindow.Views
{
    public partial class ContaminationWindowView : UserControl
    {
        private DispatcherTimer updateTimer;
        private uint[] txValues = new uint[132];
        private uint[] rxValues = new uint[132];
        private Path[,] segments;

        public ContaminationWindowView()
        {
            this.Unloaded += UserControl_Unloaded;
            this.Loaded += UserControl_Loaded;

            InitializeComponent();
            InitializeGauge();
            SetupBackgroundUpdates();
        }

        private void InitializeGauge()
        {
            segments = new Path[2, 132];
            // Clearing first ensures segments and background are added only once; the background
            // is added first so the rings draw on top of it.
            canvas.Children.Clear();
            DrawStaticGaugeElements();
            CreateGaugeSegments();
        }

        private void DrawStaticGaugeElements()
        {
            Point center = new Point(canvas.Width / 2, canvas.Height / 2);
            double outerRadius = center.X;
            double startAngle = -137.5;
            double swipeAngle = 275;

            // 전체 배경 원호 그리기
            Point startPoint = center;
            Point arcStartPoint = GetPointOnCircle(center, startAngle, outerRadius);
            Point arcEndPoint = GetPointOnCircle(center, startAngle + swipeAngle, outerRadius);

            // The fill comes from the application resource "SecondaryBackgroundColor". If that key
            // is missing, the lookup gives null and the cast passes it through.
            var backgroundArc = new Path
            {
                Stroke = Brushes.Transparent,
                Fill = (SolidColorBrush)Application.Current.Resources["SecondaryBackgroundColor"],
                StrokeThickness = 0
            };

            var backgroundGeometry = new PathGeometry();
            // This closed figure runs from the centre to the start point, along the 275-degree
            // sweep to the end point, and back to the centre.
            var backgroundFigure = new PathFigure { StartPoint = startPoint, IsClosed = true };

            backgroundFigure.Segments.Add(new LineSegment(arcStartPoint, true));
            backgroundFigure.Segments.Add(new ArcSegment(arcEndPoint, new Size(outerRadius, outerRadius), 0, true, SweepDirection.Clockwise, true));

            backgroundGeometry.Figures.Add(backgroundFigure);
            backgroundArc.Data = backgroundGeometry;
            canvas.Children.Add(backgroundArc);

            // 'Tx' 및 'Rx' 레이블 추가
            double labelStartAngle = -137.5;
            double labelTxInnerRadius = 0.85 * (center.X);
            double labelRxInnerRadius = 0.55 * (center.X);
            Point labelTxStart = GetPointOnCircle(center, labelStartAngle, labelTxInnerRadius);
            Point labelRxStart = GetPointOnCircle(center, labelStartAngle, labelRxInnerRadius);

            var labelTx = new TextBlock { Text = "Tx", Foreground = Brushes.DarkGray, RenderTransform = new RotateTransform(45, 0.5, 0.5) };
            var labelRx = new TextBlock { Text = "Rx", Foreground = Brushes.DarkGray, RenderTransform = new RotateTransform(45, 0.5, 0.5) };

            // ActualWidth and ActualHeight are 0 before layout, so here only the +5 offset
            // applies.
            Canvas.SetLeft(labelTx, labelTxStart.X - labelTx.ActualWidth + 5);
            Canvas.SetTop(labelTx, labelTxStart.Y - labelTx.ActualHeight / 2);
            Canvas.SetLeft(labelRx, labelRxStart.X - labelRx.ActualWidth + 5);
            Canvas.SetTop(labelRx, labelRxStart.Y - labelRx.ActualHeight / 2);

            canvas.Children.Add(labelTx);
            canvas.Children.Add(labelRx);

            // AGV 이미지 추가
            var agvImage = new Image
            {
                Source = new BitmapImage(new Uri("pack://application:,,,/sensorImg1.png")),
                Width = 80,
                Height = 80,
            };

            // 이미지의 Canvas.Left와 Canvas.Top을 조정하여 이미지가 중앙에 오도록 합니다.
            // 이미지의 중앙이 Canvas의 중앙과 일치하도록 하기 위해 이미지의 너비와 높이의 절반만큼 빼줍니다.
            double agvImageLeft = center.X - agvImage.Width / 2;
            double agvImageTop = center.Y - agvImage.Height / 2;

            Canvas.SetLeft(agvImage, agvImageLeft);
            Canvas.SetTop(agvImage, agvImageTop);
            canvas.Children.Add(agvImage);


        }

        private void CreateGaugeSegments()
        {
            Point center = new Point(canvas.Width / 2, canvas.Height / 2);
            double outerRadius = center.X;
            // The outer ring's inner edge and the inner ring's outer edge share 0.85 of the
            // radius, so the two rings touch. The Tx and Rx labels are placed at these same 0.85
            // and 0.55 radii.
            double outerInnerRadius = 0.85 * outerRadius; // 외부 링의 반경
            double innerOuterRadius = 0.85 * outerRadius; // 내부 링의 반경
            double innerInnerRadius = 0.55 * outerRadius;
            double swipeAngle = 275;
            // 275 / 132 gives about 2.083 degrees per segment. Segment i covers -137.5 + i*step up
            // to the start of segment i+1, so the last one ends at +137.5 with no gap.
            double angleStep = swipeAngle / 132;
            double startAngle = -137.5; // 전체 스와이프 시작 각도
            for (int i = 0; i < 132; i++)
            {
                double segmentStartAngle = startAngle + i * angleStep;
                double segmentEndAngle = segmentStartAngle + angleStep;

                // 외부 세그먼트 생성
                var outerSegment = CreateSegment(center, segmentStartAngle, segmentEndAngle, outerInnerRadius, outerRadius, Brushes.Gray);
                // 내부 세그먼트 생성
                var innerSegment = CreateSegment(center, segmentStartAngle, segmentEndAngle, innerInnerRadius, innerOuterRadius, Brushes.Gray);

                // Row 0 holds the outer Tx ring and row 1 the inner Rx ring. UpdateSegmentColors
                // depends on this order.
                segments[0, i] = outerSegment;
                segments[1, i] = innerSegment;

                canvas.Children.Add(outerSegment);
                canvas.Children.Add(innerSegment);


            }
        }



        private void SetupBackgroundUpdates()
        {
            updateTimer = new DispatcherTimer();
            updateTimer.Interval = TimeSpan.FromSeconds(0.5);
            updateTimer.Tick += UpdateValues;
            updateTimer.Start();
        }

        private void UpdateValues(object sender, EventArgs e)
        {
            // The cast fails if DataContext is not a ContaminationWindowViewModel, and a null
            // DataContext fails on the next line. Ticks can start before the context is set,
            // because the timer starts in the constructor.
            var viewModel = (ContaminationWindowViewModel)DataContext;
            viewModel.UpdateSensorData();
            // The arrays are taken from the view model by reference. UpdateSegmentColors indexes 0
            // to 131, so each array must hold at least 132 entries.
            txValues = viewModel.TxValues;
            rxValues = viewModel.RxValues;

            // 백그라운드 작업에서 UI 업데이트
            Task.Run(() =>
            {
                // The recolouring still runs on the UI thread, because DispatcherTimer already
                // ticks on the dispatcher and the task only marshals back to it.
                this.Dispatcher.Invoke(() =>
                {
                    UpdateSegmentColors();
                });
            });
        }

        private void UpdateSegmentColors()
        {
            for (int i = 0; i < 132; i++)
            {
                if (segments[0, i] != null)
                {
                    segments[0, i].Fill = GetColorForPercentage(txValues[i]);
                }
                if (segments[1, i] != null)
                {
                    segments[1, i].Fill = GetColorForPercentage(rxValues[i]);
                }
            }
        }

        private Path CreateSegment(Point center, double startAngle, double endAngle, double innerRadius, double outerRadius, Brush fill)
        {

            Point innerStart = GetPointOnCircle(center, startAngle, innerRadius);
            Point outerStart = GetPointOnCircle(center, startAngle, outerRadius);
            Point outerEnd = GetPointOnCircle(center, endAngle, outerRadius);
            Point innerEnd = GetPointOnCircle(center, endAngle, innerRadius);

            var pathFigure = new PathFigure();
            pathFigure.StartPoint = innerStart;

            pathFigure.Segments.Add(new LineSegment(outerStart, true));
            // The large-arc flag can stay false because one segment spans only about 2 degrees.
            // The outer arc runs clockwise and the inner arc runs counterclockwise back to
            // innerStart, which closes the ring slice.
            pathFigure.Segments.Add(new ArcSegment(outerEnd, new Size(outerRadius, outerRadius), 0, false, SweepDirection.Clockwise, true));
            pathFigure.Segments.Add(new LineSegment(innerEnd, true));
            pathFigure.Segments.Add(new ArcSegment(innerStart, new Size(innerRadius, innerRadius), 0, false, SweepDirection.Counterclockwise, true));

            var pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(pathFigure);

            var segment = new Path();
            segment.Fill = fill;
            segment.Data = pathGeometry;
            return segment;
        }

        private Point GetPointOnCircle(Point center, double angle, double radius)
        {
            // Subtracting 90 degrees puts angle 0 at the top of the circle. Positive angles then
            // run clockwise, since WPF's y axis points down. So -137.5 lies to the lower left and
            // +137.5 to the lower right.
            double angleInRadians = (Math.PI / 180) * (angle - 90);
            double x = center.X + radius * Math.Cos(angleInRadians);
            double y = center.Y + radius * Math.Sin(angleInRadians);
            return new Point(x, y);
        }

        private Brush GetColorForPercentage(double percentage)
        {
            Color startColor = (Color)ColorConverter.ConvertFromString("#00C714");
            Color secondStartColor = (Color)ColorConverter.ConvertFromString("#FFC700");
            Color endColor = (Color)ColorConverter.ConvertFromString("#ED0000");

            // Values are read as percents: 0 to 50 blends green to yellow, 50 to 100 blends yellow
            // to red. For example, 75 gives fraction 0.75 and a blend weight of 0.5 from yellow
            // toward red. Values above 100 end up pure red because BlendColors clamps the weight.
            double fraction = percentage / 100;
            if (fraction <= 0.5)
            {
                return BlendColors(startColor, secondStartColor, fraction * 2);
            }
            else
            {
                return BlendColors(secondStartColor, endColor, (fraction - 0.5) * 2);
            }
        }
        private Brush BlendColors(Color start, Color end, double percentage)
        {
            percentage = Math.Max(0, Math.Min(1, percentage)); // Clamp percentage
            // The weight is clamped to 0..1, so each channel stays between the two endpoint values
            // and the byte cast cannot overflow.
            byte r = (byte)(start.R + percentage * (end.R - start.R));
            byte g = (byte)(start.G + percentage * (end.G - start.G));
            byte b = (byte)(start.B + percentage * (end.B - start.B));
            return new SolidColorBrush(Color.FromArgb(255, r, g, b));
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The constructor also subscribes this handler, on top of the XAML Unloaded attribute,
            // so it can run twice. The null check makes the second call do nothing.
            if (updateTimer != null)
            {
                updateTimer.Stop();
                updateTimer.Tick -= UpdateValues;
                updateTimer = null; // 타이머 참조 제거
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (updateTimer == null)
            {
                SetupBackgroundUpdates();
            }
        }

    }
}
