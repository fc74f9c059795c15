/*
 * Stand-in for the outside library's dialogs: shows a message, input or progress dialog in the
 * window's PART_OverlayBox, waits for the user's answer and takes the dialog away again.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle
    {
        Affirmative,
        AffirmativeAndNegative
    }

    public enum MessageDialogResult
    {
        Negative,
        Affirmative
    }

    public enum MetroDialogColorScheme
    {
        Theme,
        Accented
    }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";

        public string NegativeButtonText { get; set; } = "Cancel";

        public string DefaultText { get; set; } = "";

        public MetroDialogColorScheme ColorScheme { get; set; } = MetroDialogColorScheme.Theme;
    }

    public static class DialogManager
    {
        /// <summary>
        /// A plain static method here, where the library offers ShowMessageAsync as an extension
        /// method on MetroWindow, and MessageDialogStyle holds only two of the library's button
        /// layouts.
        /// </summary>
        public static async Task<MessageDialogResult> ShowMessageAsync(MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            var dialog = new MetroDialog(title, message, settings ?? window.MetroDialogOptions);
            if (style == MessageDialogStyle.AffirmativeAndNegative)
                dialog.Negative.Visibility = Visibility.Visible;
            return await ShowUntilAnswered(window, dialog);
        }

        /// <summary>
        /// Returns the text entered, or null when the dialog is cancelled.
        /// </summary>
        public static async Task<string> ShowInputAsync(MetroWindow window, string title, string message, MetroDialogSettings settings = null)
        {
            var dialog = new MetroDialog(title, message, settings ?? window.MetroDialogOptions);
            dialog.Input.Visibility = Visibility.Visible;
            dialog.Negative.Visibility = Visibility.Visible;
            dialog.Loaded += (sender, args) => dialog.Input.Focus();
            return await ShowUntilAnswered(window, dialog) == MessageDialogResult.Affirmative ? dialog.Input.Text : null;
        }

        /// <summary>
        /// The dialog has no buttons and stays until the controller closes it.
        /// </summary>
        public static Task<ProgressDialogController> ShowProgressAsync(MetroWindow window, string title, string message)
        {
            var dialog = new MetroDialog(title, message, window.MetroDialogOptions);
            dialog.Progress.Visibility = Visibility.Visible;
            dialog.Affirmative.Visibility = Visibility.Collapsed;
            Open(window, dialog);
            return Task.FromResult(new ProgressDialogController(() => Close(window, dialog), dialog.Progress));
        }

        private static async Task<MessageDialogResult> ShowUntilAnswered(MetroWindow window, MetroDialog dialog)
        {
            Open(window, dialog);
            var result = await dialog.Result;
            Close(window, dialog);
            return result;
        }

        private static Grid OverlayBox(MetroWindow window)
        {
            return (Grid)window.Template.FindName("PART_OverlayBox", window);
        }

        private static void Open(MetroWindow window, MetroDialog dialog)
        {
            var overlayBox = OverlayBox(window);
            overlayBox.Children.Add(dialog);
            overlayBox.Visibility = Visibility.Visible;
        }

        private static void Close(MetroWindow window, MetroDialog dialog)
        {
            var overlayBox = OverlayBox(window);
            overlayBox.Children.Remove(dialog);
            if (overlayBox.Children.Count == 0)
                overlayBox.Visibility = Visibility.Collapsed;
        }
    }

    public class ProgressDialogController
    {
        private readonly System.Action _close;
        private readonly ProgressBar _progress;

        internal ProgressDialogController(System.Action close, ProgressBar progress)
        {
            _close = close;
            _progress = progress;
        }

        public void SetIndeterminate()
        {
            _progress.IsIndeterminate = true;
        }

        /// <summary>
        /// Closes the dialog at once and returns a completed task, whereas the library's controller
        /// waits for the dialog to finish hiding.
        /// </summary>
        public Task CloseAsync()
        {
            _close();
            return Task.CompletedTask;
        }
    }
}
