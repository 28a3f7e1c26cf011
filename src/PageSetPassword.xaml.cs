/*
 * Lets the user pick a password as an ordered sequence of symbols from a template's 20-image grid,
 * and can also delete the template. The template constructor builds one view model per image and
 * binds them to the items control. Clicking a symbol's canvas toggles it and keeps selectedSymbols
 * and each symbol's SelectionOrder in step, capped at four picks. The next button needs at least
 * two picks and hands the template and the ordered list to the second step page. Deleting goes
 * through a yes/no dialog, then removes the template from the installed-templates XML and the
 * shared in-memory list and navigates to the template store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using PhantomUI.ViewModels;
using PhantomUI.Helpers;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;

namespace PhantomUI
{
    /// <summary>
    /// Interaction logic for PageSetPassword.xaml
    /// </summary>
    public partial class PageSetPassword : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Backs the 20-cell grid shown by myItems; it is filled once in the template constructor.
        /// </summary>
        ObservableCollection<PasswordSymbolViewModel> rows = new ObservableCollection<PasswordSymbolViewModel>();
        /// <summary>
        /// The picked symbols in click order; each entry's SelectionOrder equals its list position
        /// plus one.
        /// </summary>
        List<PasswordSymbolViewModel> selectedSymbols = new List<PasswordSymbolViewModel>();
        TemplateViewModel currentTemplate;
        /// <summary>
        /// Holds the template's Id parsed as a Guid; it stays Guid.Empty when the Id does not
        /// parse, which is also when IsDeletable is false.
        /// </summary>
        Guid guidToDelete = Guid.Empty;
        bool isDeletable = false;
        /// <summary>
        /// The setter raises PropertyChanged on every set, even when the value is unchanged, so
        /// bindings refresh each time.
        /// </summary>
        public bool IsDeletable
        {
            get
            {
                return isDeletable;
            }
            set
            {
                this.isDeletable = value;
                OnPropertyChanged("IsDeletable");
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

        public PageSetPassword()
        {
            InitializeComponent();
            // Bindings resolve against the page itself, which lets them reach IsDeletable.
            this.DataContext = this;
        }
        public PageSetPassword(TemplateViewModel template)
            : this()
        {
            this.currentTemplate = template;

            IsDeletable = Guid.TryParse(this.currentTemplate.Id, out guidToDelete);            

            string templateFolder = Constants.TEMPLATES_FOLDER + 
                                    "\\" + template.Id + "\\" + template.Id;
            
            // Builds a 5-by-4 grid in row-major order with two-digit codes 01 to 20; for example,
            // i = 13 gives row 3, column 1, code "14" and the image file
            // <folder>\<Id>\<Id>_14.jpg.
            for (int i = 0; i < 20; i++)
            {
                int row = i / 4; //rows count = 5
                int column = i % 4;//col count = 4
                string symbCode = (i + 1).ToString().PadLeft(2, '0');
                rows.Add(new PasswordSymbolViewModel()
                {
                    SymbolCode = symbCode,
                    Row = row,
                    Column = column,
                    ImagePath = templateFolder + "_" + symbCode + ".jpg",
                    IsSelected = false,
                    SelectionOrder = 0
                });
            }
            // The handler is attached after the 20 adds, so the initial fill does not trigger it.
            rows.CollectionChanged += rows_CollectionChanged;
            myItems.ItemsSource = rows;
        }

        void rows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

          MessageBox.Show(e.Action.ToString());
        }


        private void cCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Canvas c = (Canvas)sender;
            PasswordSymbolViewModel r = (PasswordSymbolViewModel)c.DataContext;
            // Unpicking renumbers the remaining picks so their orders stay 1..n with no gaps; with
            // A=1, B=2, C=3, D=4, unpicking B leaves A=1, C=2, D=3.
            if (r.IsSelected)
            {
                r.SelectionOrder = 0;
                r.IsSelected = false;
                if (selectedSymbols.Contains(r))
                {
                    selectedSymbols.Remove(r);
                    //update selectionOrders
                    for (int i = 0; i < selectedSymbols.Count; i++)
                    {
                        selectedSymbols[i].SelectionOrder = (i + 1);
                    }
                }
            }
            else
            {
                // A fifth pick is refused with a message and leaves the selection unchanged.
                if (selectedSymbols.Count >= 4)//not allowed to select more
                {
                    string messageTitle = "Password length";
                    string msg = "Maximum password length exceeded!";
                    ShowMessage(messageTitle, msg);
                    return;
                }
                r.IsSelected = true;

                r.SelectionOrder = selectedSymbols.Count + 1;
                selectedSymbols.Add(r);
            }
        }



        /// <summary>
        /// Because this is async void, callers continue at once without waiting for the dialog to
        /// close.
        /// </summary>
        public async void ShowMessage(string title, string message)
        {
            MetroWindow window = Application.Current.MainWindow as MetroWindow;
            window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
            var mySettings = window.MetroDialogOptions;

            await window.ShowMessageAsync(title, message, MessageDialogStyle.Affirmative, mySettings);
        }

        public async void YesNoDialog(string title, string message)
        {
            MetroWindow window = Application.Current.MainWindow as MetroWindow;
            window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
            var mySettings = window.MetroDialogOptions;
            MessageDialogResult mdr = await window.ShowMessageAsync(title, message, MessageDialogStyle.AffirmativeAndNegative, mySettings);
            
            bool delete = false;

            // Only the affirmative button leads to deletion; any other result passes false, and
            // DeleteTemplate then returns without changing anything.
            if (mdr == MessageDialogResult.Affirmative)
            {
                delete = true;
            }
            DeleteTemplate(delete);
        }

        private void DeleteTemplate(bool delete)
        {
            //close - nu face nimic
            if (!delete)
            {
                return;
            }
            // The Guid's standard string form is the key both for the XML file and for matching
            // Ids in the shared list.
            string templateGuid = guidToDelete.ToString();
           
            string xmlFile = Constants.INSTALLED_TEMPLATES_XML_PATH;
            TemplateHelper.DeleteTemplate(xmlFile, templateGuid);

            string msgTitle = "Successfully removed";
            string msgMessage = "The current template was successfully removed";
            // The message is not awaited, so the removal and navigation below run while it is
            // still showing.
            ShowMessage(msgTitle,msgMessage);

            // Changing a collection while enumerating it with foreach normally throws, so the loop
            // stops right after the first match.
            foreach (TemplateViewModel tempModel in TemplateInitVewModel.allInstalled)
            {
                if (tempModel.Id == templateGuid)
                {
                    TemplateInitVewModel.allInstalled.Remove(tempModel);
                    break;
                }
            }


            NavigationHelper.Instance.Navigate("/Pages/PageTemplateStore.xaml", true);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Accepts two to four picks, since the upper bound is enforced on click; the list
            // itself is passed on, and the next page clones its entries.
            if (selectedSymbols.Count >= 2)//min symbols 2
            {
                NavigationHelper.Instance.Navigate(new PageSetPasswordStep2(currentTemplate, selectedSymbols));
            }
            else
            {
                string messageTitle = "Password length";
                string msg = "Select at least " + 2 + " symbols!";
                ShowMessage(messageTitle, msg);
                return;
            }
        }

        private void Button_back_click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Instance.Frame.GoBack();
        }

        private void Button_delete_template(object sender, RoutedEventArgs e)
        {
            
            string messageTitle = "Delete Custom Template";
            string msg = "Are you sure you want to delete this template?";
            
            
            // This returns before the user answers; the deletion runs later inside YesNoDialog.
            YesNoDialog(messageTitle, msg);
        }
    }
}
