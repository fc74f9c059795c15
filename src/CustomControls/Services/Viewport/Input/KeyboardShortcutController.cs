/*
 * Keyboard navigation of the viewport that has the focus: + and - zoom about its centre, the
 * arrow keys pan towards their side.
 */
using System.Windows;
using System.Windows.Input;
using CustomControls.UserControls;

namespace CustomControls.Services.Viewport.Input
{
    /// <summary>
    /// KeyDown reaches a viewport only while it has keyboard focus. The viewport takes focus on
    /// every mouse press, so the keys act on the viewport clicked last.
    /// </summary>
    public static class KeyboardShortcutController
    {
        /// <summary>
        /// Measured in viewport units, not slide pixels, because Pan appends the translation after
        /// the current scale. A step therefore moves the view by the same distance at any zoom.
        /// </summary>
        private const double PanStep = 50;

        public static void Register(VirtualMicroscopeViewport viewport)
        {
            viewport.KeyDown += (sender, e) =>
                {
                    // The centre is in the viewport's own coordinates, the space Zoom scales
                    // about. For example, an 800×600 viewport zooms about (400, 300), and the
                    // slide point shown there stays in place.
                    var centre = new Point(viewport.ActualWidth / 2, viewport.ActualHeight / 2);
                    switch (e.Key)
                    {
                        case Key.Add:
                        case Key.OemPlus:
                            viewport.Zoom(VirtualMicroscopeViewport.ZoomStep, centre);
                            break;
                        case Key.Subtract:
                        case Key.OemMinus:
                            // Dividing by the same step means one plus and one minus bring back
                            // the starting scale: 1.25 × (1 / 1.25) = 1.
                            viewport.Zoom(1 / VirtualMicroscopeViewport.ZoomStep, centre);
                            break;
                        // Panning moves the slide itself, so Left shifts it 50 units right, which
                        // brings its left part into view.
                        case Key.Left:
                            viewport.Pan(new Vector(PanStep, 0));
                            break;
                        case Key.Right:
                            viewport.Pan(new Vector(-PanStep, 0));
                            break;
                        case Key.Up:
                            viewport.Pan(new Vector(0, PanStep));
                            break;
                        case Key.Down:
                            viewport.Pan(new Vector(0, -PanStep));
                            break;
                        default:
                            // Other keys return before Handled is set, so they keep routing to
                            // other handlers.
                            return;
                    }
                    e.Handled = true;
                };
        }
    }
}
