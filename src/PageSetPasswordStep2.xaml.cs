using PhantomUI.Helpers;
using PhantomUI.ViewModels;
using System.Collections.Generic;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace PhantomUI
{
    /// <summary>
    /// Interaction logic for PageSetPasswordStep2.xaml
    /// </summary>
    public partial class PageSetPasswordStep2 : Page
    {
        private List<PasswordSymbolViewModel> selectedSymbols;
        private WindowsIdentity currentUser;
        private TemplateViewModel template;
        public PageSetPasswordStep2()
        {
            InitializeComponent();
            currentUser = WindowsIdentity.GetCurrent();
        }
        public PageSetPasswordStep2(TemplateViewModel template, List<PasswordSymbolViewModel> selectedSymbolsOrig)
            : this()
        {
            this.template = template;
            selectedSymbols = new List<PasswordSymbolViewModel>();
            // The list order is the order the symbols were picked, so Column becomes each symbol's
            // 0-based position and SymbolCount the total. For example, three picks get columns 0,
            // 1 and 2, each with a count of 3.
            for (int i = 0; i < selectedSymbolsOrig.Count; i++)
            {
                PasswordSymbolViewModel symbc = (PasswordSymbolViewModel)selectedSymbolsOrig[i].Clone();
                symbc.Column = i;
                symbc.SymbolCount = selectedSymbolsOrig.Count;
                selectedSymbols.Add(symbc);
            }
            myItems.ItemsSource = selectedSymbols;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes this page's renumbered list onward, not the list that was handed in.
            NavigationHelper.Instance.Navigate(new PageSetPasswordStep3(template, selectedSymbols));
        }

        private void Button_back_click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Instance.Frame.GoBack();
        }
    }
}
