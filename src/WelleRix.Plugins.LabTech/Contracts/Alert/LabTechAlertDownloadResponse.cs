/*
 * Data contract for a batch of downloaded alerts; the constructor starts the list empty rather
 * than null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WelleRix.Plugins.LabTech.Contracts.Alert
{
    [DataContract]
    public class LabTechAlertDownloadResponse
    {
        public LabTechAlertDownloadResponse()
        {
            Alerts = new List<LabTechAlertDetails>();
        }

        [DataMember]
        public List<LabTechAlertDetails> Alerts { get; set; }
    }
}
