/*
 * Stand-in for the outside library's dialogs: fills the dialog view from the settings and
 * completes its result when one of its buttons is pressed.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    internal partial class MetroDialog : UserControl
    {
        private readonly TaskCompletionSource<MessageDialogResult> _result = new TaskCompletionSource<MessageDialogResult>();

        internal MetroDialog(string title, string message, MetroDialogSettings settings)
        {
            InitializeComponent();
            TitleText.Text = title;
            MessageText.Text = message;
            Input.Text = settings.DefaultText;
            Affirmative.Content = settings.AffirmativeButtonText;
            Negative.Content = settings.NegativeButtonText;
            SetResourceReference(BackgroundProperty, settings.ColorScheme == MetroDialogColorScheme.Accented ? "AccentColorBrush" : "WhiteBrush");
        }

        internal Task<MessageDialogResult> Result => _result.Task;

        private void Affirmative_OnClick(object sender, RoutedEventArgs e)
        {
            _result.TrySetResult(MessageDialogResult.Affirmative);
        }

        private void Negative_OnClick(object sender, RoutedEventArgs e)
        {
            _result.TrySetResult(MessageDialogResult.Negative);
        }
    }
}
