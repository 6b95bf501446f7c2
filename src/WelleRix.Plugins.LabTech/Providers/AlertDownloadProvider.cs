/*
 * Polls the remote API for alerts on a one-shot timer that Download re-arms after every run. Each
 * alert is saved to the local database for every computer whose MAC address it carries. Before
 * downloading, stored connector credentials are re-authenticated when a flag asks for it, and an
 * invalid-password reply sets that flag for the next cycle. A single progress-args object is
 * reused for every OnProgress event, and its HasError stays set across cycles until a non-empty
 * batch arrives. Start creates the timer, or runs Download at once if it already exists, and Stop
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using WelleRix.Plugins.LabTech.Contracts.Alert;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using LabTech.Interfaces;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Access;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using WelleRix.Plugins.LabTech.Helpers;

namespace WelleRix.Plugins.LabTech.Providers
{
    public class AlertDownloadProvider : IAlertDownloadProvider
    {
        #region Body and Property Definitions

        private readonly ILogProvider logProvider;
        private readonly IProfileFolderProvider profileFolderProvider;
        private readonly ICmcApiProvider cmcApiProvider;
        private readonly IMemoryCacheProvider memoryCacheProvider;
        private readonly IDatabaseProvider databaseProvider;
        private readonly global::LabTech.Interfaces.IControlCenter controlCenter;
        /// <summary>
        /// Created with an infinite period, so it fires once per arming; null before Start and
        /// after Stop, in which case Download does not schedule another run.
        /// </summary>
        private Timer alertDownloadTimer;
        /// <summary>
        /// Shared by every SetProgress call and mutated in place, so subscribers always receive
        /// this same instance.
        /// </summary>
        private AlertProgressEventArgs progressEventArgs;

        #endregion

        #region Event Definitions

        #region Download Events

        public delegate void AlertDownloadHandler(object sender, AlertDownloadEventArgs e);

        public event AlertDownloadHandler OnDownload;

        #endregion

        #region Download Progress Events

        public delegate void AlertProgressHandler(object sender, AlertProgressEventArgs e);

        public event AlertProgressHandler OnProgress;

        #endregion

        #endregion

        #region Constructors

        public AlertDownloadProvider(
            ILogProvider logProvider, 
            IProfileFolderProvider profileFolderProvider, 
            ICmcApiProvider cmcApiProvider,
            IMemoryCacheProvider memoryCacheProvider,
            IDatabaseProvider databaseProvider,
            global::LabTech.Interfaces.IControlCenter controlCenter)
        {
            this.logProvider = logProvider;
            this.profileFolderProvider = profileFolderProvider;
            this.cmcApiProvider = cmcApiProvider;
            this.memoryCacheProvider = memoryCacheProvider;
            this.databaseProvider = databaseProvider;
            this.controlCenter = controlCenter;

            progressEventArgs = new AlertProgressEventArgs()
            {
                Status = AlertDownloadProgress.Idle
            };
        }

        #endregion

        #region Public Methods

        public void Start()
        {
            try
            {
                // First call creates a timer due immediately (0) with no repeat; later calls run
                // Download synchronously on the caller's thread, which also re-arms the existing
                // timer.
                if (alertDownloadTimer == null)
                {
                    alertDownloadTimer = new Timer(Download, null, 0, Timeout.Infinite);
                }
                else
                {
                    Download(null);
                }
                logProvider.Trace(MethodBase.GetCurrentMethod()?.Name ?? "Start",
                    "AlertDownloadProvider - Start Called");
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod()?.Name, null);
            }
        }

        /// <summary>
        /// Expects stored authentication details to exist, which Download checks before calling. On
        /// success the new token is copied in; ReAuthenticationRequired becomes the inverse of the
        /// result, and the details are saved either way.
        /// </summary>
        private bool ReAuthenticate()
        {
            var connectorAuthDetails = profileFolderProvider.GetLabTechConnectorAuthenticationDetails();

            var reAuthResult = cmcApiProvider.Authenticate(
                profileFolderProvider.GetLabTechConnectorLoginDetails(),
                connectorAuthDetails.EntityId,
                profileFolderProvider.GetLabTechConnectorIdentifier());

            var result = reAuthResult.AgentConnectionStatus == AgentConnectionStatus.Successful;
            if (result)
            {
                connectorAuthDetails.JsonWebToken = reAuthResult.AgentAuthenticationDetails.JsonWebToken;
            }
            connectorAuthDetails.ReAuthenticationRequired = !result;
            profileFolderProvider.SetLabTechConnectorAuthenticationDetails(connectorAuthDetails);
            return result;
        }

        /// <summary>
        /// Mutates the shared args and raises OnProgress with them.
        /// </summary>
        private void SetProgress(AlertDownloadProgress status)
        {
            progressEventArgs.Status = status;
            OnProgress?.Invoke(this, progressEventArgs);
        }

        /// <summary>
        /// LastDownloadedTime is always overwritten, but a history entry is added only for a new
        /// timestamp, so a repeated timestamp keeps its first count. Failures are logged, not
        /// thrown.
        /// </summary>
        private void UpdateMemoryCache(DateTime lastDownloadedTime, int newAlertCount)
        {
            try
            {
                memoryCacheProvider.LastDownloadedTime = lastDownloadedTime;
                if (!memoryCacheProvider.AlertDownloadHistory.ContainsKey(lastDownloadedTime))
                {
                    //Add New Alert Count
                    memoryCacheProvider.AlertDownloadHistory.Add(lastDownloadedTime, newAlertCount);
                }
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod()?.Name, null);
            }
        }

        /// <summary>
        /// Returns how many alerts were saved against at least one computer. It reassigns
        /// response.Alerts sorted by AlertTime ascending, so the caller also sees the sorted list,
        /// and inserts happen oldest first.
        /// </summary>
        private int MapCmcAlerts(LabTechAlertDownloadResponse response)
        {
            var results = 0;
            try
            {
                if (response.Alerts == null)
                    return results;


                response.Alerts = response.Alerts.OrderBy(x => x.AlertTime).ToList();

                //Need to Test if the alert has an existing record to one in the ComputerId Table.
                //- Returns a list, incase external key spans site it can be returned.
                foreach (var alert in response.Alerts)
                {
                    var computerInfo = new List<ComputerInfo>();

                    // An alert with no identifiers is skipped and marks the cycle as having an
                    // error.
                    if (alert.HostExternalIdentifier.ExternalIdentifiers == null || alert.HostExternalIdentifier.ExternalIdentifiers.Count == 0)
                    {
                        progressEventArgs.HasError = true;
                        logProvider.Trace(MethodBase.GetCurrentMethod()?.Name, "Alert didn't have the external identifier Set.");
                        continue;
                    }

                    //The host device must be found before the alert will save.
                    foreach (var hostPair in alert.HostExternalIdentifier.ExternalIdentifiers)
                    {
                        // Only MAC address identifiers are used; other identifier types are
                        // skipped without flagging an error.
                        if (hostPair.Type != HostIdentifierType.MacAddress)
                            continue;

                        // A null result means the identifier could not be normalized; it is logged
                        // and flagged, and the next identifier is tried.
                        var mac = Utilities.NormalizeMacAddress(hostPair.Identifier);
                        if (mac == null)
                        {
                            logProvider.Trace(MethodBase.GetCurrentMethod()?.Name, $"Failed to check the MAC Address {hostPair.Identifier}");
                            progressEventArgs.HasError = true;
                            continue;
                        }

                        //Try get a matching computer.
                        var computers = databaseProvider.GetComputers(mac);
                        logProvider.Trace($"MAC Address Found {mac}", computers.Count.ToString());


                        // An unmatched MAC flags an error, but the alert can still be saved
                        // through another of its MACs.
                        if (computers.Count == 0)
                        {
                            progressEventArgs.HasError = true;
                            logProvider.Trace(MethodBase.GetCurrentMethod()?.Name, $"The downloaded alert mac address {mac} didn't match any of the local ones.");
                            continue;
                        }            

                        //Add
                        computerInfo.AddRange(computers);                       
                    }
                    //Get Distinct
                    computerInfo = computerInfo.DistinctBy(x => x.ComputerID).ToList();

                    //Add Alert
                    var flagResult = false;
                    // Called once for every alert that reaches this point, including alerts that
                    // matched no computers.
                    databaseProvider.HandleDataRequirements(false);
                    foreach (var computer in computerInfo)
                    {                       
                        databaseProvider.AddAlert(alert, computer.ClientID, computer.ComputerID, computer.LocationID);
                        flagResult = true;
                    }

                    // An alert saved under three computers still adds 1; an alert matching none
                    // adds 0.
                    if (flagResult)
                        results++;             
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining alerts, and the returned count covers only
                // those already saved.
                progressEventArgs.HasError = true;
                logProvider.Trace(ex, MethodBase.GetCurrentMethod()?.Name, null);
            }

            return results;
        }

        /// <summary>
        /// Timer callback; state is unused. Flow: load credentials, re-authenticate if flagged,
        /// fetch alerts, record connection status, save the alerts, then raise OnDownload. The
        /// finally block always returns progress to Idle and re-arms the timer, including on early
        /// returns.
        /// </summary>
        public void Download(object state)
        {
            try
            {
                #region Get Authentication Details

                var connectorAuthDetails = profileFolderProvider.GetLabTechConnectorAuthenticationDetails();
                // Unregistered: nothing is downloaded, but the finally block still schedules the
                // next cycle.
                if (connectorAuthDetails == null)
                {
                    //No Authentication so exit and retry in next cycle.
                    return;
                }

                #endregion

                #region ReAuthenticate if Required

                // Two attempts are made; if both fail the cycle ends without downloading and the
                // flag stays set, so the next cycle tries again.
                if (connectorAuthDetails.ReAuthenticationRequired)
                {
                    SetProgress(AlertDownloadProgress.Authenticating);
                    if (!ReAuthenticate())
                    {
                        //Retry One More Time Before Giving Up.
                        if (!ReAuthenticate())
                        {
                            SetProgress(AlertDownloadProgress.Idle);
                            return;
                        }
                    }

                    // Reloaded so the download uses the token that ReAuthenticate just stored.
                    connectorAuthDetails = profileFolderProvider.GetLabTechConnectorAuthenticationDetails();
                }

                #endregion

                #region Download Alerts

                SetProgress(AlertDownloadProgress.Downloading);
                // alertResponse is filled through the out parameter whatever status is returned.
                var response = cmcApiProvider.GetAlerts(connectorAuthDetails, out var alertResponse);
                switch (response)
                {
                    case AgentConnectionStatus.Successful:
                        memoryCacheProvider.MspStatus.ConnectionStatus = MspConnectionStatus.Connected;

                        //Try to Save the Alerts. 
                        if (alertResponse != null)
                        {
                            // An empty or missing alert list leaves any earlier error flag in
                            // place; MapCmcAlerts may set it again for this batch.
                            if (alertResponse.Alerts != null && alertResponse.Alerts.Count > 0)
                            {
                                //Reset Error State
                                progressEventArgs.HasError = false;
                            }

                            // The count of saved alerts is recorded against the local time of this
                            // download.
                            var newAlertCountResult = MapCmcAlerts(alertResponse);
                            UpdateMemoryCache(DateTime.Now, newAlertCountResult);
                        }

                        break;
                    // Marking re-authentication as required and saving it makes the next cycle
                    // authenticate before downloading.
                    case AgentConnectionStatus.InvalidAgentPassword:
                        memoryCacheProvider.MspStatus.ConnectionStatus = MspConnectionStatus.Disconnected;
                        connectorAuthDetails.ReAuthenticationRequired = true;
                        profileFolderProvider.SetLabTechConnectorAuthenticationDetails(connectorAuthDetails);
                        break;
                    // Unknown, network and account-locked replies only mark the MSP as
                    // disconnected; stored credentials are left as they are.
                    case AgentConnectionStatus.Unknown:
                        memoryCacheProvider.MspStatus.ConnectionStatus = MspConnectionStatus.Disconnected;
                        break;
                    case AgentConnectionStatus.NetworkIssues:
                        memoryCacheProvider.MspStatus.ConnectionStatus = MspConnectionStatus.Disconnected;
                        //Retry in Next Cycle.
                        break;
                    case AgentConnectionStatus.AccountLocked:
                        memoryCacheProvider.MspStatus.ConnectionStatus = MspConnectionStatus.Disconnected;
                        break;
                }
                //Raise Downloaded Event
                var e = new AlertDownloadEventArgs(alertResponse != null, alertResponse);
                OnDownload?.Invoke(this, e);

                #endregion
            }
            catch (Exception ex)
            {
                progressEventArgs.HasError = true;
                logProvider.Trace(ex, MethodBase.GetCurrentMethod()?.Name, null);
            }
            finally
            {
                SetProgress(AlertDownloadProgress.Idle);
                // Due time comes from the cached AlertDownloadFrequency with no period, so each
                // run schedules exactly one further timer run.
                alertDownloadTimer?.Change(memoryCacheProvider.MspStatus.AlertDownloadFrequency, Timeout.Infinite);                    
            }
        }

        public void Stop()
        {
            try
            {
                // After Stop, a later Start creates a new timer that fires immediately.
                alertDownloadTimer?.Dispose();
                alertDownloadTimer = null;
                logProvider.Trace(MethodBase.GetCurrentMethod()?.Name, "AlertDownloadProvider - Stop Called");
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod()?.Name, null);
            }
        }
        #endregion
    }
}
