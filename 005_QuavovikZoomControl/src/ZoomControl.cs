/*
 * ZoomControl is a ContentControl that zooms and pans its content. The content is laid out at the
 * size of the control (or at its own size when that is larger) and is then drawn through a
 * ScaleTransform (Zoom) followed by a TranslateTransform (pan), so the content keeps its own
 * coordinates. The mouse wheel zooms around the mouse position unless IgnoreZoom is set. A drag
 * with the middle button pans, and so does a drag with the left button while IsPanning is on (the
 * pan tool of the views). Mode Fill fits the content into the control; any zoom or pan switches
 * it to Custom. ZoomChanged reports every change of Zoom; ZoomCompleted reports that the view has
 * settled: at once after DoZoom, a set of Zoom or a fill, and shortly after the last wheel step
 * or resize.
 *
 * Points given to DoZoom and SetCustomCenter are in the content's coordinates (before zoom and
 * pan). With Zoom 1 and no pan they equal the control's coordinates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Quavovik.ZoomControl
{
    public class ZoomControl : ContentControl
    {
        private const double WheelZoomStep = 1.2; // zoom factor of one wheel notch (Delta 120)

        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            nameof(Zoom), typeof(double), typeof(ZoomControl),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnZoomPropertyChanged, CoerceZoom),
            IsValidZoom);

        public static readonly DependencyProperty MinZoomProperty = DependencyProperty.Register(
            nameof(MinZoom), typeof(double), typeof(ZoomControl),
            new FrameworkPropertyMetadata(0.1, (d, e) => d.CoerceValue(ZoomProperty)), IsValidZoom);

        public static readonly DependencyProperty MaxZoomProperty = DependencyProperty.Register(
            nameof(MaxZoom), typeof(double), typeof(ZoomControl),
            new FrameworkPropertyMetadata(100.0, (d, e) => d.CoerceValue(ZoomProperty)), IsValidZoom);

        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            nameof(Mode), typeof(ZoomControlModes), typeof(ZoomControl),
            new FrameworkPropertyMetadata(ZoomControlModes.Custom, OnModeChanged));

        public static readonly DependencyProperty IsPanningProperty = DependencyProperty.Register(
            nameof(IsPanning), typeof(bool), typeof(ZoomControl),
            new FrameworkPropertyMetadata(false, OnIsPanningChanged));

        public static readonly DependencyProperty IgnoreZoomProperty = DependencyProperty.Register(
            nameof(IgnoreZoom), typeof(bool), typeof(ZoomControl), new FrameworkPropertyMetadata(false));

        private readonly ScaleTransform _scale = new ScaleTransform(1.0, 1.0);
        private readonly TranslateTransform _translate = new TranslateTransform();
        private readonly TransformGroup _transform = new TransformGroup();
        private readonly DispatcherTimer _completedTimer;
        private bool _isApplying;
        private bool _isDragging;
        private MouseButton _panButton;
        private Point _panStart;
        private Vector _panStartTranslation;

        static ZoomControl()
        {
            // The painted background makes the whole control hit-testable for the wheel and drags.
            BackgroundProperty.OverrideMetadata(typeof(ZoomControl),
                new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));
        }

        public ZoomControl()
        {
            _transform.Children.Add(_scale);
            _transform.Children.Add(_translate);
            ClipToBounds = true;
            _completedTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background,
                (sender, e) => RaiseZoomCompleted(), Dispatcher);
            _completedTimer.Stop();
        }

        /// <summary>Raised after every change of Zoom; Zoom already holds the new value.</summary>
        public event EventHandler<ZoomChangedEventArgs> ZoomChanged;

        /// <summary>Raised when a zoom, fill or resize has settled, for redraws that run once.</summary>
        public event EventHandler ZoomCompleted;

        /// <summary>
        /// Scale of the content, kept between MinZoom and MaxZoom. Setting it zooms around
        /// CustomCenter, or around the middle of the control when no centre is set.
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public double MinZoom
        {
            get { return (double)GetValue(MinZoomProperty); }
            set { SetValue(MinZoomProperty, value); }
        }

        public double MaxZoom
        {
            get { return (double)GetValue(MaxZoomProperty); }
            set { SetValue(MaxZoomProperty, value); }
        }

        /// <summary>Fill fits the content into the control (now and on resize); Custom keeps the view.</summary>
        public ZoomControlModes Mode
        {
            get { return (ZoomControlModes)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>The pan tool: while true a left-button drag pans. The middle button always pans.</summary>
        public bool IsPanning
        {
            get { return (bool)GetValue(IsPanningProperty); }
            set { SetValue(IsPanningProperty, value); }
        }

        /// <summary>While true the mouse wheel and DoZoom leave the zoom alone; Fill still fits.</summary>
        public bool IgnoreZoom
        {
            get { return (bool)GetValue(IgnoreZoomProperty); }
            set { SetValue(IgnoreZoomProperty, value); }
        }

        /// <summary>The content point that a set of Zoom zooms around; null until set.</summary>
        public Point? CustomCenter { get; private set; }

        /// <summary>The current pan: where the content's point (0,0) is drawn in the control.</summary>
        public Vector Translation => new Vector(_translate.X, _translate.Y);

        private UIElement Child => VisualChildrenCount > 0 ? GetVisualChild(0) as UIElement : null;

        public void SetCustomCenter(Point center)
        {
            CustomCenter = center;
        }

        /// <summary>
        /// Multiplies Zoom by deltaZoom (within MinZoom..MaxZoom) so that the content point
        /// origoPosition stays where it is on screen, then moves the content by
        /// targetHandlePosition - startHandlePosition (content units at the new zoom). With the
        /// three points equal this is a plain zoom around that point. Raises ZoomChanged (when the
        /// zoom changes) and then ZoomCompleted. Does nothing while IgnoreZoom is true.
        /// </summary>
        public void DoZoom(double deltaZoom, Point origoPosition, Point startHandlePosition,
            Point targetHandlePosition, ZoomAction action)
        {
            if (IgnoreZoom || double.IsNaN(deltaZoom) || double.IsInfinity(deltaZoom) || deltaZoom <= 0)
            {
                return;
            }

            ApplyZoomStep(deltaZoom, origoPosition, startHandlePosition, targetHandlePosition, action);
            RaiseZoomCompleted();
        }

        /// <summary>Converts a point of the control into the content's coordinates.</summary>
        public Point ControlToContent(Point controlPoint)
        {
            double zoom = _scale.ScaleX;
            return new Point((controlPoint.X - _translate.X) / zoom, (controlPoint.Y - _translate.Y) / zoom);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            UIElement child = Child;
            if (child == null)
            {
                return new Size();
            }

            // The content reports its full size; zoom and pan decide how much of it is seen.
            child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(Math.Min(child.DesiredSize.Width, constraint.Width),
                Math.Min(child.DesiredSize.Height, constraint.Height));
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            UIElement child = Child;
            if (child == null)
            {
                return arrangeBounds;
            }

            child.RenderTransform = _transform;
            // Stretching content fills the control at Zoom 1; larger content keeps its own size,
            // so layout does not clip it before it is scaled.
            Size desired = child.DesiredSize;
            child.Arrange(new Rect(0, 0, Math.Max(arrangeBounds.Width, desired.Width),
                Math.Max(arrangeBounds.Height, desired.Height)));

            if (Mode == ZoomControlModes.Fill)
            {
                ApplyFill(arrangeBounds);
            }

            return arrangeBounds;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            ScheduleZoomCompleted();
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            UIElement child = Child;
            if (e.Handled || IgnoreZoom || child == null || e.Delta == 0)
            {
                return;
            }

            // The content point under the mouse stays under the mouse.
            Point anchor = e.GetPosition(child);
            double factor = Math.Pow(WheelZoomStep, e.Delta / 120.0);
            ApplyZoomStep(factor, anchor, anchor, anchor, e.Delta > 0 ? ZoomAction.ZoomIn : ZoomAction.ZoomOut);
            ScheduleZoomCompleted();
            e.Handled = true;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Handled || _isDragging)
            {
                return;
            }

            if (e.ChangedButton == MouseButton.Middle || (e.ChangedButton == MouseButton.Left && IsPanning))
            {
                _panButton = e.ChangedButton;
                _panStart = e.GetPosition(this);
                _panStartTranslation = Translation;
                _isDragging = CaptureMouse();
                e.Handled = _isDragging;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_isDragging)
            {
                return;
            }

            Vector translation = _panStartTranslation + (e.GetPosition(this) - _panStart);
            SetCurrentValue(ModeProperty, ZoomControlModes.Custom);
            _translate.X = translation.X;
            _translate.Y = translation.Y;
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (_isDragging && e.ChangedButton == _panButton)
            {
                ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            _isDragging = false;
        }

        private static bool IsValidZoom(object value) => (double)value > 0 && !double.IsInfinity((double)value);

        private static object CoerceZoom(DependencyObject d, object value) => ((ZoomControl)d).ClampZoom((double)value);

        private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ZoomControl)d;
            if (control._isApplying)
            {
                return;
            }

            // Zoom was set from outside (code, XAML or a binding): zoom around the custom centre or
            // the middle of the control, and keep that zoom instead of a fill.
            double oldZoom = control._scale.ScaleX;
            double newZoom = (double)e.NewValue;
            Point anchor = control.CustomCenter
                ?? control.ControlToContent(new Point(control.ActualWidth / 2, control.ActualHeight / 2));
            Vector screenAnchor = (Vector)anchor * oldZoom + control.Translation;
            control.SetCurrentValue(ModeProperty, ZoomControlModes.Custom);
            control.ApplyTransform(newZoom, screenAnchor - (Vector)anchor * newZoom,
                newZoom >= oldZoom ? ZoomAction.ZoomIn : ZoomAction.ZoomOut);
            control.RaiseZoomCompleted();
        }

        private static void OnModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ZoomControl)d;
            if ((ZoomControlModes)e.NewValue == ZoomControlModes.Fill && control.ApplyFill(control.RenderSize))
            {
                control.RaiseZoomCompleted();
            }
        }

        private static void OnIsPanningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ZoomControl)d;
            if (!(bool)e.NewValue && control._isDragging && control._panButton == MouseButton.Left)
            {
                control.ReleaseMouseCapture();
            }
        }

        private double ClampZoom(double zoom) => Math.Max(MinZoom, Math.Min(MaxZoom, zoom));

        private void ApplyZoomStep(double deltaZoom, Point origo, Point start, Point target, ZoomAction action)
        {
            double oldZoom = _scale.ScaleX;
            double newZoom = ClampZoom(oldZoom * deltaZoom);
            Vector screenOrigo = (Vector)origo * oldZoom + Translation;
            Vector translation = screenOrigo - (Vector)origo * newZoom + (target - start) * newZoom;
            SetCurrentValue(ModeProperty, ZoomControlModes.Custom);
            ApplyTransform(newZoom, translation, action);
        }

        // Scales the content to fit the viewport and centres it; false while either has no size.
        private bool ApplyFill(Size viewport)
        {
            UIElement child = Child;
            if (child == null)
            {
                return false;
            }

            Size content = child.RenderSize;
            if (content.Width <= 0 || content.Height <= 0 || viewport.Width <= 0 || viewport.Height <= 0)
            {
                return false;
            }

            double zoom = ClampZoom(Math.Min(viewport.Width / content.Width, viewport.Height / content.Height));
            var translation = new Vector((viewport.Width - content.Width * zoom) / 2,
                (viewport.Height - content.Height * zoom) / 2);
            ApplyTransform(zoom, translation, zoom >= _scale.ScaleX ? ZoomAction.ZoomIn : ZoomAction.ZoomOut);
            return true;
        }

        private void ApplyTransform(double zoom, Vector translation, ZoomAction action)
        {
            double oldZoom = _scale.ScaleX;
            _translate.X = translation.X;
            _translate.Y = translation.Y;
            _scale.ScaleX = zoom;
            _scale.ScaleY = zoom;

            _isApplying = true;
            try
            {
                SetCurrentValue(ZoomProperty, zoom);
            }
            finally
            {
                _isApplying = false;
            }

            if (!oldZoom.Equals(zoom))
            {
                ZoomChanged?.Invoke(this, new ZoomChangedEventArgs(oldZoom, zoom, action));
            }
        }

        private void ScheduleZoomCompleted()
        {
            // Restarting the timer folds a burst of wheel steps or resizes into one ZoomCompleted.
            _completedTimer.Stop();
            _completedTimer.Start();
        }

        private void RaiseZoomCompleted()
        {
            _completedTimer.Stop();
            ZoomCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
