/*
 * Collects an e-mail address and password, checks their form, then checks them against the portal
 * through the shared providers. A caller runs IsFormValid first, which writes any problem into the
 * red error label. It then runs TestConnection, which asks the API provider for a connection
 * result and, only if that succeeds, for the MSP details. SetLoading shows or hides the marquee
 * bar around that work. Credentials reach the shared memory cache only when the details come back.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums.Common;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using WelleRix.Plugins.LabTech.Helpers;
using WelleRix.Plugins.LabTech.Resources;

namespace WelleRix.Plugins.LabTech.ConnectWise.UserControls
{
    /// <summary>
    /// Step 2 of the registration wizard: the portal account's e-mail and password.
    /// </summary>
    public class RegisterControl : UserControl
    {
        /// <summary>
        /// Supplies the identifier file, the API provider and the memory cache used by
        /// TestConnection; the constructor rejects null, so no later call has to check it.
        /// </summary>
        private readonly IProviderFactory providerFactory;
        private Label registerHeading;
        private Label registerInfo;
        private Label emailLabel;
        private TextBox email;
        private Label passwordLabel;
        private TextBox password;
        private Label signUp;
        private ProgressBar progressBar;
        private Label lblError;

        public RegisterControl(IProviderFactory providerFactory)
        {
            if (providerFactory == null)
            {
                throw new ArgumentNullException(nameof(providerFactory));
            }

            this.providerFactory = providerFactory;

            InitializeComponent();
            this.registerHeading.Text = UiResources.RegisterControl_RegisterHeading;
            this.registerInfo.Text = UiResources.RegisterControl_RegisterInfo;
            this.signUp.Text = UiResources.RegisterControl_SignUp;
            this.progressBar.MarqueeAnimationSpeed = 10;
        }

        public bool IsFormValid()
        {
            if (!Regex.IsMatch(this.email.Text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                this.lblError.Text = UiResources.RegisterControl_EnterValidEmail;
                return false;
            }

            // The password is not trimmed, so one made only of spaces passes.
            if (string.IsNullOrEmpty(this.password.Text))
            {
                this.lblError.Text = UiResources.RegisterControl_EnterValidPassword;
                return false;
            }

            // Clears a message left over from an earlier failed check.
            this.lblError.Text = string.Empty;
            return true;
        }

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
        /// Tests the entered account against the portal and reads the MSP it belongs to.
        /// </summary>
        /// <returns>The status, Connected with the MSP details when the account was accepted.</returns>
        public MspStatus TestConnection()
        {
            // Starts as Disconnected so every failure path can return it unchanged.
            var mspStatus = new MspStatus { ConnectionStatus = MspConnectionStatus.Disconnected };
            var credentials = new UserCredentials { Email = this.email.Text.Trim(), Password = this.password.Text };
            var agentIdentifier = this.providerFactory.ProfileFolderProvider.GetLabTechConnectorIdentifier();

            var testConnection = this.providerFactory.CmcApiProvider.TestConnection(credentials.Email, credentials.Password, agentIdentifier);
            // MSP details are requested only after a Successful test; any other result leaves them
            // null.
            var mspDetails = testConnection == AgentConnectionStatus.Successful
                ? this.providerFactory.CmcApiProvider.GetConnectorMspDetails(credentials.Email, credentials.Password, agentIdentifier)
                : null;

            if (mspDetails == null)
            {
                // The message is picked from the test result; a successful test whose details came
                // back null falls through to the general message.
                var message = testConnection == AgentConnectionStatus.InvalidPortalCredentials
                    ? UiResources.TestConnection_IncorrectUsernameOrPassword
                    : testConnection == AgentConnectionStatus.InvalidPortalAccountType
                        ? UiResources.TestConnection_InvalidPortalAccountType
                        : UiResources.TestConnection_General;
                // Passing true makes SafeInvoke wait on the label's own thread when called from
                // another, so the message is set before the status is returned.
                InvokeHelper.SafeInvoke(this.lblError, () => { this.lblError.Text = message; }, true);
                return mspStatus;
            }

            // The trimmed e-mail and the password go to the shared cache only here, after the
            // portal has accepted them.
            this.providerFactory.MemoryCacheProvider.UserCredentials = credentials;
            mspStatus.MspDetails = mspDetails;
            // Null when the details carry no requested entity.
            mspStatus.SelectedEndUserId = mspDetails.RequestedEntityDetails?.Id;
            mspStatus.ConnectionStatus = MspConnectionStatus.Connected;
            return mspStatus;
        }

        private void InitializeComponent()
        {
            this.registerHeading = new System.Windows.Forms.Label();
            this.registerInfo = new System.Windows.Forms.Label();
            this.emailLabel = new System.Windows.Forms.Label();
            this.email = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.password = new System.Windows.Forms.TextBox();
            this.signUp = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblError = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // registerHeading
            // 
            this.registerHeading.AutoSize = true;
            this.registerHeading.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.registerHeading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(172)))), ((int)(((byte)(70)))));
            this.registerHeading.Location = new System.Drawing.Point(9, 14);
            this.registerHeading.Name = "registerHeading";
            this.registerHeading.TabIndex = 0;
            // 
            // registerInfo
            // 
            this.registerInfo.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.registerInfo.Location = new System.Drawing.Point(9, 32);
            this.registerInfo.Name = "registerInfo";
            this.registerInfo.Size = new System.Drawing.Size(600, 30);
            this.registerInfo.TabIndex = 1;
            // 
            // emailLabel
            // 
            this.emailLabel.AutoSize = true;
            this.emailLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.emailLabel.Location = new System.Drawing.Point(9, 70);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.TabIndex = 2;
            this.emailLabel.Text = "E-mail";
            // 
            // email
            // 
            this.email.Location = new System.Drawing.Point(90, 67);
            this.email.Name = "email";
            this.email.Size = new System.Drawing.Size(250, 20);
            this.email.TabIndex = 3;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.passwordLabel.Location = new System.Drawing.Point(9, 100);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.TabIndex = 4;
            this.passwordLabel.Text = "Password";
            // 
            // password
            // 
            this.password.Location = new System.Drawing.Point(90, 97);
            this.password.Name = "password";
            this.password.Size = new System.Drawing.Size(250, 20);
            this.password.TabIndex = 5;
            this.password.UseSystemPasswordChar = true;
            // 
            // signUp
            // 
            this.signUp.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.signUp.Location = new System.Drawing.Point(9, 130);
            this.signUp.Name = "signUp";
            this.signUp.Size = new System.Drawing.Size(600, 20);
            this.signUp.TabIndex = 6;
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
            this.lblError.Location = new System.Drawing.Point(9, 155);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(600, 50);
            this.lblError.TabIndex = 12;
            // 
            // RegisterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.signUp);
            this.Controls.Add(this.password);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.email);
            this.Controls.Add(this.emailLabel);
            this.Controls.Add(this.registerInfo);
            this.Controls.Add(this.registerHeading);
            this.Name = "RegisterControl";
            this.Size = new System.Drawing.Size(887, 362);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
