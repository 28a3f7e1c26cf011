/*
 * Shows a store page that lists installed templates and then online templates grouped by category.
 * On load it fills the installed panel from TemplateInitVewModel.allInstalled and then starts
 * CheckForConnection. After a one-second wait, that method either hides the categories and shows a
 * message through the main window, or clears every category panel and refills them from the
 * server's store.xml. IsRendering stays true from load until the online pass ends, and the
 * progress bar watches it through its DataContext. Each template's buttons open the password page,
 * downloading the template first when it is not installed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography;
using PhantomUI.ViewModels;
using WizardProgressBarLibrary;
using PhantomUI.Helpers;
using System.Windows.Threading;
using System.Diagnostics.Contracts;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System.Threading.Tasks;
using System.IO.Compression;

namespace PhantomUI
{
    /// <summary>
    /// Interaction logic for PageTemplateStore.xaml
    /// </summary>
    public partial class PageTemplateStore : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Static backing field, so every instance of the page shares one value, but only the
        /// instance whose setter runs raises PropertyChanged.
        /// </summary>
        public static bool isRendering = false;

        public bool IsRendering
        {
            get
            {
                return isRendering;
            }

            set
            {
                isRendering = value;
                OnPropertyChanged("IsRendering");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }




        public PageTemplateStore()
        {
            InitializeComponent();
            // Binding the progress bar to the page lets it follow IsRendering through
            // PropertyChanged.
            this.progressBar.DataContext = this;
            ShowsNavigationUI = false;
            this.Loaded += PageTemplateStore_Loaded;
        }

        /// <summary>
        /// Lists the installed templates, then the online ones once the server answers.
        /// </summary>
        private void PageTemplateStore_Loaded(object sender, RoutedEventArgs e)
        {
            IsRendering = true;
            this.installedStack.Children.Clear();
            foreach (TemplateViewModel template in TemplateInitVewModel.allInstalled)
                AddTemplate(this.installedStack, template);
            // This call is not awaited because the method is async void, so Loaded returns at once
            // and IsRendering is cleared later inside CheckForConnection.
            CheckForConnection();

        }

        private async void CheckForConnection()
        {
            // The installed list is already added before this wait, and code after the await
            // resumes on the UI thread, so the panel changes below run there.
            await Task.Delay(1000);
            bool isConnected = PhantomUI.Helpers.ConnectionHelper.CheckConnection(Constants.TEMPLATES_SERVER_URL);

            if (isConnected == false)
            {
                this.categoriesStack.Visibility = Visibility.Collapsed;
                (Application.Current.MainWindow as MainWindow).ShowMessage("No Internet connection",
                    "You need Internet connection to access online templates!");
            }
            else
            {
                // Each online template goes into the panel named by its category.
                foreach (Panel category in this.categoriesStack.Children)
                    category.Children.Clear();
                foreach (TemplateViewModel template in TemplateHelper.StoreXMLtoList(Constants.TEMPLATES_SERVER_URL + "store.xml"))
                {
                    // FindName looks up an element named by the category string, and a template
                    // whose category matches no Panel is skipped.
                    Panel category = this.FindName(template.Category) as Panel;
                    if (category != null)
                        AddTemplate(category, template);
                }
            }
            // Both branches reach this line, so the indicator stops whether or not the server
            // answered.
            IsRendering = false;
        }

        private void AddTemplate(Panel panel, TemplateViewModel template)
        {
            // The ContentControl hands the view model to the DataTemplate as its content, which
            // makes it the DataContext of the item's buttons.
            panel.Children.Add(new ContentControl
            {
                Content = template,
                ContentTemplate = (DataTemplate)this.Resources["TemplateItemTemplate"]
            });
        }

        private void Button_SetPassword(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            // This cast only holds for buttons inside a template item, whose DataContext is the
            // TemplateViewModel.
            var viewModel = (TemplateViewModel)button.DataContext;

            PhantomUI.Helpers.NavigationHelper.Instance.Navigate(new PageSetPassword(viewModel));
        }

        private void Button_Download_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            // Tag is bound to the item's Id, which names the template to download.
            var path = button.Tag.ToString();
            var buttonNamelower = button.Name.ToLower();

            var viewModel = (TemplateViewModel)button.DataContext;

            // An installed template skips the download and goes straight to the password page.
            if (viewModel.IsTmpInstalled)
            {
                Button_SetPassword(sender, e);
                return;
            }

            // The button's lowercased name is passed as the second argument.
            TemplateHelper.DownloadTemplate(path, buttonNamelower);
            Button_SetPassword(sender, e);
        }
    }
}
