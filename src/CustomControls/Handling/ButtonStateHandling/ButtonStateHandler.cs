/*
 * Keeps the buttons and the viewports in step: the measurement tools are enabled only in Measure
 * mode, and a split button sets how many viewports of the slide the collection holds.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using CustomControls.UserControls;
using CustomControls.UserControls.Buttons;

namespace CustomControls.Handling.ButtonStateHandling
{
    public class ButtonStateHandler
    {
        public ButtonStateHandler(ObservableCollection<VirtualMicroscopeViewport> viewports, MeasurementModeButtons modeButtons,
            ViewportSplitButtons splitButtons, ManualMeasurementButtons measurementButtons)
        {
            measurementButtons.SetBinding(UIElement.IsEnabledProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = modeButtons.BtnMeasure });

            // The checked split button is the one clicked, so it names the current count. New
            // viewports show the same slide; the last ones are removed first.
            splitButtons.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) =>
                {
                    var count = int.Parse((string)((ContentControl)e.OriginalSource).Content);
                    while (viewports.Count < count)
                        viewports.Add(new VirtualMicroscopeViewport(viewports[0].Slide));
                    while (viewports.Count > count)
                        viewports.RemoveAt(viewports.Count - 1);
                }));
        }
    }
}
