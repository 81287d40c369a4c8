/*
 * Stands in for Telerik.Charting.DataTuple, RadMath.GetPointDistance, ScatterDataPoint and
 * DataPointCollection<T> of Telerik UI for WPF; this is not Telerik's code.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Telerik.Charting
{
    /// <summary>
    /// What RadCartesianChart.ConvertPointToData returns: FirstValue is the horizontal and
    /// SecondValue the vertical data value, each a boxed double.
    /// </summary>
    public class DataTuple
    {
        public DataTuple(object firstValue, object secondValue)
        {
            FirstValue = firstValue;
            SecondValue = secondValue;
        }

        public object FirstValue { get; set; }

        public object SecondValue { get; set; }
    }

    public static class RadMath
    {
        /// <summary>Euclidean distance between (x1, y1) and (x2, y2): both X values come first.</summary>
        public static double GetPointDistance(double x1, double x2, double y1, double y2)
        {
            return Math.Sqrt(((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1)));
        }
    }

    /// <summary>
    /// One plotted point, built by a scatter series from one ItemsSource item (DataItem).
    /// LayoutSlot is a zero-sized rectangle at the point's place in chart coordinates at the
    /// current zoom, before the pan offset is added.
    /// </summary>
    public class ScatterDataPoint
    {
        public double XValue { get; internal set; }

        public double YValue { get; internal set; }

        public Rect LayoutSlot { get; internal set; }

        public object DataItem { get; internal set; }
    }

    public class DataPointCollection<T> : Collection<T>
    {
    }
}
