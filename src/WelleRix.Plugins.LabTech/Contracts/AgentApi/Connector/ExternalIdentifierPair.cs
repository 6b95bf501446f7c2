/*
 * Data contract pairing an identifier string with its HostIdentifierType, whose only defined value
 * is MacAddress.
 */
using Common = WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector
{
    [DataContract]
    public class ExternalIdentifierPair
    {
        [DataMember]
        public Common.HostIdentifierType Type { get; set; }

        [DataMember]
        public string Identifier { get; set; }
    }
}
