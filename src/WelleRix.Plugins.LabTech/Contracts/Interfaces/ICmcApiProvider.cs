/*
 * Contract for calls to the CMC API: testing a connection, fetching MSP details, registering and
 * unregistering, authenticating, and downloading alerts. The credential-based calls take an email
 * and password or login details together with an AgentIdentifier. Unregister and GetAlerts take
 * ConnectorAuthenticationDetails instead.
 */
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Access;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using WelleRix.Plugins.LabTech.Contracts.Alert;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;

namespace WelleRix.Plugins.LabTech.Contracts.Interfaces
{
    public interface ICmcApiProvider
    {
        AgentConnectionStatus TestConnection(string email, string password,
            AgentIdentifier agentIdentifier);

        MspDetails GetConnectorMspDetails(string email, string password,
            AgentIdentifier agentIdentifier);

        AgentConnectionStatus Register(ConnectorLoginDetails connectorLoginDetails,
            string entityId, string username, string password, AgentIdentifier agentIdentifier);

        void Unregister(ConnectorAuthenticationDetails authentication);

        AgentAuthenticationResponse Authenticate(ConnectorLoginDetails connectorLoginDetails,
            string entityId, AgentIdentifier agentIdentifier);

        /// <summary>
        /// Returns the connection status and hands the downloaded alerts back through the out
        /// parameter.
        /// </summary>
        AgentConnectionStatus GetAlerts(
            ConnectorAuthenticationDetails authentication, out LabTechAlertDownloadResponse result);
    }
}
