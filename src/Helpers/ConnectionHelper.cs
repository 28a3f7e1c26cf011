using System;
using System.Net.Http;

namespace PhantomUI.Helpers
{
    public static class ConnectionHelper
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// True when the server at the url answers at all, whatever its status code.
        /// </summary>
        public static bool CheckConnection(string url)
        {
            try
            {
                client.GetAsync(url).Result.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Asks the licence server whether the key activates custom templates: only the answer
        /// "1" is a yes; any other answer, or none, is a no.
        /// </summary>
        public static bool Activate(string key)
        {
            try
            {
                return client.GetStringAsync(Constants.TEMPLATES_SERVER_URL + "activate?key=" + Uri.EscapeDataString(key)).Result == "1";
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
