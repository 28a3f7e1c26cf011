using System.Collections.Generic;

namespace PhantomUI.Helpers
{
    /// <summary>
    /// The saved settings, one property per control of the settings page. Each change is written
    /// to the settings file at once.
    /// </summary>
    public class IniTemplateHelper
    {
        private readonly Dictionary<string, string> values;

        internal IniTemplateHelper(Dictionary<string, string> values)
        {
            this.values = values;
        }

        public bool Round
        {
            get { return values["round"] == "1"; }
            set { Save("round", value ? "1" : "0"); }
        }

        public bool Transparency
        {
            get { return values["transparency"] == "1"; }
            set { Save("transparency", value ? "1" : "0"); }
        }

        public bool Autosubmit
        {
            get { return values["autosubmit"] == "1"; }
            set { Save("autosubmit", value ? "1" : "0"); }
        }

        /// <summary>
        /// 0 small, 1 medium, 2 large.
        /// </summary>
        public int Size
        {
            get { return int.Parse(values["size"]); }
            set { Save("size", value.ToString()); }
        }

        private void Save(string key, string value)
        {
            values[key] = value;
            SettingsHelper.WriteSettingsIni(values);
        }
    }
}
