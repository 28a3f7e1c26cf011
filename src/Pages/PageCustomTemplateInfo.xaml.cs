/*
 * Code-behind for an info page whose single button sends the app's shared NavigationHelper
 * instance to the custom template page; no other logic or state lives here.
 */
using PhantomUI.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace PhantomUI.Pages
{
    /// <summary>
    /// Interaction logic for PageCustomTemplateInfo.xaml
    /// </summary>
    public partial class PageCustomTemplateInfo : Page
    {
        public PageCustomTemplateInfo()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Instance.Navigate("/Pages/PageCustomTemplate.xaml", true);
        }
    }
}
