/*
 * Holds every column of one monitor rule as typed values. A single constructor fills them all from
 * thirty-one positional arguments given in the same order as the properties are declared. Every
 * argument is copied as given except for one, DataOut, which the constructor derives from the
 * severity. All properties stay writable, so values set after construction are not checked against
 * each other.
 */
using System;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    public class MonitorRuleset
    {
        /// <summary>
        /// Most parameters are int or string, so the compiler cannot catch two swapped positions.
        /// The order here is locationId, clientId, computerId, which differs from
        /// IDatabaseProvider.AddAlert's clientId, computerId, locationId.
        /// </summary>
        public MonitorRuleset(string name,
            int locationId,
            int clientId,
            int computerId,
            string driveId,
            int checkAction,
            int alertAction,
            string alertMessage,
            int contactId,
            int interval,
            string where,
            string what,
            string dataOut,
            int comparor,
            string dataIn,
            DateTime lastScan,
            DateTime lastFailed,
            int failCount,
            string idField,
            int alertStyle,
            int changed,
            DateTime lastDate,
            string lastUser,
            int reportCategory,
            int ticketCategory,
            int flags,
            string guid,
            string agentDefaultGuid,
            int warningCount,
            int deviceId,
            ConnectWiseSeverity severity)
        {
            this.Name = name;
            this.LocationId = locationId;
            this.ClientId = clientId;
            this.ComputerId = computerId;
            this.DriveId = driveId;
            this.CheckAction = checkAction;
            this.AlertAction = alertAction;
            this.AlertMessage = alertMessage;
            this.ContactId = contactId;
            this.Interval = interval;
            this.Where = where;
            this.What = what;
            // DataOut is built from severity, not from the dataOut argument: the enum's integer
            // value is written into the text, so a severity whose underlying value is 3 yields
            // "plugin_lannoto_alerts.severity = 3".
            this.DataOut = string.Format("plugin_lannoto_alerts.severity = {0}", (int) severity);
            this.Comparor = comparor;
            this.DataIn = dataIn;
            this.LastScan = lastScan;
            this.LastFailed = lastFailed;
            this.FailCount = failCount;
            this.IdField = idField;
            this.AlertStyle = alertStyle;
            this.Changed = changed;
            this.LastDate = lastDate;
            this.LastUser = lastUser;
            this.ReportCategory = reportCategory;
            this.TicketCategory = ticketCategory;
            this.Flags = flags;
            this.Guid = guid;
            this.AgentDefaultGuid = agentDefaultGuid;
            this.WarningCount = warningCount;
            this.DeviceId = deviceId;
            this.Severity = severity;
        }

        public string Name { get; set; }

        public int LocationId { get; set; }

        public int ClientId { get; set; }

        public int ComputerId { get; set; }

        public string DriveId { get; set; }

        public int CheckAction { get; set; }

        public int AlertAction { get; set; }

        public string AlertMessage { get; set; }

        public int ContactId { get; set; }

        public int Interval { get; set; }

        public string Where { get; set; }

        public string What { get; set; }

        public string DataOut { get; set; }

        public int Comparor { get; set; }

        public string DataIn { get; set; }

        public DateTime LastScan { get; set; }

        public DateTime LastFailed { get; set; }

        public int FailCount { get; set; }

        public string IdField { get; set; }

        public int AlertStyle { get; set; }

        public int Changed { get; set; }

        public DateTime LastDate { get; set; }

        public string LastUser { get; set; }

        public int ReportCategory { get; set; }

        public int TicketCategory { get; set; }

        public int Flags { get; set; }

        public string Guid { get; set; }

        public string AgentDefaultGuid { get; set; }

        public int WarningCount { get; set; }

        public int DeviceId { get; set; }

        /// <summary>
        /// Holds the enum itself. Setting it after construction does not rewrite DataOut, so the
        /// two can differ.
        /// </summary>
        public ConnectWiseSeverity Severity { get; set; }
    }
}
