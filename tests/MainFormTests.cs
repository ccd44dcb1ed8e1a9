using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Forms;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Service;
using Xunit;

/// <summary>
/// The main window as Program builds it, over a licence file in the application folder, a dongle
/// file and a service state file of its own.
/// </summary>
public class MainFormTests : TempFolderTests
{
	private readonly string _licensePath = Path.Combine(Utilities.GetCurrentApplicationLocation(), "MainFormTests.lic");
	private readonly string _confPath = Path.Combine(Utilities.GetCurrentApplicationLocation(), ProtectionGovernor.PgdConfName);

	public MainFormTests()
	{
		Environment.SetEnvironmentVariable("NLICENSING_SERVICE_STATE", Path.Combine(_dir, "service.state"));
	}

	public override void Dispose()
	{
		File.Delete(_licensePath);
		File.Delete(_confPath);
		base.Dispose();
	}

	[Fact]
	public void StartListsLicenceFileAndDongle()
	{
		// A single computer licence whose header names product 102 of the stand-in catalogue.
		File.WriteAllText(_licensePath, "# License 102 SingleComputerLicense NotSpecified 3 17\n0A1B2C3D4E5F\n");
		var dongles = Path.Combine(_dir, "dongles.txt");
		File.WriteAllText(dongles, "dongle 17 1A2B3C4D\nlicence 205 Concurrent 3\n");
		Environment.SetEnvironmentVariable("NLICENSE_DONGLES", dongles);

		using (var form = new MainForm { StartDeactivation = false })
		{
			var list = (ListView)form.Controls["lvLicenses"];
			var items = list.Items.Cast<ListViewItem>().ToArray();

			var file = Assert.Single(items, x => x.SubItems[2].Text == _licensePath);
			Assert.Equal(new[] { "Fingerprint Extractor", "1" }, new[] { file.Text, file.SubItems[1].Text });
			Assert.Same(list.Groups[0], file.Group);
			var dongle = Assert.Single(items, x => x.Group == list.Groups[1]);
			Assert.Equal(new[] { "Face Matcher", "3", "1A2B3C4D" }, new[] { dongle.Text, dongle.SubItems[1].Text, dongle.SubItems[3].Text });
		}
	}

	[Fact]
	public void StartThenStopChangeServiceState()
	{
		// pg beside the program, configured for a single computer with the licensing service.
		File.WriteAllText(_confPath, new ProtectionGovernorConfigSingle().Save());

		using (var form = new MainForm())
		{
			var button = ((ToolStrip)form.Controls["toolStrip"]).Items["btnStartStop"];
			var state = ((StatusStrip)form.Controls["statusStrip"]).Items["lblState"];
			Assert.EndsWith(" NotInstalled", state.Text);

			button.PerformClick();
			Assert.EndsWith(" Running", state.Text);

			button.PerformClick();
			Assert.EndsWith(" Stopped", state.Text);
		}
	}
}
