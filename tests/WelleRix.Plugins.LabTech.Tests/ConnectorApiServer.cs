/*
 * Runs the ConnectorApi stub as a separate mono process for one test and gives the test the
 * details it needs to reach it. The constructor picks a free port, writes a data file with no
 * alerts, starts the process and waits for its first output line. NewProfile writes a profile
 * configuration that points at that port with the API key the data file accepts. QueueAlerts
 * rewrites the data file, which the server reads on every request, so newly queued alerts apply
 * without a restart. Dispose kills the process and deletes the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Helpers;
using WelleRix.Plugins.LabTech.Providers;

namespace WelleRix.Plugins.LabTech.Tests
{
    /// <summary>
    /// Starts the connector API replacement on a free port of 127.0.0.1, with one account whose queued alerts the test sets.
    /// </summary>
    public sealed class ConnectorApiServer : IDisposable
    {
        /// <summary>
        /// These match the single account QueueAlerts writes: tests register with Email and
        /// Password, and downloads are served for EntityId, the account's requested entity.
        /// </summary>
        public const string Email = "msp@example.com";
        public const string Password = "Secret-1";
        public const string EntityId = "entity-1";
        public const string DisplayName = "Example MSP";
        private readonly Process process;
        private readonly string dataFile = Path.GetTempFileName();

        public ConnectorApiServer()
        {
            // Binding port 0 lets the OS pick a free port, and the listener is stopped at once so
            // the child process can bind that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            this.QueueAlerts();
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConnectorApi.exe");
            this.process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {this.Port} \"{this.dataFile}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The stub prints one line after its listener has started, so this read blocks until
            // the server accepts requests.
            this.process.StandardOutput.ReadLine();
        }

        public int Port { get; }

        /// <summary>
        /// Makes a new profile whose MspConfigurationParameters point the plug-in at this server.
        /// </summary>
        public void NewProfile()
        {
            Profile.New();
            var profileFolderProvider = new ProfileFolderProvider();
            profileFolderProvider.SetupLabTechDirectoryStructure();
            // The key written here equals the ApiKey in the data file, which the stub compares
            // with each request's X-API header.
            File.WriteAllText(profileFolderProvider.LabTechMspConfigurationParameters, SerializationHelper.WriteFromObject(
                new MspConfigurationParameters { ConnectorApiBaseUrl = $"http://127.0.0.1:{this.Port}/api", ConnectorApiKey = "test-key" },
                typeof(MspConfigurationParameters)));
        }

        public void QueueAlerts(params string[] alerts)
        {
            // Each call replaces the whole file, and with no arguments the account gets an empty
            // Alerts array. The stub keeps delivered alert IDs in memory per entity, so an ID
            // already downloaded is not sent again, even if queued anew.
            File.WriteAllText(this.dataFile, @"{""ApiKey"": ""test-key"", ""Accounts"": [{""Email"": """ + Email + @""", ""Password"": """ + Password + @""",
                ""MspDetails"": {""RequestedEntityDetails"": {""Id"": """ + EntityId + @""", ""DisplayName"": """ + DisplayName + @"""}},
                ""Alerts"": [" + string.Join(",", alerts) + "]}]}");
        }

        public static string Alert(string alertId, string message, params string[] macAddresses)
        {
            // The JSON is built by plain concatenation, so the message and MAC texts must contain
            // no quotes or backslashes. Each MAC becomes an identifier of Type 0, and time, type,
            // severity and source are fixed.
            var identifiers = string.Join(",", Array.ConvertAll(macAddresses, mac => @"{""Type"": 0, ""Identifier"": """ + mac + @"""}"));
            return @"{""AlertId"": """ + alertId + @""", ""AlertTime"": ""2026-12-11T09:30:00"", ""AlertType"": 2, ""Severity"": 3,
                ""Message"": """ + message + @""", ""Source"": ""ValtaRix"", ""HostExternalIdentifier"": {""ExternalIdentifiers"": [" + identifiers + "]}}";
        }

        public void Dispose()
        {
            this.process.Kill();
            File.Delete(this.dataFile);
        }
    }
}
