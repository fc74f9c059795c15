/*
 * An annotation as it is drawn and saved: its description, whether it is shown, and its points in
 * slide pixels.
 */
using System.Windows.Media.Media3D;

namespace CustomControls.Handling.MeasurementHandling.ManualMeasurementHandling.Abstract
{
    public abstract class AAnnotationSubmit
    {
        protected AAnnotationSubmit(bool isVisible, string description, Point3D[] points)
        {
            IsVisible = isVisible;
            Description = description;
            Points = points;
        }

        public string Description { get; }

        public bool IsVisible { get; }

        public Point3D[] Points { get; }
    }
}
