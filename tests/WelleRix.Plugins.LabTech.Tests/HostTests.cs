/*
 * Runs the plug-in's Tabs entry point and its providers against the database named by the
 * CONTROLCENTER_DB environment variable, reached through MariaDbControlCenter. Host empties the
 * computer, template and agent tables and drops the plug-in's alert table, so every count starts
 * from a known state. The tests check four things: what a load creates and when it is recreated,
 * that loading starts the download and Decommision stops it, that alerts are filed by MAC, and
 * that an alert matching no computer files nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControlCenter;
using WelleRix.Plugins.LabTech.ConnectWise;
using WelleRix.Plugins.LabTech.ConnectWise.UserControls;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using WelleRix.Plugins.LabTech.Providers;
using Xunit;

namespace WelleRix.Plugins.LabTech.Tests
{
    /// <summary>
    /// The plug-in in the host stand-in, on the MariaDB database that CONTROLCENTER_DB names (test.sh starts it).
    /// </summary>
    public class HostTests
    {
        /// <summary>
        /// Hyphenated form of the MAC; an alert queued with it matches a computers row holding the
        /// same text.
        /// </summary>
        private const string Mac = "00-1A-2B-3C-4D-5E";

        private static MariaDbControlCenter Host()
        {
            var host = new MariaDbControlCenter(Environment.GetEnvironmentVariable("CONTROLCENTER_DB"));
            // The alert table is dropped rather than emptied, so each test sees it as the plug-in
            // creates it.
            host.SetSQL("DROP TABLE IF EXISTS plugin_lannoto_alerts");
            foreach (var table in new[] { "computers", "alerttemplate", "alerttemplates", "agents" })
            {
                host.SetSQL("DELETE FROM " + table);
            }

            return host;
        }

        /// <summary>
        /// The table argument is pasted after FROM, so it may be a join. For example,
        /// "alerttemplate JOIN alerttemplates USING (AlertActionID) JOIN agents ..." counts the
        /// joined rows.
        /// </summary>
        private static int Count(global::LabTech.Interfaces.IControlCenter host, string table)
        {
            return Convert.ToInt32(host.GetDataSet("SELECT COUNT(*) FROM " + table).Tables[0].Rows[0][0]);
        }

        [Fact]
        public void PluginLoadCreatesItsDataOnceAndAnewAfterAVersionChange()
        {
            Profile.New();
            var host = Host();
            var profile = new ProfileFolderProvider();

            // The first load must create the tokens folder, write version "2" and set up three
            // templates linked through AlertActionID to agents.
            new Tabs().Initialize(host);
            Assert.True(Directory.Exists(profile.LabTechTokensFolder));
            Assert.Equal("2", File.ReadAllText(profile.LabtechPluginVersion));
            Assert.Equal(3, Count(host, "alerttemplate JOIN alerttemplates USING (AlertActionID) JOIN agents ON agents.AlertAction = AlertActionID"));
            // This row shows whether the next load keeps or recreates the alert table.
            host.SetSQL("INSERT INTO plugin_lannoto_alerts (clientid, locationid, computerid, alertdate, severity) VALUES (1, 1, 1, NOW(), 1)");

            // A second load with the same version keeps everything: counts 3, 3, 3 and the
            // inserted row, 1.
            new Tabs().Initialize(host);
            Assert.Equal(new[] { 3, 3, 3, 1 }, new[] { "alerttemplate", "alerttemplates", "agents", "plugin_lannoto_alerts" }.Select(table => Count(host, table)));

            // Writing "1" makes the next load treat the data as outdated. The version is rewritten
            // to "2", the templates stay at 3 rather than doubling, and the alert table is emptied
            // to 0.
            File.WriteAllText(profile.LabtechPluginVersion, "1");
            new Tabs().Initialize(host);
            Assert.Equal("2", File.ReadAllText(profile.LabtechPluginVersion));
            Assert.Equal(new[] { 3, 3, 3, 0 }, new[] { "alerttemplate", "alerttemplates", "agents", "plugin_lannoto_alerts" }.Select(table => Count(host, table)));
        }

        [Fact]
        public void LoadStartsTheDownloadWhenRegisteredAndDecommisionStopsIt()
        {
            using (var server = new ConnectorApiServer())
            {
                // Register leaves a registered profile with its own download stopped, so any
                // download here comes from Tabs.
                ConnectorApiTests.Register(server);
                var host = Host();
                host.SetSQL($"INSERT INTO computers (ClientID, LocationID, MAC) VALUES (1, 1, '{Mac}')");
                server.QueueAlerts(ConnectorApiServer.Alert("a1", "Backup failed", Mac));
                var tabs = new Tabs();

                tabs.Initialize(host);
                // One filed row shows that Initialize started the download without being asked.
                Ui.WaitFor(() => Count(host, "plugin_lannoto_alerts") == 1);
                // The factory Tabs built for itself is read from its private ProviderFactory
                // field.
                var providerFactory = (IProviderFactory)typeof(Tabs).GetField("ProviderFactory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tabs);
                Ui.WaitFor(() => providerFactory.MemoryCacheProvider.LastDownloadedTime != default(DateTime));
                System.Threading.Thread.Sleep(200);
                tabs.Decommision();

                // A null alertDownloadTimer after Decommision is taken as the download having
                // stopped.
                Assert.Null(typeof(AlertDownloadProvider).GetField("alertDownloadTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(providerFactory.AlertDownloadProvider));
            }
        }

        [Fact]
        public void DownloadFilesTheAlertForEachComputerWithItsMacAsWritten()
        {
            using (var server = new ConnectorApiServer())
            {
                var host = Host();
                var providerFactory = ConnectorApiTests.Register(server, host);
                // The first two rows hold the same address with different separators and letter
                // case; the third differs.
                host.SetSQL("INSERT INTO computers (ClientID, LocationID, MAC) VALUES (7, 8, '00-1A-2B-3C-4D-5E'), (9, 10, '00:1a:2b:3c:4d:5e'), (11, 12, 'AA-BB-CC-DD-EE-FF')");
                // The alert's MAC uses dots and lower case, matching neither row's text exactly.
                server.QueueAlerts(ConnectorApiServer.Alert("a1", "Backup of 'FILESERVER' failed", "00.1a.2b.3c.4d.5e"));

                providerFactory.AlertDownloadProvider.Download(null);

                var rows = host.GetDataSet("SELECT clientid, locationid, alertdate, severity, message, source FROM plugin_lannoto_alerts ORDER BY clientid").Tables[0].Rows;
                // Rows for clients 7 and 9 each receive the alert with severity 3 and source
                // ValtaRix; client 11 gets none.
                Assert.Equal(
                    new[] { "7 8 2026-12-11 09:30 3 Backup of 'FILESERVER' failed ValtaRix", "9 10 2026-12-11 09:30 3 Backup of 'FILESERVER' failed ValtaRix" },
                    rows.Cast<System.Data.DataRow>().Select(row => $"{row[0]} {row[1]} {(DateTime)row[2]:yyyy-MM-dd HH:mm} {row[3]} {row[4]} {row[5]}"));
                // The history values add up to 1 although the alert was filed for two computers.
                Assert.Equal(1, providerFactory.MemoryCacheProvider.AlertDownloadHistory.Values.Sum());
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnAlertMatchingNoComputerFilesNothingAndShowsTheErrorLine(bool withMac)
        {
            using (var server = new ConnectorApiServer())
            {
                var host = Host();
                var providerFactory = ConnectorApiTests.Register(server, host);
                // This test skips Tabs.Initialize, which the first test shows setting up the
                // plug-in's data, so the data requirements are handled directly.
                providerFactory.DatabaseProvider.HandleDataRequirements();
                host.SetSQL($"INSERT INTO computers (ClientID, LocationID, MAC) VALUES (1, 1, '{Mac}')");
                var alertsTab = new BaseAlertControl(AlertControlMode.Registered, providerFactory, PluginMode.AlertTab);
                using (ConnectorApiTests.Show(alertsTab))
                {
                    // The alert carries either a MAC that no computer has or no MAC at all.
                    server.QueueAlerts(ConnectorApiServer.Alert("a1", "Backup failed", withMac ? new[] { "AA-AA-AA-AA-AA-AA" } : new string[0]));
                    Ui.WaitFor(() => Ui.Find<Button>(alertsTab, "downloadAndProcess").Enabled);
                    Ui.Click(alertsTab, "downloadAndProcess");

                    Ui.WaitFor(() => Ui.Find<Label>(alertsTab, "lblDownloadError").Visible);
                    Assert.Equal(0, Count(host, "plugin_lannoto_alerts"));
                }
            }
        }
    }
}
