/*
 * Confirms a connector registration against the MSP whose details are cached in memory, and shows
 * that MSP's name. ConfirmRegistration runs a fixed chain: test the user's credentials, register
 * the connector with a freshly generated password, persist and read back that login, and
 * authenticate with it. It then persists the resulting authentication details and the MSP details,
 * and starts alert downloading. Each step must succeed before the next runs; the first failure
 * writes a message to the error label and stops. Error label updates go through InvokeHelper, so
 * the method can run off the UI thread.
 */
using System;
using System.Windows.Forms;

using WelleRix.Plugins.LabTech.Helpers;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using System.Web.Security;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using WelleRix.Plugins.LabTech.Resources;

namespace WelleRix.Plugins.LabTech.ConnectWise.UserControls
{
    public class ConfirmRegistrationControl : UserControl
    {
        /// <summary>
        /// Source of the cached MSP status, the connector API, the profile folder store and the
        /// alert downloader; the constructor rejects null.
        /// </summary>
        private readonly IProviderFactory providerFactory;
        private System.ComponentModel.IContainer components;
        private Label confirmRegistrationHeading;
        private Label mspNameHeading;
        private Label mspName;
        private ProgressBar progressBar;
        private Label lblError;

        public ConfirmRegistrationControl(IProviderFactory providerFactory)
        {
            if (providerFactory == null)
            {
                throw new ArgumentNullException(nameof(providerFactory));
            }

            this.providerFactory = providerFactory;

            InitializeComponent();
            // Replaces the designer's placeholder text with resource strings.
            confirmRegistrationHeading.Text = UiResources.ConfirmRegistration_ConfirmRegistrationHeading;
            mspNameHeading.Text = UiResources.ConfirmRegistration_MSPNameHeading;
            // Marquee speed is the delay in milliseconds between animation updates, so a lower
            // value moves faster.
            this.progressBar.MarqueeAnimationSpeed = 10;
        }

        /// <summary>
        /// Only toggles the progress bar's visibility; its style and speed are set elsewhere.
        /// </summary>
        public void SetLoading(bool loading)
        {
            if (loading)
            {
                this.progressBar.Show();
            }
            else
            {
                this.progressBar.Hide();
            }
        }

        /// <summary>
        /// Requires MemoryCacheProvider.MspStatus to already hold MSP details, since the whole
        /// chain is dereferenced without null checks.
        /// </summary>
        public void SetMspDetails()
        {
            this.mspName.Text = this.providerFactory.MemoryCacheProvider.MspStatus.MspDetails.RequestedEntityDetails.DisplayName;
        }

