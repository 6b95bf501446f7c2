/*
 * Checks the plug-in's controls without a server. It checks which single child BaseAlertControl
 * shows for each tab and registration state, and how the wizard checks its e-mail and password
 * fields. A registration is imitated by saving authentication details in a fresh profile.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.ConnectWise.UserControls;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Connector;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Providers;
using Xunit;

namespace WelleRix.Plugins.LabTech.Tests
{
    public class TabsTests
    {
        /// <summary>
        /// Unregistered: the alerts tab shows a RedirectControl and the configuration tab a
        /// WizardControl. Registered: they show an AlertControl and a RegisteredControl.
        /// </summary>
        [Theory]
        [InlineData(PluginMode.AlertTab, false, typeof(RedirectControl))]
        [InlineData(PluginMode.ConfigurationTab, false, typeof(WizardControl))]
        [InlineData(PluginMode.AlertTab, true, typeof(AlertControl))]
        [InlineData(PluginMode.ConfigurationTab, true, typeof(RegisteredControl))]
        public void EachTabShowsTheControlItsModeCallsFor(PluginMode pluginMode, bool registered, System.Type expected)
        {
            Profile.New();
            var providerFactory = new ProviderFactory(null);
            providerFactory.ProfileFolderProvider.SetupLabTechDirectoryStructure();
            if (registered)
            {
                providerFactory.ProfileFolderProvider.SetLabTechConnectorAuthenticationDetails(new ConnectorAuthenticationDetails { EntityId = "e1", JsonWebToken = "t" });
            }

            // The mode follows whether authentication details can be read back; null gives
            // Unregistered.
            var mode = providerFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails() == null ? AlertControlMode.Unregistered : AlertControlMode.Registered;
            var control = new BaseAlertControl(mode, providerFactory, pluginMode);

            Assert.Equal(expected, Assert.Single(control.Controls.Cast<Control>()).GetType());
        }

        [Fact]
        public void WizardStaysOnStepTwoUntilAValidEmailAndPasswordAreEntered()
        {
            Profile.New();
            var wizard = new WizardControl(new ProviderFactory(null));
            // The wizard's handler is called through reflection with null sender and arguments, so
            // no form has to be shown.
            var next = typeof(WizardControl).GetMethod("next_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            var step = wizard.Controls.Find("wizardStep", false).Single();

            next.Invoke(wizard, new object[] { null, null });
            Assert.Equal("Step 2", step.Text);
            // The error label is looked up after the first step is shown.
            var error = wizard.Controls.Find("lblError", true).Single();

            // With an empty e-mail, the wizard stays on step 2 and asks for a valid address.
            next.Invoke(wizard, new object[] { null, null });
            Assert.Equal("Step 2", step.Text);
            Assert.Equal("Enter a valid e-mail address.", error.Text);

            // A valid e-mail with an empty password still stays on step 2, now asking for the
            // password.
            wizard.Controls.Find("email", true).Single().Text = "msp@example.com";
            next.Invoke(wizard, new object[] { null, null });
            Assert.Equal("Step 2", step.Text);
            Assert.Equal("Enter your password.", error.Text);
        }
    }
}
