/*
 * The measurement tools; each button's content names its tool.
 */
using System.Windows.Controls;

namespace CustomControls.UserControls.Buttons
{
    public partial class ManualMeasurementButtons : UserControl
    {
        public ManualMeasurementButtons()
        {
            InitializeComponent();
        }
    }
}
