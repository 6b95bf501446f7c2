/*
 * Data contract for an agent authentication result: an AgentConnectionStatus value, the token
 * details, and an integer FailedLoginTtl.
 */
using Enums = WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Access
{
    [DataContract]
    public class AgentAuthenticationResponse
    {
        [DataMember]
        public Enums.Common.AgentConnectionStatus AgentConnectionStatus { get; set; }

        [DataMember]
        public AgentAuthenticationDetails AgentAuthenticationDetails { get; set; }

        [DataMember]
        public int FailedLoginTtl { get; set; }
    }
}
