/*
 * A viewport on the slide. It shows the slide fitted to its size; the mouse wheel zooms about the
 * pointer and a left drag pans. Drawings on its Layer are in slide pixels, so a mouse position
 * taken relative to the Layer is a slide position; their lines and labels keep one size on screen
 * through the resources StrokeThickness, MarkerSize and LabelScale.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CustomControls.UserControls
{
    public partial class VirtualMicroscopeViewport : UserControl
    {
        public const double ZoomStep = 1.25;

        private Point _lastDragPosition;

        public VirtualMicroscopeViewport(BitmapSource slide)
        {
            InitializeComponent();
            Slide = slide;
            SlideImage.Source = slide;
            SlideImage.Width = slide.PixelWidth;
            SlideImage.Height = slide.PixelHeight;
            SizeChanged += (sender, e) => Fit();
            MouseLeftButtonDown += (sender, e) =>
                {
                    _lastDragPosition = e.GetPosition(this);
                    CaptureMouse();
                };
            MouseMove += (sender, e) =>
                {
                    if (!IsMouseCaptured)
                        return;
                    var position = e.GetPosition(this);
                    Pan(position - _lastDragPosition);
                    _lastDragPosition = position;
                };
            MouseLeftButtonUp += (sender, e) => ReleaseMouseCapture();
        }

        public BitmapSource Slide { get; }

        /// <summary>
        /// Zooms by the factor about the given point of the viewport.
        /// </summary>
        public void Zoom(double factor, Point center)
        {
            var matrix = SlideTransform.Matrix;
            matrix.ScaleAt(factor, factor, center.X, center.Y);
            SetTransform(matrix);
        }

        public void Pan(Vector offset)
        {
            var matrix = SlideTransform.Matrix;
            matrix.Translate(offset.X, offset.Y);
            SetTransform(matrix);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            Focus();
            base.OnPreviewMouseDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            Zoom(e.Delta > 0 ? ZoomStep : 1 / ZoomStep, e.GetPosition(this));
            e.Handled = true;
        }

        private void Fit()
        {
            var scale = System.Math.Min(ActualWidth / Slide.PixelWidth, ActualHeight / Slide.PixelHeight);
            SetTransform(new Matrix(scale, 0, 0, scale, (ActualWidth - scale * Slide.PixelWidth) / 2, (ActualHeight - scale * Slide.PixelHeight) / 2));
        }

        private void SetTransform(Matrix matrix)
        {
            SlideTransform.Matrix = matrix;
            Resources["StrokeThickness"] = 2 / matrix.M11;
            Resources["MarkerSize"] = 10 / matrix.M11;
            var labelScale = new ScaleTransform(1 / matrix.M11, 1 / matrix.M11);
            labelScale.Freeze();
            Resources["LabelScale"] = labelScale;
        }
    }
}
