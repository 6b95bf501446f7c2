/*
 * Derives every file and folder path from the current user's local application data folder, and
 * reads and writes small JSON records there through SerializationHelper. Reads return null when a
 * file is absent, and writes report failure as false. The identifier getter creates and stores a
 * new identifier the first time it is called. SetupLabTechDirectoryStructure must run before any
 * write into the Msp, Tokens or Connection folders, since Write creates no folders.
 */
using System;
using System.IO;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Access;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using WelleRix.Plugins.LabTech.Helpers;

namespace WelleRix.Plugins.LabTech.Providers
{
    /// <summary>
    /// Keeps the plug-in's files under one per-user folder, the stored details as JSON.
    /// </summary>
    public class ProfileFolderProvider : IProfileFolderProvider
    {
        public string LannotoPluginProfile
        {
            // This is the root of every path below and is recomputed on each read.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lannoto"); }
        }

        public string LabTechFolder
        {
            get { return Path.Combine(this.LannotoPluginProfile, "LabTech"); }
        }

        public string LabTechMspFolder
        {
            get { return Path.Combine(this.LabTechFolder, "Msp"); }
        }

        public string LabTechTokensFolder
        {
            get { return Path.Combine(this.LabTechFolder, "Tokens"); }
        }

        public string LabTechConnectorIdentifierFullPath
        {
            get { return Path.Combine(this.LabTechFolder, "ConnectorIdentifier.json"); }
        }

        public string LabTechConnectorLoginDetailsFullPath
        {
            get { return Path.Combine(this.LabTechTokensFolder, "ConnectorLoginDetails.json"); }
        }

        public string LabTechConnectorAuthenticationDetailsFullPath
        {
            get { return Path.Combine(this.LabTechTokensFolder, "ConnectorAuthenticationDetails.json"); }
        }

        public string LabTechConnectionFolder
        {
            get { return Path.Combine(this.LabTechFolder, "Connection"); }
        }

        public string LabTechConnectionManagerPath
        {
            get { return Path.Combine(this.LabTechConnectionFolder, "ConnectionManager.json"); }
        }

        public string LabTechMspConfigurationParameters
        {
            get { return Path.Combine(this.LabTechMspFolder, "MspConfigurationParameters.json"); }
        }

        public string LabtechPluginVersion
        {
            get { return Path.Combine(this.LabTechFolder, "Version.txt"); }
        }

        /// <summary>
        /// Private, so the MSP details are reached only through their get and set methods; the file
        /// lands in &lt;local app data&gt;\Lannoto\LabTech\Msp\MspDetails.json.
        /// </summary>
        private string LabTechConnectorMspDetailsFullPath
        {
            get { return Path.Combine(this.LabTechMspFolder, "MspDetails.json"); }
        }

        /// <summary>
        /// Directory.CreateDirectory makes missing parents, so LabTechFolder and the root are
        /// created too, and it does nothing for folders that already exist, so repeated calls
        /// change nothing.
        /// </summary>
        public void SetupLabTechDirectoryStructure()
        {
            Directory.CreateDirectory(this.LabTechMspFolder);
            Directory.CreateDirectory(this.LabTechTokensFolder);
            Directory.CreateDirectory(this.LabTechConnectionFolder);
        }

        /// <summary>
        /// Removes what registration stored; the connector identifier and the configuration parameters stay.
        /// </summary>
        public void ClearLabTechDirectoryStructure()
        {
            File.Delete(this.LabTechConnectorLoginDetailsFullPath);
            File.Delete(this.LabTechConnectorAuthenticationDetailsFullPath);
            File.Delete(this.LabTechConnectorMspDetailsFullPath);
        }

        public MspDetails GetLabTechConnectorMspDetails()
        {
            // Null until SetLabTechConnectorMspDetails has written the file.
            return Read<MspDetails>(this.LabTechConnectorMspDetailsFullPath);
        }

        public bool SetLabTechConnectorMspDetails(MspDetails mspDetails)
        {
            return Write(this.LabTechConnectorMspDetailsFullPath, mspDetails);
        }

        /// <summary>
        /// Returns the same AgentId on every call once the file exists; the first call makes a new
        /// GUID, creates the folders and stores the identifier.
        /// </summary>
        public AgentIdentifier GetLabTechConnectorIdentifier()
        {
            var identifier = Read<AgentIdentifier>(this.LabTechConnectorIdentifierFullPath);
            if (identifier == null)
            {
                identifier = new AgentIdentifier { AgentId = Guid.NewGuid().ToString() };
                // The folders are created before writing because Write catches the error a missing
                // folder would cause and only returns false.
                this.SetupLabTechDirectoryStructure();
                Write(this.LabTechConnectorIdentifierFullPath, identifier);
            }

            return identifier;
        }

        public bool SetLabTechConnectorLoginDetails(ConnectorLoginDetails loginDetails)
        {
            return Write(this.LabTechConnectorLoginDetailsFullPath, loginDetails);
        }

        public ConnectorLoginDetails GetLabTechConnectorLoginDetails()
        {
            return Read<ConnectorLoginDetails>(this.LabTechConnectorLoginDetailsFullPath);
        }

        public bool SetLabTechConnectorAuthenticationDetails(ConnectorAuthenticationDetails authenticationDetails)
        {
            return Write(this.LabTechConnectorAuthenticationDetailsFullPath, authenticationDetails);
        }

        public ConnectorAuthenticationDetails GetLabTechConnectorAuthenticationDetails()
        {
            return Read<ConnectorAuthenticationDetails>(this.LabTechConnectorAuthenticationDetailsFullPath);
        }

        private static T Read<T>(string path) where T : class
        {
            // An absent file gives null; read and parse errors are not caught here and reach the
            // caller.
            return File.Exists(path) ? SerializationHelper.ReadToObject<T>(File.ReadAllText(path)) : null;
        }

        /// <summary>
        /// Serializes against the static type T, and File.WriteAllText replaces any existing file;
        /// any exception, including one from a missing folder, becomes false.
        /// </summary>
        private static bool Write<T>(string path, T value)
        {
            try
            {
                File.WriteAllText(path, SerializationHelper.WriteFromObject(value, typeof(T)));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
