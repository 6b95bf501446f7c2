/*
 * Event data carrying the new CmcConnectionStatus, set by the constructor: None, Success or
 * Warning.
 */
using System;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(CmcConnectionStatus cmcConnectionStatus)
        {
            this.CmcConnectionStatus = cmcConnectionStatus;
        }

        public CmcConnectionStatus CmcConnectionStatus { get; set; }
    }
}
