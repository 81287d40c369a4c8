/*
 * Tests of the format form (017): the size limits of the rectangle tab and the shapes that Apply
 * hands to the field canvas through DrawingSelectedEvent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AnticollisionsystemEvents;
using FormatFormWindow.Helpers;
using FormatFormWindow.Models;
using FormatFormWindow.ViewModels;
using Prism.Events;
using WUtils;
using Xunit;

namespace BrateRen.Tests.FormatForm
{
    public class FormatFormTests
    {
        private static List<DrawingBase> Published(ShapeViewModelBase viewModel)
        {
            var aggregator = new EventAggregator();
            var received = new List<DrawingBase>();
            aggregator.GetEvent<DrawingSelectedEvent>().Subscribe(received.Add);
            viewModel.SetEventAggregator(aggregator);
            viewModel.ApplyCommand.Execute();
            return received;
        }

        [Fact]
        public void RectangleEdgesReachTheAreaBorderAlongTheirDirection()
        {
            // Width runs right and height down from the corner; turned 90 degrees clockwise (the
            // view passes -Rotation) width runs down and height left.
            Assert.Equal((900.0, 1200.0), GeometryHelpers.CalculateMaxDimensions(100, 200, 0, -1000, 1000, -1000, 1000));
            var (width, height) = GeometryHelpers.CalculateMaxDimensions(100, 200, -90, -1000, 1000, -1000, 1000);
            Assert.Equal(1200, width, 6);
            Assert.Equal(1100, height, 6);
        }

        [Fact]
        public void ApplySendsTheTypedShapeToTheCanvas()
        {
            var rectangle = (RectangleDrawing)Published(new RectangleViewModel
            {
                CornerXPoint = -500, CornerYPoint = 800, Width = 300, Height = 200, Rotation = 15
            }).Single();
            Assert.Equal(DrawingType.RectangleDrawing, rectangle.Type);
            Assert.Equal(new Point(-500, 800), rectangle.TopLeft);
            Assert.Equal((300.0, 200.0, 15.0), (rectangle.Width, rectangle.Height, rectangle.Angle));

            var circle = (CircleDrawing)Published(new CircleViewModel { CenterXPoint = 30, CenterYPoint = 40, Radius = 10 }).Single();
            Assert.Equal((DrawingType.CircleDrawing, new Point(30, 40), 10.0), (circle.Type, circle.Center, circle.Radius));

            var line = (LineDrawing)Published(new LineSegmentViewModel { AxPosition = 1, AyPosition = 2, BxPosition = 3, ByPosition = 4 }).Single();
            Assert.Equal((DrawingType.LineDrawing, new Point(1, 2), new Point(3, 4)), (line.Type, line.StartPoint, line.EndPoint));
        }

        [Fact]
        public void PolygonStartsWithTheThreePointsTheCanvasNeedsAndSendsAddedPointsInOrder()
        {
            var viewModel = new PolygonViewModel();
            Assert.Equal(3, viewModel.Points.Count);
            viewModel.AddPointCommand.Execute();
            for (int i = 0; i < viewModel.Points.Count; i++)
            {
                viewModel.Points[i].X = i;
                viewModel.Points[i].Y = -i;
            }

            var polygon = (PolygonDrawing)Published(viewModel).Single();
            Assert.Equal(DrawingType.PolygonDrawing, polygon.Type);
            Assert.Equal(new[] { new Point(0, 0), new Point(1, -1), new Point(2, -2), new Point(3, -3) }, polygon.Points);
        }

        [Fact]
        public void UnitTextFollowsTheCanvasUnit()
        {
            var viewModel = new CircleViewModel();
            string metric = viewModel.UnitText;
            viewModel.UpdateUnitText(MeasurmentUnit.Imperial);
            Assert.NotEqual(metric, viewModel.UnitText);
            viewModel.UpdateUnitText(MeasurmentUnit.Metric);
            Assert.Equal(metric, viewModel.UnitText);
        }
    }
}
