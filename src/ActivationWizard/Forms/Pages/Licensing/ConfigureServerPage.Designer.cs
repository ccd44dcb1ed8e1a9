namespace Neurotec.ActivationWizard.Forms.Pages.Licensing
{
	partial class ConfigureServerPage
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureServerPage));
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbProxyDisabled = new System.Windows.Forms.RadioButton();
			this.rbProxyEnabled = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rbHttpsDisabled = new System.Windows.Forms.RadioButton();
			this.rbHttpsEnabled = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.gbProxySetup = new System.Windows.Forms.GroupBox();
			this.tbProxyPass = new System.Windows.Forms.TextBox();
			this.tbProxyUsername = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tbProxyPort = new System.Windows.Forms.TextBox();
			this.tbProxyAddress = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.gbNICSetup = new System.Windows.Forms.GroupBox();
			this.cbNicAddress = new System.Windows.Forms.ComboBox();
			this.tbNicPort = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.gbProxySetup.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.gbNICSetup.SuspendLayout();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			this.Banner.Subtitle = "Please enter valid IP address and port to continue";
			this.Banner.Title = "Configure Activation Wizard";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbProxyDisabled);
			this.panel1.Controls.Add(this.rbProxyEnabled);
			this.panel1.Controls.Add(this.label1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// rbProxyDisabled
			// 
			resources.ApplyResources(this.rbProxyDisabled, "rbProxyDisabled");
			this.rbProxyDisabled.Checked = true;
			this.rbProxyDisabled.Name = "rbProxyDisabled";
			this.rbProxyDisabled.TabStop = true;
			this.rbProxyDisabled.UseVisualStyleBackColor = true;
			// 
			// rbProxyEnabled
			// 
			resources.ApplyResources(this.rbProxyEnabled, "rbProxyEnabled");
			this.rbProxyEnabled.Name = "rbProxyEnabled";
			this.rbProxyEnabled.TabStop = true;
			this.rbProxyEnabled.UseVisualStyleBackColor = true;
			this.rbProxyEnabled.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rbHttpsDisabled);
			this.panel2.Controls.Add(this.rbHttpsEnabled);
			this.panel2.Controls.Add(this.label2);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// rbHttpsDisabled
			// 
			resources.ApplyResources(this.rbHttpsDisabled, "rbHttpsDisabled");
			this.rbHttpsDisabled.Checked = true;
			this.rbHttpsDisabled.Name = "rbHttpsDisabled";
			this.rbHttpsDisabled.TabStop = true;
			this.rbHttpsDisabled.UseVisualStyleBackColor = true;
			// 
			// rbHttpsEnabled
			// 
			resources.ApplyResources(this.rbHttpsEnabled, "rbHttpsEnabled");
			this.rbHttpsEnabled.Name = "rbHttpsEnabled";
			this.rbHttpsEnabled.TabStop = true;
			this.rbHttpsEnabled.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// gbProxySetup
			// 
			this.gbProxySetup.Controls.Add(this.tbProxyPass);
			this.gbProxySetup.Controls.Add(this.tbProxyUsername);
			this.gbProxySetup.Controls.Add(this.label8);
			this.gbProxySetup.Controls.Add(this.label7);
			this.gbProxySetup.Controls.Add(this.tbProxyPort);
			this.gbProxySetup.Controls.Add(this.tbProxyAddress);
			this.gbProxySetup.Controls.Add(this.label4);
			this.gbProxySetup.Controls.Add(this.label3);
			resources.ApplyResources(this.gbProxySetup, "gbProxySetup");
			this.gbProxySetup.Name = "gbProxySetup";
			this.gbProxySetup.TabStop = false;
			// 
			// tbProxyPass
			// 
			resources.ApplyResources(this.tbProxyPass, "tbProxyPass");
			this.tbProxyPass.Name = "tbProxyPass";
			this.tbProxyPass.UseSystemPasswordChar = true;
			// 
			// tbProxyUsername
			// 
			resources.ApplyResources(this.tbProxyUsername, "tbProxyUsername");
			this.tbProxyUsername.Name = "tbProxyUsername";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbProxyPort
			// 
			resources.ApplyResources(this.tbProxyPort, "tbProxyPort");
			this.tbProxyPort.Name = "tbProxyPort";
			// 
			// tbProxyAddress
			// 
			resources.ApplyResources(this.tbProxyAddress, "tbProxyAddress");
			this.tbProxyAddress.Name = "tbProxyAddress";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.gbProxySetup);
			this.flowLayoutPanel1.Controls.Add(this.gbNICSetup);
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// gbNICSetup
			// 
			this.gbNICSetup.Controls.Add(this.cbNicAddress);
			this.gbNICSetup.Controls.Add(this.tbNicPort);
			this.gbNICSetup.Controls.Add(this.label5);
			this.gbNICSetup.Controls.Add(this.label6);
			resources.ApplyResources(this.gbNICSetup, "gbNICSetup");
			this.gbNICSetup.Name = "gbNICSetup";
			this.gbNICSetup.TabStop = false;
			// 
			// cbNicAddress
			// 
			this.cbNicAddress.FormattingEnabled = true;
			resources.ApplyResources(this.cbNicAddress, "cbNicAddress");
			this.cbNicAddress.Name = "cbNicAddress";
			// 
			// tbNicPort
			// 
			resources.ApplyResources(this.tbNicPort, "tbNicPort");
			this.tbNicPort.Name = "tbNicPort";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// ConfigureServerPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "ConfigureServerPage";
			this.Controls.SetChildIndex(this.Banner, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.panel2, 0);
			this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.gbProxySetup.ResumeLayout(false);
			this.gbProxySetup.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.gbNICSetup.ResumeLayout(false);
			this.gbNICSetup.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton rbProxyDisabled;
		private System.Windows.Forms.RadioButton rbProxyEnabled;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.GroupBox gbProxySetup;
		private System.Windows.Forms.TextBox tbProxyPort;
		private System.Windows.Forms.TextBox tbProxyAddress;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox gbNICSetup;
		private System.Windows.Forms.TextBox tbNicPort;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton rbHttpsDisabled;
		private System.Windows.Forms.RadioButton rbHttpsEnabled;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbNicAddress;
		private System.Windows.Forms.TextBox tbProxyPass;
		private System.Windows.Forms.TextBox tbProxyUsername;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
	}
}
