using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RawdataDataVisualization.Views
{
    /// <summary>
    /// User control for displaying and hiding error messages
    /// </summary>
    public partial class ErrorUserControl : UserControl
    {
        /// <summary>
        /// Constructor: Initialize component
        /// </summary>
        public ErrorUserControl()
        {
            InitializeComponent();
            // Starts fully transparent so the first fade-in animates from 0 to 1 instead of
            // appearing instantly.
            this.Opacity = 0;
        }

        /// <summary>
        /// Display error message given string
        /// </summary>
        /// <param name="message">Error message</param>
        public void DisplayErrorMessage(string message)
        {
            ErrorMessage.Text = message;
            ((Storyboard)this.FindResource("FadeInStoryboard")).Begin(this);
        }

        /// <summary>
        /// Hide error message
        /// </summary>
        public void HideErrorMessage()
        {
            Storyboard fadeOutStoryboard = (Storyboard)this.FindResource("FadeOutStoryboard");
            fadeOutStoryboard.Completed -= FadeOutStoryboard_Completed;
            fadeOutStoryboard.Completed += FadeOutStoryboard_Completed;
            fadeOutStoryboard.Begin(this);
        }

        /// <summary>
        /// Runs after the 0.3 second fade reaches opacity 0; the control can no longer be shown
        /// after this because it detaches itself.
        /// </summary>
        private void FadeOutStoryboard_Completed(object sender, EventArgs e)
        {
            // Check if our parent is a panel and remove ourselves from it
            if (this.Parent is Panel panel)
            {
                // Only a Panel parent is detached; under any other parent the control stays
                // invisible in place.
                panel.Children.Remove(this);
            }
        }
    }
}