        public void ConfirmRegistration(string email, string password)
        {
            // Clears any message from an earlier attempt before the new one starts.
            InvokeHelper.SafeInvoke(this.lblError, new Action(
                    delegate
                    {
                        this.lblError.Text = string.Empty;
                    }), true);

            // Checks the user's email and password before anything is registered; any result other
            // than Successful falls through to the TestConnection message at the end.
            var testConnection = providerFactory.CmcApiProvider.TestConnection(email, password, providerFactory.ProfileFolderProvider.GetLabTechConnectorIdentifier());
            if (testConnection == AgentConnectionStatus.Successful)
            {
                // The connector gets its own random password, not the user's; its length and
                // minimum count of non-alphanumeric characters come from Globals.
                var connectorLoginDetails = new ConnectorLoginDetails()
                {
                    ConnectorPassword = Membership.GeneratePassword(Globals.ConnectorPasswordLength, Globals.ConnectorPasswordMinNonAlphanumericCharacters)
                };

                // Registers under the entity id of the cached MSP, the same id later used to
                // authenticate.
                var registerResult = providerFactory.CmcApiProvider.Register(connectorLoginDetails, this.providerFactory.MemoryCacheProvider.MspStatus.MspDetails.RequestedEntityDetails.Id, email, password, providerFactory.ProfileFolderProvider.GetLabTechConnectorIdentifier());

                if (registerResult == AgentConnectionStatus.Successful)
                {
                    // Once registration succeeds the user's cached credentials are dropped, and
                    // later steps use only the connector login.
                    this.providerFactory.MemoryCacheProvider.UserCredentials = null;
                    if (providerFactory.ProfileFolderProvider.SetLabTechConnectorLoginDetails(connectorLoginDetails))
                    {
                        // Authenticates with the login details read back from the profile folder,
                        // so it uses exactly what was stored.
                        var authenticateResult = providerFactory.CmcApiProvider.Authenticate(providerFactory.ProfileFolderProvider.GetLabTechConnectorLoginDetails(), this.providerFactory.MemoryCacheProvider.MspStatus.MspDetails.RequestedEntityDetails.Id, providerFactory.ProfileFolderProvider.GetLabTechConnectorIdentifier());
                        if (authenticateResult.AgentConnectionStatus == AgentConnectionStatus.Successful)
                        {
                            // Built from a fresh authentication result, so re-authentication is
                            // marked as not required.
                            var authenticationDetails = new Contracts.AgentApi.Connector.ConnectorAuthenticationDetails
                            {
                                EntityId = authenticateResult.AgentAuthenticationDetails.EntityId,
                                JsonWebToken = authenticateResult.AgentAuthenticationDetails.JsonWebToken,
                                ReAuthenticationRequired = false
                            };

                            // Once these details are stored, BaseAlertControl's running timer sees
                            // them on its next check and switches to its registered view.
                            var authenticationDetailsStoreResult = providerFactory.ProfileFolderProvider.SetLabTechConnectorAuthenticationDetails(authenticationDetails);
                            if (!authenticationDetailsStoreResult)
                            {
                                InvokeHelper.SafeInvoke(this.lblError, new Action(
                                    delegate
                                    {
                                        this.lblError.Text = UiResources.Register_General;
                                    }), true);

                                return;
                            }

                            // The cached MSP details are persisted as well; failing to store them
                            // stops the chain before alert download starts.
                            var mspStoreResult = providerFactory.ProfileFolderProvider.SetLabTechConnectorMspDetails(this.providerFactory.MemoryCacheProvider.MspStatus.MspDetails);
                            if (!mspStoreResult)
                            {
                                InvokeHelper.SafeInvoke(this.lblError, new Action(
                                    delegate
                                    {
                                        this.lblError.Text = UiResources.Register_General;
                                    }), true);

                                return;
                            }

                            // Alert downloading starts only after both stores succeed.
                            providerFactory.AlertDownloadProvider.Start();
                            return;
                        }

                        // Reached when authentication with the new connector login fails.
                        InvokeHelper.SafeInvoke(this.lblError, new Action(
                            delegate
                            {
                                this.lblError.Text = UiResources.Register_General;
                            }), true);
                        return;
                    }

                    // Reached when the connector login details could not be stored.
                    InvokeHelper.SafeInvoke(this.lblError, new Action(
                        delegate
                        {
                            this.lblError.Text = UiResources.Register_General;
                        }), true);
                    return;
                }
                else
                {
                    InvokeHelper.SafeInvoke(this.lblError, new Action(
                    delegate
                    {
                        // A ConnectorConflict result gets its own message; every other
                        // registration failure gets the general one.
                        this.lblError.Text = registerResult == AgentConnectionStatus.ConnectorConflict ? UiResources.Register_Connector_Conflict : UiResources.Register_General;
                    }), true);
                    return;
                }
            }

            // Reached only when the connection test did not succeed.
            InvokeHelper.SafeInvoke(this.lblError, new Action(
                delegate
                {
                    this.lblError.Text = UiResources.TestConnection_General;
                }), true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Labels carry placeholder text until the constructor replaces it, and the marquee
        /// progress bar starts hidden until SetLoading shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.confirmRegistrationHeading = new System.Windows.Forms.Label();
            this.mspNameHeading = new System.Windows.Forms.Label();
            this.mspName = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblError = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // confirmRegistrationHeading
            // 
            this.confirmRegistrationHeading.AutoSize = true;
            this.confirmRegistrationHeading.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.confirmRegistrationHeading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(172)))), ((int)(((byte)(70)))));
            this.confirmRegistrationHeading.Location = new System.Drawing.Point(9, 14);
            this.confirmRegistrationHeading.Name = "confirmRegistrationHeading";
            this.confirmRegistrationHeading.Size = new System.Drawing.Size(38, 13);
            this.confirmRegistrationHeading.TabIndex = 0;
            this.confirmRegistrationHeading.Text = "label1";
            // 
            // mspNameHeading
            // 
            this.mspNameHeading.AutoSize = true;
            this.mspNameHeading.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mspNameHeading.Location = new System.Drawing.Point(9, 35);
            this.mspNameHeading.Name = "mspNameHeading";
            this.mspNameHeading.Size = new System.Drawing.Size(38, 13);
            this.mspNameHeading.TabIndex = 1;
            this.mspNameHeading.Text = "label1";
            // 
            // mspName
            // 
            this.mspName.AutoSize = true;
            this.mspName.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mspName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(139)))), ((int)(((byte)(202)))));
            this.mspName.Location = new System.Drawing.Point(19, 53);
            this.mspName.Name = "mspName";
            this.mspName.Size = new System.Drawing.Size(50, 20);
            this.mspName.TabIndex = 2;
            this.mspName.Text = "label1";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(-1, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(889, 5);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 11;
            this.progressBar.Visible = false;
            // 
            // lblError
            // 
            this.lblError.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(9, 95);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(600, 50);
            this.lblError.TabIndex = 12;
            // 
            // ConfirmRegistrationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.mspName);
            this.Controls.Add(this.mspNameHeading);
            this.Controls.Add(this.confirmRegistrationHeading);
            this.Name = "ConfirmRegistrationControl";
            this.Size = new System.Drawing.Size(887, 362);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
