/*
 * Lets the user turn a trial proxy on or off and enter its address and port, then on Finish saves
 * the trial settings and the product lists. OnSetActive loads the shared wizard data into the
 * controls. OnWizardBack copies the edits back into that data. OnWizardFinish validates the fields
 * when the proxy is enabled and clears them when it is not, then calls SaveConfigFile and saves
 * the project settings. SaveConfigFile finds every licensing library under a root that depends on
 * the platform and has WriteCfgFile write a .cfg file beside each one.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Misc;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Service;

namespace Neurotec.ActivationWizard.Forms.Pages.Licensing
{
	public partial class ConfigureTrialProxyPage : InternalWizardPage
	{
		public ConfigureTrialProxyPage()
		{
			InitializeComponent();

			// Resource strings replace the banner and label texts set in the designer.
			Banner.Title = Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_Banner_Title;
			Banner.Subtitle = Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_Banner_Subtitle;

			rbDisabled.Text = Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_RadioButtonDisabled_Text;
			rbEnable.Text = Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_RadioButtonEnabled_Text;
			labelMessage.Text = Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_LabelInfo_Text;
			lblAddress.Text = Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_LabelAddress_Text;
			lblPort.Text = Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_LabelPort_Text;
		}

		/// <summary>
		/// Casts the host wizard on each access, so the page must run inside a ConfigureWizardForm.
		/// </summary>
		private ConfigureWizardForm Wizard { get { return (ConfigureWizardForm)GetWizard(); } }

		public override void OnSetActive(System.ComponentModel.CancelEventArgs e)
		{
			SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);

			ProtectionGovernorConfigTrial cfg = Wizard.Data.TrialConfig;
			// Setting both radio buttons fires ToggleRadioButtons, which enables or disables the
			// text boxes to match.
			rbEnable.Checked = Wizard.Data.TrialProxyEnabled;
			rbDisabled.Checked = !Wizard.Data.TrialProxyEnabled;

			tbAddress.Text = cfg.TrialProxyServer;
			tbPort.Text = cfg.TrialProxyPort.ToString(CultureInfo.InvariantCulture);

			base.OnSetActive(e);
		}

		public override void OnWizardBack(WizardPageEventArgs e)
		{
			ProtectionGovernorConfigTrial cfg = Wizard.Data.TrialConfig;
			int port;
			// Going back keeps the edits without validating them; a port that doesn't parse, such
			// as "abc", leaves the stored port unchanged.
			if (int.TryParse(tbPort.Text, out port))
			{
				cfg.TrialProxyPort = port;
			}
			cfg.TrialProxyServer = tbAddress.Text;
			Wizard.Data.TrialProxyEnabled = rbEnable.Checked;

			base.OnWizardBack(e);
		}

		public override void OnWizardFinish(System.ComponentModel.CancelEventArgs e)
		{
			ProtectionGovernorConfigTrial cfg = Wizard.Data.TrialConfig;
			// The address is checked before the port, so when both are invalid only the address
			// error is shown and the address box gets focus.
			if (rbEnable.Checked)
			{
				cfg.TrialProxyServer = tbAddress.Text;
				if (String.IsNullOrEmpty(cfg.TrialProxyServer))
				{
					e.Cancel = true;
					tbAddress.Focus();
					Utilities.ShowError(Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_Server_Address_Not_Specified);
					return;
				}

				int port;
				if (int.TryParse(tbPort.Text, out port))
				{
					cfg.TrialProxyPort = port;
				}
				else
				{
					e.Cancel = true;
					tbPort.Focus();
					Utilities.ShowError(Neurotec.ActivationWizard.Properties.Resources.ConfigureVlmService_Invalid_port_specified);
					return;
				}
			}
			else
			{
				// With the proxy off, the username, password, server and port are reset so that
				// the trial config's Save leaves them out.
				cfg.TrialProxyUsername = cfg.TrialProxyPassword = cfg.TrialProxyServer = String.Empty;
				cfg.TrialProxyPort = 0;
			}

			// Any save failure is logged with its message and cancels Finish, so the wizard stays
			// open; WizardResult is set only after every save step has succeeded.
			try
			{
				SaveConfigFile();
				ProjectSettings.Instance.Products = Wizard.Data.TrialProducts.ToArray();
				ProjectSettings.Instance.Save();
				Wizard.WizardResult = Wizard.Data.TrialConfig;
			}
			catch (Exception ex)
			{
				Utilities.WriteToLog(String.Format(Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_Failed_to_save_cfg, ex.Message));

				e.Cancel = true;
			}
			base.OnWizardFinish(e);
		}

		private void SaveConfigFile()
		{
			// Any platform other than Mac OS X or Unix is treated as Windows.
			bool isWindows = Environment.OSVersion.Platform != PlatformID.MacOSX && Environment.OSVersion.Platform != PlatformID.Unix;
			string fileName = isWindows ? "NLicensing.dll" : "libNLicensing.so";

			string location = Utilities.GetCurrentApplicationLocation();
			Product[] products = ProductList.GetComponents(Wizard.Data.TrialProducts.ToArray());
			int index;
			string path;
			if (isWindows)
			{
				// On Windows the search root is the part of the application path before the first
				// "Win32_x86", or else before "Win64_x64"; for example, "C:\App\Bin\Win64_x64"
				// gives "C:\App\Bin\".
				index = location.IndexOf("Win32_x86");
				if (index == -1)
				{
					index = location.IndexOf("Win64_x64");
				}

				path = index != -1 ? location.Substring(0, index) : Utilities.GetCurrentApplicationLocation();
			}
			else
			{
				// On other platforms the root is the path before "Bin" with "Lib" added, and it
				// falls back to the application location if that directory does not exist.
				index = location.IndexOf("Bin");
				path = index != -1 ? location.Substring(0, index) : location;
				path = Path.Combine(path, "Lib");
				if (!Directory.Exists(path))
				{
					path = Utilities.GetCurrentApplicationLocation();
				}
			}
			var fileNames = Utilities.GetAllFileNames(path, fileName);
			foreach (string libraryFile in fileNames)
			{
				WriteCfgFile(Path.ChangeExtension(libraryFile, ".cfg"), products);
			}
			// If no library is found, a single .cfg file is written in the application folder and
			// the user is told where it went.
			if (fileNames.Length == 0)
			{
				path = Path.Combine(Utilities.GetCurrentApplicationLocation(), fileName);
				path = Path.ChangeExtension(path, ".cfg");
				WriteCfgFile(path, products);
				Utilities.ShowInformation(Neurotec.ActivationWizard.Properties.Resources.ConfigureTrialProxyPage_FailedToFindNLicensing, fileName, path);
			}
		}

		private void WriteCfgFile(string fileName, System.Collections.Generic.IEnumerable<Product> products)
		{
			// Overwrites the file as ASCII with one line per product, such as "Name = A, B", where
			// the short names of its licenses are separated by commas.
			using (StreamWriter stream = new StreamWriter(fileName, false, Encoding.ASCII))
			{
				foreach (Product p in products)
				{
					stream.Write("{0} = ", p.Name);
					StringBuilder str = new StringBuilder();
					foreach (NLicenseProductInfoEx info in p.Licenses)
					{
						if (str.Length > 0)
						{
							str.Append(", ");
						}
						str.Append(info.ShortName);
					}
					stream.WriteLine(str.ToString());
				}
			}
		}

		/// <summary>
		/// Both radio buttons call this handler; checking rb.Checked ignores the event raised by
		/// the button that is being unchecked.
		/// </summary>
		private void ToggleRadioButtons(object sender, EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			if (rb.Checked)
			{
				tbAddress.Enabled = tbPort.Enabled = rbEnable.Checked;
			}
		}
	}
}
