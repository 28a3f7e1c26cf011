/*
 * Lets the user activate custom templates with a key. The button sends the key text to
 * ConnectionHelper.Activate and stores the answer in a static flag. It then shows the result, and
 * only after the dialog is closed does it navigate to the custom template page, and only when
 * activation succeeded.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PhantomUI.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using PhantomUI.Controls;

namespace PhantomUI.Pages
{
    /// <summary>
    /// Interaction logic for PageLockedCustomTemplates.xaml
    /// </summary>
    public partial class PageLockedCustomTemplates : Page
    {
        /// <summary>
        /// Static, so the result outlives this page instance and other code in the assembly can
        /// read it.
        /// </summary>
        internal static bool isActivated;
        private async void ShowMessage(string title, string message)
        {
            var window = Application.Current.MainWindow as MetroWindow;
            window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
            await window.ShowMessageAsync(title, message, MessageDialogStyle.Affirmative, window.MetroDialogOptions);


            // Checked after the dialog is awaited, so navigation waits until the user dismisses
            // the message.
            if (isActivated)
            {
                NavigationHelper.Instance.Navigate("/Pages/PageCustomTemplate.xaml", restorePoint: true);
            }
        }


        public PageLockedCustomTemplates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the licence server's yes for the key activates custom templates.
        /// </summary>
        private void activation_button_Click(object sender, RoutedEventArgs e)
        {
            isActivated = ConnectionHelper.Activate(this.key.Text);
            if (isActivated)
                ShowMessage("Activated", "Custom templates are activated.");
            else
                ShowMessage("Not activated", "This key could not be activated.");
        }
    }
}
