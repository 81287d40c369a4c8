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
///     Interaction logic for LineSegmentView.xaml
/// </summary>
public partial class LineSegmentView
{
    #region Private Variables

    private readonly LineSegmentViewModel _viewModel;
    private static readonly Regex _intRegex = new("^-?\\d*$");
    private static readonly Regex _doubleRegex = new("^-?\\d*([.,]\\d*)?$");

    #endregion

    #region SelectedNode

    public static readonly DependencyProperty SelectedNodeProperty = DependencyProperty.Register(
        "SelectedNode", typeof(NodeIndex),
        typeof(LineSegmentView), new PropertyMetadata(null));

    public NodeIndex SelectedNode
    {
        get => (NodeIndex)GetValue(SelectedNodeProperty);
        set => SetValue(SelectedNodeProperty, value);
    }

    #endregion

    #region Unit

    public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
        "Unit", typeof(MeasurmentUnit),
        typeof(LineSegmentView), new PropertyMetadata(MeasurmentUnit.Metric));

    public MeasurmentUnit Unit
    {
        get => (MeasurmentUnit)GetValue(UnitProperty);
        set => SetValue(UnitProperty, value);
    }

    #endregion

    /// <summary>
    ///     Constructor that initializes the component.
    /// </summary>
    public LineSegmentView()
    {
        InitializeComponent();
        _viewModel = new LineSegmentViewModel();
        DataContext = _viewModel;
    }

    /// <summary>
    ///     Event handler for when the view is loaded.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void LineSegmentView_OnLoaded(object sender, RoutedEventArgs e)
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

        if (Unit != MeasurmentUnit.Metric)
        {
            _viewModel.UpdateUnitText(Unit);
        }

        // Adding Validation when the textBox is loaded
        AddValidationToTextBox(LabelAxPositionTextBox);
        AddValidationToTextBox(LabelAyPositionTextBox);
        AddValidationToTextBox(LabelBxPositionTextBox);
        // All four coordinates, Y included, are checked against the X range.
        AddValidationToTextBox(LabelByPositionTextBox);
    }

    /// <summary>
    ///     Adds validation to the TextBox.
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

        var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
        // Without a Text binding this is null and throws. Each Loaded run adds another pair of
        // rules.
        var binding = bindingExpression.ParentBinding;

        // Adding the validation rules to the binding
        binding.ValidationRules.Add(new MinValueValidation
        {
            MinValue = Unit == MeasurmentUnit.Metric
                ? ImperialGlobalVar.MinXPosition
                : ImperialGlobalVar.MinXPositionInch
        });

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
    ///     Event handler for the text box text change.
    /// </summary>
    private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // The check applies to each typed piece of text, not the whole box; paste does not go
        // through this handler.
        if (Unit == MeasurmentUnit.Metric)
            e.Handled = !_intRegex.IsMatch(e.Text);
        else
            e.Handled = !_doubleRegex.IsMatch(e.Text);
    }
}
