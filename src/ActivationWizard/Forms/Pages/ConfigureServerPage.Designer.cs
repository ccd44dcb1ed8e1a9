using Neurotec.ActivationWizard.Controls;
using Neurotec.ActivationWizard.Properties;

namespace Neurotec.ActivationWizard.Forms.Pages
{
	partial class ConfigureServerPage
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureServerPage));
			this.lblInfo = new System.Windows.Forms.Label();
			this.line1 = new Neurotec.ActivationWizard.Controls.Line();
			this.lblBroadcastGroup = new System.Windows.Forms.Label();
			this.tbBroadcastGroup = new System.Windows.Forms.TextBox();
			this.cbBroadcastEnabled = new System.Windows.Forms.CheckBox();
			this.lblBroadcastPort = new System.Windows.Forms.Label();
			this.tbBroadcastPort = new System.Windows.Forms.TextBox();
			this.tbBroadcastAddress = new System.Windows.Forms.TextBox();
			this.lblBroadcastAddress = new System.Windows.Forms.Label();
			this.lblPort = new System.Windows.Forms.Label();
			this.tbPort = new System.Windows.Forms.TextBox();
			this.lblIPAddress = new System.Windows.Forms.Label();
			this.line4 = new Neurotec.ActivationWizard.Controls.Line();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cbIpAddress = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			this.Banner.Subtitle = "Please enter valid IP address and port to continue";
			this.Banner.Title = "Configure Volume License Manager";
			// 
			// lblInfo
			// 
			resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.Name = "lblInfo";
			// 
			// line1
			// 
			resources.ApplyResources(this.line1, "line1");
			this.line1.DarkColor = System.Drawing.SystemColors.ControlDark;
			this.line1.Edge = Neurotec.ActivationWizard.Controls.EtchEdge.Top;
			this.line1.LightColor = System.Drawing.SystemColors.ControlLightLight;
			this.line1.Name = "line1";
			this.line1.TabStop = false;
			// 
			// lblBroadcastGroup
			// 
			resources.ApplyResources(this.lblBroadcastGroup, "lblBroadcastGroup");
			this.lblBroadcastGroup.Name = "lblBroadcastGroup";
			// 
			// tbBroadcastGroup
			// 
			resources.ApplyResources(this.tbBroadcastGroup, "tbBroadcastGroup");
			this.tbBroadcastGroup.Name = "tbBroadcastGroup";
			// 
			// cbBroadcastEnabled
			// 
			resources.ApplyResources(this.cbBroadcastEnabled, "cbBroadcastEnabled");
			this.cbBroadcastEnabled.Name = "cbBroadcastEnabled";
			this.cbBroadcastEnabled.UseVisualStyleBackColor = true;
			this.cbBroadcastEnabled.CheckedChanged += new System.EventHandler(this.CbBroadcastEnabledCheckedChanged);
			// 
			// lblBroadcastPort
			// 
			resources.ApplyResources(this.lblBroadcastPort, "lblBroadcastPort");
			this.lblBroadcastPort.Name = "lblBroadcastPort";
			// 
			// tbBroadcastPort
			// 
			resources.ApplyResources(this.tbBroadcastPort, "tbBroadcastPort");
			this.tbBroadcastPort.Name = "tbBroadcastPort";
			this.tbBroadcastPort.Validating += new System.ComponentModel.CancelEventHandler(this.PortValidating);
			// 
			// tbBroadcastAddress
			// 
			resources.ApplyResources(this.tbBroadcastAddress, "tbBroadcastAddress");
			this.tbBroadcastAddress.Name = "tbBroadcastAddress";
			this.tbBroadcastAddress.Validating += new System.ComponentModel.CancelEventHandler(this.IpAddressValidating);
			// 
			// lblBroadcastAddress
			// 
			resources.ApplyResources(this.lblBroadcastAddress, "lblBroadcastAddress");
			this.lblBroadcastAddress.Name = "lblBroadcastAddress";
			// 
			// lblPort
			// 
			resources.ApplyResources(this.lblPort, "lblPort");
			this.lblPort.Name = "lblPort";
			// 
			// tbPort
			// 
			resources.ApplyResources(this.tbPort, "tbPort");
			this.tbPort.Name = "tbPort";
			this.tbPort.Validating += new System.ComponentModel.CancelEventHandler(this.PortValidating);
			// 
			// lblIPAddress
			// 
			resources.ApplyResources(this.lblIPAddress, "lblIPAddress");
			this.lblIPAddress.Name = "lblIPAddress";
			// 
			// line4
			// 
			resources.ApplyResources(this.line4, "line4");
			this.line4.DarkColor = System.Drawing.SystemColors.ControlDark;
			this.line4.Edge = Neurotec.ActivationWizard.Controls.EtchEdge.Top;
			this.line4.LightColor = System.Drawing.SystemColors.ControlLightLight;
			this.line4.Name = "line4";
			this.line4.TabStop = false;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Neurotec.ActivationWizard.Properties.Resources.Info;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// cbIpAddress
			// 
			this.cbIpAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.cbIpAddress.FormattingEnabled = true;
			resources.ApplyResources(this.cbIpAddress, "cbIpAddress");
			this.cbIpAddress.Name = "cbIpAddress";
			this.cbIpAddress.Validating += new System.ComponentModel.CancelEventHandler(this.IpAddressValidating);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.line4);
			this.Controls.Add(this.cbIpAddress);
			this.Controls.Add(this.line1);
			this.Controls.Add(this.cbBroadcastEnabled);
			this.Controls.Add(this.lblBroadcastGroup);
			this.Controls.Add(this.tbBroadcastGroup);
			this.Controls.Add(this.lblIPAddress);
			this.Controls.Add(this.tbBroadcastAddress);
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.lblBroadcastAddress);
			this.Controls.Add(this.tbPort);
			this.Controls.Add(this.lblBroadcastPort);
			this.Controls.Add(this.tbBroadcastPort);
			this.Name = "ConfigureServerPage";
			this.Controls.SetChildIndex(this.tbBroadcastPort, 0);
			this.Controls.SetChildIndex(this.lblBroadcastPort, 0);
			this.Controls.SetChildIndex(this.tbPort, 0);
			this.Controls.SetChildIndex(this.lblBroadcastAddress, 0);
			this.Controls.SetChildIndex(this.lblPort, 0);
			this.Controls.SetChildIndex(this.tbBroadcastAddress, 0);
			this.Controls.SetChildIndex(this.lblIPAddress, 0);
			this.Controls.SetChildIndex(this.tbBroadcastGroup, 0);
			this.Controls.SetChildIndex(this.lblBroadcastGroup, 0);
			this.Controls.SetChildIndex(this.cbBroadcastEnabled, 0);
			this.Controls.SetChildIndex(this.line1, 0);
			this.Controls.SetChildIndex(this.cbIpAddress, 0);
			this.Controls.SetChildIndex(this.line4, 0);
			this.Controls.SetChildIndex(this.lblInfo, 0);
			this.Controls.SetChildIndex(this.pictureBox1, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		#endregion
		private System.Windows.Forms.Label lblInfo;
		private Line line1;
		private System.Windows.Forms.Label lblBroadcastGroup;
		private System.Windows.Forms.TextBox tbBroadcastGroup;
		private System.Windows.Forms.CheckBox cbBroadcastEnabled;
		private System.Windows.Forms.Label lblBroadcastPort;
		private System.Windows.Forms.TextBox tbBroadcastPort;
		private System.Windows.Forms.TextBox tbBroadcastAddress;
		private System.Windows.Forms.Label lblBroadcastAddress;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.TextBox tbPort;
		private System.Windows.Forms.Label lblIPAddress;
		private Line line4;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ComboBox cbIpAddress;
	}
}
