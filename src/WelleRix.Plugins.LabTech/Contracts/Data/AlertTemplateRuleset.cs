/*
 * Groups the values that describe one alert template rule: the template's name, description and
 * GUID, a setting GUID with a numeric action, and the severity to apply. The GUIDs are kept as
 * strings, so no format is checked here.
 */
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    public class AlertTemplateRuleset
    {
        /// <summary>
        /// Copies each argument to its property unchanged and validates nothing, so null or empty
        /// strings are stored as given.
        /// </summary>
        public AlertTemplateRuleset(string templateName,
            string templateDescription,
            string templateGuid,
            string settingsGuid,
            int settingAction,
            ConnectWiseSeverity severity)
        {
            this.TemplateName = templateName;
            this.TemplateDescription = templateDescription;
            this.TemplateGuid = templateGuid;
            this.SettingGuid = settingsGuid;
            this.SettingAction = settingAction;
            this.Severity = severity;
        }

        public string TemplateName { get; set; }

        public string TemplateDescription { get; set; }

        public string TemplateGuid { get; set; }

        public string SettingGuid { get; set; }

        public int SettingAction { get; set; }

        public ConnectWiseSeverity Severity { get; set; }
    }
}
