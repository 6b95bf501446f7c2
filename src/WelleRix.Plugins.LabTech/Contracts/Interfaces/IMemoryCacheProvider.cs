/*
 * Contract for in-memory state: the MSP status, the user credentials, a download history keyed by
 * time, and the last download time.
 */
using System;
using System.Collections.Generic;

namespace WelleRix.Plugins.LabTech.Contracts.Interfaces
{
    public interface IMemoryCacheProvider
    {
        Data.MspStatus MspStatus { get; set; }

        Data.UserCredentials UserCredentials { get; set; }

        Dictionary<DateTime, int> AlertDownloadHistory { get; set; }

        DateTime LastDownloadedTime { get; set; }
    }
}
