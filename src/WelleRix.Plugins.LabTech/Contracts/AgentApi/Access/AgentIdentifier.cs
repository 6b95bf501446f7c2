/*
 * Data contract wrapping a single agent id string.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Access
{
    [DataContract]
    public class AgentIdentifier
    {
        [DataMember]
        public string AgentId { get; set; }
    }
}
