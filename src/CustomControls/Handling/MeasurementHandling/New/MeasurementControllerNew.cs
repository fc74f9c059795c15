/*
 * Holds the slide's annotations and draws the visible ones on every viewport, those added later
 * included. In Measure mode, with a measurement tool chosen, clicks on a viewport add points in
 * slide pixels: a marker takes one, a line and a circle two, a polygon and a polyline take clicks
 * until a double click ends them. A finished annotation is described by its size in microns,
 * drawn at once, and enables the save button.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using CustomControls.Handling.MeasurementHandling.CountingHandling;
using CustomControls.Handling.MeasurementHandling.ManualMeasurementHandling.Abstract;
using CustomControls.UserControls;
using CustomControls.UserControls.Buttons;

namespace CustomControls.Handling.MeasurementHandling.New
{
    public class MeasurementControllerNew
    {
        public readonly MeasurementObjectProvider _measurementObjectProvider;

        private readonly ObservableCollection<VirtualMicroscopeViewport> _viewports;
        private readonly MeasurementModeButtons _modeButtons;
        private readonly double _micronsPerPixel;
        private readonly bool _showDescriptions;
        private readonly List<AAnnotationSubmit> _annotations = new List<AAnnotationSubmit>();
        private readonly List<Point3D> _points = new List<Point3D>();
        private string _tool;

        /// <summary>
        /// With showDescriptions, each annotation's description (its size) is drawn beside it.
        /// </summary>
        public MeasurementControllerNew(ObservableCollection<VirtualMicroscopeViewport> viewports, ControlCenter controlCenter,
            MeasurementModeButtons modeButtons, ManualMeasurementButtons measurementButtons, double micronsPerPixel, bool showDescriptions)
        {
            _measurementObjectProvider = new MeasurementObjectProvider(controlCenter);
            _viewports = viewports;
            _modeButtons = modeButtons;
            _micronsPerPixel = micronsPerPixel;
            _showDescriptions = showDescriptions;

            // A newly chosen tool starts a new annotation.
            measurementButtons.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler((sender, e) =>
                {
                    _tool = (string)((ContentControl)e.OriginalSource).Content;
                    _points.Clear();
                }));
            foreach (var viewport in viewports)
                Attach(viewport);
            viewports.CollectionChanged += (sender, e) =>
                {
                    if (e.NewItems != null)
                    {
                        foreach (VirtualMicroscopeViewport viewport in e.NewItems)
                            Attach(viewport);
                    }
                };
        }

        public void SetAnnotations(IEnumerable<AAnnotationSubmit> annotations)
        {
            _annotations.Clear();
            _annotations.AddRange(annotations);
            foreach (var viewport in _viewports)
            {
                viewport.Layer.Children.Clear();
                foreach (var annotation in _annotations)
                    Draw(viewport, annotation);
            }
        }

        public IEnumerable<AAnnotationSubmit> GetAnnotations()
        {
            return _annotations.ToList();
        }

        private void Attach(VirtualMicroscopeViewport viewport)
        {
            viewport.PreviewMouseLeftButtonDown += (sender, e) => TakePoint(viewport, e);
            foreach (var annotation in _annotations)
                Draw(viewport, annotation);
        }

        /// <summary>
        /// The first click of a double click adds its point; the second only ends a polygon or
        /// polyline that has at least two points.
        /// </summary>
        private void TakePoint(VirtualMicroscopeViewport viewport, MouseButtonEventArgs e)
        {
            if (_modeButtons.BtnMeasure.IsChecked != true || _tool == null)
                return;
            e.Handled = true;
            var needed = _tool == "Marker" ? 1 : _tool == "Line" || _tool == "Circle" ? 2 : int.MaxValue;
            if (e.ClickCount == 1)
            {
                var position = e.GetPosition(viewport.Layer);
                _points.Add(new Point3D(position.X, position.Y, 0));
            }
            if (_points.Count == needed || (e.ClickCount == 2 && needed == int.MaxValue && _points.Count > 1))
                Finish();
        }

        private void Finish()
        {
            var points = _points.ToArray();
            _points.Clear();
            // For a circle, the length from its centre to its rim is its radius.
            var length = string.Format("{0:0.##} µm", Length(points) * _micronsPerPixel);
            AAnnotationSubmit annotation;
            switch (_tool)
            {
                case "Marker":
                    annotation = new AnnotationSubmit(true, "", points);
                    break;
                case "Line":
                    annotation = new LineSubmit(true, length, points);
                    break;
                case "Circle":
                    annotation = new CircleSubmit(true, length, points);
                    break;
                case "Polygon":
                    annotation = new PolygonSubmit(true, string.Format("{0:0.##} µm²", Area(points) * _micronsPerPixel * _micronsPerPixel), points);
                    break;
                default:
                    annotation = new PolylineSubmit(true, length, points);
                    break;
            }
            _annotations.Add(annotation);
            foreach (var viewport in _viewports)
                Draw(viewport, annotation);
            _measurementObjectProvider.ControlCenter.BtnSaveAnnotations.IsEnabled = true;
        }

        private static double Length(Point3D[] points)
        {
            double length = 0;
            for (var i = 1; i < points.Length; i++)
                length += (points[i] - points[i - 1]).Length;
            return length;
        }

        /// <summary>
        /// The shoelace formula: half the absolute sum of the cross products of neighbouring points.
        /// </summary>
        private static double Area(Point3D[] points)
        {
            double twiceArea = 0;
            for (var i = 0; i < points.Length; i++)
            {
                var next = points[(i + 1) % points.Length];
                twiceArea += points[i].X * next.Y - next.X * points[i].Y;
            }
            return System.Math.Abs(twiceArea) / 2;
        }

        /// <summary>
        /// Lines, polylines, polygons and circles are outlined; markers and the points of a
        /// counting are dots. Annotations without points draw nothing.
        /// </summary>
        private void Draw(VirtualMicroscopeViewport viewport, AAnnotationSubmit annotation)
        {
            var points = annotation.Points.Select(point => new Point(point.X, point.Y)).ToList();
            if (!annotation.IsVisible || points.Count == 0)
                return;
            switch (annotation)
            {
                case LineSubmit _:
                case PolylineSubmit _:
                    Add(viewport, new Polyline { Points = new PointCollection(points) }, "StrokeThickness");
                    break;
                case PolygonSubmit _:
                    Add(viewport, new Polygon { Points = new PointCollection(points) }, "StrokeThickness");
                    break;
                case CircleSubmit _:
                    var radius = (points[1] - points[0]).Length;
                    var circle = new Ellipse { Width = 2 * radius, Height = 2 * radius };
                    Canvas.SetLeft(circle, points[0].X - radius);
                    Canvas.SetTop(circle, points[0].Y - radius);
                    Add(viewport, circle, "StrokeThickness");
                    break;
                default:
                    if (annotation is CountingSubmit counting)
                        points.AddRange(counting.Species.SelectMany(species => species.Positions).Select(point => new Point(point.X, point.Y)));
                    // A circle of one slide pixel with a thick stroke is a dot of one size on screen.
                    foreach (var point in points)
                        Add(viewport, new Path { Data = new EllipseGeometry(point, 0.5, 0.5), Fill = Brushes.Yellow }, "MarkerSize");
                    break;
            }
            if (_showDescriptions && !string.IsNullOrEmpty(annotation.Description))
            {
                var label = new TextBlock { Text = annotation.Description, Foreground = Brushes.Yellow };
                label.SetResourceReference(UIElement.RenderTransformProperty, "LabelScale");
                Canvas.SetLeft(label, points.Last().X);
                Canvas.SetTop(label, points.Last().Y);
                viewport.Layer.Children.Add(label);
            }
        }

        private static void Add(VirtualMicroscopeViewport viewport, Shape shape, string thicknessResource)
        {
            shape.Stroke = Brushes.Yellow;
            shape.SetResourceReference(Shape.StrokeThicknessProperty, thicknessResource);
            viewport.Layer.Children.Add(shape);
        }
    }
}
