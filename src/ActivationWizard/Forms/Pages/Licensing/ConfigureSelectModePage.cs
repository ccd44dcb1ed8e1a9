/*
 * Lets the user choose whether trial and the licensing service are enabled, and from those two
 * choices decides which of seven licensing options are visible and which wizard buttons are shown.
 * OnSetActive loads both choices and the saved mode from Wizard.Data, and ToggleRadioButtons
 * rebuilds the option list each time either choice changes. OnWizardNext writes the choices back
 * to Wizard.Data and routes to the trial or server page. OnWizardFinish turns the selection into a
 * ProtectionGovernorConfig and hands it to the wizard as its result.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Forms.Pages.Licensing;
using Neurotec.Licensing.Domain.Service;

namespace Neurotec.ActivationWizard.Forms.Pages.Licensing
{
    public partial class ConfigureSelectModePage : Neurotec.ActivationWizard.Controls.WizardBase.InternalWizardPage
    {

		public ConfigureSelectModePage()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Every radio button in the two enable/disable pairs shares this handler. Switching a pair
        /// fires it once for the button that turns off and once for the one that turns on, so only
        /// the newly checked sender rebuilds the options.
        /// </summary>
        private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            var radioButton = (RadioButton) sender;
            if(radioButton.Checked) ToggleRadioButtons();
        }

        /// <summary>
        /// Each chained assignment hides the option and then unchecks it. Unchecking fires
        /// LicensingOptionCheckChanged, which disables Next and Finish until an option is checked
        /// again.
        /// </summary>
        private void DisableLicensingOptions()
        {
            rbTrial.Checked = rbTrial.Visible = false;
            rbSerialNumber.Checked = rbSerialNumber.Visible = false;
            rbInternetLicense.Checked = rbInternetLicense.Visible = false;
            rbDongle.Checked = rbDongle.Visible = false;
            rbShareLicTrialInternet.Checked = rbShareLicTrialInternet.Visible = false;
            rbShareLicDongle.Checked = rbShareLicDongle.Visible = false;
            rbGetLic.Checked = rbGetLic.Visible = false;
        }


        /// <summary>
        /// The four cases are: trial and service on shows Trial, ShareTrialInternet and GetLic;
        /// trial on only shows Trial; service on only shows the three sharing options plus
        /// SerialNumber, Dongle and InternetLicense; both off shows only those last three and
        /// switches to a Finish button. Apart from that last case, the page shows Next.
        /// </summary>
        private void ToggleRadioButtons()
        {
            var wizard = GetWizard();
            DisableLicensingOptions();
            if (rbTrialEnabled.Checked)
            {
                if (rbLicServerEnabled.Checked) rbTrial.Visible = rbShareLicTrialInternet.Visible = rbGetLic.Visible = true;
                else rbTrial.Visible = true;
                wizard.SetWizardButtons(Neurotec.ActivationWizard.Controls.WizardBase.WizardButtons.Next);
                wizard.EnableNextButton(false);
            } else {
                if (rbLicServerEnabled.Checked)
                {
                    rbShareLicTrialInternet.Visible = rbGetLic.Visible = rbShareLicDongle.Visible = true;
                    wizard.SetWizardButtons(Neurotec.ActivationWizard.Controls.WizardBase.WizardButtons.Next);
                    wizard.EnableNextButton(false);
                } else {

                    wizard.SetWizardButtons(Neurotec.ActivationWizard.Controls.WizardBase.WizardButtons.Finish);
                    wizard.EnableFinishButton(false);
                }
                rbSerialNumber.Visible = rbDongle.Visible = rbInternetLicense.Visible = true;
            }
            // Selects the first visible option in panel order. For example, with both toggles off,
            // SerialNumber comes before InternetLicense and Dongle, so it is checked, and its
            // handler enables Next and Finish again.
            flowLayoutPanel1.Controls.OfType<RadioButton>().FirstOrDefault(x => x.Visible).Checked = true;
        }

        public override void OnSetActive(CancelEventArgs e)
        {
            var wizard = GetWizard();
            wizard.SetWizardButtons(Neurotec.ActivationWizard.Controls.WizardBase.WizardButtons.Next);
            wizard.EnableNextButton(false);
            // Setting these may already trigger ToggleRadioButtons through the change handler. The
            // explicit call below still runs when the loaded values equal the current state.
            rbTrialEnabled.Checked = Wizard.Data.TrialEnabled;
            rbLicServerEnabled.Checked = Wizard.Data.LicensingServiceEnabled;
		    ToggleRadioButtons();
            // Runs after ToggleRadioButtons so that the saved mode overrides the default
            // first-visible selection.
            switch (Wizard.Data.ConfigurationMode)
            {
                case ConfigureWizardForm.WizardData.ConfigMode.Trial:
                    rbTrial.Checked = true;
                    break;
                case ConfigureWizardForm.WizardData.ConfigMode.Dongle:
                    rbDongle.Checked = true;
                    break;
                case ConfigureWizardForm.WizardData.ConfigMode.InternetLicense:
                    rbInternetLicense.Checked = true;
                    break;
                case ConfigureWizardForm.WizardData.ConfigMode.SerialNumber:
                    rbSerialNumber.Checked = true;
                    break;
                case ConfigureWizardForm.WizardData.ConfigMode.ShareTrialInternet:
                    rbShareLicTrialInternet.Checked = true;
                    break;

                case ConfigureWizardForm.WizardData.ConfigMode.ShareDongle:
                    rbShareLicDongle.Checked = true;
                    break;
                case ConfigureWizardForm.WizardData.ConfigMode.GetLicenses:
                    rbGetLic.Checked = true;
                    break;
            }
            base.OnSetActive(e);
        }
        /// <summary>
        /// Checks options in a fixed order and returns the first one that is checked. If none is
        /// checked, it falls back to Trial.
        /// </summary>
        private ConfigureWizardForm.WizardData.ConfigMode GetWizardConfigureMode()
        {
            if (rbSerialNumber.Checked) return ConfigureWizardForm.WizardData.ConfigMode.SerialNumber;
            if (rbInternetLicense.Checked) return  ConfigureWizardForm.WizardData.ConfigMode.InternetLicense;
            if (rbDongle.Checked) return ConfigureWizardForm.WizardData.ConfigMode.Dongle;
            if (rbShareLicTrialInternet.Checked) return ConfigureWizardForm.WizardData.ConfigMode.ShareTrialInternet;
            if (rbShareLicDongle.Checked) return ConfigureWizardForm.WizardData.ConfigMode.ShareDongle;
            if (rbGetLic.Checked) return ConfigureWizardForm.WizardData.ConfigMode.GetLicenses;
            // TrialMode by default
            return ConfigureWizardForm.WizardData.ConfigMode.Trial;
        }

	    /// <summary>
	    /// noErrors is set to true here and nothing in this method changes it. The licensing mode
	    /// depends on the chosen option. The four standalone options give Single when the service
	    /// is enabled and NoPg otherwise. Both sharing options give Server, and GetLicenses gives
	    /// Gateway.
	    /// </summary>
	    private ProtectionGovernorConfig GetFromValues(out bool noErrors)
        {
            noErrors = true;    //No errors so far
	        var config = Wizard.Data.CurrentConfig;
			config.TrialEnabled.Value = rbTrialEnabled.Checked;
		    switch (GetWizardConfigureMode())
            {
                case ConfigureWizardForm.WizardData.ConfigMode.Trial:
                case ConfigureWizardForm.WizardData.ConfigMode.SerialNumber:
                case ConfigureWizardForm.WizardData.ConfigMode.InternetLicense:
                case ConfigureWizardForm.WizardData.ConfigMode.Dongle:
		            if (rbLicServerEnabled.Checked) {
		               config.LicensingMode.Value = ProtectionGovernorConfig.Mode.Single;
		            } else {
		                config.LicensingMode.Value = ProtectionGovernorConfig.Mode.NoPg;
		            }
		            break;
                case ConfigureWizardForm.WizardData.ConfigMode.ShareTrialInternet:
                case ConfigureWizardForm.WizardData.ConfigMode.ShareDongle:
                    config.LicensingMode.Value = ProtectionGovernorConfig.Mode.Server;
                    break;
                case ConfigureWizardForm.WizardData.ConfigMode.GetLicenses:
                    config.LicensingMode.Value = ProtectionGovernorConfig.Mode.Gateway;
                    break;
            }
            return config;
        }

        /// <summary>
        /// The Finish button is only shown when both trial and the service are disabled, so only
        /// the standalone options reach this method.
        /// </summary>
        public override void OnWizardFinish(CancelEventArgs e)
        {
            bool noErrors;
            var newConfig = GetFromValues(out noErrors);
            if (noErrors)
            {
                Wizard.Data.CurrentConfig = newConfig;
                Wizard.WizardResult = newConfig;
            }
            else e.Cancel = true;
            base.OnWizardFinish(e);
        }
        
		/// <summary>
		/// Saves both toggles and the selected mode so that OnSetActive can restore them if the
		/// user comes back to this page.
		/// </summary>
		public override void OnWizardNext(Controls.WizardBase.WizardPageEventArgs e)
        {
            Wizard.Data.TrialEnabled = rbTrialEnabled.Checked;
            Wizard.Data.LicensingServiceEnabled = rbLicServerEnabled.Checked;
            if (rbTrialEnabled.Checked) e.NewPage = "ConfigureTrialPage";
            else {
                e.NewPage = "ConfigureServerPage";
            }
            Wizard.Data.ConfigurationMode = GetWizardConfigureMode();
            base.OnWizardNext(e);
        }
        
        /// <summary>
        /// Casts GetWizard() again on every access.
        /// </summary>
        private ConfigureWizardForm Wizard { get { return (ConfigureWizardForm)GetWizard(); } }

        /// <summary>
        /// Next and Finish are both switched together, so whichever button the page currently shows
        /// follows the sender's checked state.
        /// </summary>
        private void LicensingOptionCheckChanged(object sender, EventArgs e)
        {
            var wizard = GetWizard();
            if(((RadioButton) sender).Checked) {
				wizard.EnableNextButton(true);
				wizard.EnableFinishButton(true);
            } else{
                wizard.EnableNextButton(false);
                wizard.EnableFinishButton(false);
				
            }
        }
    }
}
