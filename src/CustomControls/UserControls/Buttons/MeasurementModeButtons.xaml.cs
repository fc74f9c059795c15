/*
 * The mode buttons: Navigate, or Measure with the measurement tools.
 */
using System.Windows.Controls;

namespace CustomControls.UserControls.Buttons
{
    public partial class MeasurementModeButtons : UserControl
    {
        public MeasurementModeButtons()
        {
            InitializeComponent();
        }
    }
}
