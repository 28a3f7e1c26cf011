/*
 * Hosts the app's pages. The constructor gives its Frame to NavigationHelper and makes sure the
 * data folders and an installed-templates file exist. It then opens either the first-run wizard or
 * the template store, depending on whether the password file exists. The menu handlers navigate
 * the same Frame, and MenuVisibility and ShowMessage are public so that other code can hide the
 * menu or show a message.
 */
using System.IO;
using System.Windows;
using System.Xml.Linq;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PhantomUI.Helpers;
using PhantomUI.Pages;
using PhantomUI.WizardPages;

namespace PhantomUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// The first run, with no password file yet, opens the wizard with the menu hidden;
        /// later runs open the template store.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // This must come before the navigation below, since NavigationHelper navigates through
            // this Frame.
            NavigationHelper.Instance.Frame = this.frame;

            Directory.CreateDirectory(Constants.TEMPLATES_FOLDER);
            // An empty phantomStore root means later readers get an installed list with no
            // templates instead of a missing file.
            if (!File.Exists(Constants.INSTALLED_TEMPLATES_XML_PATH))
                new XDocument(new XElement("phantomStore")).Save(Constants.INSTALLED_TEMPLATES_XML_PATH);

            // A missing password file is taken to mean the first run.
            if (!File.Exists(Constants.PASSWORD_INI_PATH))
            {
                MenuVisibility = false;
                NavigationHelper.Instance.Navigate(new PageWizardFirstTime(false));
            }
            else
            {
                NavigationHelper.Instance.Navigate("/Pages/PageTemplateStore.xaml", false);
            }
        }

        public bool MenuVisibility
        {
            get { return this.menu.Visibility == Visibility.Visible; }
            set { this.menu.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Being async void, this cannot be awaited: callers get control back at the first await.
        /// </summary>
        public async void ShowMessage(string title, string message)
        {
            this.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
            await this.ShowMessageAsync(title, message, MessageDialogStyle.Affirmative, this.MetroDialogOptions);
        }

        private void MenuTemplates_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Instance.Navigate("/Pages/PageTemplateStore.xaml", false);
        }

        /// <summary>
        /// Custom templates stay behind the lock page until they are activated.
        /// </summary>
        private void MenuCustomTemplates_Click(object sender, RoutedEventArgs e)
        {
            if (PageLockedCustomTemplates.isActivated)
                NavigationHelper.Instance.Navigate(new PageCustomTemplateInfo());
            else
                NavigationHelper.Instance.Navigate(new PageLockedCustomTemplates());
        }

        private void MenuSettings_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Instance.Navigate(new PageSettings());
        }
    }
}
