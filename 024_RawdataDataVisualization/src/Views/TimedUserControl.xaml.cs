namespace RawdataDataVisualization.Views
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media.Animation;
	using System.Windows.Threading;

	/// <summary>
	/// Class that has a lifetime and fades in and out
	/// </summary>
	/// <seealso cref="System.Windows.Controls.UserControl" />
	/// <seealso cref="System.Windows.Markup.IComponentConnector" />
	public partial class TimedUserControl
	{
		#region Fields

		/// <summary>
		/// Identifies the <see cref="LabelText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelTextProperty =
			DependencyProperty.Register(
				nameof(LabelText),
				typeof(string),
				typeof(TimedUserControl),
				new PropertyMetadata(string.Empty));

		private DispatcherTimer timer;
		private bool isMouseOver = false;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the text attached to the notification
		/// </summary>
		public string LabelText
		{
			get => (string)GetValue(LabelTextProperty);
			set => SetValue(LabelTextProperty, value);
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TimedUserControl"/> class.
		/// </summary>
		public TimedUserControl()
		{
			InitializeComponent();
			// Starts invisible so it does not flash at full opacity before the fade-in begins.
			Opacity = 0;
			// The TextBlock binds to LabelText, which resolves only with this control as its own
			// data context.
			DataContext = this;
		}

		#endregion

		#region Methods

		private void StartTimer()
		{
			timer = new DispatcherTimer();
			timer.Interval = TimeSpan.FromSeconds(5);
			timer.Tick += Timer_Tick;
			timer.Start();
		}

		private void TimedUserControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			((Storyboard)FindResource("FadeInStoryboard")).Begin(this);

			StartTimer();
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			StartFadeOut();
		}

		private void StartFadeOut()
		{
			// Stopping first keeps a later tick from starting the fade-out again while it is
			// already running.
			timer.Stop();

			var storyboard = (Storyboard)FindResource("FadeOutStoryboard");
			storyboard.Completed -= FadeOutStoryboard_Completed;
			storyboard.Completed += FadeOutStoryboard_Completed;
			storyboard.Begin(this);
		}

		private void FadeOutStoryboard_Completed(object sender, EventArgs e)
		{
			// Removal happens only when the parent is a Panel; under any other parent the control
			// stays in place at zero opacity.
			if (Parent is Panel panel)
			{
				panel.Children.Remove(this);
			}
		}

		private void TimedUserControl_OnMouseEnter(object sender, MouseEventArgs e)
		{
			// Hovering pauses the countdown; the timer is only stopped here, and a new one
			// replaces it on mouse leave.
			if (timer != null && timer.IsEnabled)
			{
				timer.Stop();
			}

			if (isMouseOver && timer == null)
			{
				StartTimer();
			}

			isMouseOver = true;
		}

		private void TimedUserControl_OnMouseLeave(object sender, MouseEventArgs e)
		{
			if (isMouseOver)
			{
				isMouseOver = false;
				// Leaving starts a fresh timer, so the countdown restarts from the full five
				// seconds rather than resuming what was left.
				StartTimer();
			}
		}

		private void TimedUserControl_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			StartFadeOut();
		}
		#endregion
	}
}
