/*
 * A WinForms user control that runs a step-by-step setup wizard. It has a header with title and
 * step labels, a side picture, a content panel that shows one step control at a time, and Previous
 * and Next buttons. Step views live in a dictionary keyed by step index, and activeViewKey records
 * which one is on screen; SetActiveView swaps the content and refreshes the header and buttons. On
 * the middle steps, Next hands the step control to a BackgroundWorker that calls TestConnection or
 * ConfirmRegistration off the UI thread and reads or writes the provider factory's memory cache.
 * The completion handler then re-enables the buttons and either advances or raises OnFinish.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.Contracts.Data;
using WelleRix.Plugins.LabTech.Contracts.Enums;
using WelleRix.Plugins.LabTech.Contracts.Interfaces;
using WelleRix.Plugins.LabTech.Helpers;
using WelleRix.Plugins.LabTech.Resources;

namespace WelleRix.Plugins.LabTech.ConnectWise.UserControls
{
    public class WizardControl : UserControl
    {
        /// <summary>
        /// Supplies the log, memory cache and profile folder providers, and is also passed to each
        /// step control.
        /// </summary>
        private readonly IProviderFactory providerFactory;
        /// <summary>
        /// Step views keyed by zero-based step index; the key is also turned into the header text,
        /// so key 1 shows "Step 2".
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, WizardView> wizardViews;
        private const int FirstPage = 0;
        /// <summary>
        /// Upper bound checked by GoNext, and the next_Click case that raises OnFinish directly.
        /// </summary>
        private const int LastPage = 3;
        /// <summary>
        /// Index of the step on screen; SetActiveView reads it to hide the outgoing control before
        /// overwriting it, and next_Click switches on it.
        /// </summary>
        private int activeViewKey;

        private IContainer components;
        private Button next;
        private Button back;
        private Label wizardTitle;
        private Panel contentPanel;
        private Label wizardStep;
        private Panel panel1;
        private PictureBox panePicture;
        private Panel panel2;
        private Panel panel4;
        private Panel panel5;
        private PictureBox paneLogo;

        /// <summary>
        /// Any exception during setup, including the null check below, is caught and reported with
        /// the generic error box, so the constructor itself does not throw.
        /// </summary>
        public WizardControl(IProviderFactory providerFactory)
        {
            try
            {
                if (providerFactory == null)
                {
                    throw new ArgumentNullException("providerFactory");
                }

                this.providerFactory = providerFactory;

                // Must run first because it creates paneLogo, panePicture, the labels and the
                // buttons that the following lines and SetActiveView touch.
                InitializeComponent();

                this.paneLogo.Image = UiResources.Avmb;

                this.wizardViews = new System.Collections.Generic.Dictionary<int, WizardView>
                {
                    {
                        FirstPage, new WizardView
                        {
                            Title = UiResources.WizardControl_Step1_Title,
                            NextVisible = true,
                            BackVisible = false,
                            Control = new WelcomeControl(providerFactory),
                            Image = UiResources.Lannoto
                        }
                    },
                    {
                        1, new WizardView
                        {
                            Title = UiResources.WizardControl_Step2_Title,
                            NextVisible = true,
                            BackVisible = true,
                            Control = new RegisterControl(providerFactory),
                            Image = UiResources.Lannoto
                        }
                    },
                    {
                        2, new WizardView
                        {
                            Title = UiResources.WizardControl_Step3_Title,
                            NextVisible = true,
                            BackVisible = true,
                            NextText = UiResources.WizardControl_Step3_Next,
                            Control = new ConfirmRegistrationControl(providerFactory),
                            Image = UiResources.Lannoto
                        }
                    },
                };

                this.activeViewKey = FirstPage; //default
                // SetActiveView hides the control under the current key before switching, so
                // activeViewKey must already name an existing entry; here the first call hides the
                // welcome control and then shows it.
                SetActiveView(activeViewKey);
            }
            catch
            {
                MessageBox.Show(UiResources.Generic_Error, UiResources.Generic_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public delegate void FinishHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised from Step3Completed once authentication details exist, or from next_Click when
        /// the current key equals LastPage.
        /// </summary>
        public event FinishHandler OnFinish;

        /// <summary>
        /// Hides the outgoing control, puts the incoming one into contentPanel, updates picture,
        /// header and buttons, and records the new key last. Both lookups use the dictionary
        /// indexer, so the old and new keys must both exist in wizardViews.
        /// </summary>
        private void SetActiveView(int wizardViewKey)
        {
            this.wizardViews[this.activeViewKey].Control?.Hide();

            WizardView wizardView = this.wizardViews[wizardViewKey];

            this.panePicture.Image = wizardView.Image;

            if (wizardView.Control != null)
            {
                switch (wizardViewKey)
                {
                    // Calls SetMspDetails each time key 2 is entered, which in the normal flow is
                    // right after Step2Completed moves forward.
                    case 2:
                        (wizardView.Control as ConfirmRegistrationControl)?.SetMspDetails();
                        break;
                }

                wizardView.Control.BackColor = this.contentPanel.BackColor;
                // Setting Parent adds the step control to contentPanel on its first visit, and
                // Fill docking sizes it to the panel.
                wizardView.Control.Parent = this.contentPanel;
                wizardView.Control.Dock = DockStyle.Fill;

                wizardView.Control.Show();
            }

            // The key is zero-based, so key 2 displays "Step 3".
            this.wizardStep.Text = "Step " + (wizardViewKey + 1);
            this.wizardTitle.Text = wizardView.Title;
            // wizardTitle is AutoSize, so its Width already fits the new title; the step label is
            // placed just after it, e.g. a title at X 8 and width 120 puts it at X 128.
            this.wizardStep.Location = new System.Drawing.Point(this.wizardTitle.Location.X + this.wizardTitle.Width, this.wizardStep.Location.Y);
            // Only key 2 sets NextText in the constructor; the other steps give the button that
            // property's default value.
            this.next.Text = wizardView.NextText;
            this.next.Visible = wizardView.NextVisible;
            this.back.Visible = wizardView.BackVisible;

            this.activeViewKey = wizardViewKey;
        }

        /// <summary>
        /// Called before a worker starts so neither button can act on the step until the completion
        /// handler calls UnfreezeWizard.
        /// </summary>
        private void FreezeWizard()
        {
            this.next.Enabled = false;
            this.back.Enabled = false;
        }

        private void UnfreezeWizard()
        {
            this.next.Enabled = true;
            this.back.Enabled = true;
        }

        /// <summary>
        /// Called from the DoWork handlers on a worker thread, so the message box is passed to
        /// InvokeHelper.SafeInvoke with this control.
        /// </summary>
        private void ShowError()
        {
            InvokeHelper.SafeInvoke(this, () => MessageBox.Show(this, UiResources.Generic_Error, UiResources.Generic_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand));
        }

        private void GoNext()
        {
            // Example: from key 1 the check is 2 <= 3, so key 2 is shown.
            if (this.activeViewKey + 1 <= LastPage)
            {
                this.SetActiveView(this.activeViewKey + 1);
            }
        }

        private void GoPrevious()
        {
            // On key 0 the check is -1 >= 0, so nothing happens; the Back button is also hidden
            // there because that view has BackVisible false.
            if (this.activeViewKey - 1 >= FirstPage)
            {
                this.SetActiveView(this.activeViewKey - 1);
            }
        }

        /// <summary>
        /// Key 0 advances at once, keys 1 and 2 start a background worker with the step control as
        /// its argument, and LastPage raises OnFinish. Exceptions here are only traced, not shown.
        /// </summary>
        private void next_Click(object sender, EventArgs e)
        {
            try
            {
                Control activeControl = this.wizardViews[this.activeViewKey].Control;
                // A new worker is created on every click, but handlers are attached and it is
                // started only in the cases that need one.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                switch (this.activeViewKey)
                {
                    case FirstPage:
                        this.GoNext();
                        break;
                    case 1:
                        RegisterControl registerControl = activeControl as RegisterControl;
                        // If the form is invalid nothing happens, so the user stays on the step
                        // with the buttons still enabled.
                        if (registerControl != null && registerControl.IsFormValid())
                        {
                            // Loading state and frozen buttons are set on the UI thread before the
                            // worker starts; Step2Completed undoes both.
                            registerControl.SetLoading(true);
                            this.FreezeWizard();
                            backgroundWorker.DoWork += this.Step2;
                            backgroundWorker.RunWorkerCompleted += this.Step2Completed;
                            backgroundWorker.RunWorkerAsync(registerControl);
                        }
                        break;
                    case 2:
                        ConfirmRegistrationControl confirmRegistrationControl = activeControl as ConfirmRegistrationControl;
                        if (confirmRegistrationControl != null)
                        {
                            // Same pattern as step 1; Step3Completed clears the loading state and
                            // re-enables the buttons.
                            confirmRegistrationControl.SetLoading(true);
                            this.FreezeWizard();
                            backgroundWorker.DoWork += this.Step3;
                            backgroundWorker.RunWorkerCompleted += this.Step3Completed;
                            backgroundWorker.RunWorkerAsync(confirmRegistrationControl);
                        }
                        break;
                    case LastPage:
                        OnFinish?.Invoke(this, EventArgs.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }

        private void back_Click(object sender, EventArgs e)
        {
            try
            {
                this.GoPrevious();
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }

        //called from next_Click in Step 2
        //calling TestConnection for RegisterControl
        private void Step2(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            // Runs on the worker thread and caches whatever TestConnection returns as MspStatus;
            // on failure an empty MspStatus replaces any earlier value, and the error is logged
            // and shown.
            RegisterControl registerControl = (RegisterControl)doWorkEventArgs.Argument;
            try
            {
                this.providerFactory.MemoryCacheProvider.MspStatus = registerControl.TestConnection();
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, MethodInfo.GetCurrentMethod().Name);
                this.providerFactory.MemoryCacheProvider.MspStatus = new MspStatus();
                this.ShowError();
            }
            // Returned as Result even after a failure, so the completion handler can always clear
            // the control's loading state.
            doWorkEventArgs.Result = registerControl;
        }

        private void Step2Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                RegisterControl registerControl = (RegisterControl)e.Result;
                registerControl.SetLoading(false);
                this.UnfreezeWizard();
                // Advances only when the cached status is non-null and Connected; otherwise the
                // user stays on the register step and can retry.
                if (this.providerFactory.MemoryCacheProvider.MspStatus != null &&
                this.providerFactory.MemoryCacheProvider.MspStatus.ConnectionStatus == MspConnectionStatus.Connected)
                {
                    this.GoNext();
                }
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }

        //called from next_Click in Step 3
        //Confirm Registration using email id
        private void Step3(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            // Runs on the worker thread and confirms with the Email and Password cached in
            // MemoryCacheProvider.UserCredentials; failures are logged and shown, and the control
            // is still returned as Result.
            var confirmRegistrationControl = (ConfirmRegistrationControl)doWorkEventArgs.Argument;
            try
            {
                confirmRegistrationControl.ConfirmRegistration(this.providerFactory.MemoryCacheProvider.UserCredentials.Email, this.providerFactory.MemoryCacheProvider.UserCredentials.Password);
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, MethodInfo.GetCurrentMethod().Name);
                this.ShowError();
            }
            doWorkEventArgs.Result = confirmRegistrationControl;
        }

        private void Step3Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                var confirmRegistrationControl = (ConfirmRegistrationControl)e.Result;
                confirmRegistrationControl.SetLoading(false);
                this.UnfreezeWizard();
                // A null result from the profile folder provider leaves the wizard on the confirm
                // step with buttons enabled and OnFinish not raised.
                if (this.providerFactory.ProfileFolderProvider.GetLabTechConnectorAuthenticationDetails() == null)
                {
                    return;
                }
                OnFinish?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                this.providerFactory.LogProvider.Trace(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Disposes the components container when it is set, then the base control, which disposes
        /// its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: Next and Back anchored bottom right and wired to next_Click and
        /// back_Click, the title and step labels, the white content panel at X 150 beside the side
        /// picture panel, and one-pixel panels drawn as divider lines. Layout is suspended while
        /// children are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.next = new Button();
            this.back = new Button();
            this.wizardTitle = new Label();
            this.contentPanel = new Panel();
            this.wizardStep = new Label();
            this.panel1 = new Panel();
            this.panel5 = new Panel();
            this.panePicture = new PictureBox();
            this.panel2 = new Panel();
            this.panel4 = new Panel();
            this.paneLogo = new PictureBox();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.panePicture).BeginInit();
            ((ISupportInitialize)this.paneLogo).BeginInit();
            this.SuspendLayout();
            // 
            // next
            // 
            this.next.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.next.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.next.Location = new System.Drawing.Point(762, 258);
            this.next.Name = "next";
            this.next.Size = new System.Drawing.Size(75, 23);
            this.next.TabIndex = 7;
            this.next.Text = "Next";
            this.next.UseVisualStyleBackColor = true;
            this.next.Click += new EventHandler(this.next_Click);
            // 
            // back
            // 
            this.back.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.back.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.back.Location = new System.Drawing.Point(681, 258);
            this.back.Name = "back";
            this.back.Size = new System.Drawing.Size(75, 23);
            this.back.TabIndex = 8;
            this.back.Text = "Previous";
            this.back.UseVisualStyleBackColor = true;
            this.back.Click += new EventHandler(this.back_Click);
            // 
            // wizardTitle
            // 
            this.wizardTitle.AutoSize = true;
            this.wizardTitle.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizardTitle.Location = new System.Drawing.Point(8, 6);
            this.wizardTitle.Name = "wizardTitle";
            this.wizardTitle.Size = new System.Drawing.Size(82, 20);
            this.wizardTitle.TabIndex = 9;
            this.wizardTitle.Text = "wizardTitle";
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.contentPanel.AutoScroll = true;
            this.contentPanel.BackColor = System.Drawing.Color.White;
            this.contentPanel.Location = new System.Drawing.Point(150, 34);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(691, 217);
            this.contentPanel.TabIndex = 10;
            // 
            // wizardStep
            // 
            this.wizardStep.AutoSize = true;
            this.wizardStep.Font = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizardStep.ForeColor = System.Drawing.Color.FromArgb(57, 179, 215);
            this.wizardStep.Location = new System.Drawing.Point(92, 12);
            this.wizardStep.Name = "wizardStep";
            this.wizardStep.Size = new System.Drawing.Size(44, 12);
            this.wizardStep.TabIndex = 11;
            this.wizardStep.Text = "stepText";
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panePicture);
            this.panel1.Location = new System.Drawing.Point(0, 34);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(151, 217);
            this.panel1.TabIndex = 12;
            // 
            // panel5
            // 
            this.panel5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.panel5.BackColor = System.Drawing.SystemColors.Control;
            this.panel5.Location = new System.Drawing.Point(150, -1);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1, 220);
            this.panel5.TabIndex = 15;
            // 
            // panePicture
            // 
            this.panePicture.Location = new System.Drawing.Point(26, 14);
            this.panePicture.Name = "panePicture";
            this.panePicture.Size = new System.Drawing.Size(100, 100);
            this.panePicture.SizeMode = PictureBoxSizeMode.Zoom;
            this.panePicture.TabIndex = 0;
            this.panePicture.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Location = new System.Drawing.Point(-5, 33);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(850, 1);
            this.panel2.TabIndex = 13;
            // 
            // panel4
            // 
            this.panel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel4.BackColor = System.Drawing.SystemColors.Control;
            this.panel4.Location = new System.Drawing.Point(-5, 251);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(850, 1);
            this.panel4.TabIndex = 14;
            // 
            // paneLogo
            // 
            this.paneLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.paneLogo.Location = new System.Drawing.Point(594, 9);
            this.paneLogo.Name = "paneLogo";
            this.paneLogo.Size = new System.Drawing.Size(214, 18);
            this.paneLogo.TabIndex = 18;
            this.paneLogo.TabStop = false;
            // 
            // WizardControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.paneLogo);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.wizardStep);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.wizardTitle);
            this.Controls.Add(this.back);
            this.Controls.Add(this.next);
            this.Name = "WizardControl";
            this.Size = new System.Drawing.Size(840, 283);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)this.panePicture).EndInit();
            ((ISupportInitialize)this.paneLogo).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
