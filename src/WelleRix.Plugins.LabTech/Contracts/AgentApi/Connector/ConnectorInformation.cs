/*
 * Data contract describing one connector: its name and friendly name, version string,
 * ConnectorType, id, two password fields and an end-user entity id. No member has a default, so
 * unset strings stay null.
 */
using Enums = WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector
{
    [DataContract]
    public class ConnectorInformation
    {
        [DataMember]
        public string ConnectorName { get; set; }

        [DataMember]
        public string ConnectorFriendlyName { get; set; }

        [DataMember]
        public string ConnectorVersion { get; set; }

        [DataMember]
        public Enums.Common.ConnectorType ConnectorType { get; set; }

        [DataMember]
        public string ConnectorId { get; set; }

        [DataMember]
        public string PortalPassword { get; set; }

        [DataMember]
        public string ConnectorPassword { get; set; }

        [DataMember]
        public string EndUserEntityId { get; set; }
    }
}
