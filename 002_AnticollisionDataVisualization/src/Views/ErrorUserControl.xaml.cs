using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AnticollisionDataVisualization.Views
{
    /// <summary>
    /// Interaction logic for ErrorUserControl.xaml
    /// </summary>
    public partial class ErrorUserControl : UserControl
    {
        #region constructor

        public ErrorUserControl()
        {
            InitializeComponent();
            // Starts fully transparent, so nothing shows until DisplayErrorMessage runs the
            // fade-in.
            this.Opacity = 0;
        }
        #endregion

        /// <summary>
        /// Sets the error message text and starts the fading-in storyboard animation.
        /// </summary>
        /// <param name="message">The error message to display.</param>
        /// <remarks>
        /// This method modifies the displayed error message and triggers the fading-in animation to make the message appear gradually.
        /// </remarks>
        /// <seealso cref="HideErrorMessage"/>
        public void DisplayErrorMessage(string message)
        {
            // Set the error message text
            ErrorMessage.Text = message;

            // Start the fading-in storyboard animation
            var fadeIn = (Storyboard)FindResource("FadeInStoryboard");
            // Passing this control as the containing object makes the storyboard animate this
            // control's Opacity.
            fadeIn.Begin(this);
        }

        /// <summary>
        /// Hides the error message with a fading-out animation and removes the control from its parent container.
        /// </summary>
        /// <remarks>
        /// This method initiates the fading-out animation on the error message control and removes the control from its parent container when the animation has completed.
        /// </remarks>
        /// <seealso cref="DisplayErrorMessage"/>
        public void HideErrorMessage()
        {
            // Begin the fading-out storyboard animation
            var fadeOut = (Storyboard)FindResource("FadeOutStoryboard");
            // Subscribes before Begin, so removal runs once the half-second fade has finished.
            fadeOut.Completed -= FadeOutStoryboard_Completed;
            fadeOut.Completed += FadeOutStoryboard_Completed;
            fadeOut.Begin(this);
        }

        /// <summary>
        /// Removal happens only when the parent is a Panel. Any other parent keeps the control,
        /// invisible at opacity 0.
        /// </summary>
        private void FadeOutStoryboard_Completed(object sender, System.EventArgs e)
        {
            // Remove the user control from the parent container after the animation has completed
            if (Parent is Panel parentPanel)
            {
                parentPanel.Children.Remove(this);
            }
        }
    }
}
