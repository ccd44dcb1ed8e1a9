using System.Collections.Generic;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Forms.Pages.Licensing;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Service;

namespace Neurotec.ActivationWizard.Forms
{
	/// <summary>
	/// Configures the licensing service: trial and service switches with the mode, then the trial
	/// products or the server settings. After OK, Data.CurrentConfig holds the chosen configuration.
	/// </summary>
	public class ConfigureWizardForm : WizardSheetForm
	{
		#region Nested types

		/// <summary>
		/// What the pages read and write.
		/// </summary>
		public class WizardData
		{
			public enum ConfigMode
			{
				Trial,
				SerialNumber,
				InternetLicense,
				Dongle,
				ShareTrialInternet,
				ShareDongle,
				GetLicenses
			}

			public ProtectionGovernorConfig CurrentConfig { get; set; }
			public bool TrialEnabled { get; set; }
			public bool LicensingServiceEnabled { get; set; }
			public ConfigMode ConfigurationMode { get; set; }
			public List<string> TrialProducts { get; } = new List<string>();
		}

		#endregion

		#region Constructors

		public ConfigureWizardForm(ProtectionGovernorConfig currentConfig)
		{
			// The pages change the configuration in place, so they get a copy: a cancelled wizard
			// leaves the current one as it was.
			var config = ProtectionGovernorConfig.Parse(currentConfig.Save());
			var trial = config.TrialEnabled.Value;
			Data = new WizardData
			{
				CurrentConfig = config,
				TrialEnabled = trial,
				LicensingServiceEnabled = config.LicensingMode.Value != ProtectionGovernorConfig.Mode.NoPg,
				ConfigurationMode = GetConfigMode(config.LicensingMode.Value, trial)
			};

			Text = Resources.ConfigureWizardForm_Text;
			Pages.Add(new ConfigureSelectModePage());
			Pages.Add(new ConfigureTrialPage());
			Pages.Add(new ConfigureServerPage());
		}

		#endregion

		#region Public properties

		public WizardData Data { get; private set; }

		#endregion

		#region Private methods

		/// <summary>
		/// The first option the select page offers for this mode and trial setting.
		/// </summary>
		private static WizardData.ConfigMode GetConfigMode(ProtectionGovernorConfig.Mode mode, bool trial)
		{
			switch (mode)
			{
				case ProtectionGovernorConfig.Mode.Server:
					return WizardData.ConfigMode.ShareTrialInternet;
				case ProtectionGovernorConfig.Mode.Gateway:
					return WizardData.ConfigMode.GetLicenses;
				default:
					return trial ? WizardData.ConfigMode.Trial : WizardData.ConfigMode.SerialNumber;
			}
		}

		#endregion
	}
}
