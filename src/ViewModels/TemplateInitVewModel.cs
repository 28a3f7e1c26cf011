using System.Collections.ObjectModel;
using PhantomUI.Helpers;

namespace PhantomUI.ViewModels
{
    public static class TemplateInitVewModel
    {
        /// <summary>
        /// The installed templates, read from installedTemplates.xml on first use; the pages add
        /// and remove entries as templates are saved or deleted.
        /// </summary>
        public static ObservableCollection<TemplateViewModel> allInstalled = TemplateHelper.XMLtoList(Constants.INSTALLED_TEMPLATES_XML_PATH);
    }
}
