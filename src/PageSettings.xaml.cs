/*
 * Shows the settings page, binding it to the values SettingsHelper.ReadSettingsIni returns when
 * the page is built.
 */
using PhantomUI.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace PhantomUI
{
    /// <summary>
    /// Interaction logic for PageSettings.xaml
    /// </summary>
    public partial class PageSettings : Page
    {
        public PageSettings()
        {
            InitializeComponent();
            this.DataContext = SettingsHelper.ReadSettingsIni();
        }
    }
}
