/*
 * Hosts the plugin's alert control in two standalone windows: Main builds an alert-tab form, and
 * once that form loads, a second form in configuration mode is shown beside it. RunTab wraps one
 * BaseAlertControl in a TabPage inside a TabControl. It picks registered or unregistered mode by
 * whether stored connector authentication details exist. In configuration mode the tab page gets
 * status icons when it is parented, and the control's status events switch between them. The
 * static tabPage and tabControl fields are overwritten by every RunTab call and by both handlers,
 * so they hold whichever page was touched last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.ConnectWise;
using WelleRix.Plugins.LabTech.ConnectWise.UserControls;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using WelleRix.Plugins.LabTech.Providers;
using WelleRix.Plugins.LabTech.Resources;

namespace WelleRix.Plugins.LabTech
{
    internal static class Program
    {
        private static IProviderFactory providerFactory;
        private static TabPage tabPage;
        private static TabControl tabControl;

        [STAThread]
        private static void Main()
        {
            // One factory, built with a null argument, is shared by both forms.
            providerFactory = new ProviderFactory(null);
            var form = RunTab(PluginMode.AlertTab);
            form.Load += AlertTab_Load;
            Application.Run(form);
        }

        /// <summary>
        /// Runs inside the message loop started by Application.Run, so the configuration form opens
        /// only after the alert-tab form is being shown.
        /// </summary>
        private static void AlertTab_Load(object sender, EventArgs e)
        {
            RunTab(PluginMode.ConfigurationTab).Show();
        }

        private static Form RunTab(PluginMode pluginMode)
        {
            var form = new Form
            {
                Size = new Size(850, 350),
                StartPosition = FormStartPosition.CenterScreen
            };

            tabControl = new TabControl();
            tabPage = new TabPage
            {
                Text = Globals.TabName,
            };

            // Mode is decided once, when the form is built: Unregistered if no authentication
            // details are stored, Registered otherwise.
            var alertUserControl = new BaseAlertControl((providerFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails() == null) ? AlertControlMode.Unregistered : AlertControlMode.Registered, providerFactory, pluginMode);

            tabPage.Controls.Add(alertUserControl);
            alertUserControl.Dock = DockStyle.Fill;
            alertUserControl.BringToFront();
            if (pluginMode == PluginMode.ConfigurationTab)
            {
                alertUserControl.OnUpdateStatus += UserControl_OnUpdateStatus;
                // The handler is attached before the page is added to tabControl, so that Add
                // raises ParentChanged and the icon list is set up straight away.
                tabPage.ParentChanged += TabPage_ParentChanged;
            }

            tabControl.Controls.Add(tabPage);
            tabPage.Dock = DockStyle.Fill;
            tabPage.BringToFront();
            tabControl.Dock = DockStyle.Fill;
            tabControl.BringToFront();

            form.Controls.Add(tabControl);
            alertUserControl.Dock = DockStyle.Fill;
            alertUserControl.BringToFront();
            return form;
        }

        private static void TabPage_ParentChanged(object sender, EventArgs e)
        {
            // Returns without change when the page has no TabControl parent, for example when its
            // Parent becomes null on removal.
            tabPage = sender as TabPage;
            tabControl = tabPage?.Parent as TabControl;
            if (tabPage == null || tabControl == null)
                return;

            // A new ImageList replaces any earlier one on every reparenting, so the three keyed
            // icons are then added to an empty list.
            tabControl.ImageList = new ImageList();
            if (!tabControl.ImageList.Images.ContainsKey("ALT_PRIMARY"))
                tabControl.ImageList.Images.Add("ALT_PRIMARY", UiResources.circle_primary);

            if (!tabControl.ImageList.Images.ContainsKey("ALT_WARNING"))
                tabControl.ImageList.Images.Add("ALT_WARNING", UiResources.circle_warning);

            if (!tabControl.ImageList.Images.ContainsKey("ALT_SUCCESS"))
                tabControl.ImageList.Images.Add("ALT_SUCCESS", UiResources.circle_success);

            // A freshly parented page starts on the neutral primary icon.
            tabPage.ImageIndex = tabControl.ImageList.Images.IndexOfKey("ALT_PRIMARY");
        }

        /// <summary>
        /// Page and tab control are taken from the sending control's parents rather than from the
        /// static fields, which a later RunTab call may have overwritten.
        /// </summary>
        private static void UserControl_OnUpdateStatus(object sender, StatusChangedEventArgs e)
        {
            //Needs control to invoke on main thread.
            tabPage = (sender as BaseAlertControl)?.Parent as TabPage;
            tabControl = tabPage?.Parent as TabControl;

            if (tabPage == null || tabControl == null || e == null)
                return;

            // None maps to the primary icon, Success to success and Warning to warning; any other
            // status leaves the current icon unchanged.
            switch (e.CmcConnectionStatus)
            {
                case CmcConnectionStatus.None:
                    tabPage.Invoke((MethodInvoker)(() =>
                        tabPage.ImageIndex = tabControl.ImageList.Images.IndexOfKey("ALT_PRIMARY")));
                    break;
                case CmcConnectionStatus.Success:
                    tabPage.Invoke((MethodInvoker)(() =>
                        tabPage.ImageIndex = tabControl.ImageList.Images.IndexOfKey("ALT_SUCCESS")));
                    break;
                case CmcConnectionStatus.Warning:
                    tabPage.Invoke((MethodInvoker)(() =>
                        tabPage.ImageIndex = tabControl.ImageList.Images.IndexOfKey("ALT_WARNING")));
                    break;
            }
        }
    }
}
