/*
 * Carries the outcome of an alert download to event handlers: a success flag and the downloaded
 * response, both set by the constructor and still writable afterwards.
 */
using System;
using WelleRix.Plugins.LabTech.Contracts.Alert;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    public class AlertDownloadEventArgs : EventArgs
    {
        public AlertDownloadEventArgs(bool successfulDownload, LabTechAlertDownloadResponse alerts)
        {
            this.SuccessfulDownload = successfulDownload;
            this.Alerts = alerts;
        }

        public bool SuccessfulDownload { get; set; }

        public LabTechAlertDownloadResponse Alerts { get; set; }
    }
}
