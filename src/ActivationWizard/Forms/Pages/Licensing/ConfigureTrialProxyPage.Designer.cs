namespace Neurotec.ActivationWizard.Forms.Pages.Licensing
{
    partial class ConfigureTrialProxyPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.RadioButton rbDisabled;
        private System.Windows.Forms.RadioButton rbEnable;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblPort;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureTrialProxyPage));
            this.labelMessage = new System.Windows.Forms.Label();
            this.rbDisabled = new System.Windows.Forms.RadioButton();
            this.rbEnable = new System.Windows.Forms.RadioButton();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            this.Banner.Subtitle = "Trial requires constant internet connection. If you experience problems in using Tr" +
    "ial,  proxy configuration might be needed as some organizations block connection" +
    "s.";
            this.Banner.Title = "Configure proxy";
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // rbDisabled
            // 
            resources.ApplyResources(this.rbDisabled, "rbDisabled");
            this.rbDisabled.CausesValidation = false;
            this.rbDisabled.Name = "rbDisabled";
            this.rbDisabled.TabStop = true;
            this.rbDisabled.UseVisualStyleBackColor = true;
            this.rbDisabled.CheckedChanged += new System.EventHandler(this.ToggleRadioButtons);
            // 
            // rbEnable
            // 
            resources.ApplyResources(this.rbEnable, "rbEnable");
            this.rbEnable.CausesValidation = false;
            this.rbEnable.Name = "rbEnable";
            this.rbEnable.TabStop = true;
            this.rbEnable.UseVisualStyleBackColor = true;
            this.rbEnable.CheckedChanged += new System.EventHandler(this.ToggleRadioButtons);
            // 
            // tbPort
            // 
            resources.ApplyResources(this.tbPort, "tbPort");
            this.tbPort.Name = "tbPort";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // ConfigureTrialProxyPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.rbDisabled);
            this.Controls.Add(this.rbEnable);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.tbAddress);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblPort);
            this.Name = "ConfigureTrialProxyPage";
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.lblPort, 0);
            this.Controls.SetChildIndex(this.lblAddress, 0);
            this.Controls.SetChildIndex(this.tbAddress, 0);
            this.Controls.SetChildIndex(this.tbPort, 0);
            this.Controls.SetChildIndex(this.rbEnable, 0);
            this.Controls.SetChildIndex(this.rbDisabled, 0);
            this.Controls.SetChildIndex(this.labelMessage, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
