/*
 * Checks two diagnostics paths: a refused deactivation leaves the licence's deactivation id in a
 * file beside it, and the diagnostics report gathers the service, its pgd.conf settings and the
 * trial server checks. The service state goes to a file in the test's temp folder, which the base
 * class deletes along with the environment variable.
 */
using System;
using System.IO;
using Neurotec.ActivationWizard.Forms;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Service;
using Xunit;

public class DeactivationDiagnosticsTests : TempFolderTests
{
	[Fact]
	public void RefusedDeactivationSavesIdBesideLicence()
	{
		// A headerless text loads as a single computer licence with no product.
		var path = Path.Combine(_dir, "single.lic");
		File.WriteAllText(path, "0A1B2C3D4E5F\n");
		var license = Assert.IsType<License>(PublicLicenseDetails.Load(path));

		using (var form = new DeactivationForm(new PublicLicenseDetails[] { license }))
		{
			// One checked licence yields exactly one saved id file path.
			var saved = Assert.Single(form.DeactivateChecked());

			Assert.Equal(Path.Combine(_dir, "single" + DeactivationForm.DeactivationIdExtension), saved);
			// Eight groups of four upper-case hex digits joined by hyphens.
			Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){7}$", File.ReadAllText(saved));
			Assert.Equal(license.GenerateDeactivationId(), File.ReadAllText(saved));
		}
	}

	[Fact]
	public void DiagnosticsReportHoldsServiceAndTrialSections()
	{
		var pg = Path.Combine(_dir, "pg");
		File.WriteAllText(pg, string.Empty);
		Environment.SetEnvironmentVariable("NLICENSING_SERVICE_STATE", Path.Combine(_dir, "service.state"));
		// Install alone, without Start, leaves the service Stopped, as the report must state.
		ProtectionGovernor.Create(pg, new ProtectionGovernorConfigSingle()).Install();

		var report = DiagnosticsForm.GenerateReport();

		Assert.Contains("Location: " + pg, report);
		Assert.Contains("Service status: Stopped", report);
		Assert.Contains("Mode = Single", report);
		Assert.Contains("Trial server response through HTTP:", report);
		Assert.Contains("Trial server response through sockets:", report);
	}
}
