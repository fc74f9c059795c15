/*
 * Converts the primary screen size from WPF device-independent units into physical pixels, using
 * the window's device transform. For example, a width of 1280 units at 150% scaling (M11 = 1.5)
 * gives 1920 pixels.
 */
using System.Windows;
using System.Windows.Media;

namespace ViewPoint
{
    public static class Ext
    {
        public static Size GetNativePrimaryScreenSize(this Window window)
        {
            // The window must already be shown; otherwise PresentationSource has no source to
            // return for it.
            var dpi = PresentationSource.FromVisual(window).CompositionTarget.TransformToDevice;
            double dpiWidthFactor = dpi.M11;
            double dpiHeightFactor = dpi.M22;

            double screenHeightPixcel = SystemParameters.PrimaryScreenHeight * dpiHeightFactor;
            double screenWidthPixcel = SystemParameters.PrimaryScreenWidth * dpiWidthFactor;
            return new Size(screenWidthPixcel, screenHeightPixcel);
        }
    }
}
