/*
 * Data contract for one alert: its id, its time kept as a string, an AlertType flags value, an
 * integer severity, message text, source, and the host's external identifiers. The time is not
 * parsed here, so its format is whatever the sender supplies.
 */
using System.Runtime.Serialization;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using Common = WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.Contracts.Alert
{
    [DataContract]
    public class LabTechAlertDetails
    {
        [DataMember]
        public string AlertId { get; set; }

        [DataMember]
        public string AlertTime { get; set; }

        [DataMember]
        public Common.AlertType AlertType { get; set; }

        [DataMember]
        public int Severity { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public HostExternalIdentifier HostExternalIdentifier { get; set; }
    }
}
