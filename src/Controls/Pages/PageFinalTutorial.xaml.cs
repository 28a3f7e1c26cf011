/*
 * Ends the tutorial: the button sets the main window's MenuVisibility to true, navigates to the
 * template store with a restore point, and then locks the workstation.
 */
using PhantomUI.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace PhantomUI.Controls.Pages
{
    /// <summary>
    /// Interaction logic for PageFinalTutorial.xaml
    /// </summary>
    public partial class PageFinalTutorial : Page
    {
        
        public PageFinalTutorial()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MainWindow window = Application.Current.MainWindow as MainWindow;

            window.MenuVisibility = true;

            NavigationHelper.Instance.Navigate("/Pages/PageTemplateStore.xaml", restorePoint: true);
            // Any exception from locking is swallowed, so the navigation that has already happened
            // still stands.
            try
            {
                Win32APICalls.LockWorkStation();
            }
            catch { }
        }
    }
}
