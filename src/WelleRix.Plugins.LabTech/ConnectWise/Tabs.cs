using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using WelleRix.Plugins.LabTech.ConnectWise.UserControls;
using WelleRix.Plugins.LabTech.Contracts.AgentApi.Access;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
// ReSharper disable InconsistentNaming

namespace WelleRix.Plugins.LabTech.ConnectWise
{
    using System.IO;
    using System.Windows.Forms.VisualStyles;

    using WelleRix.Plugins.LabTech.Providers;
    using WelleRix.Plugins.LabTech.Resources;

    using global::LabTech.Interfaces;

    /// <summary>
    /// Defines the tabs used in the main screen.
    /// </summary>
    // ReSharper disable once ArrangeThisQualifier
    public class Tabs : ITabs
    {
        private IProviderFactory ProviderFactory;
        private AgentIdentifier AgentIdentifier;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            // Version is a double formatted with the current culture during concatenation. A value
            // of 2 gives "ValtaRix - v2".
            get { return Globals.Name + @" - v" + Globals.Version; }
        }
        /// <summary>
        /// Called when [plugin load].
        /// </summary>
        /// <param name="controlCenter">The control center.</param>
        /// <exception cref="System.ArgumentNullException">controlCenter</exception>
        public void Initialize(IControlCenter controlCenter)
        {
            // Every other member dereferences ProviderFactory, so a null control center is
            // rejected here rather than failing later.
            if (controlCenter == null)
            {
                throw new ArgumentNullException("controlCenter");
            }

            // The factory has to exist before HandlePluginPrerequisites runs, because every step
            // there goes through it.
            this.ProviderFactory = new ProviderFactory(controlCenter);

            HandlePluginPrerequisites();
        }
        /// <summary>
        /// Called when unloading this instance.
        /// </summary>
        public void Decommision()
        {
            // Downloads stop before the factory is released. After this, Initialize must run again
            // before any other member is used.
            this.ProviderFactory.AlertDownloadProvider.Stop();
            this.ProviderFactory = null;
        }

