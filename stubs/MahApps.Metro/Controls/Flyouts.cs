/*
 * Stand-in for the outside library's flyouts: a FlyoutsControl lays its flyouts over each other,
 * and a Flyout shows at its side of the window while IsOpen is true, raising IsOpenChanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public enum Position
    {
        Left,
        Right,
        Top,
        Bottom
    }

    public class FlyoutsControl : ItemsControl
    {
        public FlyoutsControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
        }
    }

    public class Flyout : ContentControl
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            nameof(Position), typeof(Position), typeof(Flyout), new PropertyMetadata(Position.Left, (d, e) => ((Flyout)d).Place()));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(Flyout),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Flyout)d).OnIsOpenChanged()));

        static Flyout()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Flyout), new FrameworkPropertyMetadata(typeof(Flyout)));
        }

        public Flyout()
        {
            Visibility = Visibility.Collapsed;
            Place();
        }

        public event RoutedEventHandler IsOpenChanged;

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        private void Place()
        {
            HorizontalAlignment = Position == Position.Left ? HorizontalAlignment.Left
                : Position == Position.Right ? HorizontalAlignment.Right : HorizontalAlignment.Stretch;
            VerticalAlignment = Position == Position.Top ? VerticalAlignment.Top
                : Position == Position.Bottom ? VerticalAlignment.Bottom : VerticalAlignment.Stretch;
        }

        /// <summary>
        /// Visibility flips at once with no open or close animation, and IsOpenChanged is a plain
        /// CLR event raised with bare RoutedEventArgs, whereas the library's Flyout animates and
        /// raises a routed event.
        /// </summary>
        private void OnIsOpenChanged()
        {
            Visibility = IsOpen ? Visibility.Visible : Visibility.Collapsed;
            IsOpenChanged?.Invoke(this, new RoutedEventArgs());
        }
    }
}
