/*
 * Drives the plug-in's registration, alert download and unregistration against a
 * ConnectorApiServer created and disposed by each test, through WinForms controls hosted in a real
 * form. Register takes a fresh profile to the registered state by calling
 * ConfirmRegistrationControl directly, then stops the download that registration begins, so the
 * caller gets a registered factory with no download running on its own. Show hosts the controls
 * under test, and SignIn moves a wizard to step 3. BreakProfile makes the profile folder unusable
 * so failure paths can be reached. The Ui helpers pump messages while a test waits for the
 * plug-in, and fail after 30 seconds.
 */
using System.Linq;
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.ConnectWise.UserControls;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using WelleRix.Plugins.LabTech.Contracts.Alert;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using WelleRix.Plugins.LabTech.Providers;
using Xunit;

namespace WelleRix.Plugins.LabTech.Tests
{
    public class ConnectorApiTests
    {
        /// <summary>
        /// Registers the plug-in of a new profile as ConfirmRegistrationControl does, and waits for the download it starts.
        /// </summary>
        public static ProviderFactory Register(ConnectorApiServer server, global::LabTech.Interfaces.IControlCenter host = null)
        {
            server.NewProfile();
            var providerFactory = new ProviderFactory(host);
            // The MSP details are put in the memory cache before ConfirmRegistration runs, as the
            // wizard's earlier steps would. They are fetched with the sample credentials and the
            // connector identifier read from the profile.
            providerFactory.MemoryCacheProvider.MspStatus.MspDetails = providerFactory.CmcApiProvider.GetConnectorMspDetails(
                ConnectorApiServer.Email, ConnectorApiServer.Password, providerFactory.ProfileFolderProvider.GetLabTechConnectorIdentifier());
            new ConfirmRegistrationControl(providerFactory).ConfirmRegistration(ConnectorApiServer.Email, ConnectorApiServer.Password);
            // A LastDownloadedTime other than the default DateTime is the sign that the download
            // begun by registration has run at least once.
            Ui.WaitFor(() => providerFactory.MemoryCacheProvider.LastDownloadedTime != default(System.DateTime));
            System.Threading.Thread.Sleep(200);
            // Stopping here lets tests that count downloads or call Download themselves see only
            // the downloads they cause.
            providerFactory.AlertDownloadProvider.Stop();
            return providerFactory;
        }

        /// <summary>
        /// Each control fills its own tab page in an 850 by 350 form. The caller disposes the
        /// returned form, which the tests do with using.
        /// </summary>
        public static Form Show(params BaseAlertControl[] tabs)
        {
            var tabControl = new TabControl { Dock = DockStyle.Fill, ImageList = new ImageList() };
            foreach (var tab in tabs)
            {
                var tabPage = new TabPage();
                tab.Dock = DockStyle.Fill;
                tabPage.Controls.Add(tab);
                tabControl.TabPages.Add(tabPage);
            }

            var form = new Form { Size = new System.Drawing.Size(850, 350) };
            form.Controls.Add(tabControl);
            form.Show();
            // Each page is selected in turn, with messages pumped, so every control has been
            // displayed once. The last page stays selected, so a test that needs another tab
            // selects it itself.
            foreach (TabPage tabPage in tabControl.TabPages)
            {
                tabControl.SelectedTab = tabPage;
                Application.DoEvents();
            }

            return form;
        }

        /// <summary>
        /// Goes through the wizard's first two steps with the sample account, to the third.
        /// </summary>
        private static void SignIn(BaseAlertControl configurationTab)
        {
            // The first next moves from step 1 to step 2, where the e-mail and password boxes are.
            Ui.Click(configurationTab, "next");
            Ui.Find<TextBox>(configurationTab, "email").Text = ConnectorApiServer.Email;
            Ui.Find<TextBox>(configurationTab, "password").Text = ConnectorApiServer.Password;
            Ui.Click(configurationTab, "next");
            // Step 3 is reached only once the server has accepted the account.
            Ui.WaitFor(() => Ui.Find<Label>(configurationTab, "wizardStep").Text == "Step 3");
        }

