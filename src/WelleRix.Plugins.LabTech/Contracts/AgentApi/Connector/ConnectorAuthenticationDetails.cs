/*
 * Data contract for connector authentication output: a JSON Web Token, its entity id, and a flag
 * saying whether authentication must be repeated.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector
{
    [DataContract]
    public class ConnectorAuthenticationDetails
    {
        [DataMember]
        public string JsonWebToken { get; set; }

        [DataMember]
        public string EntityId { get; set; }

        [DataMember]
        public bool ReAuthenticationRequired { get; set; }
    }
}
