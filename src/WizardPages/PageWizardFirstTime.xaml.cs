/*
 * Runs a first-run wizard whose flip control moves a bound progress value and, on its last page,
 * offers a set-password button that leads to the template store. The constructor creates the step
 * list and binds the indicator to the page, so Progress changes reach it through PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PhantomUI.Helpers;
using MahApps.Metro;
using System.Timers;
using System.Windows.Threading;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;

namespace PhantomUI.WizardPages
{
	/// <summary>
	/// Interaction logic for PageWizardFirstTime.xaml
	/// </summary>
	public partial class PageWizardFirstTime : Page, INotifyPropertyChanged
	{
	    public int currPage = 0;
	    /// <summary>
	    /// Starts at 40 and moves by 20 for each selection change, so one step forward from the
	    /// first page gives 60.
	    /// </summary>
	    private int m_progress = 40;
	    //!> True if password is set when user first time opens PHANTOM
	    private bool isPassSet = true;

	    public PageWizardFirstTime()
	    {
		InitializeComponent ();
		Steps = new ObservableCollection<string>();
		// Five empty step entries.
		for (int k = 0; k < 5; k++)
		    Steps.Add("");
		// The indicator binds to this page, so it reads Progress and Steps from here.
		indicator.DataContext = this;
	    }
	    /// <summary>
	    /// Chains to the default constructor first, so the controls and Steps exist before the flag
	    /// is stored.
	    /// </summary>
	    public PageWizardFirstTime(bool isPasswordSet) : this()
	    {
		this.isPassSet = isPasswordSet;
	    }

	    #region Implementation of INotifyPropertyChanged

	    public int Progress
	    {
		get { return m_progress; }
		set
		{
		    m_progress = value;
		    OnPropertyChanged("Progress");
		}
	    }
	    public ObservableCollection<string> Steps { get; set; }
	    public event PropertyChangedEventHandler PropertyChanged;
	    private void OnPropertyChanged(string propertyName)
	    {
		if (PropertyChanged != null)
		    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
	    }
	    #endregion

	    private void Flip_SelectionChanged(object sender, SelectionChangedEventArgs e)
	    {
		int NumberOfSteps = 20; // sets up the percentage
		// The size of the jump is not counted: moving from page 0 to page 3 in one change still
		// adds only 20.
		if (currPage < flip.SelectedIndex)
		{
		    Progress = Progress + NumberOfSteps;
		    currPage = flip.SelectedIndex;
		}
		else
		{
		    Progress = Progress - NumberOfSteps;
		    currPage = flip.SelectedIndex;
		}
		//!> If password is not set by the user on this PC,then Show SET PASSWORD button only on 5th flip (Last Page) 
		if(!isPassSet && flip.SelectedIndex == 4)
		{
		    ButPassword.Visibility = Visibility.Visible;
		}
		else
		{
		    ButPassword.Visibility = Visibility.Hidden;
		}
	    }

	    private void bSetPassword_Click(object sender, RoutedEventArgs e)
	    {
		NavigationHelper.Instance.Navigate("Pages/PageTemplateStore.xaml", false);
	    }

#region Message Dialogs when the user select the options

	    /// <summary>
	    /// The method returns to its caller at the first await, while the dialog stays open.
	    /// </summary>
	    public async void ShowMessage(string title, string message)
	    {

		MetroWindow window = Application.Current.MainWindow as MetroWindow;
		// Themed colours make the dialog match the app's current theme.
		window.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Theme;
		await window.ShowMessageAsync(title,
		    message, MessageDialogStyle.Affirmative, window.MetroDialogOptions);

	    }
#endregion
	}
}
