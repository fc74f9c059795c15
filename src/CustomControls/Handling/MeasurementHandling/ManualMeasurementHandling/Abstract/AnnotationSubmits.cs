/*
 * The kinds of annotation the measurement tools make: marker, line, circle (its centre, then a
 * point on its rim), polygon and polyline. None derives from another, so `is` tells them apart.
 */
using System.Windows.Media.Media3D;

namespace CustomControls.Handling.MeasurementHandling.ManualMeasurementHandling.Abstract
{
    public class AnnotationSubmit : AAnnotationSubmit
    {
        public AnnotationSubmit(bool isVisible, string description, Point3D[] points) : base(isVisible, description, points)
        {
        }
    }

    public class LineSubmit : AAnnotationSubmit
    {
        public LineSubmit(bool isVisible, string description, Point3D[] points) : base(isVisible, description, points)
        {
        }
    }

    public class CircleSubmit : AAnnotationSubmit
    {
        public CircleSubmit(bool isVisible, string description, Point3D[] points) : base(isVisible, description, points)
        {
        }
    }

    public class PolygonSubmit : AAnnotationSubmit
    {
        public PolygonSubmit(bool isVisible, string description, Point3D[] points) : base(isVisible, description, points)
        {
        }
    }

    public class PolylineSubmit : AAnnotationSubmit
    {
        public PolylineSubmit(bool isVisible, string description, Point3D[] points) : base(isVisible, description, points)
        {
        }
    }
}
