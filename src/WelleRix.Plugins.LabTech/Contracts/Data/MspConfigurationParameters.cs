/*
 * Data contract holding the base URL and key used to reach the connector API, both as plain
 * strings.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    [DataContract]
    public class MspConfigurationParameters
    {
        [DataMember] public string ConnectorApiBaseUrl { get; set; }

        [DataMember] public string ConnectorApiKey { get; set; }
    }
}
