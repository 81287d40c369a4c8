using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GallaVik.GlobalVariables;
using GallaVik.Validation;
using FormatFormWindow.ViewModels;
using WUtils;

namespace FormatFormWindow.Views;

/// <summary>
///     Interaction logic for CircleView.xaml
/// </summary>
public partial class CircleView
{
    #region Private Variables

    private readonly CircleViewModel _viewModel;
    private static readonly Regex _intPositiveRegex = new Regex("^\\d*$");
    private static readonly Regex _intRegex = new("^-?\\d*$");
    private static readonly Regex _doubleRegex = new("^-?\\d*([.,]\\d*)?$");

    #endregion

    #region SelectedNode

    public static readonly DependencyProperty SelectedNodeProperty = DependencyProperty.Register(
        "SelectedNode", typeof(NodeIndex),
        typeof(CircleView), new PropertyMetadata(null));

    public NodeIndex SelectedNode
    {
        get => (NodeIndex)GetValue(SelectedNodeProperty);
        set => SetValue(SelectedNodeProperty, value);
    }

    #endregion

    #region Unit

    public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
        "Unit", typeof(MeasurmentUnit),
        typeof(CircleView), new PropertyMetadata(MeasurmentUnit.Metric));

    public MeasurmentUnit Unit
    {
        get => (MeasurmentUnit)GetValue(UnitProperty);
        set => SetValue(UnitProperty, value);
    }

    #endregion

    /// <summary>
    ///     Constructor that initializes the component.
    /// </summary>
    public CircleView()
    {
        InitializeComponent();
        _viewModel = new CircleViewModel();
        DataContext = _viewModel;
    }

    /// <summary>
    ///     Event handler for when the view is loaded.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CircleView_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Loaded can fire again when the view is re-parented, so the aggregator is taken from the
        // window only while none is set.
        if (_viewModel._eventAggregator == null)
        {
            // Get the window that contains this view
            var window = Window.GetWindow(this);
            if (window?.DataContext is FormatFormWindowViewModel mainViewModel)
            {
                // Pass the eventAggregator to the view model
                _viewModel.SetEventAggregator(mainViewModel._eventAggregator);
            }
        }

        _viewModel.SelectedNode = SelectedNode;
        _viewModel.SelectedUnit = Unit;

        // The view model begins in metric, so the unit text changes only for other units.
        if (Unit != MeasurmentUnit.Metric)
        {
            _viewModel.UpdateUnitText(Unit);
        }

        // Adding Validation when the textBox is loaded
        AddValidationToTextBox(XCenterTextBox);
        // The radius box is left out here; its rules come from UpdateTextBoxValidation, and its
        // range depends on the center.
        AddValidationToTextBox(YCenterTextBox);
    }

    /// <summary>
    ///     Adds validation to a text box.
    /// </summary>
    /// <param name="textBox"></param>
    private void AddValidationToTextBox(TextBox textBox)
    {
        // Adding the Evenet handler for the text box
        textBox.PreviewTextInput += TextBox_PreviewTextInput;

        // Metric allows whole numbers only, imperial allows a decimal part, so imperial gets the
        // longer limit.
        if (Unit == MeasurmentUnit.Metric)
            textBox.MaxLength = 6;
        else
            textBox.MaxLength = 10;

        // Getting the binding from the text box
        var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
        // Without a Text binding this is null and throws. The Loaded handler can run more than
        // once, and each run adds another pair of rules.
        var binding = bindingExpression.ParentBinding;

        // Adding the validation rules to the binding
        binding.ValidationRules.Add(new MinValueValidation
        {
            MinValue = Unit == MeasurmentUnit.Metric
                ? ImperialGlobalVar.MinXPosition
                : ImperialGlobalVar.MinXPositionInch
        });

        // The X limits are used for both center boxes, so Y is checked against the X range.
        binding.ValidationRules.Add(new MaxValueValidation
        {
            MaxValue = Unit == MeasurmentUnit.Metric
                ? ImperialGlobalVar.MaxXPosition
                : ImperialGlobalVar.MaxXPositionInch
        });

        // Setting the new binding to the text box
        textBox.SetBinding(TextBox.TextProperty, binding);
    }

    /// <summary>
    ///     Event handler for the text box that is used to validate the input.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // The check applies to each typed piece of text, not the whole box, so a minus sign can
        // still be entered in the middle of a number.
        if (Unit == MeasurmentUnit.Metric)
            e.Handled = !_intRegex.IsMatch(e.Text);
        else
            e.Handled = !_doubleRegex.IsMatch(e.Text);
    }

    /// <summary>
    ///     Updates the radius validation.
    /// </summary>
    private void UpdateRadiusValidation()
    {
        var minX = Unit == MeasurmentUnit.Metric
            ? ImperialGlobalVar.MinXPosition
            : ImperialGlobalVar.MinXPositionInch;
        var maxX = Unit == MeasurmentUnit.Metric
            ? ImperialGlobalVar.MaxXPosition
            : ImperialGlobalVar.MaxXPositionInch;
        var minY = Unit == MeasurmentUnit.Metric
            ? ImperialGlobalVar.MinYPosition
            : ImperialGlobalVar.MinYPositionInch;
        var maxY = Unit == MeasurmentUnit.Metric
            ? ImperialGlobalVar.MaxYPosition
            : ImperialGlobalVar.MaxYPositionInch;

        // Largest radius that keeps the circle inside the area: the smallest distance from the
        // center to any edge. Example: X range 0..100 and Y range 0..50 with center (30, 40) gives
        // min(70, 30, 10, 40) = 10. A center outside the range makes this negative.
        var maxRadius = new[]
        {
            maxX - _viewModel.CenterXPoint,
            _viewModel.CenterXPoint - minX,
            maxY - _viewModel.CenterYPoint,
            _viewModel.CenterYPoint - minY
        }.Min();

        // Update the Radius TextBox with the new max value
        UpdateTextBoxValidation(RadiusTextBox, maxRadius);
    }

    /// <summary>
    ///     Updates the validation of a text box.
    /// </summary>
    /// <param name="textBox"></param>
    /// <param name="maxValue"></param>
    private void UpdateTextBoxValidation(TextBox textBox, double maxValue)
    {
        // Gets the current binding of the TextBox.
        var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
        if (bindingExpression == null) return;

        var binding = bindingExpression.ParentBinding;

        // Clear first, because this runs on every keystroke in the center boxes and the rules
        // would otherwise pile up on the same binding.
        binding.ValidationRules.Clear(); // Clear existing rules

        // Re-add the validation rules with updated max values
        binding.ValidationRules.Add(new MinValueValidation
        {
            MinValue = 0
        });

        binding.ValidationRules.Add(new MaxValueValidation
        {
            MaxValue = maxValue
        });

        // **Reapply binding to force validation when focus is lost**
        textBox.SetBinding(TextBox.TextProperty, binding);

        // **Force TextBox to revalidate immediately**
        var bindingExpression2 = textBox.GetBindingExpression(TextBox.TextProperty);
        // UpdateSource runs the new rules against the radius already typed, so a radius that fit
        // the old center is flagged at once after the center moves.
        bindingExpression2?.UpdateSource();
    }

    /// <summary>
    ///     Event handler for when the text changes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // Both center boxes update on every keystroke, so the radius cap follows the center as it
        // is typed.
        UpdateRadiusValidation();
    }
}
