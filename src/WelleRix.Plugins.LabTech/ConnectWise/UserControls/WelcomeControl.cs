/*
 * Shows three labels of introductory text: InitializeComponent creates and places them, and the
 * constructor fills them from the resource strings afterwards, since the labels are null before
 * that call.
 */
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using WelleRix.Plugins.LabTech.Resources;

namespace WelleRix.Plugins.LabTech.ConnectWise.UserControls
{
    /// <summary>
    /// Step 1 of the registration wizard.
    /// </summary>
    public class WelcomeControl : UserControl
    {
        private Label welcomeLabel;
        private Label welcomeLink;
        private Label welcomeContinue;

        public WelcomeControl(IProviderFactory providerFactory)
        {
            InitializeComponent();
            this.welcomeLabel.Text = UiResources.WelcomeControl_WelcomeLabel;
            this.welcomeLink.Text = UiResources.WelcomeControl_WelcomeLabel_Link;
            this.welcomeContinue.Text = UiResources.WelcomeControl_WelcomeLabel_Continue;
        }

        private void InitializeComponent()
        {
            this.welcomeLabel = new System.Windows.Forms.Label();
            this.welcomeLink = new System.Windows.Forms.Label();
            this.welcomeContinue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // welcomeLabel
            // 
            this.welcomeLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.welcomeLabel.Location = new System.Drawing.Point(9, 14);
            this.welcomeLabel.Name = "welcomeLabel";
            this.welcomeLabel.Size = new System.Drawing.Size(600, 40);
            this.welcomeLabel.TabIndex = 0;
            // 
            // welcomeLink
            // 
            this.welcomeLink.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.welcomeLink.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(139)))), ((int)(((byte)(202)))));
            this.welcomeLink.Location = new System.Drawing.Point(9, 60);
            this.welcomeLink.Name = "welcomeLink";
            this.welcomeLink.Size = new System.Drawing.Size(600, 30);
            this.welcomeLink.TabIndex = 1;
            // 
            // welcomeContinue
            // 
            this.welcomeContinue.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.welcomeContinue.Location = new System.Drawing.Point(9, 95);
            this.welcomeContinue.Name = "welcomeContinue";
            this.welcomeContinue.Size = new System.Drawing.Size(600, 30);
            this.welcomeContinue.TabIndex = 2;
            // 
            // WelcomeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.welcomeContinue);
            this.Controls.Add(this.welcomeLink);
            this.Controls.Add(this.welcomeLabel);
            this.Name = "WelcomeControl";
            this.Size = new System.Drawing.Size(887, 362);
            this.ResumeLayout(false);
        }
    }
}
