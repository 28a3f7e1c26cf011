// Stand-in for the MahApps.Metro dialogs that PhantomUI uses: a WPF MessageBox for messages and
// the Visual Basic InputBox for text input.
using System.Threading.Tasks;
using System.Windows;
using Microsoft.VisualBasic;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MetroDialogColorScheme
    {
        Theme
    }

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

    public class MetroDialogSettings
    {
        public MetroDialogColorScheme ColorScheme { get; set; }
    }

    public static class DialogManager
    {
        /// <summary>
        /// OK for Affirmative, OK and Cancel for AffirmativeAndNegative; OK answers Affirmative.
        /// </summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            MessageBoxButton buttons = style == MessageDialogStyle.Affirmative ? MessageBoxButton.OK : MessageBoxButton.OKCancel;
            MessageBoxResult result = MessageBox.Show(window, message, title, buttons);
            return Task.FromResult(result == MessageBoxResult.OK ? MessageDialogResult.Affirmative : MessageDialogResult.Negative);
        }

        /// <summary>
        /// The text entered, or null when the box was cancelled or left empty.
        /// </summary>
        public static Task<string> ShowInputAsync(this MetroWindow window, string title, string message)
        {
            string text = Interaction.InputBox(message, title);
            return Task.FromResult(text.Length == 0 ? null : text);
        }
    }
}
