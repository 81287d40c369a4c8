/*
 * Filters and validates the field reduction entry of the teach-in settings screen. When the
 * control loads with a DeviceTeachInViewModel as DataContext, it picks a keystroke filter and a
 * maximum text length by measurement unit. It also attaches minimum and maximum rules to the
 * existing text binding. Without a DataContext, none of this is wired.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using GallaVik.Validation;
using DeviceTeachIn.ViewModels;
using System.Windows;
using System.Windows.Input;
using WEnumerations;

namespace DeviceTeachIn.Views
{
    public partial class DeviceTeachInView : UserControl
    {
        private DeviceTeachInViewModel _viewModel;
        /// <summary>
        /// Both patterns are tested against each chunk of typed text, not against the whole box:
        /// the first admits digits only, the second digits with at most one dot or comma.
        /// </summary>
        private static readonly Regex _intRegex = new Regex("^[0-9]*([0-9]*)?$");
        private static readonly Regex _doubleRegex = new Regex("^[0-9]*([.,][0-9]*)?$");
        public DeviceTeachInView()
        {
            InitializeComponent();
        }

        private void DeviceTeachInView_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                _viewModel = (DeviceTeachInViewModel)DataContext;
                FieldReductionTextBox.PreviewTextInput += FieldReductionTextBox_PreviewTextInput;
                if (_viewModel.CurrentMeasurmentUnit == WUtils.MeasurmentUnit.METRIC)
                {
                    // Three characters fit the metric limit of 500 mm; six fit the imperial limit
                    // written as 19.685.
                    FieldReductionTextBox.MaxLength = 3;
                }
                else
                {
                    FieldReductionTextBox.MaxLength = 6;
                }

                // Reuses the binding declared in XAML, adds rules with the limits from the view
                // model (0 up to 500 mm or 19.685 in), and sets the binding on the text box again.
                var binding = FieldReductionTextBox.GetBindingExpression(TextBox.TextProperty).ParentBinding;
                binding.ValidationRules.Add(new MaxValueValidation() { MaxValue = _viewModel.MaxFieldReductionValue });
                binding.ValidationRules.Add(new MinValueValidation() { MinValue = 0 });
                FieldReductionTextBox.SetBinding(TextBox.TextProperty, binding);

            }


        }

        private void FieldReductionTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (_viewModel.CurrentMeasurmentUnit == WUtils.MeasurmentUnit.METRIC)
            {
                e.Handled = !_intRegex.IsMatch(e.Text);
            }
            else
            {
                e.Handled = !_doubleRegex.IsMatch(e.Text);
            }
        }
    }
}
