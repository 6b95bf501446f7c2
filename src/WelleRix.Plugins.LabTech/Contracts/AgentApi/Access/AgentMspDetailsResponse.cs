/*
 * Data contract combining AgentMspDetails with entity details for the parent, the requested entity
 * and a list of child entities. The list has no initializer, so it stays null unless assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Entity;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Access
{
    [DataContract]
    public class AgentMspDetailsResponse
    {
        [DataMember]
        public AgentMspDetails AgentMspDetails { get; set; }

        [DataMember]
        public AgentEntityDetails ParentEntityDetails { get; set; }

        [DataMember]
        public AgentEntityDetails RequestedEntityDetails { get; set; }

        [DataMember] 
        public List<AgentEntityDetails> ChildEntitiesDetails { get; set; }
    }
}
