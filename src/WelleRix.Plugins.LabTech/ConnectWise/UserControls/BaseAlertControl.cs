/*
 * Hosts one full-size child control, chosen by registration state and plugin mode, and swaps it
 * when that state changes. The constructor builds the first child through SetMode. Once the
 * control loads, a one-shot thread-pool timer checks every two seconds whether connector
 * authentication details are stored. On a change it calls SetMode on the UI thread, then hides and
 * disposes the child of the old mode. Child controls can also start the switch through their
 * unregister and finish events, which also raise OnUpdateStatus with a new connection status.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;

using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;

namespace WelleRix.Plugins.LabTech.ConnectWise.UserControls
{
    public class BaseAlertControl : UserControl
    {
        /// <summary>
        /// Supplies the profile folder the timer checks and the log that receives every caught
        /// exception; the constructor rejects null.
        /// </summary>
        private readonly IProviderFactory providerFactory;
        private readonly PluginMode pluginMode;
        /// <summary>
        /// One-shot timer that each callback re-arms, so callbacks never overlap; it is null until
        /// the control loads and again after it is stopped.
        /// </summary>
        private System.Threading.Timer alertControlUiTimer;
        /// <summary>
        /// Mode last applied by SetMode; the timer compares the stored registration state against
        /// it to decide whether to switch.
        /// </summary>
        private AlertControlMode currentAlertControlMode;
        private WizardControl wizardControl;
        /// <summary>
        /// Each child field holds the most recent control of its kind, so a later switch can hide
        /// and dispose it.
        /// </summary>
        private AlertControl alertControl;
        private RegisteredControl registeredControl;
        private RedirectControl redirectControl;
        private System.ComponentModel.IContainer components;
        public delegate void StatusUpdateHandler(object sender, StatusChangedEventArgs e);
        /// <summary>
        /// Raised with Success after the wizard finishes, with None after an unregister, and with
        /// whatever status the alert child reports, always with this control as sender.
        /// </summary>
        public event StatusUpdateHandler OnUpdateStatus;

        public BaseAlertControl(AlertControlMode alertControlMode, IProviderFactory providerFactory, PluginMode pluginMode)
        {
            if (providerFactory == null)
            {
                throw new ArgumentNullException(nameof(providerFactory));
            }

            this.providerFactory = providerFactory;
			this.pluginMode = pluginMode;

            // Builds the first child before InitializeComponent runs, so the child exists before
            // Load starts the timer.
            SetMode(alertControlMode);
            InitializeComponent();
        }

        private void StartBaseAlertControlUiTimer()
        {
            try
            {
                // The null check keeps a second Load from creating another timer.
                if (alertControlUiTimer == null)
                {
                    // Created disarmed, then given a zero due time and no period, so the first
                    // check runs at once and later runs are scheduled only by the callback itself.
                    alertControlUiTimer = new System.Threading.Timer(OnAlertControlUiTimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
                    alertControlUiTimer.Change(0, Timeout.Infinite);
                }
            }
            catch (Exception e)
            {
                providerFactory.LogProvider.Trace(e, MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void StopBaseAlertControlUiTimer()
        {
            try
            {
                if (alertControlUiTimer != null)
                {
                    alertControlUiTimer.Dispose();
                    alertControlUiTimer = null;
                }
            }
            catch (Exception e)
            {
                providerFactory.LogProvider.Trace(e, MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void OnAlertControlUiTimerElapsed(object state)
        {
            try
            {
                // Runs on a thread-pool thread; any stored authentication details count as
                // Registered, and null counts as Unregistered.
                AlertControlMode alertControlMode = providerFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails() == null ? AlertControlMode.Unregistered : AlertControlMode.Registered;

                if (currentAlertControlMode != alertControlMode)
                {
                    // SetMode creates controls, so it is marshalled onto the thread that owns this
                    // control.
                    Helpers.InvokeHelper.SafeInvoke(this, () =>
                    {
                        SetMode(alertControlMode);
                    }, true);

                    // For example, in the alert tab, when details first appear the mode goes from
                    // Unregistered to Registered: SetMode adds a new alert child, and then the
                    // redirect child from the old mode is hidden and disposed.
                    if (alertControlMode == AlertControlMode.Registered)
                    {
                        Helpers.InvokeHelper.SafeInvoke(redirectControl, () => redirectControl.Hide(), true);
                        Helpers.InvokeHelper.SafeInvoke(redirectControl, () => redirectControl.Dispose(), true);
                    }

                    // Only the two plugin modes handled here have a child to remove; for any other
                    // plugin mode nothing is disposed.
                    if (alertControlMode == AlertControlMode.Unregistered)
                    {
                        if(pluginMode == PluginMode.AlertTab)
                        {
                            Helpers.InvokeHelper.SafeInvoke(alertControl, () => alertControl.Hide(), true);
                            Helpers.InvokeHelper.SafeInvoke(alertControl, () => alertControl.Dispose(), true);
                        }

                        if (pluginMode == PluginMode.ConfigurationTab)
                        {
                            Helpers.InvokeHelper.SafeInvoke(registeredControl, () => registeredControl.Hide(), true);
                            Helpers.InvokeHelper.SafeInvoke(registeredControl, () => registeredControl.Dispose(), true);
                        }
                    }
                }

                // Re-arms for one more run in two seconds; the null-conditional skips this once
                // StopBaseAlertControlUiTimer has cleared the field.
                alertControlUiTimer?.Change(2000, Timeout.Infinite);
            }
            catch (Exception e)
            {
                providerFactory.LogProvider.Trace(e, MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void SetMode(AlertControlMode alertControlMode)
        {
            try
            {
                // Each new child fills this control and joins its Controls when Parent is set; the
                // previous child is left alone here, and callers remove it afterwards.
                switch (alertControlMode)
                {
                    case AlertControlMode.Unregistered:

                        if(pluginMode == PluginMode.AlertTab)
                        {
                            redirectControl = new RedirectControl
                            {
                                Parent = this,
                                Dock = System.Windows.Forms.DockStyle.Fill
                            };

                            redirectControl.Show();
                        }

						if(pluginMode == PluginMode.ConfigurationTab)
						{
							wizardControl = new WizardControl(providerFactory)
							{
								Parent = this,
								Dock = System.Windows.Forms.DockStyle.Fill
							};

                            wizardControl.OnFinish += LannotoWizardControl_OnFinish;

							wizardControl.Show();
						}
                        break;

                    case AlertControlMode.Registered:
						if(pluginMode == PluginMode.AlertTab)
						{
							alertControl = new AlertControl(providerFactory)
							{
								Parent = this,
								Dock = System.Windows.Forms.DockStyle.Fill
							};

							alertControl.OnUnregister += Control_OnUnregister;
                            alertControl.OnUpdateStatus += AlertControl_OnUpdateStatus;

							alertControl.Show();
						}

						if(pluginMode == PluginMode.ConfigurationTab)
						{
							registeredControl = new RegisteredControl(providerFactory)
							{
								Parent = this,
								Dock = System.Windows.Forms.DockStyle.Fill
							};

							registeredControl.OnUnregister += Control_OnUnregister;

							registeredControl.Show();
						}
					
                        break;
                }
                // Recorded only after the switch completes; if building a child throws, the old
                // mode stays recorded and the next timer tick tries again.
                currentAlertControlMode = alertControlMode;
            }
            catch (Exception e)
            {
                providerFactory.LogProvider.Trace(e, MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void AlertControl_OnUpdateStatus(object sender, StatusChangedEventArgs e)
        {
            try
            {
                // Re-raises the alert child's status with this control as sender.
                this.OnUpdateStatus?.Invoke(this, e);
            }
            catch (Exception er)
            {
                providerFactory.LogProvider.Trace(er, MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void Control_OnUnregister(object sender, EventArgs e)
        {
            try
            {
                // The replacement child is added before the old one is removed, so the control is
                // never left without a child.
                SetMode(AlertControlMode.Unregistered);
                if (pluginMode == PluginMode.AlertTab)
                {
                    this.alertControl.Hide();
                    this.alertControl.Dispose();
                }

                if (pluginMode == PluginMode.ConfigurationTab)
                {
                    this.registeredControl.Hide();
                    this.registeredControl.Dispose();
                }

                this.OnUpdateStatus?.Invoke(this, new StatusChangedEventArgs(CmcConnectionStatus.None));
            }
            catch (Exception ex)
            {
                providerFactory.LogProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void LannotoWizardControl_OnFinish(object sender, EventArgs e)
        {
            try
            {
                SetMode(AlertControlMode.Registered);

                this.wizardControl.Hide();
                this.wizardControl.Dispose();

                this.OnUpdateStatus?.Invoke(this, new StatusChangedEventArgs(CmcConnectionStatus.Success));
            }
            catch (Exception ex)
            {
                providerFactory.LogProvider.Trace(ex, MethodBase.GetCurrentMethod().Name, null);
            }
        }

        private void BaseAlertControl_Load(object sender, EventArgs e)
        {
            StartBaseAlertControlUiTimer();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stops the timer first so no later callback marshals work onto a disposed
                // control.
                StopBaseAlertControlUiTimer();
                this.components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires Load to start the polling timer, so nothing polls until the control is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseAlertControl";
            this.Size = new System.Drawing.Size(830, 248);
            this.Load += new System.EventHandler(this.BaseAlertControl_Load);
            this.ResumeLayout(false);
        }
    }
}
