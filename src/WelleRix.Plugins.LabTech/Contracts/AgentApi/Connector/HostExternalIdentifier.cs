/*
 * Data contract holding a list of identifier pairs; the constructor creates an empty list, so code
 * building one in memory can add to it at once.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector
{
    [DataContract]
    public class HostExternalIdentifier
    {
        public HostExternalIdentifier()
        {
            ExternalIdentifiers = new List<ExternalIdentifierPair>();
        }

        [DataMember]
        public List<ExternalIdentifierPair> ExternalIdentifiers { get; set; }
    }
}
