/*
 * Lets the user choose standalone, gateway or server licensing with three radio buttons. On
 * activation it preselects the button for the wizard's current licensing mode. Each selection
 * change switches the wizard between Finish (standalone) and Next (gateway or server). Finish in
 * standalone mode returns a fresh single config. Next in a network mode replaces the wizard's
 * network config with a new gateway or server config seeded from the earlier settings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Service;
using ProtectionGovernorConfig = Neurotec.Licensing.Domain.Service.ProtectionGovernorConfig;
using ProtectionGovernorConfigGateway = Neurotec.Licensing.Domain.Service.ProtectionGovernorConfigGateway;
using ProtectionGovernorConfigNetworkBase = Neurotec.Licensing.Domain.Service.ProtectionGovernorConfigNetworkBase;
using ProtectionGovernorConfigServer = Neurotec.Licensing.Domain.Service.ProtectionGovernorConfigServer;
using ProtectionGovernorConfigSingle = Neurotec.Licensing.Domain.Service.ProtectionGovernorConfigSingle;

namespace Neurotec.ActivationWizard.Forms.Pages
{
	public partial class ConfigureSelectModePage : InternalWizardPage
	{
		public ConfigureSelectModePage()
		{
			InitializeComponent();

			this.Banner.Title = Resources.ConfigureSelectModePage_Banner_Title;
			this.rbStandard.Text = Resources.ConfigureSelectModePage_RadioButtonSingle_Text;
			this.rbGateway.Text = Resources.ConfigureSelectModePage_RadioButtonClient_Text;
			this.rbServer.Text = Resources.ConfigureSelectModePage_RadioButtonServer_Text;
		}

		#region Handlers

		/// <summary>
		/// CheckedChanged fires both for the button being cleared and for the one being set, so
		/// acting only on the checked sender runs the toggle once per switch.
		/// </summary>
		private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked)
				ToggleRadioButtons();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Standalone needs no further pages, so it offers Finish; gateway and server go on to the
		/// network settings page through Next.
		/// </summary>
		private void ToggleRadioButtons()
		{
			WizardSheetForm wizardSheetForm = this.GetWizard();

			if (rbStandard.Checked)
			{
				wizardSheetForm.SetWizardButtons(WizardButtons.Finish);
				labelInfo.Text = Resources.ConfigureSelectModePage_StandardInfo;
			}
			else
			{
				labelInfo.Text = rbGateway.Checked
					? Resources.ConfigureSelectModePage_ClientInfo
					: Resources.ConfigureSelectModePage_ServerInfo;
				wizardSheetForm.SetWizardButtons(WizardButtons.Next);
			}
		}

		/// <summary>
		/// When from is null nothing is copied and to keeps the values it was created with. The
		/// broadcast server address is copied only into a gateway config.
		/// </summary>
		private void CopySettings(ProtectionGovernorConfigNetworkBase from, ProtectionGovernorConfigNetworkBase to)
		{
			if (from == null)
				return;
			to.Address = from.Address;
			to.Port = from.Port;
			to.BroadcastConfig = from.BroadcastConfig;
			to.BroadcastPort = from.BroadcastPort;
			to.BroadcastServerGroup = from.BroadcastServerGroup;
			if (to is ProtectionGovernorConfigGateway)
				to.BroadcastServerAddress = from.BroadcastServerAddress;
		}

		#endregion

		#region WizzardPage

		public override void OnSetActive(CancelEventArgs e)
		{
			// Preselection happens only while nothing is checked, which is the first activation;
			// later visits keep the user's choice, and the "current mode" text is added to a label
			// just once.
			if (!rbStandard.Checked && !rbGateway.Checked && !rbServer.Checked)
			{
				ProtectionGovernorConfig.Mode mode = Wizard.Data.CurrentConfig.LicensingMode;
				RadioButton rbSelected;
				switch (mode)
				{
					case ProtectionGovernorConfig.Mode.Server:
						rbSelected = rbServer;
						break;
					case ProtectionGovernorConfig.Mode.Single:
						rbSelected = rbStandard;
						break;
					// Any mode other than Server or Single maps to the gateway button.
					default:
						rbSelected = rbGateway;
						break;
				}
				rbSelected.Checked = true;
				rbSelected.Text = string.Format(Resources.ConfigureSelectModePage_CurrentMode, rbSelected.Text);
			}
			ToggleRadioButtons();
			base.OnSetActive(e);
		}

		public override void OnWizardFinish(CancelEventArgs e)
		{
			if (rbStandard.Checked)
				Wizard.WizardResult = new ProtectionGovernorConfigSingle();
			base.OnWizardFinish(e);
		}

		public override void OnWizardNext(WizardPageEventArgs e)
		{
			if (!rbStandard.Checked)
			{
				ProtectionGovernorConfigNetworkBase conf;
				if (rbGateway.Checked)
					conf = new ProtectionGovernorConfigGateway();
				else
					conf = new ProtectionGovernorConfigServer();
				// A network config from an earlier pass wins over the stored one. If CurrentConfig
				// is a single config, the as-cast yields null and CopySettings leaves the new
				// config's defaults.
				CopySettings((Wizard.Data.NetworkConfig ?? Wizard.Data.CurrentConfig) as ProtectionGovernorConfigNetworkBase, conf);
				Wizard.Data.NetworkConfig = conf;
			}
			base.OnWizardNext(e);
		}
		#endregion

		/// <summary>
		/// The cast throws InvalidCastException if the page is hosted by another wizard type.
		/// </summary>
		private ConfigureWizardForm Wizard
		{
			get { return (ConfigureWizardForm)this.GetWizard(); }
		}
	} // ConfigureSelectModePage
} // Neurotec.ActivationWizard.Forms.Pages
