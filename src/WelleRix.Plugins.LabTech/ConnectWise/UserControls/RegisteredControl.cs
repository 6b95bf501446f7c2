/*
 * Shows which MSP the connector is registered to and lets the user unregister it. The constructor
 * sets the label texts from resources and reads the MSP display name from the details stored in
 * the profile folder. If those details or their entity are null, the null-conditional chain leaves
 * the name label empty. Clicking Unregister asks for confirmation, then stops alert downloads,
 * unregisters with the console API, clears the profile folder, resets the in-memory cache and
 * raises OnUnregister. An exception anywhere in that sequence is logged and shown as a generic
 * error, and OnUnregister is not raised.
 */
using System;
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using WelleRix.Plugins.LabTech.Resources;

namespace WelleRix.Plugins.LabTech.ConnectWise.UserControls
{
    /// <summary>
    /// The Configuration tab once registered: the MSP it is registered to, and unregistering.
    /// </summary>
    public class RegisteredControl : UserControl
    {
        /// <summary>
        /// Every provider the control uses comes through this factory, and the constructor rejects
        /// null, so the later calls need no checks of their own.
        /// </summary>
        private readonly IProviderFactory providerFactory;
        private Label registeredHeading;
        private Label mspName;
        private Label registeredInfo;
        private Button unregister;

        public delegate void UnregisterHandler(object sender, EventArgs e);

        public event UnregisterHandler OnUnregister;

        public RegisteredControl(IProviderFactory providerFactory)
        {
            if (providerFactory == null)
            {
                throw new ArgumentNullException(nameof(providerFactory));
            }

            this.providerFactory = providerFactory;

            // This must run before the texts are set, because it creates the Label and Button
            // instances those lines write to.
            InitializeComponent();
            this.registeredHeading.Text = UiResources.RegisteredControl_RegisteredHeading;
            this.registeredInfo.Text = UiResources.RegisteredControl_RegisteredInfo;
            this.unregister.Text = UiResources.AlertControl_unregister;
            this.mspName.Text = this.providerFactory.ProfileFolderProvider.GetLabTechConnectorMspDetails()?.RequestedEntityDetails?.DisplayName;
        }

        private void unregister_Click(object sender, EventArgs e)
        {
            try
            {
                // Button2 (No) is the default, so pressing Enter declines, and any answer but Yes
                // returns with nothing changed.
                var result = MessageBox.Show(UiResources.Unregister_Message,
                                             UiResources.Unregister_Header,
                                             MessageBoxButtons.YesNo,
                                             MessageBoxIcon.Question,
                                             MessageBoxDefaultButton.Button2);
                if (result != DialogResult.Yes)
                {
                    return;
                }

                this.providerFactory.AlertDownloadProvider.Stop();
                // The authentication details are read from the profile folder here, before the
                // next step clears that folder.
                this.providerFactory.CmcApiProvider.Unregister(this.providerFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails());
                this.providerFactory.ProfileFolderProvider.ClearLabTechDirectoryStructure();
                // The cache gets a fresh status, an empty history and DateTime.MinValue as the
                // last download time, so nothing from the old registration stays in memory.
                this.providerFactory.MemoryCacheProvider.MspStatus = new MspStatus();
                this.providerFactory.MemoryCacheProvider.AlertDownloadHistory = new System.Collections.Generic.Dictionary<DateTime, int>();
                this.providerFactory.MemoryCacheProvider.LastDownloadedTime = default(DateTime);
                // This is reached only when every step above succeeded; a failure jumps to the
                // catch, and subscribers never hear of the attempt.
                this.OnUnregister?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // The name taken from reflection is the handler's own name, unregister_Click.
                this.providerFactory.LogProvider.Trace(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
                MessageBox.Show(UiResources.Generic_Error, UiResources.Generic_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The Unregister button is anchored bottom-right, so it follows the control's lower right
        /// corner on resize, while the labels keep fixed positions.
        /// </summary>
        private void InitializeComponent()
        {
            this.registeredHeading = new System.Windows.Forms.Label();
            this.mspName = new System.Windows.Forms.Label();
            this.registeredInfo = new System.Windows.Forms.Label();
            this.unregister = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // registeredHeading
            // 
            this.registeredHeading.AutoSize = true;
            this.registeredHeading.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.registeredHeading.Location = new System.Drawing.Point(8, 6);
            this.registeredHeading.Name = "registeredHeading";
            this.registeredHeading.TabIndex = 0;
            // 
            // mspName
            // 
            this.mspName.AutoSize = true;
            this.mspName.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mspName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(139)))), ((int)(((byte)(202)))));
            this.mspName.Location = new System.Drawing.Point(19, 45);
            this.mspName.Name = "mspName";
            this.mspName.TabIndex = 1;
            // 
            // registeredInfo
            // 
            this.registeredInfo.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.registeredInfo.Location = new System.Drawing.Point(9, 80);
            this.registeredInfo.Name = "registeredInfo";
            this.registeredInfo.Size = new System.Drawing.Size(600, 50);
            this.registeredInfo.TabIndex = 2;
            // 
            // unregister
            // 
            this.unregister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.unregister.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.unregister.Location = new System.Drawing.Point(716, 240);
            this.unregister.Name = "unregister";
            this.unregister.Size = new System.Drawing.Size(75, 23);
            this.unregister.TabIndex = 3;
            this.unregister.UseVisualStyleBackColor = true;
            this.unregister.Click += new System.EventHandler(this.unregister_Click);
            // 
            // RegisteredControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.unregister);
            this.Controls.Add(this.registeredInfo);
            this.Controls.Add(this.mspName);
            this.Controls.Add(this.registeredHeading);
            this.Name = "RegisteredControl";
            this.Size = new System.Drawing.Size(794, 265);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
