/*
 * The face of an open slide, whose holders the builder fills.
 */
using System.Windows.Controls;

namespace CustomControls.UserControls
{
    public partial class TouchMicroscopyFace : UserControl
    {
        public TouchMicroscopyFace()
        {
            InitializeComponent();
        }
    }
}
