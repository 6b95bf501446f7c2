/*
 * Data contract describing one entity by string fields: its type code, id, name, display name,
 * default contact email, and the id of its parent entity.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    [DataContract]
    public class EntityDetails
    {
        [DataMember] public string EntityTypeCode { get; set; }

        [DataMember] public string Id { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public string DisplayName { get; set; }

        [DataMember] public string DefaultContactEmail { get; set; }

        [DataMember] public string ParentEntityId { get; set; }
    }
}
