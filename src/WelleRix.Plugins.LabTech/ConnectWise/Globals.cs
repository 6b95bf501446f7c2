using System;
using System.Collections.Generic;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.ConnectWise
{
    /// <summary>
    /// Defines plugin global variables
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Gets the plugin name.
        /// </summary>
        /// <value>
        /// The plugin name.
        /// </value>
        public static string Name { get { return "ValtaRix"; } }
        /// <summary>
        /// Gets the name of the tab displayed in LabTech.
        /// </summary>
        /// <value>
        /// The name of the tab.
        /// </value>
        public static string TabName { get { return "ValtaRix"; } }
        /// <summary>
        /// Gets the plugin author for viewing in LabTech.
        /// </summary>
        /// <value>
        /// The plugin author for viewing in LabTech.
        /// </value>
        public static string Author { get { return "Lannoto LTD."; } }
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public static double Version { get { return 2; } }
        /// <summary>
        /// Gets plugin information string for viewing in LabTech.
        /// </summary>
        /// <value>
        /// The plugin information.
        /// </value>
        public static string About { get { return @"The ValtaRix Connectwise Automate (LabTech) plugin retrieves any Alerts raised by ValtaRix installations and raises them as Alerts and Tickets in LabTech."; } }
        /// <summary>
        /// Gets the event log source.
        /// </summary>
        /// <value>
        /// The event log source.
        /// </value>
        public static string EventLogSource { get { return "Lannoto LabTech Plugin"; } }
        /// <summary>
        /// Gets the name of the event log.
        /// </summary>
        /// <value>
        /// The name of the event log.
        /// </value>
        public static string EventLogName { get { return "ValtaRix"; } }
        /// <summary>
        /// Gets the name of the machine.
        /// </summary>
        /// <value>
        /// The name of the machine.
        /// </value>
        public static string MachineName { get { return Environment.MachineName; } }
        /// <summary>
        /// Gets the connector API connector test connection URL.
        /// 
        /// {0} = CMC location URL
        /// {1} = CMC location
        /// </summary>
        /// <value>
        /// The connector API connector test connection URL.
        /// </value>
        public static string ConnectorApiConnectorTestConnectionUrl { get { return "{0}/{1}/connector/testconnection"; } }
        /// <summary>
        /// Gets the connector API get connector MSP details URL.
        /// 
        /// {0} = CMC location URL
        /// {1} = CMC location
        /// </summary>
        /// <value>
        /// The connector API get connector MSP details URL.
        /// </value>
        public static string ConnectorApiGetConnectorMspDetailsUrl { get { return "{0}/{1}/connector/connectormspdetails"; } }
        /// <summary>
        /// Gets the connector API register URL.
        /// 
        /// {0} = CMC location URL
        /// {1} = CMC location
        /// </summary>
        /// <value>
        /// The connector API register URL.
        /// </value>
        public static string ConnectorApiRegisterUrl { get { return "{0}/{1}/connector/register"; } }
        /// <summary>
        /// Gets the connector API authenticate URL.
        /// 
        /// {0} = CMC location URL
        /// {1} = CMC location
        /// </summary>
        /// <value>
        /// The connector API authenticate URL.
        /// </value>
        public static string ConnectorApiAuthenticateUrl { get { return "{0}/{1}/connector/authenticate"; } }

        /// <summary>
        /// Determines whether the specified email is on server.
        ///
        /// {0} = CMC base URL
        /// {1} = Email address
        ///
        /// </summary>
        /// <value>
        ///   <c>true</c> if the account is on server; otherwise, <c>false</c>.
        /// </value>
        public static string ConnectorApiAccountIsOnServer { get { return "{0}/SID1/access/email/exists/{1}/"; } }


        /// <summary>
        /// Gets the connector authorization token.
        /// </summary>
        /// <value>
        /// The connector authorization token.
        /// </value>
        public static Dictionary<ApiInstance, string> ConnectorApiKey = new Dictionary<ApiInstance, string>
        {
            { ApiInstance.Us, @"YOUR_CONNECTOR_API_KEY" },
            { ApiInstance.Eu, @"YOUR_CONNECTOR_API_KEY" }
        };
        /// <summary>
        /// Gets the connector authorization token base URL.
        /// </summary>
        /// <value>
        /// The connector authorization token base URL.
        /// </value>
        public static Dictionary<ApiInstance, string> ConnectorApiBaseUrl = new Dictionary<ApiInstance, string>
        {
            { ApiInstance.Us, @"https://agent.manage.example/api" },
            { ApiInstance.Eu, @"https://eu-agent.manage.example/api" }
        };

        /// <summary>
        /// Gets the connector API get alert details URL.
        /// 
        /// {0} = CMC base url
        /// {1} = CMC location
        /// </summary>
        /// <value>
        /// The connector API get alert details URL.
        /// </value>
        public static string ConnectorApiGetAlertDetailsUrl { get { return "{0}/{1}/connector/download"; } }
        /// <summary>
        /// Gets the connector API unregister URL.
        /// 
        /// {0} = CMC location URL
        /// {1} = CMC location
        /// </summary>
        /// <value>
        /// The connector API unregister URL.
        /// </value>
        public static string ConnectorApiUnregisterUrl { get { return "{0}/{1}/connector/unregister"; } }
        /// <summary>
        /// Gets the length of the connector password.
        /// </summary>
        /// <value>
        /// The length of the connector password.
        /// </value>
        public static short ConnectorPasswordLength { get { return 37; } }
        /// <summary>
        /// Gets the minimum amount of non-alphanumerical characters in the connector password.
        /// </summary>
        /// <value>
        /// The minimum amount of non-alphanumerical characters in the connector password.
        /// </value>
        public static short ConnectorPasswordMinNonAlphanumericCharacters { get { return 5; } }
        /// <summary>
        /// Gets the error returned when another connector is registered with the same email address.
        /// </summary>
        /// <value>
        /// The connector conflict error.
        /// </value>
        public static string ConnectorConflictError { get { return "ALTERR_CONNECTOR_CONFLICT_001"; } }
        /// <summary>
        /// Gets the properties used when creating an information alert in LabTech.
        /// </summary>
        /// <value>
        /// The information ruleset.
        /// </value>
        public static AlertTemplateRuleset InformationRuleset
        {
            // Each read builds a new ruleset, so a caller can change the returned object without
            // affecting later reads or other callers.
            get
            {
                // The three alert rulesets pass arguments in the same order and differ only in
                // name, description, the two identifier strings, the numeric value and the
                // severity. The identifier strings are distinct across all three.
                return new AlertTemplateRuleset(
                    "ValtaRix - Information",
                    "Raises an information alert retrieved from WelleRix Management Console.",
                    @"eb5fb7d7-63a8-4ba3-9767-4cb1294f1682",
                    @"50a4f5f2-4c95-4bd5-bf0b-c8cc9646d0e5",
                    4096,
                    ConnectWiseSeverity.Info
                    );
            }
        }
        /// <summary>
        /// Gets the properties used when creating a warning alert in LabTech.
        /// </summary>
        /// <value>
        /// The warning ruleset.
        /// </value>
        public static AlertTemplateRuleset WarningRuleset
        {
            // As with InformationRuleset, a new instance is returned on every read.
            get
            {
                // Same argument layout as InformationRuleset. Unlike the information description,
                // this one says a ticket is also created, as ErrorRuleset's does.
                return new AlertTemplateRuleset(
                    "ValtaRix - Warning",
                    "Raises a warning alert retrieved from WelleRix Management Console, and then creates a ticket.",
                    @"b69a0181-aa4e-4a79-98b3-8fca495e572a",
                    @"a5aeae49-580f-4fe1-8120-8dcc388f30e1",
                    3072,
                    ConnectWiseSeverity.Warning
                    );
            }
        }
        /// <summary>
        /// Gets the properties used when creating an error alert in LabTech.
        /// </summary>
        /// <value>
        /// The error ruleset.
        /// </value>
        public static AlertTemplateRuleset ErrorRuleset
        {
            // A new instance is returned on every read.
            get
            {
                // Argument order has to match the other two rulesets. Only name, description,
                // identifiers, numeric value and severity change here.
                return new AlertTemplateRuleset(
                    "ValtaRix - Error",
                    "Raises an error alert retrieved from WelleRix Management Console, and then creates a ticket.",
                    @"96bae32f-4c35-4787-958d-99e8e7e2c078",
                    @"cea68091-a50b-4956-b8ee-ed4157ff4008",
                    1025,
                    ConnectWiseSeverity.Error
                    );
            }
        }
        /// <summary>
        /// Gets the properties used when creating an information monitor in LabTech.
        /// </summary>
        /// <value>
        /// The information monitor.
        /// </value>
        public static MonitorRuleset InformationMonitor
        {
            // A new monitor is built on every read, so the DateTime.UtcNow and DateTime.Now
            // arguments hold the moment of that read, not of plugin load. Two reads a minute apart
            // give timestamps a minute apart.
            get
            {
                // The three monitors share every argument except the name, the identifier string
                // and the severity. A change to a shared value, such as 300 or the
                // plugin_lannoto_alerts table and column names, has to be made in all three to
                // keep them alike. One timestamp is in UTC and the other in local time.
                return new MonitorRuleset(
                    "ValtaRix - Information",
                    0,
                    0,
                    0,
                    string.Empty,
                    0,
                    0,
                    "%RESULT%!!!%RESULT%",
                    0,
                    300,
                    "plugin_lannoto_alerts",
                    "message",
                    string.Empty,
                    6,
                    "plugin_lannoto_alerts.message",
                    DateTime.UtcNow,
                    default(DateTime),
                    0,
                    "plugin_lannoto_alerts.id",
                    0,
                    0,
                    DateTime.Now,
                    string.Empty,
                    1,
                    108,
                    1,
                    "2409e410-31bc-4b16-b413-9f06e4c9b41d",
                    string.Empty,
                    0,
                    0,
                    ConnectWiseSeverity.Info);
            }
        }
        /// <summary>
        /// Gets the properties used when creating a warning monitor in LabTech.
        /// </summary>
        /// <value>
        /// The warning monitor.
        /// </value>
        public static MonitorRuleset WarningMonitor
        {
            // New instance per read, so both timestamps reflect the time of access.
            get
            {
                // Same arguments as InformationMonitor apart from name, identifier string and
                // severity.
                return new MonitorRuleset(
                    "ValtaRix - Warning",
                    0,
                    0,
                    0,
                    string.Empty,
                    0,
                    0,
                    "%RESULT%!!!%RESULT%",
                    0,
                    300,
                    "plugin_lannoto_alerts",
                    "message",
                    string.Empty,
                    6,
                    "plugin_lannoto_alerts.message",
                    DateTime.UtcNow,
                    default(DateTime),
                    0,
                    "plugin_lannoto_alerts.id",
                    0,
                    0,
                    DateTime.Now,
                    string.Empty,
                    1,
                    108,
                    1,
                    "4765664e-4b4d-41ac-a69f-7e141f79a091",
                    string.Empty,
                    0,
                    0,
                    ConnectWiseSeverity.Warning);
            }
        }
        /// <summary>
        /// Gets the properties used when creating an error monitor in LabTech.
        /// </summary>
        /// <value>
        /// The error monitor.
        /// </value>
        public static MonitorRuleset ErrorMonitor
        {
            // New instance per read, so both timestamps reflect the time of access.
            get
            {
                // Same arguments as InformationMonitor apart from name, identifier string and
                // severity.
                return new MonitorRuleset(
                    "ValtaRix - Error",
                    0,
                    0,
                    0,
                    string.Empty,
                    0,
                    0,
                    "%RESULT%!!!%RESULT%",
                    0,
                    300,
                    "plugin_lannoto_alerts",
                    "message",
                    string.Empty,
                    6,
                    "plugin_lannoto_alerts.message",
                    DateTime.UtcNow,
                    default(DateTime),
                    0,
                    "plugin_lannoto_alerts.id",
                    0,
                    0,
                    DateTime.Now,
                    string.Empty,
                    1,
                    108,
                    1,
                    "badc5976-3734-41b6-a249-46fd289b7771",
                    string.Empty,
                    0,
                    0,
                    ConnectWiseSeverity.Error);
            }
        }
    }
}
