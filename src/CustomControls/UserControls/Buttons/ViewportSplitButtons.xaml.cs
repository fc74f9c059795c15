/*
 * The split buttons; each button's content is the number of viewports it shows.
 */
using System.Windows.Controls;

namespace CustomControls.UserControls.Buttons
{
    public partial class ViewportSplitButtons : UserControl
    {
        public ViewportSplitButtons()
        {
            InitializeComponent();
        }
    }
}