        /// <summary>
        /// Goes through all three wizard steps on an unregistered configuration tab. It checks that
        /// the MSP name shows both at step 3 and after registration, that login and authentication
        /// details were saved, and that the connection comes up.
        /// </summary>
        [Fact]
        public void RegistrationWizardRegistersTheServerAndStartsTheDownload()
        {
            using (var server = new ConnectorApiServer())
            {
                server.NewProfile();
                var providerFactory = new ProviderFactory(null);
                var configurationTab = new BaseAlertControl(AlertControlMode.Unregistered, providerFactory, PluginMode.ConfigurationTab);
                using (Show(configurationTab))
                {
                    SignIn(configurationTab);
                    Assert.Equal(ConnectorApiServer.DisplayName, Ui.Find<Label>(configurationTab, "mspName").Text);

                    Ui.Click(configurationTab, "next");
                    // After the third next, the tab holds a RegisteredControl in place of the
                    // wizard. Disposed controls left behind are ignored.
                    Ui.WaitFor(() => configurationTab.Controls.OfType<RegisteredControl>().Any(control => !control.IsDisposed));
                    Assert.Equal(ConnectorApiServer.DisplayName, Ui.Find<Label>(configurationTab, "mspName").Text);
                    Assert.NotNull(providerFactory.ProfileFolderProvider.GetLabTechConnectorLoginDetails());
                    Assert.Equal(ConnectorApiServer.EntityId, providerFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails().EntityId);
                    Ui.WaitFor(() => providerFactory.MemoryCacheProvider.MspStatus.ConnectionStatus == MspConnectionStatus.Connected);
                    // The download started by registration is stopped before the server is
                    // disposed.
                    providerFactory.AlertDownloadProvider.Stop();
                }
            }
        }

        [Fact]
        public void WizardShowsWhyTheAccountOrTheRegistrationWasRefused()
        {
            using (var server = new ConnectorApiServer())
            {
                // The first registration uses the account in one profile. The new profile then
                // lets a second server try to register the same account.
                Register(server);
                server.NewProfile();
                var configurationTab = new BaseAlertControl(AlertControlMode.Unregistered, new ProviderFactory(null), PluginMode.ConfigurationTab);
                using (Show(configurationTab))
                {
                    Ui.Click(configurationTab, "next");
                    Ui.Find<TextBox>(configurationTab, "email").Text = ConnectorApiServer.Email;
                    Ui.Find<TextBox>(configurationTab, "password").Text = "wrong";
                    Ui.Click(configurationTab, "next");
                    // The next button is enabled again once the sign-in attempt ends. A refused
                    // attempt leaves the wizard on step 2, so the step label cannot be waited on
                    // here.
                    Ui.WaitFor(() => Ui.Find<Button>(configurationTab, "next").Enabled);
                    Assert.Equal("Step 2", Ui.Find<Label>(configurationTab, "wizardStep").Text);
                    Assert.Equal("Incorrect e-mail address or password.", Ui.Find<Label>(configurationTab, "lblError").Text);

                    Ui.Find<TextBox>(configurationTab, "password").Text = ConnectorApiServer.Password;
                    Ui.Click(configurationTab, "next");
                    Ui.WaitFor(() => Ui.Find<Label>(configurationTab, "wizardStep").Text == "Step 3");
                    Ui.Click(configurationTab, "next");
                    Ui.WaitFor(() => Ui.Find<Button>(configurationTab, "next").Enabled);
                    // More than one lblError exists inside the tab. The one whose parent is
                    // ConfirmRegistrationControl holds the step 3 message.
                    Assert.Equal(
                        "Another LabTech server is already registered for this account. Unregister it first.",
                        configurationTab.Controls.Find("lblError", true).Single(label => label.Parent is ConfirmRegistrationControl).Text);
                }
            }
        }

        /// <summary>
        /// Puts a file where the plug-in's profile folder stands, so that nothing can be read or written there.
        /// </summary>
        private static void BreakProfile(ProviderFactory providerFactory)
        {
            // The folder is deleted with its contents and replaced by an empty file of the same
            // path. Later reads and writes then meet a file where a folder is expected.
            System.IO.Directory.Delete(providerFactory.ProfileFolderProvider.LabTechFolder, true);
            System.IO.File.WriteAllText(providerFactory.ProfileFolderProvider.LabTechFolder, string.Empty);
        }

