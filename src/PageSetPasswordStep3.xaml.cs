/*
 * Finishes setting a symbol password by asking for the current Windows account's password,
 * checking it through a Win32 helper, then saving the chosen symbols, template id and password
 * under the user's SID before opening the tutorial page. The template and symbols come from the
 * previous step through the two-argument constructor; with only the parameterless one, template
 * stays null and saving ends in the outer catch's message box. IsLoading raises PropertyChanged so
 * the progress ring, bound to this page, can follow it.
 */
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PhantomUI.Helpers;
using PhantomUI.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;

namespace PhantomUI
{
    /// <summary>
    /// Interaction logic for PageSetPasswordStep3.xaml
    /// </summary>
    public partial class PageSetPasswordStep3 : Page, System.ComponentModel.INotifyPropertyChanged
    {
        private List<PasswordSymbolViewModel> selectedSymbols;

        private WindowsIdentity currentUser;

        TemplateViewModel template;

        bool isLoading;

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }

            set
            {
                isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public PageSetPasswordStep3()
        {
            InitializeComponent();
            // Only the ring gets the page as its DataContext, so its bindings can read IsLoading
            // while the other controls keep their inherited context.
            this.ring.DataContext = this;
            this.currentUser = WindowsIdentity.GetCurrent();
            this.Username.Text = this.currentUser.Name;
        }

        /// <summary>
        /// Each symbol is cloned before Column is set to its index, e.g. 0, 1, 2 for three symbols,
        /// so the renumbering is done on the clones.
        /// </summary>
        public PageSetPasswordStep3(TemplateViewModel template, List<PasswordSymbolViewModel> selectedSymbolsOrig) : this()
        {
            this.template = template;
            this.selectedSymbols = new List<PasswordSymbolViewModel>();
            for (int i = 0; i < selectedSymbolsOrig.Count; i++)
            {
                PasswordSymbolViewModel newPass = (PasswordSymbolViewModel)selectedSymbolsOrig[i].Clone();
                newPass.Column = i;
                this.selectedSymbols.Add(newPass);
            }
            this.passwordBox.Focus();
        }

        /// <summary>
        /// Being async void, the dialog is started and not awaited by callers, so Button_Click
        /// returns before the user closes it.
        /// </summary>
        public async void ShowMessage(string title, string message)
        {
            var window = Application.Current.MainWindow as MetroWindow;
            window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
            await window.ShowMessageAsync(title, message);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isValid = true;
                try
                {
                    // A name such as "PC1\alice" splits into domain "PC1" and user "alice"; a name
                    // without exactly one backslash is passed whole with domain ".".
                    string user = this.currentUser.Name;
                    string domain = ".";
                    string[] uspl = this.currentUser.Name.Split('\\');
                    if (uspl.Length == 2)
                    {
                        user = uspl[1];
                        domain = uspl[0];
                    }
                    isValid = Win32APICalls.ValidatePassword(domain, user, this.passwordBox.Password);
                }
                catch (Exception)
                {
                    // Any exception from validation ends the click here, so nothing is saved.
                    this.ShowMessage("Error", "Error validating windows credentials");
                    return;
                }
                if (!isValid)
                {
                    this.ShowMessage("Error", "Your Windows credentials are not valid");
                    return;
                }
                // Entries are keyed by the SID string rather than the account name.
                TemplateHelper.SavePassword(Constants.PASSWORD_INI_PATH, this.currentUser.User.Value, this.selectedSymbols, this.template.Id, this.passwordBox.Password);
                // Default settings are written only when the file is missing, so existing settings
                // are kept.
                if(!File.Exists(Constants.SETTINGS_INI_PATH))
                {
                    SettingsHelper.CreateDefaultSettings();
                }
                NavigationHelper.Instance.Navigate("/Controls/Pages/PageFinalTutorial.xaml", true);
            }
            catch (Exception ex)
            {
                // Failures from saving, settings or navigation are shown here as the exception's
                // text.
                MessageBox.Show(ex.Message);
            }
        }

        private void Button_back_click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Instance.Frame.GoBack();
        }
    }
}
