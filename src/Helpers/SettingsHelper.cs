/*
 * Keeps the settings as a [Settings] header plus key=value lines. Reading gathers those lines into
 * a dictionary that IniTemplateHelper wraps, and each change rewrites the whole file.
 */
using System.Collections.Generic;
using System.IO;

namespace PhantomUI.Helpers
{
    /// <summary>
    /// Reads and writes the settings file: a [Settings] section of key=value lines, like the
    /// password file.
    /// </summary>
    public static class SettingsHelper
    {
        public static void CreateDefaultSettings()
        {
            WriteSettingsIni(new Dictionary<string, string>
            {
                { "round", "1" },
                { "transparency", "0" },
                { "autosubmit", "0" },
                { "size", "1" }
            });
        }

        public static IniTemplateHelper ReadSettingsIni()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            // The file must already exist, so CreateDefaultSettings has to run before the first
            // read; the header and any line without an '=' after its first character are skipped.
            foreach (string line in File.ReadAllLines(Constants.SETTINGS_INI_PATH))
            {
                // The line is split at its first '=' only, so "a=b=c" reads as key a with value
                // b=c; a repeated key keeps its last value.
                int separator = line.IndexOf('=');
                if (separator > 0)
                    values[line.Substring(0, separator)] = line.Substring(separator + 1);
            }
            return new IniTemplateHelper(values);
        }

        internal static void WriteSettingsIni(Dictionary<string, string> values)
        {
            string settings = "[Settings]\n";
            foreach (KeyValuePair<string, string> value in values)
                settings += value.Key + "=" + value.Value + "\n";
            File.WriteAllText(Constants.SETTINGS_INI_PATH, settings);
        }
    }
}
