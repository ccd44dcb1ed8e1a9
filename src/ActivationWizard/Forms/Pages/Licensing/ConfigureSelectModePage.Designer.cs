using System.Windows.Forms;
namespace Neurotec.ActivationWizard.Forms.Pages.Licensing
{
    partial class ConfigureSelectModePage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureSelectModePage));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbLicServerEnabled = new System.Windows.Forms.RadioButton();
            this.rbLicServerDisabled = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbTrialEnabled = new System.Windows.Forms.RadioButton();
            this.rbTrialDisabled = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbTrial = new System.Windows.Forms.RadioButton();
            this.rbSerialNumber = new System.Windows.Forms.RadioButton();
            this.rbInternetLicense = new System.Windows.Forms.RadioButton();
            this.rbDongle = new System.Windows.Forms.RadioButton();
            this.rbShareLicTrialInternet = new System.Windows.Forms.RadioButton();
            this.rbShareLicDongle = new System.Windows.Forms.RadioButton();
            this.rbGetLic = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            this.Banner.Subtitle = "";
            this.Banner.Title = "Select mode";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.flowLayoutPanel3);
            this.splitContainer1.Panel1.Controls.Add(this.flowLayoutPanel2);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.rbLicServerEnabled);
            this.flowLayoutPanel3.Controls.Add(this.rbLicServerDisabled);
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // rbLicServerEnabled
            // 
            resources.ApplyResources(this.rbLicServerEnabled, "rbLicServerEnabled");
            this.rbLicServerEnabled.Name = "rbLicServerEnabled";
            this.rbLicServerEnabled.UseVisualStyleBackColor = true;
            this.rbLicServerEnabled.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
            // 
            // rbLicServerDisabled
            // 
            resources.ApplyResources(this.rbLicServerDisabled, "rbLicServerDisabled");
            this.rbLicServerDisabled.Checked = true;
            this.rbLicServerDisabled.Name = "rbLicServerDisabled";
            this.rbLicServerDisabled.TabStop = true;
            this.rbLicServerDisabled.UseVisualStyleBackColor = true;
            this.rbLicServerDisabled.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.rbTrialEnabled);
            this.flowLayoutPanel2.Controls.Add(this.rbTrialDisabled);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // rbTrialEnabled
            // 
            resources.ApplyResources(this.rbTrialEnabled, "rbTrialEnabled");
            this.rbTrialEnabled.Name = "rbTrialEnabled";
            this.rbTrialEnabled.UseVisualStyleBackColor = true;
            this.rbTrialEnabled.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
            // 
            // rbTrialDisabled
            // 
            resources.ApplyResources(this.rbTrialDisabled, "rbTrialDisabled");
            this.rbTrialDisabled.Checked = true;
            this.rbTrialDisabled.Name = "rbTrialDisabled";
            this.rbTrialDisabled.TabStop = true;
            this.rbTrialDisabled.UseVisualStyleBackColor = true;
            this.rbTrialDisabled.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.rbTrial);
            this.flowLayoutPanel1.Controls.Add(this.rbSerialNumber);
            this.flowLayoutPanel1.Controls.Add(this.rbInternetLicense);
            this.flowLayoutPanel1.Controls.Add(this.rbDongle);
            this.flowLayoutPanel1.Controls.Add(this.rbShareLicTrialInternet);
            this.flowLayoutPanel1.Controls.Add(this.rbShareLicDongle);
            this.flowLayoutPanel1.Controls.Add(this.rbGetLic);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // rbTrial
            // 
            resources.ApplyResources(this.rbTrial, "rbTrial");
            this.rbTrial.Name = "rbTrial";
            this.rbTrial.TabStop = true;
            this.rbTrial.UseVisualStyleBackColor = true;
            this.rbTrial.CheckedChanged += new System.EventHandler(this.LicensingOptionCheckChanged);
            // 
            // rbSerialNumber
            // 
            resources.ApplyResources(this.rbSerialNumber, "rbSerialNumber");
            this.rbSerialNumber.Name = "rbSerialNumber";
            this.rbSerialNumber.TabStop = true;
            this.rbSerialNumber.UseVisualStyleBackColor = true;
            this.rbSerialNumber.CheckedChanged += new System.EventHandler(this.LicensingOptionCheckChanged);
            // 
            // rbInternetLicense
            // 
            resources.ApplyResources(this.rbInternetLicense, "rbInternetLicense");
            this.rbInternetLicense.Name = "rbInternetLicense";
            this.rbInternetLicense.TabStop = true;
            this.rbInternetLicense.UseVisualStyleBackColor = true;
            this.rbInternetLicense.CheckedChanged += new System.EventHandler(this.LicensingOptionCheckChanged);
            // 
            // rbDongle
            // 
            resources.ApplyResources(this.rbDongle, "rbDongle");
            this.rbDongle.Name = "rbDongle";
            this.rbDongle.TabStop = true;
            this.rbDongle.UseVisualStyleBackColor = true;
            this.rbDongle.CheckedChanged += new System.EventHandler(this.LicensingOptionCheckChanged);
            // 
            // rbShareLicTrialInternet
            // 
            resources.ApplyResources(this.rbShareLicTrialInternet, "rbShareLicTrialInternet");
            this.rbShareLicTrialInternet.Name = "rbShareLicTrialInternet";
            this.rbShareLicTrialInternet.TabStop = true;
            this.rbShareLicTrialInternet.UseVisualStyleBackColor = true;
            this.rbShareLicTrialInternet.CheckedChanged += new System.EventHandler(this.LicensingOptionCheckChanged);
            // 
            // rbShareLicDongle
            // 
            resources.ApplyResources(this.rbShareLicDongle, "rbShareLicDongle");
            this.rbShareLicDongle.Name = "rbShareLicDongle";
            this.rbShareLicDongle.TabStop = true;
            this.rbShareLicDongle.UseVisualStyleBackColor = true;
            this.rbShareLicDongle.CheckedChanged += new System.EventHandler(this.LicensingOptionCheckChanged);
            // 
            // rbGetLic
            // 
            resources.ApplyResources(this.rbGetLic, "rbGetLic");
            this.rbGetLic.Name = "rbGetLic";
            this.rbGetLic.TabStop = true;
            this.rbGetLic.UseVisualStyleBackColor = true;
            this.rbGetLic.CheckedChanged += new System.EventHandler(this.LicensingOptionCheckChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ConfigureSelectModePage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ConfigureSelectModePage";
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.splitContainer1, 0);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private SplitContainer splitContainer1;
        private Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton rbTrial;
        private System.Windows.Forms.RadioButton rbSerialNumber;
        private System.Windows.Forms.RadioButton rbInternetLicense;
        private System.Windows.Forms.RadioButton rbDongle;
        private System.Windows.Forms.RadioButton rbShareLicTrialInternet;
        private System.Windows.Forms.RadioButton rbShareLicDongle;
        private System.Windows.Forms.RadioButton rbGetLic;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rbTrialDisabled;
        private System.Windows.Forms.RadioButton rbTrialEnabled;
        private System.Windows.Forms.RadioButton rbLicServerDisabled;
        private RadioButton rbLicServerEnabled;
        private FlowLayoutPanel flowLayoutPanel3;
        private FlowLayoutPanel flowLayoutPanel2;
    }
}
