/*
 * Wraps the HTTP calls a connector makes to a remote connector API, and tracks which API instance,
 * base URL and key those calls go to. The constructor starts from saved MSP details, falling back
 * to ApiInstance.Us, and then lets an override file replace the URL and key. SelectApiInstance can
 * later re-point that shared state by probing each instance with an account email. Calls made
 * before authentication send the X-API key header. Unregister and GetAlerts send a bearer token
 * instead, and Authenticate sends no header. Failures are caught, logged through
 * logProvider.Trace, and turned into AgentConnectionStatus values or null rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Authentication;
using WelleRix.Plugins.LabTech.ConnectWise;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Access;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using WelleRix.Plugins.LabTech.Contracts.Alert;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using WelleRix.Plugins.LabTech.Helpers;
using WelleRix.Plugins.LabTech.Mappers;

namespace WelleRix.Plugins.LabTech.Providers
{
    public class CmcApiProvider : ICmcApiProvider
    {
        private readonly ILogProvider logProvider;
        private readonly IProfileFolderProvider profileFolderProvider;
        /// <summary>
        /// Set by the constructor and overwritten only when SelectApiInstance finds a match.
        /// GetConnectorMspDetails passes it on to the mapper, so it must agree with
        /// connectorApiBaseUrl.
        /// </summary>
        private ApiInstance selectedApiInstance;
        /// <summary>
        /// Field initializers run before the constructor body, so these Us values stay in place
        /// unless saved MSP details or the override file replace them.
        /// </summary>
        private string connectorApiBaseUrl = Globals.ConnectorApiBaseUrl[ApiInstance.Us];
        private string connectorApiKey = Globals.ConnectorApiKey[ApiInstance.Us];
        /// <summary>
        /// Starts as an empty object, not null, so SelectApiInstance can read its two properties
        /// when no override file exists. Blank properties there mean "use the per-instance
        /// defaults".
        /// </summary>
        private MspConfigurationParameters baseUrlOverride = new MspConfigurationParameters();

        public CmcApiProvider(ILogProvider logProvider, IProfileFolderProvider profileFolderProvider)
        {
            if (logProvider == null)
            {
                throw new ArgumentNullException("logProvider");
            }

            if (profileFolderProvider == null)
            {
                throw new ArgumentNullException("profileFolderProvider");
            }

            this.logProvider = logProvider;
            this.profileFolderProvider = profileFolderProvider;

            // A null result and an ApiInstance of Unknown are treated alike: both fall back to Us
            // and keep the initializer values.
            var mspDetails = profileFolderProvider.GetLabTechConnectorMspDetails();

            if (mspDetails != null && mspDetails.ApiInstance != ApiInstance.Unknown)
            {
                selectedApiInstance = mspDetails.ApiInstance;
                connectorApiBaseUrl = Globals.ConnectorApiBaseUrl[selectedApiInstance];
                connectorApiKey = Globals.ConnectorApiKey[selectedApiInstance];
            }
            else
            {
                selectedApiInstance = ApiInstance.Us;
            }

            // Runs last, so any non-blank URL or key in the file wins over the values just chosen
            // for the saved instance.
            RetrieveBaseUrlOverrideFile();
        }

        private void RetrieveBaseUrlOverrideFile()
        {
            try
            {
                // Both the folder and the file must exist. Otherwise the defaults stand and
                // baseUrlOverride stays empty.
                if (!Directory.Exists(profileFolderProvider.LabTechMspFolder) ||
                    !File.Exists(profileFolderProvider.LabTechMspConfigurationParameters))
                {
                    return;
                }

                // The parsed object is kept in baseUrlOverride as well, so SelectApiInstance
                // applies the same overrides when it switches instances.
                var parameters = baseUrlOverride = SerializationHelper
                    .ReadToObject<MspConfigurationParameters>(File.ReadAllText(profileFolderProvider.LabTechMspConfigurationParameters));

                if (!string.IsNullOrWhiteSpace(parameters.ConnectorApiBaseUrl))
                {
                    connectorApiBaseUrl = parameters.ConnectorApiBaseUrl;
                }

                if (!string.IsNullOrWhiteSpace(parameters.ConnectorApiKey))
                {
                    connectorApiKey = parameters.ConnectorApiKey;
                }
            }
            catch (Exception ex)
            {
                // A read or parse failure is only logged, so the constructor never throws here.
                // Any fields assigned before the failure keep their new values.
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Failed to Deserialize MspConfigurationParameters");
            }
        }

        /// <summary>
        /// Probes instances in the enum's declared order, skipping Unknown. The first instance
        /// whose account check returns 200 with a body of exactly "true" becomes current, together
        /// with its URL and key, and the loop stops. If none match, the previous instance, URL and
        /// key are left as they were. With an override URL set, every probe hits that same URL, so
        /// the first instance that answers "true" is the one recorded.
        /// </summary>
        public void SelectApiInstance(string email)
        {
            foreach (var apiInstance in Enum.GetValues(typeof(ApiInstance)).Cast<ApiInstance>())
            {
                if (apiInstance == ApiInstance.Unknown)
                {
                    continue;
                }

                try
                {
                    // The MspConfigurationParameters file, where present, points every instance at its URL and key.
                    var baseUrl = string.IsNullOrWhiteSpace(baseUrlOverride.ConnectorApiBaseUrl) ? Globals.ConnectorApiBaseUrl[apiInstance] : baseUrlOverride.ConnectorApiBaseUrl;
                    var apiKey = string.IsNullOrWhiteSpace(baseUrlOverride.ConnectorApiKey) ? Globals.ConnectorApiKey[apiInstance] : baseUrlOverride.ConnectorApiKey;
                    // The format is filled with the base URL first and the email second, matching
                    // the placeholder order in Globals.ConnectorApiAccountIsOnServer.
                    var url = string.Format(Globals.ConnectorApiAccountIsOnServer, baseUrl, email);
                    var response = HttpClientHelper.InvokeHttpCall(HttpMethodType.Get, url, null,
                        new Dictionary<string, string> { { "X-API", apiKey } });

                    // This is an ordinal string comparison, so a body such as "True" or a quoted
                    // "\"true\"" does not count as a match.
                    if (response.StatusCode == HttpStatusCode.OK && response.Data == "true")
                    {
                        selectedApiInstance = apiInstance;
                        connectorApiBaseUrl = baseUrl;
                        connectorApiKey = apiKey;

                        break;
                    }
                }
                catch (Exception ex)
                {
                    // A failed probe of one instance is logged and the loop moves on to the next,
                    // so one unreachable instance does not stop the search.
                    logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Failed to Select Api Instance");
                }
            }
        }

        public AgentConnectionStatus TestConnection(string email, string password, AgentIdentifier agentIdentifier)
        {
            try
            {
                // Selecting the instance first means this request, and later calls on this object,
                // use the URL and key of the instance that recognised the email.
                SelectApiInstance(email);

                var requestBody = SerializationHelper.WriteFromObject(
                    new ConnectorInformation
                    {
                        ConnectorId = agentIdentifier.AgentId,
                        ConnectorName = Globals.MachineName,
                        ConnectorFriendlyName = Globals.MachineName,
                        ConnectorType = ConnectorType.LabTech,
                        ConnectorVersion = Globals.Version.ToString(CultureInfo.InvariantCulture),
                        PortalPassword = password
                    },
                    typeof(ConnectorInformation));

                // A trailing slash is added to the formatted URL. The same pattern is followed by
                // every call below except the account check.
                var completeUrl = string.Format(Globals.ConnectorApiConnectorTestConnectionUrl, connectorApiBaseUrl, email) + "/";

                var response = HttpClientHelper.InvokeHttpCall(HttpMethodType.Post, completeUrl, requestBody,
                    new Dictionary<string, string> { { "X-API", connectorApiKey } });

                // The status comes from the server's JSON body, not from the HTTP status code.
                return SerializationHelper.ReadToObject<AgentAuthenticationResponse>(response.Data).AgentConnectionStatus;
            }
            catch (WebException ex)
            {
                // Any web failure other than ConnectFailure is reported as
                // InvalidPortalCredentials, and so is any non-web exception below.
                var agentConnectionStatus = AgentConnectionStatus.InvalidPortalCredentials;

                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not Test Connection to Portal due to network issues");

                    agentConnectionStatus = AgentConnectionStatus.NetworkIssues;
                }
                else
                {
                    logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, string.Format("Could not Test Connection to Portal - Status: {0}", ex.Status));
                }

                return agentConnectionStatus;
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not Test Connection to Portal");

                return AgentConnectionStatus.InvalidPortalCredentials;
            }
        }

        /// <summary>
        /// Does not call SelectApiInstance, so it uses whatever instance and URL are current, for
        /// example those chosen by an earlier TestConnection. Returns null on any failure, so
        /// callers must handle null.
        /// </summary>
        public MspDetails GetConnectorMspDetails(string email, string password, AgentIdentifier agentIdentifier)
        {
            try
            {
                var requestBody = SerializationHelper.WriteFromObject(
                    new ConnectorInformation
                    {
                        ConnectorId = agentIdentifier.AgentId,
                        ConnectorName = Globals.MachineName,
                        ConnectorFriendlyName = Globals.MachineName,
                        ConnectorType = ConnectorType.LabTech,
                        ConnectorVersion = Globals.Version.ToString(CultureInfo.InvariantCulture),
                        PortalPassword = password
                    },
                    typeof(ConnectorInformation));

                var completeUrl = string.Format(Globals.ConnectorApiGetConnectorMspDetailsUrl, connectorApiBaseUrl, email) + "/";

                var response = HttpClientHelper.InvokeHttpCall(HttpMethodType.Post, completeUrl, requestBody,
                    new Dictionary<string, string> { { "X-API", connectorApiKey } });

                var mspInformation = SerializationHelper.ReadToObject<AgentMspDetailsResponse>(response.Data);

                // The current selectedApiInstance is passed into the mapped result, which lets the
                // constructor of a later instance pick the same instance back up from the saved
                // details.
                return MspDetailsMapper.AgentMspDetails(mspInformation.RequestedEntityDetails, mspInformation.ChildEntitiesDetails, mspInformation.ParentEntityDetails, selectedApiInstance);
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not get connector MSP details from portal");

                return null;
            }
        }

        /// <summary>
        /// Unlike TestConnection, the URL is built from username rather than email, and the body
        /// also carries the connector password and the end-user entity id.
        /// </summary>
        public AgentConnectionStatus Register(ConnectorLoginDetails connectorLoginDetails, string entityId, string username, string password, AgentIdentifier agentIdentifier)
        {
            try
            {
                var requestBody = SerializationHelper.WriteFromObject(new ConnectorInformation
                {
                    ConnectorId = agentIdentifier.AgentId,
                    ConnectorName = Globals.MachineName,
                    ConnectorFriendlyName = Globals.MachineName,
                    ConnectorType = ConnectorType.LabTech,
                    ConnectorVersion = Globals.Version.ToString(CultureInfo.InvariantCulture),
                    ConnectorPassword = connectorLoginDetails.ConnectorPassword,
                    EndUserEntityId = entityId,
                    PortalPassword = password
                },
                typeof(ConnectorInformation));

                var completeUrl = string.Format(Globals.ConnectorApiRegisterUrl, connectorApiBaseUrl, username) + "/";

                var response = HttpClientHelper.InvokeHttpCall(HttpMethodType.Post, completeUrl, requestBody,
                    new Dictionary<string, string> { { "X-API", connectorApiKey } });

                // As in TestConnection, the status is read from the JSON body of a successful
                // response.
                return SerializationHelper.ReadToObject<AgentAuthenticationResponse>(response.Data).AgentConnectionStatus;

            }
            catch (WebException ex)
            {
                // Web failures default to ConnectorNotSupported unless one of the checks below
                // narrows them.
                var agentConnectionStatus = AgentConnectionStatus.ConnectorNotSupported;

                if (ex.Response is HttpWebResponse)
                {
                    var response = (HttpWebResponse)ex.Response;

                    // Only a 400 response whose JSON Message equals Globals.ConnectorConflictError
                    // becomes ConnectorConflict. Any other 400 body keeps the default.
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        var responseStream = response.GetResponseStream();

                        if (responseStream != null)
                        {
                            using (var reader = new StreamReader(responseStream))
                            {
                                var badRequestResponse = SerializationHelper.ReadToObject<BadRequestResponse>(reader.ReadToEnd());

                                if (badRequestResponse.Message == Globals.ConnectorConflictError)
                                {
                                    logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Conflict in connector record on portal");

                                    agentConnectionStatus = AgentConnectionStatus.ConnectorConflict;
                                }
                            }
                        }
                    }
                }

                // This check runs after the body inspection, so a ConnectFailure status overrides
                // whatever that inspection set.
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not Register to Portal due to network issues");

                    agentConnectionStatus = AgentConnectionStatus.NetworkIssues;
                }
                else
                {
                    logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, string.Format("Could not Register to Portal - Status: {0}", ex.Status));
                }

                return agentConnectionStatus;
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not Register to Portal");

                // Non-web exceptions, including a response body that fails to parse, return
                // Unknown rather than ConnectorNotSupported.
                return AgentConnectionStatus.Unknown;
            }
        }

        /// <summary>
        /// Authorises with the bearer token and ignores the response. A failure is only logged, so
        /// the caller cannot tell whether unregistering succeeded.
        /// </summary>
        public void Unregister(ConnectorAuthenticationDetails authentication)
        {
            try
            {
                var completeUrl = string.Format(Globals.ConnectorApiUnregisterUrl, connectorApiBaseUrl, authentication.EntityId) + "/";

                HttpClientHelper.InvokeHttpCall(HttpMethodType.Post, completeUrl, null, new Dictionary<string, string> { { "Authorization", string.Format("bearer {0}", authentication.JsonWebToken) } });
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not unregister from Portal");
            }
        }

        /// <summary>
        /// The response is pre-set to Unknown, so any failure path that does not assign a status
        /// returns Unknown. No header is sent: the connector id and password in the body are the
        /// credentials.
        /// </summary>
        public AgentAuthenticationResponse Authenticate(ConnectorLoginDetails connectorLoginDetails, string entityId, AgentIdentifier agentIdentifier)
        {
            var authenticationResponse = new AgentAuthenticationResponse { AgentConnectionStatus = AgentConnectionStatus.Unknown };

            try
            {
                var requestBody = SerializationHelper.WriteFromObject(
                    new ConnectorAuthDetails
                    {
                        ConnectorId = agentIdentifier.AgentId,
                        ConnectorType = ConnectorType.LabTech,
                        ConnectorPassword = connectorLoginDetails.ConnectorPassword,
                        EntityId = entityId
                    },
                    typeof(ConnectorAuthDetails));

                var completeUrl = string.Format(Globals.ConnectorApiAuthenticateUrl, connectorApiBaseUrl, entityId) + "/";

                var response = HttpClientHelper.InvokeHttpCall(HttpMethodType.Post, completeUrl, requestBody, null);

                // On success the server's whole response, including any token it carries, replaces
                // the pre-set object.
                authenticationResponse = SerializationHelper.ReadToObject<AgentAuthenticationResponse>(response.Data);

                return authenticationResponse;
            }
            catch (AuthenticationException ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Portal authentication was not successful");

                // Only this status is changed; the rest of the pre-set response stays empty.
                authenticationResponse.AgentConnectionStatus = AgentConnectionStatus.InvalidAgentPassword;
            }
            catch (WebException ex)
            {
                // A web failure other than ConnectFailure is logged and leaves the status as
                // Unknown.
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not Authenticate with Portal due to network issues");

                    authenticationResponse.AgentConnectionStatus = AgentConnectionStatus.NetworkIssues;
                }
                else
                {
                    logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, string.Format("Could not Register to Portal - Status: {0}", ex.Status));
                }
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not Register to Portal");
            }

            // Reached only after one of the catch blocks, since the success path returns inside
            // the try block.
            return authenticationResponse;
        }

        /// <summary>
        /// The out parameter is null on every failure path and is set only when the body parses. In
        /// that case the method returns Successful whatever the parsed content is.
        /// </summary>
        public AgentConnectionStatus GetAlerts(ConnectorAuthenticationDetails authentication, out LabTechAlertDownloadResponse result)
        {
            // The out parameter must be assigned before any return, and clearing it first
            // guarantees callers never see a stale value.
            result = null;

            try
            {
                var completeUrl = string.Format(Globals.ConnectorApiGetAlertDetailsUrl, connectorApiBaseUrl, authentication.EntityId) + "/";

                var httpResponse = HttpClientHelper.InvokeHttpCall(HttpMethodType.Get, completeUrl, null,
                    new Dictionary<string, string> { { "Authorization", string.Format("bearer {0}", authentication.JsonWebToken) } });

                result = SerializationHelper.ReadToObject<LabTechAlertDownloadResponse>(httpResponse.Data);

                return AgentConnectionStatus.Successful;
            }
            catch (AuthenticationException ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Portal authentication was not successful");

                return AgentConnectionStatus.InvalidAgentPassword;
            }
            catch (WebException ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not download alerts");

                // Web failures map as follows: ConnectFailure becomes NetworkIssues and
                // ProtocolError, an HTTP error status, becomes InvalidAgentPassword. Any other
                // status falls through to Unknown below.
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    return AgentConnectionStatus.NetworkIssues;
                }

                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    return AgentConnectionStatus.InvalidAgentPassword;
                }
            }
            catch (Exception ex)
            {
                logProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, "Could not download alerts from Portal");
            }

            // Reached by other web statuses and by non-web exceptions, such as a body that fails
            // to parse.
            return AgentConnectionStatus.Unknown;
        }
    }
}