        /// <summary>
        /// Breaks the profile after sign-in and repeats step 2. One message box captioned ValtaRix
        /// must appear and be answered OK, and the wizard must stay on step 2.
        /// </summary>
        [Fact]
        public void WizardShowsAnErrorAndStaysWhenTheConnectionTestFails()
        {
            using (var server = new ConnectorApiServer())
            {
                server.NewProfile();
                var providerFactory = new ProviderFactory(null);
                var configurationTab = new BaseAlertControl(AlertControlMode.Unregistered, providerFactory, PluginMode.ConfigurationTab);
                using (Show(configurationTab))
                {
                    SignIn(configurationTab);
                    BreakProfile(providerFactory);
                    // Going back to step 2 and pressing next again runs the step with the profile
                    // already broken.
                    Ui.Click(configurationTab, "back");
                    Assert.Equal(new[] { "ValtaRix" }, Ui.ClickAndAnswer(configurationTab, "next", "OK"));
                    Ui.WaitFor(() => Ui.Find<Button>(configurationTab, "next").Enabled);
                    Assert.Equal("Step 2", Ui.Find<Label>(configurationTab, "wizardStep").Text);
                }
            }
        }

        /// <summary>
        /// Queues one alert and downloads twice by hand. The recorded counts [1, 0] show that the
        /// first download carried a1 and the second brought nothing again. It also checks that the
        /// tab shows the connected heading and a last-downloaded time.
        /// </summary>
        [Fact]
        public void CheckForAlertsDownloadsEachQueuedAlertOnceAndUpdatesTheAlertsTab()
        {
            using (var server = new ConnectorApiServer())
            {
                var providerFactory = Register(server);
                var downloads = new System.Collections.Generic.List<LabTechAlertDownloadResponse>();
                // Each download's response is recorded, and the waits below count these entries.
                providerFactory.AlertDownloadProvider.OnDownload += (sender, e) => downloads.Add(e.Alerts);
                var alertsTab = new BaseAlertControl(AlertControlMode.Registered, providerFactory, PluginMode.AlertTab);
                using (Show(alertsTab))
                {
                    server.QueueAlerts(ConnectorApiServer.Alert("a1", "Backup failed", "00:1A:2B:3C:4D:5E"));
                    // Each click waits until the button is enabled. The waits after each click
                    // also require it enabled again, so one download has ended before the next
                    // begins.
                    Ui.WaitFor(() => Ui.Find<Button>(alertsTab, "downloadAndProcess").Enabled);
                    Ui.Click(alertsTab, "downloadAndProcess");
                    Ui.WaitFor(() => downloads.Count == 1 && Ui.Find<Button>(alertsTab, "downloadAndProcess").Enabled);
                    Ui.Click(alertsTab, "downloadAndProcess");
                    Ui.WaitFor(() => downloads.Count == 2 && Ui.Find<Button>(alertsTab, "downloadAndProcess").Enabled);

                    Assert.Equal(new[] { 1, 0 }, downloads.Select(download => download.Alerts.Count));
                    Assert.Equal("Connected to WelleRix Management Console", Ui.Find<Label>(alertsTab, "connectionHeading").Text);
                    Assert.StartsWith("Last downloaded: ", Ui.Find<Label>(alertsTab, "lastDownloaded").Text);
                }
            }
        }

        /// <summary>
        /// Saves a token the server refuses, then downloads twice. The first download disconnects
        /// and marks the saved details as needing re-authentication. The second connects again,
        /// with a token other than the forged one, and still delivers the queued alert.
        /// </summary>
        [Fact]
        public void RefusedTokenLeadsToReauthenticationAtTheNextDownload()
        {
            using (var server = new ConnectorApiServer())
            {
                var providerFactory = Register(server);
                var profile = providerFactory.ProfileFolderProvider;
                // The entity id stays valid and only the token is replaced, so the refusal comes
                // from the token.
                profile.SetLabTechConnectorAuthenticationDetails(new ConnectorAuthenticationDetails { EntityId = ConnectorApiServer.EntityId, JsonWebToken = "forged" });
                server.QueueAlerts(ConnectorApiServer.Alert("a1", "Backup failed", "00:1A:2B:3C:4D:5E"));
                LabTechAlertDownloadResponse downloaded = null;
                providerFactory.AlertDownloadProvider.OnDownload += (sender, e) => downloaded = e.Alerts;

                providerFactory.AlertDownloadProvider.Download(null);
                Assert.Equal(MspConnectionStatus.Disconnected, providerFactory.MemoryCacheProvider.MspStatus.ConnectionStatus);
                Assert.True(profile.GetLabTechConnectorAuthenticationDetails().ReAuthenticationRequired);

                providerFactory.AlertDownloadProvider.Download(null);
                Assert.Equal(MspConnectionStatus.Connected, providerFactory.MemoryCacheProvider.MspStatus.ConnectionStatus);
                Assert.NotEqual("forged", profile.GetLabTechConnectorAuthenticationDetails().JsonWebToken);
                Assert.Equal("a1", Assert.Single(downloaded.Alerts).AlertId);
            }
        }

