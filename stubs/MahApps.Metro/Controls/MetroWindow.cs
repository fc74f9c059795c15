/*
 * Stand-in for the outside library's window: a window whose template (Themes/Generic.xaml) shows
 * the left and right window commands in a title row that ShowTitleBar hides, then the content,
 * the open flyouts over it, and the Grid PART_OverlayBox in which dialogs show.
 */
using System.Windows;
using MahApps.Metro.Controls.Dialogs;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty FlyoutsProperty = Register(nameof(Flyouts), typeof(FlyoutsControl), null);
        public static readonly DependencyProperty LeftWindowCommandsProperty = Register(nameof(LeftWindowCommands), typeof(WindowCommands), null);
        public static readonly DependencyProperty RightWindowCommandsProperty = Register(nameof(RightWindowCommands), typeof(WindowCommands), null);
        public static readonly DependencyProperty ShowTitleBarProperty = Register(nameof(ShowTitleBar), typeof(bool), true);

        static MetroWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MetroWindow), new FrameworkPropertyMetadata(typeof(MetroWindow)));
        }

        public FlyoutsControl Flyouts
        {
            get { return (FlyoutsControl)GetValue(FlyoutsProperty); }
            set { SetValue(FlyoutsProperty, value); }
        }

        public WindowCommands LeftWindowCommands
        {
            get { return (WindowCommands)GetValue(LeftWindowCommandsProperty); }
            set { SetValue(LeftWindowCommandsProperty, value); }
        }

        public WindowCommands RightWindowCommands
        {
            get { return (WindowCommands)GetValue(RightWindowCommandsProperty); }
            set { SetValue(RightWindowCommandsProperty, value); }
        }

        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }

        /// <summary>
        /// The settings a dialog takes when its caller gives none.
        /// </summary>
        public MetroDialogSettings MetroDialogOptions { get; } = new MetroDialogSettings();

        /// <summary>
        /// The parts shown in the template become logical children, so ElementName bindings in
        /// them find the names of the window's XAML.
        /// </summary>
        private static DependencyProperty Register(string name, System.Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(MetroWindow), new PropertyMetadata(defaultValue, (d, e) =>
                {
                    var window = (MetroWindow)d;
                    if (e.OldValue is FrameworkElement oldPart)
                        window.RemoveLogicalChild(oldPart);
                    if (e.NewValue is FrameworkElement newPart)
                        window.AddLogicalChild(newPart);
                }));
        }
    }
}
