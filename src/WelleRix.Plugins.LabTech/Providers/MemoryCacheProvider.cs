/*
 * Holds state shared in memory across the plug-in. The setters of MspStatus and
 * AlertDownloadHistory turn null into a new empty object, so their readers never see null.
 * UserCredentials starts null and LastDownloadedTime starts at DateTime.MinValue until they are
 * set.
 */
using System;
using System.Collections.Generic;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;

namespace WelleRix.Plugins.LabTech.Providers
{
    public class MemoryCacheProvider : IMemoryCacheProvider
    {
        private MspStatus mspStatus = new MspStatus();
        private Dictionary<DateTime, int> alertDownloadHistory = new Dictionary<DateTime, int>();

        public MspStatus MspStatus
        {
            get { return this.mspStatus; }
            set { this.mspStatus = value ?? new MspStatus(); }
        }

        public UserCredentials UserCredentials { get; set; }

        public Dictionary<DateTime, int> AlertDownloadHistory
        {
            get { return this.alertDownloadHistory; }
            set { this.alertDownloadHistory = value ?? new Dictionary<DateTime, int>(); }
        }

        public DateTime LastDownloadedTime { get; set; }
    }
}
