/*
 * Edits the address, port and broadcast settings of the wizard's network config, for either a
 * server or a client setup. OnSetActive fills the address combo for the mode, then FillValues
 * loads the config into the controls and sets _isServer, which TriggerBroadcast, GetFromValues and
 * the validators read afterwards. The validators only set ErrorProvider marks. GetFromValues
 * writes the controls back into the same config object and reports through noErrors whether Finish
 * may go ahead; Back stores the values without checking them.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Misc;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Service;

namespace Neurotec.ActivationWizard.Forms.Pages
{
	public partial class ConfigureServerPage : InternalWizardPage
	{
		/// <summary>
		/// True when the edited config is a server config; FillValues sets it, so it holds its
		/// default until the first activation.
		/// </summary>
		private bool _isServer;

		public ConfigureServerPage()
		{
			InitializeComponent();

			this.Banner.Title = Resources.ConfigureServerPage_BanerClient_Title;
			this.Banner.Subtitle = Resources.ConfigureServerPage_Banner_Subtitle;
			this.lblIPAddress.Text = Resources.ConfigureServerPage_LabelAddress_Text;
			this.lblPort.Text = Resources.ConfigureServerPage_LabelPort_Text;
			this.cbBroadcastEnabled.Text = Resources.ConfigureServerPage_CheckBoxEnable_Text;
			this.lblBroadcastGroup.Text = Resources.ConfigureServerPage_LabelBroadcastGroup_Text;
			this.lblBroadcastPort.Text = Resources.ConfigureServerPage_LabelBroadcastPort_Text;
			this.lblBroadcastAddress.Text = Resources.ConfigureServerPage_LabelBroadcatAddress_Text;
		}

		public override void OnSetActive(CancelEventArgs e)
		{
			this.Wizard.SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);

			cbIpAddress.Items.Clear();

			if(Wizard.Data.NetworkConfig is ProtectionGovernorConfigServer)
			{
				cbIpAddress.Items.Add(new IPAddress(new byte[4]));
				cbIpAddress.Items.AddRange(Connection.GetIpAddresses());
				cbIpAddress.DropDownStyle = ComboBoxStyle.DropDownList;
				this.Banner.Title = Resources.ConfigureServerPage_BanerServer_Title;
			}
			else
			{
				cbIpAddress.DropDownStyle = ComboBoxStyle.Simple;
				cbIpAddress.Items.Add(Wizard.Data.NetworkConfig.Address);
				cbIpAddress.SelectedIndex = 0;
				this.Banner.Title = Resources.ConfigureServerPage_BanerClient_Title;
			}
			// Must come after the items are added, because FillValues selects an item by matching
			// its text.
			FillValues(Wizard.Data.NetworkConfig);
			base.OnSetActive(e);
		}

		public override void OnWizardFinish(CancelEventArgs e)
		{
			bool noErrors;
			ProtectionGovernorConfigNetworkBase result = GetFromValues(out noErrors);
			if(noErrors)
			{
				Wizard.Data.NetworkConfig = result;
				Wizard.WizardResult = result;
			}
			else
			{
				// Cancelling keeps the wizard on this page; the validation call redraws the
				// address error mark.
				e.Cancel = true;
				this.IpAddressValidating(cbIpAddress, new CancelEventArgs());
			}
			base.OnWizardFinish(e);
		}

		public override void OnWizardBack(WizardPageEventArgs e)
		{
			bool noErrors;
			// noErrors is ignored, so entered values, even invalid ones, are kept when the user
			// returns.
			Wizard.Data.NetworkConfig = GetFromValues(out noErrors);
			base.OnWizardBack(e);
		}

		private ConfigureWizardForm Wizard
		{
			get { return (ConfigureWizardForm)this.GetWizard(); }
		}

		/// <summary>
		/// Resulting states: in server mode address and port stay enabled and the broadcast address
		/// is hidden. In client mode with broadcast on, address and port are disabled and all
		/// broadcast fields are enabled. Marks are cleared first because the validators skip
		/// disabled controls and would leave old marks in place.
		/// </summary>
		private void TriggerBroadcast(bool enabled)
		{
			errorProvider.SetError(cbIpAddress, string.Empty);
			errorProvider.SetError(tbBroadcastAddress, string.Empty);

			tbBroadcastGroup.Enabled = tbBroadcastPort.Enabled = tbBroadcastAddress.Enabled = enabled;
			cbIpAddress.Enabled = tbPort.Enabled = !enabled || _isServer;

			tbBroadcastAddress.Enabled = enabled && !_isServer;

			lblBroadcastAddress.Visible = tbBroadcastAddress.Visible = !_isServer;
		}

		private void FillValues(ProtectionGovernorConfigNetworkBase server)
		{
			_isServer = server is ProtectionGovernorConfigServer;
			lblInfo.Text = _isServer ? Resources.ConfigureServerPage_ServerVLM_Info : Resources.ConfigureServerPage_ClientVLM_Info;
			if(_isServer)
			{
				int index = -1;
				for (int i = 0; i < cbIpAddress.Items.Count; i++)
				{
					if(cbIpAddress.Items[i].ToString() == server.Address)
					{
						index = i;
						break;
					}
				}
				// With no match, the selection falls back to index 0, the all-zero entry.
				if(index == -1)
					index = 0;
				cbIpAddress.SelectedIndex = index;
			}
			else
			{
				// This matches the single item added in OnSetActive.
				cbIpAddress.SelectedItem = server.Address;
			}
			tbPort.Text = server.Port.ToString(System.Globalization.CultureInfo.InvariantCulture);
			tbBroadcastAddress.Text = server.BroadcastServerAddress;
			tbBroadcastPort.Text = server.BroadcastPort.ToString(System.Globalization.CultureInfo.InvariantCulture);
			tbBroadcastGroup.Text = server.BroadcastServerGroup;
			cbBroadcastEnabled.Checked = server.BroadcastConfig;
			TriggerBroadcast(cbBroadcastEnabled.Checked);

			// Runs the validators at once so marks appear on entry; they never set Cancel, so one
			// args object serves every call.
			CancelEventArgs canc = new CancelEventArgs();
			this.IpAddressValidating(cbIpAddress, canc);
			this.IpAddressValidating(tbBroadcastAddress, canc);
			this.PortValidating(tbPort, canc);
			this.PortValidating(tbBroadcastPort, canc);
		}

		private ProtectionGovernorConfigNetworkBase GetFromValues(out bool noErrors)
		{
			noErrors = true;
			CancelEventArgs args = new CancelEventArgs {Cancel = false};
			int port = 0;
			// Changes the wizard's existing config in place and returns that same object.
			ProtectionGovernorConfigNetworkBase result = Wizard.Data.NetworkConfig;
			if(_isServer)
			{
				result.Address = cbIpAddress.SelectedItem.ToString();
			}
			else
			{
				result.Address = cbIpAddress.Text;
				IpAddressValidating(cbIpAddress, args);
				if (!cbBroadcastEnabled.Checked)
					noErrors = !string.IsNullOrEmpty(result.Address) && result.Address != "0.0.0.0";
			}
			result.BroadcastConfig = cbBroadcastEnabled.Checked;
			result.BroadcastServerAddress = result.BroadcastServerGroup = string.Empty;
			result.BroadcastPort = 0;
			// An unparsable port leaves port at 0, TryParse's failure value, and 0 is still
			// stored.
			noErrors = noErrors && int.TryParse(tbPort.Text, out port);
			result.Port = port;
			PortValidating(tbPort, args);

			// Broadcast fields are stored even when broadcast is off; they are only checked when
			// it is on.
			result.BroadcastServerAddress = tbBroadcastAddress.Text;
			result.BroadcastServerGroup = tbBroadcastGroup.Text;

			int.TryParse(tbBroadcastPort.Text, out port);
			result.BroadcastPort = port;

			// Example: client, broadcast on, broadcast address "" and broadcast port "5000" gives
			// noErrors false.
			if (cbBroadcastEnabled.Checked)
			{
				noErrors = noErrors && !string.IsNullOrEmpty(result.BroadcastServerAddress);
				IpAddressValidating(tbBroadcastAddress, args);
				noErrors = noErrors && int.TryParse(tbBroadcastPort.Text, out port);
				PortValidating(tbBroadcastPort, args);
			}
			return result;
		}

		#region Handlers

		private void CbBroadcastEnabledCheckedChanged(object sender, EventArgs e)
		{
			TriggerBroadcast(cbBroadcastEnabled.Checked);
		}

		private void IpAddressValidating(object sender, CancelEventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			if (cb != null)
			{
				if (!cb.Enabled) return;
				string s = cb.Text;
				if (string.IsNullOrEmpty(s) || (!_isServer && s == "0.0.0.0"))
					errorProvider.SetError(cb, Resources.ConfigureVlmService_Validating_IP_address_DNS_name_is_not_specified);
				else
					errorProvider.SetError(cb, string.Empty);
			}
			else
			{
				TextBox tb = sender as TextBox;
				if (tb == null || !tb.Enabled) return;
				if (string.IsNullOrEmpty(tb.Text))
					errorProvider.SetError(tb, Resources.ConfigureVlmService_Validating_IP_address_DNS_name_is_not_specified);
				else
					errorProvider.SetError(tb, string.Empty);
			}
		}

		private void PortValidating(object sender, CancelEventArgs e)
		{
			TextBox tb = sender as TextBox;
			if (tb == null || !tb.Enabled) return;

			ushort port;
			// Accepts 0 to 65535; "70000" or "abc" gets the invalid-port mark. Focus is never held
			// back, because Cancel is not set.
			bool success = ushort.TryParse(tb.Text, out port);

			if (!success)
				errorProvider.SetError(tb, Resources.ConfigureVlmService_Invalid_port_specified);
			else
				errorProvider.SetError(tb, string.Empty);
		}
		#endregion
	}
}
