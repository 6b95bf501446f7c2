/*
 * Data contract describing an MSP: its parent entity, the requested entity, its child entities,
 * and which API instance serves it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    [DataContract]
    public class MspDetails
    {
        /// <summary>
        /// New instances start with ApiInstance set to Unknown. ChildEntitiesDetails is left null,
        /// not empty.
        /// </summary>
        public MspDetails()
        {
            ApiInstance = ApiInstance.Unknown;
        }

        [DataMember] public EntityDetails ParentEntityDetails { get; set; }

        [DataMember] public EntityDetails RequestedEntityDetails { get; set; }

        [DataMember] public List<EntityDetails> ChildEntitiesDetails { get; set; }

        [DataMember] public ApiInstance ApiInstance { get; set; }
    }
}