        /// <summary>
        /// Order matters here: folders, then the version check, then database requirements, then
        /// starting downloads. The version check decides whether the database is cleaned.
        /// </summary>
        private void HandlePluginPrerequisites()
        {
            // The version file lives under the profile folder. File.WriteAllText throws if that
            // folder is missing, and that would flag a cleanup.
            this.ProviderFactory.ProfileFolderProvider.SetupLabTechDirectoryStructure();

            var shouldCleanDatabase = false;
            // Outcomes: no file means write it with no cleanup; a different version means cleanup
            // and rewrite; any exception means cleanup.
            try
            {
                this.ProviderFactory.LogProvider.Trace(
                    MethodBase.GetCurrentMethod()
                        .Name,
                    "Attempting to Check Plugin Version");
                if (!File.Exists(this.ProviderFactory.ProfileFolderProvider.LabtechPluginVersion))
                {
                    this.ProviderFactory.LogProvider.Trace(
                        MethodBase.GetCurrentMethod()
                            .Name,
                        "Version File not present on disk - Creating.");
                    // InvariantCulture keeps the stored text the same on every locale, for example
                    // 2.5 is written as "2.5", never "2,5".
                    File.WriteAllText(this.ProviderFactory.ProfileFolderProvider.LabtechPluginVersion, Globals.Version.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    this.ProviderFactory.LogProvider.Trace(
                        MethodBase.GetCurrentMethod()
                            .Name,
                        "Version File found on disk - Reading.");
                    // The comparison is exact, so trailing whitespace or a newline in the file
                    // counts as a mismatch and triggers cleanup.
                    if (!File.ReadAllText(this.ProviderFactory.ProfileFolderProvider.LabtechPluginVersion)
                        .Equals(Globals.Version.ToString(CultureInfo.InvariantCulture)))
                    {
                        this.ProviderFactory.LogProvider.Trace(
                            MethodBase.GetCurrentMethod()
                                .Name,
                            "Version Mismatch - Flagging Database Cleanup.");
                        shouldCleanDatabase = true;
                        // The file is rewritten so the next load sees a match and does not clean
                        // again. If this write throws, the catch still leaves the flag set.
                        File.WriteAllText(this.ProviderFactory.ProfileFolderProvider.LabtechPluginVersion, Globals.Version.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (Exception ex)
            {
                // When the version state cannot be read or written, the database is cleaned rather
                // than left as is.
                shouldCleanDatabase = true;
                this.ProviderFactory.LogProvider.Trace(ex, MethodBase.GetCurrentMethod().Name);
            }

            // This runs whether or not the version check succeeded.
            this.ProviderFactory.DatabaseProvider.HandleDataRequirements(shouldCleanDatabase);

            this.AgentIdentifier = this.ProviderFactory.ProfileFolderProvider.GetLabTechConnectorIdentifier();

            // Downloads start only when stored authentication details exist. An unregistered
            // plugin does not download.
            if (this.ProviderFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails() != null)
            {
                this.ProviderFactory.AlertDownloadProvider.Start();
            }
        }

        /// <summary>
        /// Called when to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage AlertsInit()
        {
            try
            {
                var tabPage = new TabPage(Globals.TabName);

                // The mode is fixed from the authentication details that exist when the tab is
                // built.
                var baseAlertControl = new BaseAlertControl(
                    this.ProviderFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails() == null
                        ? AlertControlMode.Unregistered
                        : AlertControlMode.Registered,
                    this.ProviderFactory,
                    PluginMode.AlertTab) { Dock = DockStyle.Fill };
                baseAlertControl.BringToFront();
                // Download status changes drive the tab icon through this handler.
                baseAlertControl.OnUpdateStatus += this.BaseAlertControl_OnUpdateStatus;
                tabPage.Controls.Add(baseAlertControl);

                // The icon images can only be added once the page has a TabControl parent. At this
                // point it has none, so the setup waits for ParentChanged.
                tabPage.ParentChanged += this.AlertTabPage_ParentChanged;

                return tabPage;
            }
            catch (Exception ex)
            {
                this.ProviderFactory.LogProvider.Trace(ex, MethodBase.GetCurrentMethod().Name);
                // Failures are logged and null is returned instead of throwing.
                return null;
            }
        }

        /// <summary>
        /// Status events can arrive off the UI thread, because manual downloads run on a Task. For
        /// that reason ImageIndex is set through Invoke.
        /// </summary>
        private void BaseAlertControl_OnUpdateStatus(object sender, StatusChangedEventArgs e)
        {
            try
            {

                var baseAlertControl = sender as BaseAlertControl;

                var tabPage = baseAlertControl?.Parent as TabPage;
                var tabControl = tabPage?.Parent as TabControl;

                // Before the page is attached to a TabControl there is nothing to update, and the
                // event is dropped.
                if (tabControl == null || e == null)
                {
                    return;
                }

                // Any status other than the three listed leaves the icon unchanged.
                switch (e.CmcConnectionStatus)
                {
                    case CmcConnectionStatus.None:
                        {
                            tabPage.Invoke(
                                (MethodInvoker)(() =>
                            {
                                // IndexOfKey returns -1 for a key that was never added, which
                                // leaves the page with no icon.
                                tabPage.ImageIndex = tabControl.ImageList.Images.IndexOfKey("ALT_PRIMARY");
                            }));
                            break;
                        }
                    case CmcConnectionStatus.Success:
                        {
                            tabPage.Invoke(
                                (MethodInvoker)(() =>
                                    {
                                        tabPage.ImageIndex = tabControl.ImageList.Images.IndexOfKey("ALT_SUCCESS");
                                    }));
                            break;
                        }
                    case CmcConnectionStatus.Warning:
                        {
                            tabPage.Invoke(
                                (MethodInvoker)(() =>
                                {
                                    tabPage.ImageIndex = tabControl.ImageList.Images.IndexOfKey("ALT_WARNING");
                                }));

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                this.ProviderFactory.LogProvider.Trace(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void AlertTabPage_ParentChanged(object sender, EventArgs e)
        {
            try
            {
                var tabPage = sender as TabPage;

                var tabControl = tabPage?.Parent as TabControl;
                if (tabControl == null)
                {
                    return;
                }

                // If the TabControl has no ImageList, this throws and the exception is logged. The
                // ContainsKey guards keep one entry per key when the page is re-parented.
                if (!tabControl.ImageList.Images.ContainsKey("ALT_PRIMARY"))
                {
                    tabControl.ImageList.Images.Add("ALT_PRIMARY", UiResources.circle_primary);
                }

                if (!tabControl.ImageList.Images.ContainsKey("ALT_WARNING"))
                {
                    tabControl.ImageList.Images.Add("ALT_WARNING", UiResources.circle_warning);
                }

                if (!tabControl.ImageList.Images.ContainsKey("ALT_SUCCESS"))
                {
                    tabControl.ImageList.Images.Add("ALT_SUCCESS", UiResources.circle_success);
                }

                // A newly attached page always starts on the primary icon, whatever the last
                // status was.
                tabPage.ImageIndex = tabControl.ImageList.Images.IndexOfKey("ALT_PRIMARY");
            }
            catch (Exception ex)
            {
                this.ProviderFactory.LogProvider.Trace(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        public void AlertsClose()
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage ConfigInit()
        {
            try
            {
                var tabPage = new TabPage(Globals.TabName);
                // Unlike AlertsInit, the configuration tab wires neither status updates nor
                // ParentChanged, so it never shows a status icon.
                var baseAlertControl = new BaseAlertControl(
                    this.ProviderFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails() == null
                        ? AlertControlMode.Unregistered
                        : AlertControlMode.Registered,
                    this.ProviderFactory,
                    PluginMode.ConfigurationTab) { Dock = DockStyle.Fill };
                baseAlertControl.BringToFront();
                
                tabPage.Controls.Add(baseAlertControl);

                return tabPage;
            }
            catch (Exception ex)
            {
                this.ProviderFactory.LogProvider.Trace(ex, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        public void ConfigClose()
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage ClientInit(int id)
        {
            // No tab is provided for this context. The same applies to every Init method below
            // that returns null.
            return null;
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void ClientClose(int id)
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage LocationInit(int id)
        {
            return null;
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void LocationClose(int id)
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage ComputerInit(int id)
        {
            return null;
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void ComputerClose(int id)
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage DeviceInit(int id)
        {
            return null;
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void DeviceClose(int id)
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage GroupInit(int id)
        {
            return null;
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void GroupClose(int id)
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage TicketInit(int id)
        {
            return null;
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void TicketClose(int id)
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage SearchInit()
        {
            return null;
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        public void SearchClose()
        {
        }
        /// <summary>
        /// Called to initialize the tab for viewing in LabTech.
        /// </summary>
        /// <returns>A <see cref="TabPage" /> set with the tab properties defined.</returns>
        public TabPage MonitorsInit()
        {
            return null;
        }
        /// <summary>
        /// Called when closing the tab.
        /// </summary>
        public void MonitorsClose()
        {
        }
    }
}
