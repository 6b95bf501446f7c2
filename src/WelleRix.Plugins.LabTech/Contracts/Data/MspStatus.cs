/*
 * Data contract for the MSP link's state: the selected end user, the MSP details, the reconnect
 * delay, the alert download frequency, and the connection status with its disconnect reason.
 */
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    [DataContract]
    public class MspStatus
    {
        public MspStatus()
        {
            this.MinutesToReconnect = 0;
            // 5*60*1000 evaluates to 300000, which is five minutes if read as milliseconds.
            this.AlertDownloadFrequency = 5*60*1000;
        }

        [DataMember] public string SelectedEndUserId { get; set; }

        [DataMember] public MspDetails MspDetails { get; set; }

        [DataMember] public int MinutesToReconnect { get; set; }

        [DataMember] public int AlertDownloadFrequency { get; set; }

        [DataMember] public MspConnectionStatus ConnectionStatus { get; set; }

        [DataMember] public MspDisconnectedReason DisconnectedReason { get; set; }
    }
}
