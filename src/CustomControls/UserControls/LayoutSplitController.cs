/*
 * Lays the active viewports out side by side and follows the collection as they come and go.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;

namespace CustomControls.UserControls
{
    public class LayoutSplitController : UniformGrid
    {
        public LayoutSplitController(ObservableCollection<VirtualMicroscopeViewport> viewports)
        {
            Rows = 1;
            Lay(viewports);
            viewports.CollectionChanged += (sender, e) => Lay(viewports);
        }

        private void Lay(ObservableCollection<VirtualMicroscopeViewport> viewports)
        {
            Children.Clear();
            foreach (var viewport in viewports)
                Children.Add(viewport);
        }
    }
}
