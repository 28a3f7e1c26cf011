using System;

namespace PhantomUI.Helpers
{
    public static class Constants
    {
        public const string DATA_FOLDER = @"C:\ProgramData\PhantomLogin";

        public const string TEMPLATES_FOLDER = DATA_FOLDER + @"\Templates";

        public const string INSTALLED_TEMPLATES_XML_PATH = TEMPLATES_FOLDER + @"\installedTemplates.xml";

        public const string PASSWORD_INI_PATH = DATA_FOLDER + @"\password.ini";

        public const string SETTINGS_INI_PATH = DATA_FOLDER + @"\settings.ini";

        /// <summary>
        /// The template server's address, ending in a slash: the TEMPLATES_SERVER_URL environment
        /// variable when it is set.
        /// </summary>
        public static string TEMPLATES_SERVER_URL
        {
            get { return Environment.GetEnvironmentVariable("TEMPLATES_SERVER_URL") ?? "https://www.velrilia.com/phantomapi/"; }
        }
    }
}
