/*
 * Runs the last step of a trial setup wizard. It shows the proxy settings held in Wizard.Data and
 * lets the user turn the proxy on or off. Going Back stores the edits without checking them.
 * Finish checks the input, writes a .cfg licensing file beside each licensing library it finds,
 * and saves the chosen products. Every handler reads and writes the same TrialConfig object, so
 * edits survive navigation between pages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Licensing;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.ActivationWizard.Misc;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Service;
using Neurotec.ActivationWizard.Properties;
using System.Globalization;

namespace Neurotec.ActivationWizard.Forms.Pages
{
    public class ConfigureTrialProxyPage : InternalWizardPage
    {
        private IContainer components;
        private Label labelMessage;
        private RadioButton rbDisabled;
        private RadioButton rbEnable;
        private TextBox tbPort;
        private TextBox tbAddress;
        private Label lblAddress;
        private Label lblPort;

        public ConfigureTrialProxyPage()
        {
            InitializeComponent();
            Banner.Title = Resources.ConfigureTrialProxyPage_Banner_Title;
            Banner.Subtitle = Resources.ConfigureTrialProxyPage_Banner_Subtitle;
            rbDisabled.Text = Resources.ConfigureTrialProxyPage_RadioButtonDisabled_Text;
            rbEnable.Text = Resources.ConfigureTrialProxyPage_RadioButtonEnabled_Text;
            labelMessage.Text = Resources.ConfigureTrialProxyPage_LabelInfo_Text;
            lblAddress.Text = Resources.ConfigureTrialProxyPage_LabelAddress_Text;
            lblPort.Text = Resources.ConfigureTrialProxyPage_LabelPort_Text;
        }

        /// <summary>
        /// Casts the host wizard on every access, so the page works only inside a
        /// ConfigureTrialWizardForm; under any other host the cast throws.
        /// </summary>
        private ConfigureTrialWizardForm Wizard { get { return (ConfigureTrialWizardForm)GetWizard(); } }

        public override void OnSetActive(CancelEventArgs e)
        {
            // Only Back and Finish are offered, so this page ends the wizard.
            SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);
            ProtectionGovernorConfigTrial config = Wizard.Data.TrialConfig;

            rbEnable.Checked = Wizard.Data.TrialProxyEnabled;
            rbDisabled.Checked = !Wizard.Data.TrialProxyEnabled;
            tbAddress.Text = config.TrialProxyServer;
            // The port is formatted with the invariant culture, so 8080 shows as "8080" in every
            // locale, with no group separators.
            tbPort.Text = config.TrialProxyPort.ToString(CultureInfo.InvariantCulture);

            base.OnSetActive(e);
        }

        public override void OnWizardBack(WizardPageEventArgs e)
        {
            ProtectionGovernorConfigTrial config = Wizard.Data.TrialConfig;

            // A port that does not parse keeps its previous value instead of blocking navigation,
            // while the address and the enabled flag are stored exactly as typed.
            int port;
            if (int.TryParse(tbPort.Text, out port))
                config.TrialProxyPort = port;
            config.TrialProxyServer = tbAddress.Text;
            Wizard.Data.TrialProxyEnabled = rbEnable.Checked;

            base.OnWizardBack(e);
        }

        public override void OnWizardFinish(CancelEventArgs e)
        {
            ProtectionGovernorConfigTrial config = Wizard.Data.TrialConfig;

            // With the proxy on, an empty address or a port that int.TryParse rejects cancels
            // Finish, focuses the bad box and returns before base.OnWizardFinish, so the wizard
            // stays open.
            if (rbEnable.Checked)
            {
                config.TrialProxyServer = tbAddress.Text;
                if (string.IsNullOrEmpty(config.TrialProxyServer))
                {
                    e.Cancel = true;
                    tbAddress.Focus();
                    Utilities.ShowError(Resources.ConfigureTrialProxyPage_Server_Address_Not_Specified); 
                    return;
                }

                int port;                
                if (int.TryParse(tbPort.Text, out port))
                    config.TrialProxyPort = port;
                else
                {
                    e.Cancel = true;
                    tbPort.Focus();
                    Utilities.ShowError(Resources.ConfigureVlmService_Invalid_port_specified);
                    return;
                }                           
            }
            else
            {
                // Turning the proxy off clears the server, the credentials and the port, so no old
                // proxy data is saved.
                config.TrialProxyServer = string.Empty;
                config.TrialProxyUsername = string.Empty;
                config.TrialProxyPassword = string.Empty;
                config.TrialProxyPort = 0;
            }

            // Order matters here. If writing a .cfg file throws, the product list is not saved and
            // WizardResult stays unset. The error is logged and Finish is cancelled, but
            // base.OnWizardFinish still runs with e.Cancel set to true.
            try
            {
                SaveConfigFile();

                ProjectSettings.Instance.Products = Wizard.Data.TrialProducts.ToArray();
                ProjectSettings.Instance.Save();
                
                Wizard.WizardResult = Wizard.Data.TrialConfig;
            }
            catch (Exception ex)
            {
                Utilities.WriteToLog(string.Format(Resources.ConfigureTrialProxyPage_Failed_to_save_cfg, ex.Message));
                e.Cancel = true;
            }

            base.OnWizardFinish(e);
        }

        private void SaveConfigFile()
        {
            // Every platform other than Unix or MacOSX counts as Windows, and this choice sets
            // both the library name and the folder search.
            bool isWindows = (Environment.OSVersion.Platform != PlatformID.Unix) && (Environment.OSVersion.Platform != PlatformID.MacOSX);

            string NLicFileName = "NLicensing.dll";
            if (!isWindows)
                NLicFileName = "libNLicensing" + ".so";

            string binFolder = Utilities.GetCurrentApplicationLocation();

            Neurotec.ActivationWizard.Licensing.Product[] products = ProductList.GetComponents(Wizard.Data.TrialProducts.ToArray());

            int idx;
            string trialFolder;
            if (isWindows)
            {
                // The search root is the part of the path before the first architecture folder
                // name, e.g. C:\SDK\Bin\Win64_x64 gives C:\SDK\Bin\. When neither name is found,
                // the application folder is searched.
                idx = binFolder.IndexOf("Win32_x86");
                if (idx == -1)
                    idx = binFolder.IndexOf("Win64_x64");

                if (idx != -1)
                    trialFolder = binFolder.Substring(0, idx);
                else
                    trialFolder = Utilities.GetCurrentApplicationLocation();
            }
            else
            {
                // On other platforms the path is cut before the first "Bin" and Lib is appended,
                // e.g. /opt/sdk/Bin/Linux gives /opt/sdk/Lib. If that folder does not exist, the
                // application folder is used.
                idx = binFolder.IndexOf("Bin");
                trialFolder = idx != -1 ? binFolder.Substring(0, idx) : binFolder;
                trialFolder = Path.Combine(trialFolder, "Lib");
                if (!Directory.Exists(trialFolder))
                    trialFolder = Utilities.GetCurrentApplicationLocation();
            }

            // Each library path returned here gets a sibling file with the same base name, e.g.
            // NLicensing.dll yields NLicensing.cfg, and all these files have the same contents.
            string[] licFiles = Utilities.GetAllFileNames(trialFolder, NLicFileName);
            foreach (string licFile in licFiles)
                WriteCfgFile(Path.ChangeExtension(licFile, ".cfg"), products);

            //if NLicensing.dll was not found, write the config file to the default application folder
            if (licFiles.Length == 0)
            {
                string config = Path.Combine(Utilities.GetCurrentApplicationLocation(), NLicFileName);
                config = Path.ChangeExtension(config, ".cfg");
                WriteCfgFile(config, products);
                Utilities.ShowInformation(Resources.ConfigureTrialProxyPage_FailedToFindNLicensing, NLicFileName, config);
            }
        }

        /// <summary>
        /// Overwrites fileName in ASCII with one line per product. For example, a product X with
        /// licenses A and B gives "X = A, B", and a product with no licenses gives "X = ".
        /// </summary>
        private void WriteCfgFile(string fileName, IEnumerable<Product> products) 
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.ASCII))
            {
                foreach (Product p in products)
                {
                    writer.Write("{0} = ", p.Name);
                    StringBuilder licenses = new StringBuilder();
                    foreach (ProductInfo licInfo in p.Licenses)
                    {
                        if (licenses.Length > 0)
                            licenses.Append(", ");
                        licenses.Append(licInfo.ShortName);
                    }
                    writer.WriteLine(licenses.ToString());
                }
            }
        }

        private void ToggleRadioButtons(object sender, EventArgs e)
        {
            // Both radio buttons raise CheckedChanged on a switch. Acting only for the one that
            // becomes checked updates the text boxes once, and enables them only when the proxy is
            // on.
            if (((RadioButton)sender).Checked)
            {
                tbAddress.Enabled = tbPort.Enabled = rbEnable.Checked;
            }
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureTrialProxyPage));
            this.labelMessage = new Label();
            this.rbDisabled = new RadioButton();
            this.rbEnable = new RadioButton();
            this.tbPort = new TextBox();
            this.tbAddress = new TextBox();
            this.lblAddress = new Label();
            this.lblPort = new Label();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            this.Banner.Subtitle = "Trial requires constant internet connection. If you experience problems in using Trial,  proxy configuration might be needed as some organizations block connections.";
            this.Banner.Title = "Configure proxy";
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // rbDisabled
            // 
            resources.ApplyResources(this.rbDisabled, "rbDisabled");
            this.rbDisabled.CausesValidation = false;
            this.rbDisabled.Name = "rbDisabled";
            this.rbDisabled.TabStop = true;
            this.rbDisabled.UseVisualStyleBackColor = true;
            this.rbDisabled.CheckedChanged += new EventHandler(this.ToggleRadioButtons);
            // 
            // rbEnable
            // 
            resources.ApplyResources(this.rbEnable, "rbEnable");
            this.rbEnable.CausesValidation = false;
            this.rbEnable.Name = "rbEnable";
            this.rbEnable.TabStop = true;
            this.rbEnable.UseVisualStyleBackColor = true;
            this.rbEnable.CheckedChanged += new EventHandler(this.ToggleRadioButtons);
            // 
            // tbPort
            // 
            resources.ApplyResources(this.tbPort, "tbPort");
            this.tbPort.Name = "tbPort";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // ConfigureTrialProxyPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.rbDisabled);
            this.Controls.Add(this.rbEnable);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.tbAddress);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblPort);
            this.Name = "ConfigureTrialProxyPage";
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.lblPort, 0);
            this.Controls.SetChildIndex(this.lblAddress, 0);
            this.Controls.SetChildIndex(this.tbAddress, 0);
            this.Controls.SetChildIndex(this.tbPort, 0);
            this.Controls.SetChildIndex(this.rbEnable, 0);
            this.Controls.SetChildIndex(this.rbDisabled, 0);
            this.Controls.SetChildIndex(this.labelMessage, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
