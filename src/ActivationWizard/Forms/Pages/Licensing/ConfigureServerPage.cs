/*
 * Lets the user set the licensing service's address and port, an optional proxy and HTTPS, and
 * turns them into a ProtectionGovernorConfig for the wizard. OnSetActive builds the address list
 * for the current configuration mode, then FillValues copies Wizard.Data.CurrentConfig into the
 * controls. GetFromValues reads the controls back over CurrentConfig and derives the licensing
 * mode from the configuration mode. OnWizardFinish and OnWizardBack both call it, but only Finish
 * sets WizardResult and cancels on errors. The two validators only set or clear error-provider
 * marks and never set Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Misc;
using Neurotec.ActivationWizard.Properties;
using System.Windows.Forms;
using Neurotec.Licensing.Domain.Service;

namespace Neurotec.ActivationWizard.Forms.Pages.Licensing
{
	public partial class ConfigureServerPage : InternalWizardPage
	{
		public ConfigureServerPage()
		{
			InitializeComponent();
			// The proxy credential boxes and their labels start hidden, and no code here shows
			// them again, so their text stays whatever the designer left.
			tbProxyPass.Visible = tbProxyUsername.Visible = label7.Visible = label8.Visible = false;
		}

		public override void OnSetActive(CancelEventArgs e)
		{
			// This page has no Next: the user either goes back or finishes.
			Wizard.SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);

			gbProxySetup.Visible = rbProxyEnabled.Checked;
			// The NIC group shows only when the licensing service is enabled and the mode is not
			// Dongle, InternetLicense, SerialNumber or Trial.
			gbNICSetup.Visible = IsNICSetupAvailable();

			// The items are rebuilt on every activation, so revisiting the page doesn't duplicate
			// entries.
			cbNicAddress.Items.Clear();
			if (Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.ShareDongle ||
				Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.ShareTrialInternet)
			{
				// Server modes get a fixed pick list: a zero IPv4 address first, then whatever
				// Connection.GetIpAddresses returns.
				cbNicAddress.Items.Add(new System.Net.IPAddress(new byte[4]));
				cbNicAddress.Items.AddRange(Connection.GetIpAddresses());
				cbNicAddress.DropDownStyle = ComboBoxStyle.DropDownList;
				Banner.Title = Resources.ConfigureServerPage_BanerServer_Title;
				gbNICSetup.Text = "NIC setup";
			}
			else if (Wizard.Data.ConfigurationMode != ConfigureWizardForm.WizardData.ConfigMode.Trial)
			{
				cbNicAddress.DropDownStyle = ComboBoxStyle.Simple;
				cbNicAddress.Items.Add(Wizard.Data.CurrentConfig.Address.Value ?? "0.0.0.0");
				cbNicAddress.SelectedIndex = 0;
				Banner.Title = Resources.ConfigureServerPage_BanerClient_Title;
			}

			// GetLicenses also passes through the client branch above, so it gets the editable
			// combo as well.
			if (Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.GetLicenses)
			{ 
				gbNICSetup.Text = "Remote server";
			}

			// FillValues needs the items already in place, because it selects among them.
			FillValues(Wizard.Data.CurrentConfig);

			base.OnSetActive(e);
		}

		public override void OnWizardFinish(System.ComponentModel.CancelEventArgs e)
		{
			bool noErrors;
			ProtectionGovernorConfig server = GetFromValues(out noErrors);

			// With the trial on, the products stored by the trial page are saved here, as that
			// page's own Finish saves them. A failure cancels Finish.
			if (noErrors && Wizard.Data.TrialEnabled)
			{
				noErrors = ConfigureTrialPage.SaveTrialProducts(Wizard.Data.TrialProducts);
			}

			if (noErrors)
			{
				Wizard.Data.CurrentConfig = server;
				Wizard.WizardResult = server;
			}
			else
			{
				e.Cancel = true;
			}

			base.OnWizardFinish(e);
		}

		public override void OnWizardBack(WizardPageEventArgs e)
		{
			bool noErrors;
			Wizard.Data.CurrentConfig = GetFromValues(out noErrors);
			// The entered values are stored even with errors, so they reappear when the user
			// returns.
			e.NewPage = Wizard.Data.TrialEnabled ? "ConfigureTrialPage" : "ConfigureSelectModePage";
			base.OnWizardBack(e);
		}

		private ConfigureWizardForm Wizard
		{
			get
			{
				return (ConfigureWizardForm)GetWizard();
			}
		}

		private bool IsCandidateForSingleMode()
		{
			return
				Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.Dongle ||
				Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.InternetLicense ||
				Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.SerialNumber;
		}

		private bool IsNICSetupAvailable()
		{
			return
				Wizard.Data.LicensingServiceEnabled &&
				!IsCandidateForSingleMode() &&
				Wizard.Data.ConfigurationMode != ConfigureWizardForm.WizardData.ConfigMode.Trial;
		}

		private void FillValues(ProtectionGovernorConfig server)
		{
			if (IsNICSetupAvailable())
			{
				if (Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.ShareDongle ||
					Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.ShareTrialInternet)
				{
					foreach (var obj in cbNicAddress.Items)
					{
						// Entries are matched by their string form, and clearing the items reset
						// the selection. If nothing matches, the next check falls back to entry 0.
						if (obj.ToString() == server.Address.Value) cbNicAddress.SelectedItem = obj;
					}
				}

				if (cbNicAddress.SelectedItem == null) cbNicAddress.SelectedIndex = 0;
			}
			
			tbProxyAddress.Text = server.ProxyServer.Value ?? "0.0.0.0";
			// A zero port is shown as its default, 80 for the proxy and 5000 for the NIC.
			tbProxyPort.Text = server.ProxyPort.Value == 0 ? "80" : server.ProxyPort.Value.ToString();
			tbNicPort.Text = server.Port.Value == 0 ? "5000" : server.Port.Value.ToString();

			// These calls only refresh the error icons. e is not read afterwards.
			CancelEventArgs e = new CancelEventArgs();
			IpAddressValidating(cbNicAddress, e);
			IpAddressValidating(tbProxyAddress, e);
			PortValidating(tbNicPort, e);
			PortValidating(tbProxyPort, e);
		}

		private ProtectionGovernorConfig GetFromValues(out bool noErrors)
		{
			noErrors = true;

			CancelEventArgs e = new CancelEventArgs() { Cancel=false };
			int port = 0;
			var res = Wizard.Data.CurrentConfig;
			if (IsNICSetupAvailable())
			{
				if (Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.ShareDongle ||
					Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.ShareTrialInternet)
				{
					// Server modes accept the picked entry as it is, including the zero address.
					res.Address.Value = cbNicAddress.SelectedItem.ToString();
				}
				else
				{
					res.Address.Value = cbNicAddress.Text;
					IpAddressValidating(cbNicAddress, e);
					// This assignment replaces noErrors instead of combining with it. That works
					// only because noErrors is still true at this point.
					noErrors = !string.IsNullOrEmpty(res.Address.Value) && res.Address.Value != ("0.0.0.0");
				}

				// A non-numeric port, or one outside 0 to 65535, blocks finishing. TryParse leaves 0
				// for text, and FillValues later shows 0 as 5000.
				noErrors &= int.TryParse(tbNicPort.Text, out port) && port >= 0 && port <= ushort.MaxValue;
				// The port is stored even when it failed the check, so a Back from the page keeps
				// what was typed, as parsed.
				res.Port.Value = port;
				PortValidating(tbNicPort, e);
			}


			if (rbProxyEnabled.Checked)
			{

				res.ProxyServer.Value = tbProxyAddress.Text;
				IpAddressValidating(tbProxyAddress, e);
				noErrors &= !string.IsNullOrEmpty(res.ProxyServer.Value) && res.ProxyServer.Value != ("0.0.0.0");

			    int.TryParse(tbProxyPort.Text, out port);
                res.ProxyPort.Value = port;
                res.ProxyPassowrd.Value = tbProxyPass.Text;
                res.ProxyUsername.Value = tbProxyUsername.Text;
			}
			else
			{
				// With the proxy off, every proxy field is cleared, so no stale proxy settings are
				// saved.
				res.ProxyServer.Value = null;
				res.ProxyPort.Value = 0;

                res.ProxyUsername.Value = null;
                res.ProxyPassowrd.Value = null;
			}
			
			res.TrialEnabled.Value = Wizard.Data.TrialEnabled;
			res.HttpsEnabled.Value = rbHttpsEnabled.Checked;


			// For example, Dongle gives Single with the licensing service on and NoPg with it off.
			// Modes not listed here keep their previous LicensingMode.
			switch (Wizard.Data.ConfigurationMode)
			{
				case ConfigureWizardForm.WizardData.ConfigMode.Trial:
				case ConfigureWizardForm.WizardData.ConfigMode.SerialNumber:
				case ConfigureWizardForm.WizardData.ConfigMode.InternetLicense:
				case ConfigureWizardForm.WizardData.ConfigMode.Dongle:
					res.LicensingMode.Value = Wizard.Data.LicensingServiceEnabled ?
						ProtectionGovernorConfig.Mode.Single : ProtectionGovernorConfig.Mode.NoPg;
					break;
				case ConfigureWizardForm.WizardData.ConfigMode.ShareTrialInternet:
				case ConfigureWizardForm.WizardData.ConfigMode.ShareDongle:
					res.LicensingMode.Value = ProtectionGovernorConfig.Mode.Server;
					break;
				case ConfigureWizardForm.WizardData.ConfigMode.GetLicenses:
					res.LicensingMode.Value = ProtectionGovernorConfig.Mode.Gateway;
					break;
			}

			return res;
		}
		private bool isServerConfig()
		{
			return 
				Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.ShareDongle ||
				Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.ShareTrialInternet;
		}
	    
		private void IpAddressValidating(object sender, CancelEventArgs e)
		{
			ComboBox cmb = sender as ComboBox;
			if (cmb != null)
			{
				// Disabled controls are skipped, so any earlier error mark stays on them.
				if (!cmb.Enabled) return;

				string text = cmb.Text;
				if (string.IsNullOrEmpty(text) || (!isServerConfig() && text == "0.0.0.0"))
				{
					errorProvider.SetError(cmb, Resources.ConfigureVlmService_Validating_IP_address_DNS_name_is_not_specified);
					return;
				}					
			}
			else
			{
				TextBox tb = sender as TextBox;
				if ((tb == null) || (!tb.Enabled)) return;

				if (string.IsNullOrEmpty(tb.Text))
				{
					errorProvider.SetError(tb, Resources.ConfigureVlmService_Validating_IP_address_DNS_name_is_not_specified);
					return;
				}
			}

			errorProvider.SetError(sender as Control, string.Empty);
		}

		private void PortValidating(object sender, CancelEventArgs e)
		{
			TextBox tb = sender as TextBox;
			if ((tb == null) || (!tb.Enabled)) return;

			ushort port;
			// ushort.TryParse rejects non-numeric text, negatives and anything above 65535, such
			// as "70000". A "0" passes here, though FillValues shows 0 as a default.
			if (!ushort.TryParse(tb.Text, out port))
			{
				errorProvider.SetError(tb, Resources.ConfigureVlmService_Invalid_port_specified);
				return;
			}

			errorProvider.SetError(tb, string.Empty);
		}

		private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			// Shows the proxy group whenever proxy is selected, and hides it when proxy is off.
			gbProxySetup.Visible = rbProxyEnabled.Checked;
		}
	}
}
