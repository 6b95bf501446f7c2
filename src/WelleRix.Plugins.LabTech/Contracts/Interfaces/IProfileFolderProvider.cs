/*
 * Contract for the plugin's profile folders and the files kept in them. Read-only paths name the
 * profile, LabTech, MSP, token and connection folders, the stored files, and the plugin version.
 * Methods create or clear the directory structure and read or write the MSP details, login details
 * and authentication details, and read the connector identifier.
 */
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Access;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using WelleRix.Plugins.LabTech.Contracts.Data;

namespace WelleRix.Plugins.LabTech.Contracts.Interfaces
{
    public interface IProfileFolderProvider
    {
        string LannotoPluginProfile { get; }

        string LabTechFolder { get; }

        string LabTechMspFolder { get; }

        string LabTechTokensFolder { get; }

        string LabTechConnectorIdentifierFullPath { get; }

        string LabTechConnectorLoginDetailsFullPath { get; }

        string LabTechConnectorAuthenticationDetailsFullPath { get; }

        string LabTechConnectionFolder { get; }

        string LabTechConnectionManagerPath { get; }

        string LabTechMspConfigurationParameters { get; }

        string LabtechPluginVersion { get; }

        void SetupLabTechDirectoryStructure();

        void ClearLabTechDirectoryStructure();

        MspDetails GetLabTechConnectorMspDetails();

        /// <summary>
        /// Each Set method returns a bool result. The connector identifier has only a getter.
        /// </summary>
        bool SetLabTechConnectorMspDetails(MspDetails mspDetails);

        AgentIdentifier GetLabTechConnectorIdentifier();

        bool SetLabTechConnectorLoginDetails(ConnectorLoginDetails loginDetails);

        ConnectorLoginDetails GetLabTechConnectorLoginDetails();

        bool SetLabTechConnectorAuthenticationDetails(ConnectorAuthenticationDetails authenticationDetails);

        ConnectorAuthenticationDetails GetLabTechConnectorAuthenticationDetails();
    }
}
