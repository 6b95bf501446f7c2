/*
 * Data contract putting two entities into one flat record: the parent's id, names, default contact
 * email and type code, and the end user's id, names, contact email and type code. Every member is
 * a string, so the type codes are carried as text.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.AgentApi.Entity
{
    [DataContract]
    public class AgentMspDetails
    {
        [DataMember]
        public string ParentId { get; set; }

        [DataMember]
        public string ParentName { get; set; }

        [DataMember]
        public string ParentDisplayName { get; set; }

        [DataMember]
        public string ParentDefaultContactEmail { get; set; }

        [DataMember]
        public string ParentEntityTypeCode { get; set; }

        [DataMember]
        public string EndUserId { get; set; }

        [DataMember]
        public string EndUserName { get; set; }

        [DataMember]
        public string EndUserDisplayName { get; set; }

        [DataMember]
        public string EndUserContactEmail { get; set; }

        [DataMember]
        public string EndUserTypeCode { get; set; }
    }
}
