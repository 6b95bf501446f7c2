/*
 * Data contract holding only the connector password, serialised through its DataMember attribute.
 */
using System.Runtime.Serialization;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    [DataContract]
    public class ConnectorLoginDetails
    {
        [DataMember] public string ConnectorPassword { get; set; }
    }
}
