using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Neurotec.ActivationWizard;
using Neurotec.ActivationWizard.Forms;
using Neurotec.ActivationWizard.Misc;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Service;
using Xunit;

/// <summary>
/// The configure wizard driven through its buttons, and what its result does to the licensing service.
/// </summary>
public class ConfigureTests : TempFolderTests
{
	// The trial page writes beside the program, and ProjectSettings keeps its file there too.
	private readonly string _library = Path.Combine(Utilities.GetCurrentApplicationLocation(), "libNLicensing.so");
	private readonly string _settings = Path.Combine(Utilities.GetCurrentApplicationLocation(), Utilities.GetCurrentApplicationName() + ".Settings.xml");
	private readonly string _oldSettings;
	private readonly string[] _oldProducts = ProjectSettings.Instance.Products;

	public ConfigureTests()
	{
		_oldSettings = File.Exists(_settings) ? File.ReadAllText(_settings) : null;
	}

	public override void Dispose()
	{
		File.Delete(_library);
		File.Delete(Path.ChangeExtension(_library, ".cfg"));
		ProjectSettings.Instance.Products = _oldProducts;
		if (_oldSettings == null) File.Delete(_settings);
		else File.WriteAllText(_settings, _oldSettings);
		base.Dispose();
	}

	[Fact]
	public void ServerChoiceWritesPgdConfAndStartsService()
	{
		Environment.SetEnvironmentVariable("NLICENSING_SERVICE_STATE", Path.Combine(_dir, "service.state"));
		using (var form = Open(new ProtectionGovernorConfig()))
		{
			Find<RadioButton>(form, "rbLicServerEnabled").Checked = true;
			Find<RadioButton>(form, "rbGetLic").Checked = true;
			Click(form, "buttonNext");

			// An empty address keeps the wizard open.
			Find<ComboBox>(form, "cbNicAddress").Text = string.Empty;
			Click(form, "buttonFinish");
			Assert.NotEqual(DialogResult.OK, form.DialogResult);

			Find<ComboBox>(form, "cbNicAddress").Text = "127.0.0.1";
			Find<TextBox>(form, "tbNicPort").Text = "5001";
			Click(form, "buttonFinish");
			Assert.Equal(DialogResult.OK, form.DialogResult);

			var governor = ProtectionGovernor.Create(Path.Combine(_dir, "pg"), null);
			governor.Configuration = form.Data.CurrentConfig;
			governor.Start();

			Assert.Equal(new[] { "Mode = Gateway", "Trial = false", "Address = 127.0.0.1", "Port = 5001" },
				File.ReadAllLines(Path.Combine(_dir, ProtectionGovernor.PgdConfName)));
			Assert.Equal(NLicensingServiceStatus.Running, governor.GetStatus());
		}
	}

	[Fact]
	public void TrialChoiceWritesCfgWithShortNames()
	{
		// A licensing library beside the program gets the .cfg file beside it.
		File.WriteAllText(_library, string.Empty);
		var kit = FinishTrial();

		// The first kit of the first product group; its matcher entry needs two components of the catalogue.
		Assert.Equal(new[] { kit }, ProjectSettings.Instance.Products);
		Assert.Contains("Biometrics.FingerMatching = FingerMatcher, FingerFastMatcher", File.ReadAllLines(Path.ChangeExtension(_library, ".cfg")));
	}

	[Fact]
	public void TrialWithServiceSavesKitsOnServerPageFinish()
	{
		File.WriteAllText(_library, string.Empty);
		var kit = FinishTrial(true);

		Assert.Equal(new[] { kit }, ProjectSettings.Instance.Products);
		Assert.Contains("Biometrics.FingerMatching = FingerMatcher, FingerFastMatcher", File.ReadAllLines(Path.ChangeExtension(_library, ".cfg")));
	}

	[Fact]
	public void TrialProductsAreReadBackByNewSettings()
	{
		File.WriteAllText(_library, string.Empty);
		var kit = FinishTrial();

		Assert.Equal(new[] { kit }, new ProjectSettings().Products);
	}

	/// <summary>
	/// Turns the trial on, with the service on or off, checks the first kit of the first product group
	/// on the trial page and finishes, with the service on from the server page; returns the kit's title.
	/// </summary>
	private static string FinishTrial(bool service = false)
	{
		using (var form = Open(new ProtectionGovernorConfig()))
		{
			Find<RadioButton>(form, "rbTrialEnabled").Checked = true;
			if (service)
			{
				Find<RadioButton>(form, "rbLicServerEnabled").Checked = true;
				Find<RadioButton>(form, "rbTrial").Checked = true;
			}
			Click(form, "buttonNext");

			var products = Find<ListView>(form, "lvProducts");
			products.Items[0].Selected = true;
			var kit = Find<ListView>(form, "lvSubItems").Items[0];
			kit.Checked = true;
			if (service) Click(form, "buttonNext");
			Click(form, "buttonFinish");

			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.True(form.Data.CurrentConfig.TrialEnabled.Value);
			Assert.Equal(service ? ProtectionGovernorConfig.Mode.Single : ProtectionGovernorConfig.Mode.NoPg, form.Data.CurrentConfig.LicensingMode.Value);
			return ((ProductDescription)kit.Tag).Title;
		}
	}

	private static ConfigureWizardForm Open(ProtectionGovernorConfig config)
	{
		var form = new ConfigureWizardForm(config);
		form.Show();
		Application.DoEvents();
		return form;
	}

	private static T Find<T>(Control parent, string name) where T : Control
	{
		return (T)parent.Controls.Find(name, true).Single();
	}

	private static void Click(Form form, string name)
	{
		Find<Button>(form, name).PerformClick();
		Application.DoEvents();
	}
}
