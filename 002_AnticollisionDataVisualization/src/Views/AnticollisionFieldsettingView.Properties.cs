using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AnticollisionDataVisualization.Views
{
    public partial class AnticollisionFieldsettingView : UserControl
    {
        #region Properties
        public static Random _random = new Random();
        #endregion

        #region Internal Classes
        /// <summary>
        /// Holds the index of the path point that a thumb stands for.
        /// </summary>
        private class ThumbTag
        {
            public int PointIndex { get; set; }
        }
        /// <summary>
        /// Keeps a path segment together with its start and end points, because a WPF PathSegment
        /// does not store its own start point.
        /// </summary>
        private class SegmentInfo
        {
            public Point StartPoint { get; set; }
            public PathSegment Segment { get; set; }
            public Point EndPoint { get; set; }
        }
        private enum RemovalType
        {
            None,
            PolyLinePoint,
            LineSegment,
            BezierControlPoint,
            BezierEndPoint,
            PolyBezierControlPoint,
            PolyBezierEndPoint,
        }
        #endregion
    }
}
