/*
 * Touch navigation: in Navigate mode a pinch zooms and one finger pans the viewport under the
 * fingers. In Measure mode the touches are left to become mouse clicks.
 */
using System.Linq;
using System.Windows;
using CustomControls.UserControls;
using CustomControls.UserControls.Buttons;

namespace CustomControls.Handling.GestureHandling
{
    public class GestureHandler
    {
        public GestureHandler(LayoutSplitController layout, MeasurementModeButtons modeButtons)
        {
            layout.IsManipulationEnabled = true;
            layout.ManipulationStarting += (sender, e) =>
                {
                    if (modeButtons.BtnNavigate.IsChecked != true)
                        e.Cancel();
                };
            layout.ManipulationDelta += (sender, e) =>
                {
                    foreach (var viewport in layout.Children.OfType<VirtualMicroscopeViewport>())
                    {
                        var origin = layout.TranslatePoint(e.ManipulationOrigin, viewport);
                        if (new Rect(viewport.RenderSize).Contains(origin))
                        {
                            viewport.Zoom(e.DeltaManipulation.Scale.X, origin);
                            viewport.Pan(e.DeltaManipulation.Translation);
                        }
                    }
                    e.Handled = true;
                };
        }
    }
}
