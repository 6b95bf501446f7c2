/*
 * Uses the host IControlCenter to find computers by MAC address, to store downloaded alerts in the
 * plug-in's own table, and to set up the alert templates and monitors for three severities. Each
 * statement is built as SQL text with string.Format. Every string or date value goes through
 * Quote, which turns null into NULL and escapes backslashes and single quotes for a MySQL-style
 * literal, while numbers go in unquoted. Called without clearing, HandleDataRequirements adds only
 * what is missing: the table only if absent, and each template and monitor only when no row with
 * its GUID exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using WelleRix.Plugins.LabTech.ConnectWise;
using WelleRix.Plugins.LabTech.Contracts.Alert;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;

namespace WelleRix.Plugins.LabTech.Providers
{
    using global::LabTech.Interfaces;

    /// <summary>
    /// Reads and writes LabTech's database through the host's SQL members.
    /// </summary>
    public class DatabaseProvider : IDatabaseProvider
    {
        /// <summary>
        /// Every query goes through this host object, GetDataSet for reads and SetSQL for writes.
        /// </summary>
        private readonly IControlCenter controlCenter;

        public DatabaseProvider(IControlCenter controlCenter)
        {
            this.controlCenter = controlCenter;
        }

        public List<ComputerInfo> GetComputers(string macAddress)
        {
            // The stored MAC is upper-cased and its colons made hyphens before comparing, so the
            // argument must already be upper-case with hyphens, as NormalizeMacAddress gives. A
            // stored 00:1a:2b:3c:4d:5e then matches 00-1A-2B-3C-4D-5E, while a lower-case or
            // dotted argument matches nothing. A MAC shared by several computers returns all of
            // them, and no match gives an empty list.
            var rows = this.controlCenter.GetDataSet(string.Format(
                "SELECT ComputerID, ClientID, LocationID FROM computers WHERE REPLACE(UPPER(MAC), ':', '-') = {0}",
                Quote(macAddress))).Tables[0].Rows;

            // Convert.ToInt32 throws on a DBNull column value, so every returned row needs all
            // three IDs set.
            return rows.Cast<DataRow>().Select(row => new ComputerInfo
            {
                ComputerID = Convert.ToInt32(row["ComputerID"]),
                ClientID = Convert.ToInt32(row["ClientID"]),
                LocationID = Convert.ToInt32(row["LocationID"])
            }).ToList();
        }

        public void AddAlert(LabTechAlertDetails alertDetails, int clientId, int computerId, int locationId)
        {
            // The alert time text is parsed with the invariant culture and written back as
            // yyyy-MM-dd HH:mm:ss, so an ISO text with a T separator is stored with a space
            // instead. Text that cannot be parsed throws FormatException before any SQL is sent.
            // Severity goes in unquoted, as its ToString text.
            this.controlCenter.SetSQL(string.Format(
                "INSERT INTO plugin_lannoto_alerts (clientid, locationid, computerid, alertdate, severity, message, source) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6})",
                clientId,
                locationId,
                computerId,
                Quote(DateTime.Parse(alertDetails.AlertTime, CultureInfo.InvariantCulture)),
                alertDetails.Severity,
                Quote(alertDetails.Message),
                Quote(alertDetails.Source)));
        }

        /// <summary>
        /// Creates the alerts table, Globals' alert templates and their monitors where they are missing; with clearLannotoData, removes them all first.
        /// </summary>
        public void HandleDataRequirements(bool clearLannotoData = false)
        {
            // Each pair ties a severity's alert template (Item1) to the monitor (Item2) that
            // raises its alerts through it; the array order sets the order of the inserts below.
            var rulesets = new[]
            {
                Tuple.Create(Globals.InformationRuleset, Globals.InformationMonitor),
                Tuple.Create(Globals.WarningRuleset, Globals.WarningMonitor),
                Tuple.Create(Globals.ErrorRuleset, Globals.ErrorMonitor)
            };

            // Clearing drops the alerts table and deletes each monitor and both template rows.
            // Execution then continues into the creation steps below, so passing true leaves a
            // fresh set, not an empty one.
            if (clearLannotoData)
            {
                this.controlCenter.SetSQL("DROP TABLE IF EXISTS plugin_lannoto_alerts");
                foreach (var ruleset in rulesets)
                {
                    this.controlCenter.SetSQL("DELETE FROM agents WHERE GUID = " + Quote(ruleset.Item2.Guid));
                    this.controlCenter.SetSQL("DELETE FROM alerttemplates WHERE GUID = " + Quote(ruleset.Item1.SettingGuid));
                    this.controlCenter.SetSQL("DELETE FROM alerttemplate WHERE GUID = " + Quote(ruleset.Item1.TemplateGuid));
                }
            }

            // This runs on every call, and IF NOT EXISTS leaves an existing table and its stored
            // alerts untouched.
            this.controlCenter.SetSQL(
                "CREATE TABLE IF NOT EXISTS plugin_lannoto_alerts (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, clientid INT NOT NULL, " +
                "locationid INT NOT NULL, computerid INT NOT NULL, alertdate DATETIME NOT NULL, severity INT NOT NULL, message TEXT, source VARCHAR(255))");

            foreach (var ruleset in rulesets)
            {
                var template = ruleset.Item1;
                // The two template rows are inserted together, keyed only on the alerttemplate
                // GUID.
                if (!this.Exists("alerttemplate", template.TemplateGuid))
                {
                    this.controlCenter.SetSQL(string.Format(
                        "INSERT INTO alerttemplate (Name, Comment, GUID) VALUES ({0}, {1}, {2})",
                        Quote(template.TemplateName),
                        Quote(template.TemplateDescription),
                        Quote(template.TemplateGuid)));
                    // The setting row takes its AlertActionID from the template row just inserted,
                    // found by GUID, so it must follow the first INSERT; SettingAction goes in
                    // unquoted.
                    this.controlCenter.SetSQL(string.Format(
                        "INSERT INTO alerttemplates (AlertActionID, AlertAction, GUID) SELECT AlertActionID, {0}, {1} FROM alerttemplate WHERE GUID = {2}",
                        template.SettingAction,
                        Quote(template.SettingGuid),
                        Quote(template.TemplateGuid)));
                }

                var monitor = ruleset.Item2;
                // The monitor is checked apart from its template, so a monitor deleted alone is
                // recreated even when its template already exists.
                if (!this.Exists("agents", monitor.Guid))
                {
                    // The monitor raises its alerts through the alert template of its severity.
                    this.controlCenter.SetSQL(string.Format(
                        "INSERT INTO agents (Name, LocationID, ClientID, ComputerID, DriveID, CheckAction, AlertAction, AlertMessage, ContactID, `interval`, " +
                        "`Where`, What, DataOut, Comparor, DataIn, LastScan, LastFailed, FailCount, IDField, AlertStyle, Changed, Last_Date, Last_User, " +
                        "ReportCategory, TicketCategory, Flags, GUID, AgentDefaultGUID, WarningCount, DeviceID) " +
                        "SELECT {0}, {1}, {2}, {3}, {4}, {5}, AlertActionID, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18}, {19}, " +
                        "{20}, {21}, {22}, {23}, {24}, {25}, {26}, {27}, {28} FROM alerttemplate WHERE GUID = {29}",
                        Quote(monitor.Name), monitor.LocationId, monitor.ClientId, monitor.ComputerId, Quote(monitor.DriveId), monitor.CheckAction,
                        Quote(monitor.AlertMessage), monitor.ContactId, monitor.Interval, Quote(monitor.Where), Quote(monitor.What), Quote(monitor.DataOut),
                        monitor.Comparor, Quote(monitor.DataIn), Quote(monitor.LastScan), Quote(monitor.LastFailed), monitor.FailCount, Quote(monitor.IdField),
                        monitor.AlertStyle, monitor.Changed, Quote(monitor.LastDate), Quote(monitor.LastUser), monitor.ReportCategory, monitor.TicketCategory,
                        monitor.Flags, Quote(monitor.Guid), Quote(monitor.AgentDefaultGuid), monitor.WarningCount, monitor.DeviceId, Quote(template.TemplateGuid)));
                }
            }
        }

        private bool Exists(string table, string guid)
        {
            // Only the GUID is quoted and the table name goes in as is; both callers pass literal
            // table names.
            return this.controlCenter.GetDataSet(string.Format("SELECT GUID FROM {0} WHERE GUID = {1}", table, Quote(guid))).Tables[0].Rows.Count > 0;
        }

        private static string Quote(DateTime value)
        {
            // The value's Kind is ignored and no time zone is converted; only its 24-hour
            // invariant text is quoted.
            return Quote(value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }

        private static string Quote(string value)
        {
            // Backslashes are doubled and single quotes doubled, so a\b'c becomes 'a\\b''c'. Null
            // becomes the bare keyword NULL, with no quotes.
            return value == null ? "NULL" : "'" + value.Replace(@"\", @"\\").Replace("'", "''") + "'";
        }
    }
}
