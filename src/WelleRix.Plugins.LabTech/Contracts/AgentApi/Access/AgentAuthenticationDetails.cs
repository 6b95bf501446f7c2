/*
 * Data contract carrying a JSON Web Token and the entity id it belongs to.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Access
{
    [DataContract]
    public class AgentAuthenticationDetails
    {
        [DataMember]
        public string JsonWebToken { get; set; }

        [DataMember]
        public string EntityId { get; set; }
    }
}
