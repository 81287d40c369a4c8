using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Text.RegularExpressions;
using GallaVik.GlobalVariables;
using GallaVik.Validation;
using DialogWindow;
using FormatFormWindow.Helpers;
using FormatFormWindow.ViewModels;
using WUtils;

namespace FormatFormWindow.Views
{
    public partial class RectangleView : UserControl
    {
        /// <summary>
        /// Set once in the constructor and also used as DataContext, so the bindings and the
        /// code-behind share this instance.
        /// </summary>
        private readonly RectangleViewModel _viewModel;
        /// <summary>
        /// These patterns test only the text being typed, such as one keystroke or a paste, not the
        /// whole box content.
        /// </summary>
        private static readonly Regex _intPositiveRegex = new Regex("^\\d*$");
        private static readonly Regex _intRegex = new Regex("^-?\\d*$");
        private static readonly Regex _doubleRegex = new Regex(@"^-?\d*([.,]\d*)?$");

        public static readonly DependencyProperty SelectedNodeProperty =
            DependencyProperty.Register(
                nameof(SelectedNode),
                typeof(NodeIndex),
                typeof(RectangleView),
                new PropertyMetadata(null));

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register(
                nameof(Unit),
                typeof(MeasurmentUnit),
                typeof(RectangleView),
                new PropertyMetadata(MeasurmentUnit.Metric));

        public NodeIndex SelectedNode
        {
            get => (NodeIndex)GetValue(SelectedNodeProperty);
            set => SetValue(SelectedNodeProperty, value);
        }

        public MeasurmentUnit Unit
        {
            get => (MeasurmentUnit)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }

        public RectangleView()
        {
            InitializeComponent();
            _viewModel = new RectangleViewModel();
            DataContext = _viewModel;
        }

        /// <summary>
        /// Loaded can fire again when the control is re-attached, so the aggregator is fetched only
        /// while it is still unset.
        /// </summary>
        private void RectangleView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Pobierz i ustaw agregator zdarzeń z głównego okna
            if (_viewModel._eventAggregator == null)
            {
                // Returns null until the control is in a window; the aggregator then stays unset
                // for now.
                var parentWindow = Window.GetWindow(this);
                if (parentWindow?.DataContext is FormatFormWindowViewModel mainWindowVM)
                {
                    _viewModel.SetEventAggregator(mainWindowVM._eventAggregator);
                }
            }
            
            // Copies the dependency property values into the view model at load time only; later
            // changes to SelectedNode or Unit are not pushed here.
            _viewModel.SelectedNode = SelectedNode;
            _viewModel.SelectedUnit = Unit;

            if (Unit != MeasurmentUnit.Metric)
            {
                _viewModel.UpdateUnitText(Unit);
            }

            AddPreviewTextInput(XCornerTextBox);
            AddPreviewTextInput(YCornerTextBox);
        
            AddPositionValidation(XCornerTextBox);
            AddPositionValidation(YCornerTextBox);
        }

        private void AddPreviewTextInput(TextBox textBox)
        {
            textBox.PreviewTextInput += TextBox_PreviewTextInput;

            // Metric input is whole numbers only, so it gets a shorter length than inch input,
            // which may hold a decimal separator.
            if (Unit == MeasurmentUnit.Metric)
                textBox.MaxLength = 6;
            else
                textBox.MaxLength = 10;
        }
        
        private void AddPositionValidation(TextBox textBox)
        {
            // Adds rules to the binding declared in XAML and then re-applies it. Each call appends
            // rules, so running this again would add duplicates.
            Binding binding = textBox.GetBindingExpression(TextBox.TextProperty).ParentBinding;
            
            binding.ValidationRules.Add(new MinValueValidation
            {
                MinValue = Unit == MeasurmentUnit.Metric ? ImperialGlobalVar.MinXPosition : ImperialGlobalVar.MinXPositionInch
            });
            
            binding.ValidationRules.Add(new MaxValueValidation
            {
                MaxValue = Unit == MeasurmentUnit.Metric ? ImperialGlobalVar.MaxXPosition : ImperialGlobalVar.MaxXPositionInch
            });
            
            textBox.SetBinding(TextBox.TextProperty, binding);
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Metric accepts integers only; inches also accept "." or "," as the decimal
            // separator.
            if (Unit == MeasurmentUnit.Metric)
                e.Handled = !_intRegex.IsMatch(e.Text);
            else
                e.Handled = !_doubleRegex.IsMatch(e.Text);
        }

        private void UpdateSizeValidation()
        {
            double xMin = Unit == MeasurmentUnit.Metric ? ImperialGlobalVar.MinXPosition : ImperialGlobalVar.MinXPositionInch;
            double xMax = Unit == MeasurmentUnit.Metric ? ImperialGlobalVar.MaxXPosition : ImperialGlobalVar.MaxXPositionInch;
            double yMin = Unit == MeasurmentUnit.Metric ? ImperialGlobalVar.MinYPosition : ImperialGlobalVar.MinYPositionInch;
            double yMax = Unit == MeasurmentUnit.Metric ? ImperialGlobalVar.MaxYPosition : ImperialGlobalVar.MaxYPositionInch;
            
            // Rotation is passed with its sign flipped. Limits follow the current corner, so they
            // must be recomputed whenever X, Y or rotation changes.
            var (maxWidth, maxHeight) = GeometryHelpers.CalculateMaxDimensions(
                _viewModel.CornerXPoint,
                _viewModel.CornerYPoint,
                -_viewModel.Rotation,
                xMin,
                xMax,
                yMin,
                yMax);

            UpdateTextBoxValidation(WidthTextBox, maxWidth);
            UpdateTextBoxValidation(HeightTextBox, maxHeight);
        }
        
        private void UpdateTextBoxValidation(TextBox textBox, double maxValue)
        {
            BindingExpression be = textBox.GetBindingExpression(TextBox.TextProperty);
            if (be == null) return;

            Binding binding = be.ParentBinding;
        
            // Clearing first keeps rules from piling up, since this runs on every keystroke in the
            // position and rotation boxes.
            binding.ValidationRules.Clear();
            binding.ValidationRules.Add(new MinValueValidation { MinValue = 0 });
            binding.ValidationRules.Add(new MaxValueValidation { MaxValue = maxValue });

            textBox.SetBinding(TextBox.TextProperty, binding);
            // Pushes the current text again so the new maximum is checked straight away, not only
            // on the next edit.
            textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        private void TextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateSizeValidation();
        }
        
        private void RotationTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only digits are accepted, so a minus sign or a fraction cannot be typed.
            e.Handled = !_intPositiveRegex.IsMatch(e.Text);
        }
    }
}
