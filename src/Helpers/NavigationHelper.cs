using System;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace PhantomUI.Helpers
{
    /// <summary>
    /// Navigates the main window's Frame, which MainWindow hands over on start.
    /// </summary>
    public class NavigationHelper
    {
        private static NavigationHelper instance;

        public static NavigationHelper Instance
        {
            get
            {
                if (instance == null)
                    instance = new NavigationHelper();
                return instance;
            }
        }

        public Frame Frame { get; set; }

        public void Navigate(Page page)
        {
            Frame.Navigate(page);
        }

        /// <summary>
        /// Opens the page at an application-relative path, with or without a leading slash. With
        /// restorePoint the back history is cleared once the page is shown, so Back cannot return
        /// into a finished flow.
        /// </summary>
        public void Navigate(string path, bool restorePoint)
        {
            if (restorePoint)
                Frame.LoadCompleted += ClearHistory;
            Frame.Navigate(new Uri("pack://application:,,,/" + path.TrimStart('/')));
        }

        private void ClearHistory(object sender, NavigationEventArgs e)
        {
            Frame.LoadCompleted -= ClearHistory;
            while (Frame.CanGoBack)
                Frame.RemoveBackEntry();
        }
    }
}
