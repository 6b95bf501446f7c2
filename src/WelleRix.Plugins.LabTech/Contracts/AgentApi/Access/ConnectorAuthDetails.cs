/*
 * Data contract grouping an entity id, connector id, connector password and ConnectorType for
 * connector authentication.
 */
using Common = WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Access
{
    [DataContract]
    public class ConnectorAuthDetails
    {
        [DataMember]
        public string EntityId { get; set; }

        [DataMember]
        public string ConnectorId { get; set; }

        [DataMember]
        public string ConnectorPassword { get; set; }

        [DataMember]
        public Common.ConnectorType ConnectorType { get; set; }
    }
}
