using System.Collections.Specialized;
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
///     Interaction logic for PolygonView.xaml
/// </summary>
public partial class PolygonView
{
    #region Private Variables

    private readonly PolygonViewModel _viewModel;
    private bool isLoaded;
    private int _validationErrorCount;

    private static readonly Regex _intPositiveRegex = new("^\\d*$");
    private static readonly Regex _intRegex = new("^-?\\d*$");
    private static readonly Regex _doubleRegex = new("^-?\\d*([.,]\\d*)?$");

    #endregion

    #region SelectedNode

    public static readonly DependencyProperty SelectedNodeProperty = DependencyProperty.Register(
        "SelectedNode", typeof(NodeIndex),
        typeof(PolygonView), new PropertyMetadata(null));

    public NodeIndex SelectedNode
    {
        get => (NodeIndex)GetValue(SelectedNodeProperty);
        set => SetValue(SelectedNodeProperty, value);
    }

    #endregion

    #region Unit

    public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
        "Unit", typeof(MeasurmentUnit),
        typeof(PolygonView), new PropertyMetadata(MeasurmentUnit.Metric));

    public MeasurmentUnit Unit
    {
        get => (MeasurmentUnit)GetValue(UnitProperty);
        set => SetValue(UnitProperty, value);
    }

    #endregion


    /// <summary>
    ///     Constructor that initializes the component.
    /// </summary>
    public PolygonView()
    {
        InitializeComponent();
        _viewModel = new PolygonViewModel();
        this.DataContext = _viewModel;
    }

    /// <summary>
    ///     Event handler for when the view is loaded.
    /// </summary>
    private async void PolygonView_OnLoaded(object sender, RoutedEventArgs e)
    {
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

        // The aggregator check runs before this guard so that a later Loaded can still connect it.
        // Everything below runs once, so the collection handler is never subscribed twice.
        if (isLoaded)
        {
            return;
        }

        isLoaded = true;

        _viewModel.Points.CollectionChanged += PointsOnCollectionChanged;

        _viewModel.SelectedNode = SelectedNode;
        _viewModel.SelectedUnit = this.Unit;

        if (Unit != MeasurmentUnit.Metric)
        {
            _viewModel.UpdateUnitText(Unit);
        }
    }

    /// <summary>
    ///     Event handler for when the items are pointChanged.
    /// </summary>
    private void PointsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Keeps a newly added point row in view.
        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            // Scroll the points to the bottom
            PointsScrollViewer.ScrollToEnd();
        }
    }

    /// <summary>
    ///     Event handler for validation errors.
    /// </summary>
    private void PointsItemsControl_OnError(object sender, ValidationErrorEventArgs e)
    {
        // Validation.Error bubbles up from every point TextBox because each binding sets
        // NotifyOnValidationError. The counter keeps the number of active errors.
        if (e.Action == ValidationErrorEventAction.Added)
        {
            _validationErrorCount++;
        }
        else if (e.Action == ValidationErrorEventAction.Removed)
        {
            _validationErrorCount--;
        }

        var isEnabled = _validationErrorCount > 0;

        // Apply stays disabled while any point has an error. Setting IsEnabled directly can be
        // overridden when the command's CanExecute changes.
        ApplyButton.IsEnabled = !isEnabled;
    }
    /// <summary>
    ///     Event handler for text change.
    /// </summary>
    private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        if (Unit == MeasurmentUnit.Metric)
            e.Handled = !_intRegex.IsMatch(e.Text);
        else
            e.Handled = !_doubleRegex.IsMatch(e.Text);
    }

    /// <summary>
    ///     Adding Validation to a TextBox.
    /// </summary>
    /// <param name="textBox"></param>
    private void AddValidationToTextBox(TextBox textBox)
    {
        // To fix issues first we resetting the event handler
        // And the set it back
        textBox.PreviewTextInput -= TextBox_PreviewTextInput;
        // Removing first makes sure the handler is attached only once. Template TextBoxes get
        // Loaded again whenever they are re-realized.
        textBox.PreviewTextInput += TextBox_PreviewTextInput;

        if (Unit == MeasurmentUnit.Metric)
            textBox.MaxLength = 6;
        else
            textBox.MaxLength = 10;

        // Getting the binding from the text box
        var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);

        // To Prevent the code form breaking.
        if (bindingExpression == null)
            return;

        // Bindings from the item template can be shared by each row's TextBox, so the rules are
        // added only when missing, never once per row.
        var binding = bindingExpression.ParentBinding;

        // Adding the validation rules to the binding
        if (!binding.ValidationRules.Any(r => r is MinValueValidation))
        {
            // Y boxes also use the X range. The range is fixed by the unit in effect on first
            // load.
            binding.ValidationRules.Add(new MinValueValidation
            {
                MinValue = Unit == MeasurmentUnit.Metric
                    ? ImperialGlobalVar.MinXPosition
                    : ImperialGlobalVar.MinXPositionInch
            });
        }

        if (!binding.ValidationRules.Any(r => r is MaxValueValidation))
        {
            binding.ValidationRules.Add(new MaxValueValidation
            {
                MaxValue = Unit == MeasurmentUnit.Metric
                    ? ImperialGlobalVar.MaxXPosition
                    : ImperialGlobalVar.MaxXPositionInch
            });
        }

        // Setting the new binding to the text box
        textBox.SetBinding(TextBox.TextProperty, binding);
    }

    /// <summary>
    ///     Event handler for binding the textBox.
    /// </summary>
    private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Ensurign the sender is really a textBox
        if (sender is TextBox textBox)
        {
            // Runs for every X and Y box each time a point row's template loads.
            AddValidationToTextBox(textBox);
        }
    }
}
