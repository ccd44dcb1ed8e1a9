using Neurotec.ActivationWizard.Controls;
using Neurotec.ActivationWizard.Properties;

namespace Neurotec.ActivationWizard.Forms.Pages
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

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureSelectModePage));
			this.rbGateway = new System.Windows.Forms.RadioButton();
			this.rbStandard = new System.Windows.Forms.RadioButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelInfo = new System.Windows.Forms.Label();
			this.rbServer = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			this.Banner.Subtitle = "";
			this.Banner.Title = "Select mode";
			// 
			// rbGateway
			// 
			resources.ApplyResources(this.rbGateway, "rbGateway");
			this.rbGateway.Name = "rbGateway";
			this.rbGateway.TabStop = true;
			this.rbGateway.UseVisualStyleBackColor = true;
			this.rbGateway.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
			// 
			// rbStandard
			// 
			resources.ApplyResources(this.rbStandard, "rbStandard");
			this.rbStandard.Name = "rbStandard";
			this.rbStandard.TabStop = true;
			this.rbStandard.UseVisualStyleBackColor = true;
			this.rbStandard.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Neurotec.ActivationWizard.Properties.Resources.Info;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// labelInfo
			// 
			resources.ApplyResources(this.labelInfo, "labelInfo");
			this.labelInfo.Name = "labelInfo";
			// 
			// rbServer
			// 
			resources.ApplyResources(this.rbServer, "rbServer");
			this.rbServer.Name = "rbServer";
			this.rbServer.TabStop = true;
			this.rbServer.UseVisualStyleBackColor = true;
			this.rbServer.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckedChanged);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rbServer);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.rbStandard);
			this.Controls.Add(this.rbGateway);
			this.Name = "ConfigureSelectModePage";
			this.Controls.SetChildIndex(this.Banner, 0);
			this.Controls.SetChildIndex(this.rbGateway, 0);
			this.Controls.SetChildIndex(this.rbStandard, 0);
			this.Controls.SetChildIndex(this.labelInfo, 0);
			this.Controls.SetChildIndex(this.pictureBox1, 0);
			this.Controls.SetChildIndex(this.rbServer, 0);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		private System.Windows.Forms.RadioButton rbGateway;
		private System.Windows.Forms.RadioButton rbStandard;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.RadioButton rbServer;
	}
}
