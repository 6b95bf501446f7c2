/*
 * Shows a fixed notice made of three labels: InitializeComponent creates and places them, then the
 * constructor fills their text from the resource strings, so those assignments must stay after
 * that call, before which the labels are null.
 */
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.Resources;

namespace WelleRix.Plugins.LabTech.ConnectWise.UserControls
{
    /// <summary>
    /// The Alerts tab while unregistered: tells the user to register on the Configuration tab.
    /// </summary>
    public class RedirectControl : UserControl
    {
        private Label redirectTitle;
        private Label redirectStep;
        private Label redirectMessage;

        public RedirectControl()
        {
            InitializeComponent();
            this.redirectTitle.Text = UiResources.RedirectControl_Title;
            this.redirectStep.Text = UiResources.RedirectControl_Step;
            this.redirectMessage.Text = UiResources.RedirectControl_Message;
        }

        private void InitializeComponent()
        {
            this.redirectTitle = new System.Windows.Forms.Label();
            this.redirectStep = new System.Windows.Forms.Label();
            this.redirectMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // redirectTitle
            // 
            this.redirectTitle.AutoSize = true;
            this.redirectTitle.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.redirectTitle.Location = new System.Drawing.Point(8, 6);
            this.redirectTitle.Name = "redirectTitle";
            this.redirectTitle.TabIndex = 0;
            // 
            // redirectStep
            // 
            this.redirectStep.AutoSize = true;
            this.redirectStep.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.redirectStep.ForeColor = System.Drawing.Color.FromArgb(57, 179, 215);
            this.redirectStep.Location = new System.Drawing.Point(9, 45);
            this.redirectStep.Name = "redirectStep";
            this.redirectStep.TabIndex = 1;
            // 
            // redirectMessage
            // 
            this.redirectMessage.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.redirectMessage.Location = new System.Drawing.Point(9, 70);
            this.redirectMessage.Name = "redirectMessage";
            this.redirectMessage.Size = new System.Drawing.Size(600, 50);
            this.redirectMessage.TabIndex = 2;
            // 
            // RedirectControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.redirectMessage);
            this.Controls.Add(this.redirectStep);
            this.Controls.Add(this.redirectTitle);
            this.Name = "RedirectControl";
            this.Size = new System.Drawing.Size(840, 283);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