        /// <summary>
        /// Runs once from each tab. Unregistering from either tab must clear the saved
        /// authentication and MSP details, and the server must refuse the old login. Both tabs must
        /// also switch to their unregistered controls.
        /// </summary>
        [Theory]
        [InlineData(PluginMode.AlertTab)]
        [InlineData(PluginMode.ConfigurationTab)]
        public void UnregisterFromEitherTabForgetsTheConnectorAndReturnsBothTabsToRegistration(PluginMode unregisterFrom)
        {
            using (var server = new ConnectorApiServer())
            {
                var providerFactory = Register(server);
                // The login details are kept before unregistering, to show afterwards that the
                // server no longer accepts them.
                var login = providerFactory.ProfileFolderProvider.GetLabTechConnectorLoginDetails();
                var alertsTab = new BaseAlertControl(AlertControlMode.Registered, providerFactory, PluginMode.AlertTab);
                var configurationTab = new BaseAlertControl(AlertControlMode.Registered, providerFactory, PluginMode.ConfigurationTab);
                using (Show(alertsTab, configurationTab))
                {
                    // Show leaves the last page selected, so the page holding the chosen tab is
                    // selected before its button is clicked.
                    var tab = unregisterFrom == PluginMode.AlertTab ? alertsTab : configurationTab;
                    ((TabControl)tab.Parent.Parent).SelectedTab = (TabPage)tab.Parent;
                    Ui.ClickAndAnswer(tab, "unregister", "Yes");

                    // The alerts tab must show a RedirectControl and the configuration tab a
                    // WizardControl, the same controls TabsTests expects when nothing is
                    // registered.
                    Ui.WaitFor(() => alertsTab.Controls.OfType<RedirectControl>().Any(control => !control.IsDisposed)
                        && configurationTab.Controls.OfType<WizardControl>().Any(control => !control.IsDisposed));
                    Assert.Null(providerFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails());
                    Assert.Null(providerFactory.ProfileFolderProvider.GetLabTechConnectorMspDetails());
                    // InvalidAgentPassword for the old login shows the registration was removed on
                    // the server as well as in the profile.
                    Assert.Equal(
                        AgentConnectionStatus.InvalidAgentPassword,
                        providerFactory.CmcApiProvider.Authenticate(login, ConnectorApiServer.EntityId, providerFactory.ProfileFolderProvider.GetLabTechConnectorIdentifier()).AgentConnectionStatus);
                }
            }
        }

        /// <summary>
        /// With the profile broken, two message boxes must appear in order: the Unregister
        /// confirmation, answered Yes, then a box captioned ValtaRix, answered OK.
        /// </summary>
        [Theory]
        [InlineData(PluginMode.AlertTab)]
        [InlineData(PluginMode.ConfigurationTab)]
        public void UnregisterThatCannotClearTheProfileShowsAnError(PluginMode unregisterFrom)
        {
            using (var server = new ConnectorApiServer())
            {
                var providerFactory = Register(server);
                var tab = new BaseAlertControl(AlertControlMode.Registered, providerFactory, unregisterFrom);
                using (Show(tab))
                {
                    BreakProfile(providerFactory);
                    Assert.Equal(new[] { "Unregister", "ValtaRix" }, Ui.ClickAndAnswer(tab, "unregister", "Yes", "OK"));
                }
            }
        }
    }
}
