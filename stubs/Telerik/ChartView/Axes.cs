/*
 * Stands in for CartesianAxis, NumericalAxis, LinearAxis and CartesianChartGrid of
 * Telerik.Windows.Controls.ChartView (Telerik UI for WPF); this is not Telerik's code. The axes
 * only hold the range, the major step, the label spacing and their Visibility; RadCartesianChart
 * draws them, and leaves out an axis or the grid that is not Visible.
 */
using System.Windows;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>Which major grid lines are drawn: X at the horizontal axis ticks, Y at the vertical ones.</summary>
    public enum GridLineVisibility
    {
        None,
        X,
        Y,
        XY
    }

    /// <summary>
    /// Base of the axes and the grid: a setting belonging to one chart, which redraws on change. It
    /// is the chart's logical child, so that its Visibility can be bound to the chart's DataContext.
    /// </summary>
    public abstract class ChartElement : FrameworkElement
    {
        internal RadCartesianChart Chart { get; set; }

        protected void Set<T>(ref T field, T value)
        {
            field = value;
            Chart?.Invalidate();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty)
            {
                Chart?.Invalidate();
            }
        }
    }

    public abstract class CartesianAxis : ChartElement
    {
        private int _labelInterval = 1;

        /// <summary>A label is drawn on every LabelInterval-th major tick, counted from Minimum.</summary>
        public int LabelInterval { get => _labelInterval; set => Set(ref _labelInterval, value < 1 ? 1 : value); }
    }

    /// <summary>An axis with a fixed range from Minimum to Maximum.</summary>
    public abstract class NumericalAxis : CartesianAxis
    {
        private double _minimum;
        private double _maximum = 100;

        public double Minimum { get => _minimum; set => Set(ref _minimum, value); }
        public double Maximum { get => _maximum; set => Set(ref _maximum, value); }

        /// <summary>Small ticks between two major ticks; kept only, the stand-in draws no minor ticks.</summary>
        public int MinorTicksPerMajor { get; set; }

        internal virtual double MajorStepOrDefault => (Maximum - Minimum) / 10;
    }

    public class LinearAxis : NumericalAxis
    {
        private double _majorStep;

        /// <summary>Distance between major ticks in data units; 0 means a tenth of the range.</summary>
        public double MajorStep { get => _majorStep; set => Set(ref _majorStep, value); }

        internal override double MajorStepOrDefault => MajorStep > 0 ? MajorStep : base.MajorStepOrDefault;
    }

    public class CartesianChartGrid : ChartElement
    {
        private GridLineVisibility _majorLinesVisibility;

        public GridLineVisibility MajorLinesVisibility { get => _majorLinesVisibility; set => Set(ref _majorLinesVisibility, value); }
    }
}
