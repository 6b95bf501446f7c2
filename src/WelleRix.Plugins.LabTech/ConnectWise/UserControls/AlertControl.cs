/*
 * Shows the connector's connection state, the MSP's name and email, and how many alerts were
 * downloaded in the last hour. It also offers buttons to check for alerts now or to unregister.
 * The constructor subscribes to the alert download provider's OnDownload and OnProgress events.
 * Those handlers route their UI changes through InvokeHelper.SafeInvoke or Control.Invoke. A
 * successful download switches to the Connected view, refreshes the history and last-download
 * labels, and starts a one-shot timer that re-arms itself every minute to recount history. The
 * history dictionary, last download time and MSP status live in the shared memory cache provider,
 * and unregistering resets all three.
 */
namespace WelleRix.Plugins.LabTech.ConnectWise.UserControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Contracts.Data;
    using Contracts.Enums;
    using Helpers;
    using Providers;
    using Resources;
    using Task = System.Threading.Tasks.Task;

    public class AlertControl : UserControl
    {
        public delegate void UnregisterHandler(object sender, EventArgs e);

        public delegate void StatusUpdateHandler(object sender, StatusChangedEventArgs e);

        /// <summary>
        /// Raised from the finally block of unregister_Click only after the user confirmed with
        /// Yes, so it fires even when a later unregister step threw.
        /// </summary>
        public event UnregisterHandler OnUnregister;

        /// <summary>
        /// Carries Success after a successful download, or on Load when the cache already reports
        /// Connected, and Warning after a failed download.
        /// </summary>
        public event StatusUpdateHandler OnUpdateStatus;




        /// <summary>
        /// Supplies every collaborator used here: download, logging, memory cache, profile folder
        /// and API providers. It is set once and is guaranteed non-null by the constructor check.
        /// </summary>
        private readonly Contracts.Interfaces.IProviderFactory providerFactory;

        /// <summary>
        /// A null value means the refresh timer is not running, and StartAlertControlUiTimer relies
        /// on that to avoid creating a second timer.
        /// </summary>
        private System.Threading.Timer alertControlUiTimer;


        /// <summary>
        /// The download handlers are attached before the controls exist and are detached only in
        /// PartialDispose.
        /// </summary>
        public AlertControl(Contracts.Interfaces.IProviderFactory providerFactory)
        {
            if (providerFactory == null)
            {
                throw new ArgumentNullException(nameof(providerFactory));
            }

            this.providerFactory = providerFactory;

            // Event Registration
            this.providerFactory.AlertDownloadProvider.OnDownload += AlertDownloadProvider_OnDownload;
            this.providerFactory.AlertDownloadProvider.OnProgress += AlertDownloadProvider_OnProgress;

            // Controls
            this.InitializeComponent();
            // Resource strings replace the designer's placeholder texts, and the MSP labels stay
            // blank until Load fills them.
            this.paneLogo.Image = UiResources.Avmb;
            this.mspHeading.Text = UiResources.Alert_Control_Msp_Heading;
            this.lastDownloaded.Text = UiResources.Alert_Control_Downloading_Alerts;
            this.nextDownload.Text = UiResources.Alert_Control_Next_Download;
            this.mspEmail.Text = string.Empty;
            this.mspName.Text = string.Empty;
            this.history.Text = string.Empty;
        }

        #region Private Methods

        /// <summary>
        /// The timer is created dormant (both times Infinite) and then fired once immediately with
        /// Change(0, Infinite). Later runs come only from the callback re-arming itself. Exceptions
        /// are logged rather than rethrown.
        /// </summary>
        private void StartAlertControlUiTimer()
        {
            try
            {
                if (this.alertControlUiTimer == null)
                {
                    this.alertControlUiTimer = new System.Threading.Timer(OnAlertControlUiTimerElapsed, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    this.alertControlUiTimer.Change(0, System.Threading.Timeout.Infinite);
                }
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clearing the field after disposal lets the next StartAlertControlUiTimer create a fresh
        /// timer, and the null-conditional call makes repeated stops harmless.
        /// </summary>
        private void StopAlertControlUiTimer()
        {
            try
            {
                this.alertControlUiTimer?.Dispose();
                this.alertControlUiTimer = null;
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Because the period is Infinite, the next run is scheduled
        /// only after this one finishes, so runs never overlap. If the timer was stopped meanwhile,
        /// the null-conditional call skips re-arming.
        /// </summary>
        private void OnAlertControlUiTimerElapsed(object state)
        {
            try
            {
                this.ProcessAlertHistoryCount();

                // Update the timer
                this.alertControlUiTimer?.Change(60000, System.Threading.Timeout.Infinite); // 1 min
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// On success this applies the Connected view, refreshes the labels and starts the timer,
        /// which is a no-op if it is already running. On failure it applies the Disconnected view
        /// and leaves any running timer alone. Either way it then reports the status to
        /// OnUpdateStatus listeners, and UI exceptions are logged.
        /// </summary>
        private void AlertDownloadProvider_OnDownload(object sender, AlertDownloadEventArgs e)
        {
            try
            {
                if (e.SuccessfulDownload)
                {
                    this.ToggleUiView(AlertControlStatus.Connected);
                    this.UpdateView();
                    this.StartAlertControlUiTimer();
                }
                else
                {
                    this.ToggleUiView(AlertControlStatus.Disconnected);
                }

                this.OnUpdateStatus?.Invoke(this, new StatusChangedEventArgs(e.SuccessfulDownload ? CmcConnectionStatus.Success : CmcConnectionStatus.Warning));
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The error label's visibility follows HasError independently of the stage. Both the
        /// Authenticating and Downloading stages disable the check button, hide the last-download
        /// label and show the stage text in its place. Any other stage only hides the progress
        /// label. The button is re-enabled later by ToggleUiView(Connected). This handler has no
        /// try/catch, so exceptions reach whatever raised the event.
        /// </summary>
        private void AlertDownloadProvider_OnProgress(object sender, AlertProgressEventArgs e)
        {
            if (e.HasError)
            {
                InvokeHelper.SafeInvoke(this.lblDownloadError,
                    () => { this.lblDownloadError.Show(); });
            }
            else
            {
                InvokeHelper.SafeInvoke(this.lblDownloadError,
                    () => { this.lblDownloadError.Hide(); });
            }

            switch (e.Status)
            {
                case Contracts.Enums.Common.AlertDownloadProgress.Authenticating:
                    this.downloadAndProcess.Invoke((MethodInvoker)delegate { this.downloadAndProcess.Enabled = false; });
                    InvokeHelper.SafeInvoke(this.lastDownloaded,
                        () => { this.lastDownloaded.Hide(); });
                    InvokeHelper.SafeInvoke(this.downloadProgress,
                        () => { this.downloadProgress.Show(); });
                    InvokeHelper.SafeInvoke(this.downloadProgress,
                        () => { this.downloadProgress.Text = UiResources.Alert_Control_Authenticating; });
                    break;
                case Contracts.Enums.Common.AlertDownloadProgress.Downloading:
                    this.downloadAndProcess.Invoke((MethodInvoker)delegate { this.downloadAndProcess.Enabled = false; });
                    InvokeHelper.SafeInvoke(this.lastDownloaded,
                        () => { this.lastDownloaded.Hide(); });
                    InvokeHelper.SafeInvoke(this.downloadProgress,
                        () => { this.downloadProgress.Show(); });
                    InvokeHelper.SafeInvoke(this.downloadProgress,
                        () => { this.downloadProgress.Text = UiResources.Alert_Control_Downloading; });
                    break;
                default:
                    InvokeHelper.SafeInvoke(this.downloadProgress,
                        () => { this.downloadProgress.Hide(); });
                    break;

            }
        }

        /// <summary>
        /// The history count is refreshed first, and UpdateLastDownloadedTime also hides the
        /// progress label.
        /// </summary>
        private void UpdateView()
        {
            this.ProcessAlertHistoryCount();
            this.UpdateLastDownloadedTime();
        }

        /// <summary>
        /// Assigns label text directly without marshalling, so it must run on the UI thread, as it
        /// does from Load. It also expects RequestedEntityDetails to be non-null.
        /// </summary>
        private void UpdateMspDetails(MspDetails mspDetails)
        {
            this.mspName.Text = mspDetails.RequestedEntityDetails.DisplayName;
            this.mspEmail.Text = mspDetails.RequestedEntityDetails.DefaultContactEmail;
        }

        /// <summary>
        /// Entries are keyed by download time, and each value is a count. Entries older than one
        /// hour before DateTime.Now are removed, then the remaining counts are summed. For example,
        /// with entries at 10:05 holding 3 and 10:40 holding 2, a run at 11:10 removes the first
        /// and totals 2. The keys are copied with ToList first because removing entries while
        /// enumerating Keys would throw.
        /// </summary>
        private void ProcessAlertHistoryCount()
        {
            try
            {
                // Run job to remove items over an hour old
                var keysToRemove = this.providerFactory.MemoryCacheProvider.AlertDownloadHistory.Keys.Where(x => x < DateTime.Now.AddHours(-1)).ToList();
                foreach (var key in keysToRemove)
                {
                    this.providerFactory.MemoryCacheProvider.AlertDownloadHistory.Remove(key);
                }

                // Evaluate if show history or error
                var total = this.providerFactory.MemoryCacheProvider.AlertDownloadHistory.Values.Sum();
                // A total of 0 keeps the no-alerts text, 1 uses the singular resource, and
                // anything larger builds a sentence around the number.
                var message = UiResources.Alert_Control_No_Alerts;
                if (total > 0)
                {
                    message = total == 1
                        ? UiResources.Alert_Control_One_Alert
                        : $"{UiResources.Alert_Control_Downloaded} {total} {UiResources.Alert_Control_Alerts_Last_Hour}";
                }

                InvokeHelper.SafeInvoke(this.history, () => { this.history.Text = message; });
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The progress label is hidden whatever happens next. A default LastDownloadedTime, as
        /// before any download or after unregister resets it, returns early and leaves the
        /// last-download label unchanged. Otherwise the time is shown as abbreviated day name,
        /// two-digit day, abbreviated month, four-digit year and 24-hour time, using the current
        /// culture's names.
        /// </summary>
        private void UpdateLastDownloadedTime()
        {
            try
            {
                InvokeHelper.SafeInvoke(this.downloadProgress, () => { this.downloadProgress.Hide(); });

                if (this.providerFactory.MemoryCacheProvider.LastDownloadedTime == default(DateTime))
                    return;

                InvokeHelper.SafeInvoke(this.lastDownloaded, () => { this.lastDownloaded.Text = $"{UiResources.Alert_Control_Last_Downloaded} " + this.providerFactory.MemoryCacheProvider.LastDownloadedTime.ToString(@"ddd, dd MMM yyyy HH:mm"); });
                InvokeHelper.SafeInvoke(this.lastDownloaded, () => { this.lastDownloaded.Show(); });
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The confirmation defaults to No (Button2). On Yes, the flag is set before any step runs,
        /// so OnUnregister still fires if a step throws. In that case the error box appears first
        /// and the event follows. The steps stop downloading, unregister with the stored
        /// authentication details, detach this control, clear the directory structure and reset the
        /// three cached values.
        /// </summary>
        private void unregister_Click(object sender, EventArgs e)
        {
            var executedUnregister = false;
            try
            {
                var result = MessageBox.Show(UiResources.Unregister_Message, 
                                             UiResources.Unregister_Header,
                                             MessageBoxButtons.YesNo, 
                                             MessageBoxIcon.Question, 
                                             MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes)
                {
                    executedUnregister = true;
                    this.providerFactory.AlertDownloadProvider.Stop();
                    this.providerFactory.CmcApiProvider.Unregister(this.providerFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails());
                    this.PartialDispose();
                    this.providerFactory.ProfileFolderProvider.ClearLabTechDirectoryStructure();
                    this.providerFactory.MemoryCacheProvider.MspStatus = new MspStatus();
                    this.providerFactory.MemoryCacheProvider.AlertDownloadHistory = new System.Collections.Generic.Dictionary<DateTime, int>();
                    this.providerFactory.MemoryCacheProvider.LastDownloadedTime = default(DateTime);
                }
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
                MessageBox.Show(UiResources.Generic_Error, UiResources.Generic_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                if (executedUnregister)
                {
                    this.OnUnregister?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Each state sets the status bar colour, the heading, the downloaded panel and button
        /// visibility, and the side image. Only Connected shows the download panel and re-enables
        /// the check button. Control.Invoke blocks until the UI thread has run each delegate.
        /// </summary>
        private void ToggleUiView(AlertControlStatus alertControlStatus)
        {
            switch (alertControlStatus)
            {
                case AlertControlStatus.Loading:
                    statusPanel.Invoke((MethodInvoker)delegate
                    {
                        statusPanel.BackColor = ColorTranslator.FromHtml(@"#428BCA");
                    });
                    connectionHeading.Invoke((MethodInvoker)delegate
                    {
                        connectionHeading.Text = UiResources.Alert_Control_Heading_Loading;
                    });
                    downloadedPanel.Invoke((MethodInvoker)delegate
                    {
                        downloadedPanel.Hide();
                    });
                    this.downloadAndProcess.Invoke((MethodInvoker)delegate
                    {
                        this.downloadAndProcess.Hide();
                    });
                    panePicture.Invoke((MethodInvoker)delegate
                    {
                        panePicture.Image = UiResources.Lannoto;
                    });
                    break;

                case AlertControlStatus.Connected:
                    statusPanel.Invoke((MethodInvoker)delegate
                    {
                        statusPanel.BackColor = ColorTranslator.FromHtml(@"#5EBD5E");
                    });
                    connectionHeading.Invoke((MethodInvoker)delegate
                    {
                        connectionHeading.Text = UiResources.Alert_Control_Heading_Connected;
                    });
                    downloadedPanel.Invoke((MethodInvoker)delegate
                    {
                        downloadedPanel.Show();
                    });
                    this.downloadAndProcess.Invoke((MethodInvoker)delegate
                    {
                        this.downloadAndProcess.Show();
                    });
                    this.downloadAndProcess.Invoke((MethodInvoker)delegate
                    {
                        this.downloadAndProcess.Enabled = true;
                    });
                    panePicture.Invoke((MethodInvoker)delegate
                    {
                        panePicture.Image = UiResources.Connected;
                    });
                    break;

                case AlertControlStatus.Disconnected:
                    statusPanel.Invoke((MethodInvoker)delegate
                    {
                        statusPanel.BackColor = ColorTranslator.FromHtml(@"#E66454");
                    });
                    connectionHeading.Invoke((MethodInvoker)delegate
                    {
                        connectionHeading.Text = UiResources.Alert_Control_Heading_Disconnected;
                    });
                    downloadedPanel.Invoke((MethodInvoker)delegate
                    {
                        downloadedPanel.Hide();
                    });
                    this.downloadAndProcess.Invoke((MethodInvoker)delegate
                    {
                        this.downloadAndProcess.Hide();
                    });
                    panePicture.Invoke((MethodInvoker)delegate
                    {
                        panePicture.Image = UiResources.Disconnected;
                    });
                    break;
            }
        }

        /// <summary>
        /// Starts in the Loading view. If no MSP details are stored, it returns at once, leaving
        /// that view and the designer texts of the unregister button and error label in place. When
        /// the cache already reports Connected, the Connected view is shown and Success is raised
        /// without waiting for a download. Otherwise the view changes on the first OnDownload. The
        /// refresh timer is not started here.
        /// </summary>
        private void AlertControl_Load(object sender, EventArgs e)
        {
            this.ToggleUiView(AlertControlStatus.Loading);
            this.downloadPicture.Image = UiResources.Downloaded;
            var details = this.providerFactory.ProfileFolderProvider.GetLabTechConnectorMspDetails();
            if (details == null) { return; } // Shouldn't happen

            this.UpdateMspDetails(details);
            if (this.providerFactory.MemoryCacheProvider.MspStatus.ConnectionStatus == MspConnectionStatus.Connected)
            {
                InvokeHelper.SafeInvoke(this.downloadProgress, () => { this.downloadProgress.Hide(); });

                this.ToggleUiView(AlertControlStatus.Connected);
                this.UpdateView();
                this.OnUpdateStatus?.Invoke(this, new StatusChangedEventArgs(CmcConnectionStatus.Success));
            }

            // Reached only after the details check, so the early return skips these texts.
            InvokeHelper.SafeInvoke(unregister, () => { unregister.Text = UiResources.AlertControl_unregister; });
            InvokeHelper.SafeInvoke(lblDownloadError, () => { lblDownloadError.Text = UiResources.Download_Parsing_Error; });

        }

        /// <summary>
        /// Shared by unregister and Dispose, so it can run twice. StopAlertControlUiTimer tolerates
        /// an already-null timer, and any exception is logged.
        /// </summary>
        private void PartialDispose()
        {
            try
            {
                this.StopAlertControlUiTimer();
                this.providerFactory.AlertDownloadProvider.OnDownload -= this.AlertDownloadProvider_OnDownload;
                this.providerFactory.AlertDownloadProvider.OnProgress -= this.AlertDownloadProvider_OnProgress;
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Checking and clearing Enabled on the UI thread stops quick repeat clicks from starting a
        /// second download. The download then runs on a thread-pool task, so the UI is not blocked,
        /// and its exceptions are not observed here. The button comes back when a successful
        /// download applies the Connected view.
        /// </summary>
        private void downloadAndProcess_Click(object sender, EventArgs e)
        {
            if (!this.downloadAndProcess.Enabled)
                return;

            this.downloadAndProcess.Enabled = false;
            new Task(() => this.providerFactory.AlertDownloadProvider.Download(null)).Start();
        }

        #endregion Private Methods

        #region Dispose

        /// <summary>
        /// PartialDispose runs whether or not disposing is true, before the designer components are
        /// released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.PartialDispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Component Designer generated code

        private IContainer components = null;
        private Panel contentPanel;
        private Button unregister;
        private Label connectionHeading;
        private Label mspHeading;
        private Label lastDownloaded;
        private Label history;
        private Label mspName;
        private Label mspEmail;
        private PictureBox panePicture;
        private Panel panel1;
        private Panel panel5;
        private Panel panel2;
        private Panel panel4;
        private Panel statusPanel;
        private Panel downloadedPanel;
        private PictureBox downloadPicture;
        private Panel panel7;
        /// <summary>
        /// downloadProgress and lastDownloaded sit at almost the same position (y 35 and 37), which
        /// is why the code shows one and hides the other.
        /// </summary>
        private Label downloadProgress;
        private Label lblDownloadError;
        private PictureBox paneLogo;
        private Label alertTabTitle;
        private Label nextDownload;
        private Button downloadAndProcess;

        /// <summary>
        /// Builds the fixed layout. Several texts set here are placeholders replaced in the
        /// constructor and in Load, and lblDownloadError and downloadProgress start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.contentPanel = new Panel();
            this.downloadedPanel = new Panel();
            this.nextDownload = new Label();
            this.lblDownloadError = new Label();
            this.downloadProgress = new Label();
            this.panel7 = new Panel();
            this.downloadPicture = new PictureBox();
            this.history = new Label();
            this.lastDownloaded = new Label();
            this.statusPanel = new Panel();
            this.connectionHeading = new Label();
            this.mspEmail = new Label();
            this.mspName = new Label();
            this.mspHeading = new Label();
            this.unregister = new Button();
            this.panePicture = new PictureBox();
            this.panel1 = new Panel();
            this.panel5 = new Panel();
            this.panel2 = new Panel();
            this.panel4 = new Panel();
            this.paneLogo = new PictureBox();
            this.alertTabTitle = new Label();
            this.downloadAndProcess = new Button();
            this.contentPanel.SuspendLayout();
            this.downloadedPanel.SuspendLayout();
            ((ISupportInitialize)this.downloadPicture).BeginInit();
            this.statusPanel.SuspendLayout();
            ((ISupportInitialize)this.panePicture).BeginInit();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.paneLogo).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.contentPanel.AutoScroll = true;
            this.contentPanel.BackColor = Color.White;
            this.contentPanel.Controls.Add(this.downloadedPanel);
            this.contentPanel.Controls.Add(this.statusPanel);
            this.contentPanel.Controls.Add(this.mspEmail);
            this.contentPanel.Controls.Add(this.mspName);
            this.contentPanel.Controls.Add(this.mspHeading);
            this.contentPanel.Location = new Point(150, 34);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new Size(645, 199);
            this.contentPanel.TabIndex = 12;
            // 
            // downloadedPanel
            // 
            this.downloadedPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.downloadedPanel.Controls.Add(this.nextDownload);
            this.downloadedPanel.Controls.Add(this.lblDownloadError);
            this.downloadedPanel.Controls.Add(this.downloadProgress);
            this.downloadedPanel.Controls.Add(this.panel7);
            this.downloadedPanel.Controls.Add(this.downloadPicture);
            this.downloadedPanel.Controls.Add(this.history);
            this.downloadedPanel.Controls.Add(this.lastDownloaded);
            this.downloadedPanel.Location = new Point(0, 109);
            this.downloadedPanel.Name = "downloadedPanel";
            this.downloadedPanel.Size = new Size(653, 90);
            this.downloadedPanel.TabIndex = 6;
            // 
            // nextDownload
            // 
            this.nextDownload.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.nextDownload.AutoSize = true;
            this.nextDownload.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.nextDownload.ForeColor = Color.FromArgb(66, 139, 202);
            this.nextDownload.Location = new Point(71, 53);
            this.nextDownload.Name = "nextDownload";
            this.nextDownload.Size = new Size(0, 13);
            this.nextDownload.TabIndex = 19;
            // 
            // lblDownloadError
            // 
            this.lblDownloadError.AutoSize = true;
            this.lblDownloadError.Font = new Font("Segoe UI", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblDownloadError.ForeColor = Color.FromArgb(230, 100, 84);
            this.lblDownloadError.Location = new Point(71, 75);
            this.lblDownloadError.Name = "lblDownloadError";
            this.lblDownloadError.Size = new Size(29, 12);
            this.lblDownloadError.TabIndex = 18;
            this.lblDownloadError.Text = "label1";
            this.lblDownloadError.Visible = false;
            // 
            // downloadProgress
            // 
            this.downloadProgress.AutoSize = true;
            this.downloadProgress.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.downloadProgress.Location = new Point(71, 35);
            this.downloadProgress.Name = "downloadProgress";
            this.downloadProgress.Size = new Size(105, 13);
            this.downloadProgress.TabIndex = 17;
            this.downloadProgress.Text = "downloadProgress";
            this.downloadProgress.Visible = false;
            // 
            // panel7
            // 
            this.panel7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel7.BackColor = SystemColors.Control;
            this.panel7.Location = new Point(-5, 1);
            this.panel7.Name = "panel7";
            this.panel7.Size = new Size(671, 1);
            this.panel7.TabIndex = 16;
            // 
            // downloadPicture
            // 
            this.downloadPicture.Location = new Point(18, 12);
            this.downloadPicture.Name = "downloadPicture";
            this.downloadPicture.Size = new Size(40, 40);
            this.downloadPicture.SizeMode = PictureBoxSizeMode.Zoom;
            this.downloadPicture.TabIndex = 3;
            this.downloadPicture.TabStop = false;
            // 
            // history
            // 
            this.history.AutoSize = true;
            this.history.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.history.ForeColor = Color.FromArgb(66, 139, 202);
            this.history.Location = new Point(71, 16);
            this.history.Name = "history";
            this.history.Size = new Size(43, 13);
            this.history.TabIndex = 2;
            this.history.Text = "history";
            // 
            // lastDownloaded
            // 
            this.lastDownloaded.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lastDownloaded.AutoSize = true;
            this.lastDownloaded.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lastDownloaded.ForeColor = Color.Black;
            this.lastDownloaded.Location = new Point(71, 37);
            this.lastDownloaded.Name = "lastDownloaded";
            this.lastDownloaded.Size = new Size(92, 13);
            this.lastDownloaded.TabIndex = 2;
            this.lastDownloaded.Text = "lastDownloaded";
            // 
            // statusPanel
            // 
            this.statusPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.statusPanel.BackColor = Color.FromArgb(70, 172, 70);
            this.statusPanel.Controls.Add(this.connectionHeading);
            this.statusPanel.Location = new Point(1, 0);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new Size(653, 32);
            this.statusPanel.TabIndex = 5;
            // 
            // connectionHeading
            // 
            this.connectionHeading.AutoSize = true;
            this.connectionHeading.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.connectionHeading.ForeColor = Color.White;
            this.connectionHeading.Location = new Point(8, 9);
            this.connectionHeading.Name = "connectionHeading";
            this.connectionHeading.Size = new Size(109, 13);
            this.connectionHeading.TabIndex = 0;
            this.connectionHeading.Text = "connectionHeading";
            // 
            // mspEmail
            // 
            this.mspEmail.AutoSize = true;
            this.mspEmail.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.mspEmail.Location = new Point(21, 79);
            this.mspEmail.Name = "mspEmail";
            this.mspEmail.Size = new Size(38, 13);
            this.mspEmail.TabIndex = 4;
            this.mspEmail.Text = "label1";
            // 
            // mspName
            // 
            this.mspName.AutoSize = true;
            this.mspName.Font = new Font("Segoe UI", 11F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.mspName.ForeColor = Color.FromArgb(66, 139, 202);
            this.mspName.Location = new Point(19, 59);
            this.mspName.Name = "mspName";
            this.mspName.Size = new Size(51, 20);
            this.mspName.TabIndex = 3;
            this.mspName.Text = "label1";
            // 
            // mspHeading
            // 
            this.mspHeading.AutoSize = true;
            this.mspHeading.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.mspHeading.Location = new Point(9, 41);
            this.mspHeading.Name = "mspHeading";
            this.mspHeading.Size = new Size(72, 13);
            this.mspHeading.TabIndex = 1;
            this.mspHeading.Text = "mspHeading";
            // 
            // unregister
            // 
            this.unregister.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.unregister.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.unregister.Location = new Point(716, 240);
            this.unregister.Name = "unregister";
            this.unregister.Size = new Size(75, 23);
            this.unregister.TabIndex = 13;
            this.unregister.Text = "Unregister";
            this.unregister.UseVisualStyleBackColor = true;
            this.unregister.Click += new EventHandler(this.unregister_Click);
            // 
            // panePicture
            // 
            this.panePicture.Location = new Point(26, 14);
            this.panePicture.Name = "panePicture";
            this.panePicture.Size = new Size(100, 100);
            this.panePicture.SizeMode = PictureBoxSizeMode.Zoom;
            this.panePicture.TabIndex = 0;
            this.panePicture.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panePicture);
            this.panel1.Location = new Point(0, 34);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(151, 199);
            this.panel1.TabIndex = 14;
            // 
            // panel5
            // 
            this.panel5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.panel5.BackColor = SystemColors.Control;
            this.panel5.Location = new Point(150, -11);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(1, 220);
            this.panel5.TabIndex = 16;
            // 
            // panel2
            // 
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.BackColor = SystemColors.Control;
            this.panel2.Location = new Point(-5, 33);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(850, 1);
            this.panel2.TabIndex = 15;
            // 
            // panel4
            // 
            this.panel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel4.BackColor = SystemColors.Control;
            this.panel4.Location = new Point(-5, 233);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(850, 1);
            this.panel4.TabIndex = 16;
            // 
            // paneLogo
            // 
            this.paneLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.paneLogo.Location = new Point(550, 8);
            this.paneLogo.Name = "paneLogo";
            this.paneLogo.Size = new Size(214, 18);
            this.paneLogo.TabIndex = 17;
            this.paneLogo.TabStop = false;
            // 
            // alertTabTitle
            // 
            this.alertTabTitle.AutoSize = true;
            this.alertTabTitle.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.alertTabTitle.Location = new Point(8, 7);
            this.alertTabTitle.Name = "alertTabTitle";
            this.alertTabTitle.Size = new Size(0, 20);
            this.alertTabTitle.TabIndex = 11;
            // 
            // downloadAndProcess
            // 
            this.downloadAndProcess.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.downloadAndProcess.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.downloadAndProcess.Location = new Point(610, 240);
            this.downloadAndProcess.Name = "downloadAndProcess";
            this.downloadAndProcess.Size = new Size(100, 23);
            this.downloadAndProcess.TabIndex = 19;
            this.downloadAndProcess.Text = "Check for Alerts";
            this.downloadAndProcess.UseVisualStyleBackColor = true;
            this.downloadAndProcess.Click += new EventHandler(this.downloadAndProcess_Click);
            // 
            // AlertControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.downloadAndProcess);
            this.Controls.Add(this.paneLogo);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.unregister);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.alertTabTitle);
            this.Name = "AlertControl";
            this.Size = new Size(794, 265);
            this.Load += new EventHandler(this.AlertControl_Load);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.downloadedPanel.ResumeLayout(false);
            this.downloadedPanel.PerformLayout();
            ((ISupportInitialize)this.downloadPicture).EndInit();
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            ((ISupportInitialize)this.panePicture).EndInit();
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)this.paneLogo).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code
    }
}
