/*
 * Event data giving an alert download's current progress stage and whether an error occurred.
 */
using System;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    public class AlertProgressEventArgs : EventArgs
    {
        public AlertDownloadProgress Status { get; set; }

        public bool HasError { get; set; }
    }
}
