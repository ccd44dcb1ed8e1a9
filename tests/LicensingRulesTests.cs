/*
 * Round-trips the licensing rules: pgd.conf as the governor and the mode subclasses write it and
 * Parse reads it, the licence text formats that PublicLicenseDetails.Load tells apart, and how
 * serial numbers are normalised or refused.
 */
using System;
using System.IO;
using System.Linq;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Service;
using Neurotec.Licensing.Domain.Services;
using Xunit;

public class LicensingRulesTests : TempFolderTests
{
	#region pgd.conf

	[Fact]
	public void PgdConfWrittenByGovernorParsesBack()
	{
		var config = new ProtectionGovernorConfig(ProtectionGovernorConfig.Mode.Server);
		config.TrialEnabled.Value = true;
		config.Address.Value = "localhost";
		config.Port.Value = 5001;
		config.ProxyServer.Value = "proxy.local";
		var pg = Path.Combine(_dir, "pg");

		// WriteConfig returns the path it wrote, so the test reads that file back rather than
		// assuming where it lies.
		var path = ProtectionGovernor.Create(pg, config).WriteConfig();

		var parsed = ProtectionGovernorConfig.Parse(File.ReadAllText(path));
		Assert.Equal(ProtectionGovernorConfig.Mode.Server, parsed.LicensingMode.Value);
		Assert.True(parsed.TrialEnabled.Value);
		Assert.Equal("localhost", parsed.Address.Value);
		Assert.Equal(5001, parsed.Port.Value);
		Assert.Equal("proxy.local", parsed.ProxyServer.Value);
		// Created with no config, the governor takes its type from what it finds for pg: Trial
		// here after the trial-enabled file, Pc in the next test where no file was written.
		Assert.Equal(ProtectionGovernor.Type.Trial, ProtectionGovernor.Create(pg, null).LicensingType);
	}

	[Fact]
	public void ModeSubclassesWriteWhatParseReads()
	{
		var server = new ProtectionGovernorConfigServer(new[] { "a.lic" }.ToList()) { Address = "localhost", Port = 5001 };
		var parsed = ProtectionGovernorConfig.Parse(server.Save());
		Assert.Equal(ProtectionGovernorConfig.Mode.Server, parsed.LicensingMode.Value);
		Assert.False(parsed.TrialEnabled.Value);
		Assert.Equal(new[] { "a.lic" }, parsed.Licenses);
		Assert.Equal(5001, parsed.Port.Value);

		Assert.Equal(ProtectionGovernorConfig.Mode.Single, ProtectionGovernorConfig.Parse(new ProtectionGovernorConfigSingle().Save()).LicensingMode.Value);
		Assert.True(ProtectionGovernorConfig.Parse(new ProtectionGovernorConfigTrial().Save()).TrialEnabled.Value);

		// Empty text gives the defaults: no governor and trial off.
		var empty = ProtectionGovernorConfig.Parse(string.Empty);
		Assert.Equal(ProtectionGovernorConfig.Mode.NoPg, empty.LicensingMode.Value);
		Assert.False(empty.TrialEnabled.Value);
		Assert.Equal(ProtectionGovernor.Type.Pc, ProtectionGovernor.Create(Path.Combine(_dir, "pg"), null).LicensingType);
	}

	#endregion

	#region Licence texts

	[Fact]
	public void SingleComputerLicenceSavedWithHeaderLoadsBack()
	{
		// First throws if the product catalogue has no single computer licence.
		var product = LicService.Instance.GetProducts().First(x => x.Type == ProductType.SingleComputerLicense);
		var license = new License(product, "0A1B2C3D") { SequenceNumber = 12, DistributorId = 34 };
		var path = Path.Combine(_dir, "single.lic");
		license.Save(path);
		// Save also records where the licence was written.
		Assert.Equal(path, license.Path);

		var loaded = Assert.IsType<License>(PublicLicenseDetails.Load(path));
		Assert.Equal(product.Id, loaded.Product.Id);
		Assert.Equal(12, loaded.SequenceNumber);
		Assert.Equal(34, loaded.DistributorId);
		Assert.Equal("0A1B2C3D", loaded.Data);
	}

	[Fact]
	public void CompanyLicenceFileNamesProductAndCompany()
	{
		// The quoted product and company names and the date on the second line fill the loaded
		// licence's fields.
		var path = WriteFile("company.lic", "# license file\nProduct \"Fingerprint Extractor\" is licensed to \"Example Company\" on 2020-01-02.\nDATA\n");

		var loaded = Assert.IsType<CompanyFileLicense>(PublicLicenseDetails.Load(path));
		Assert.NotNull(loaded.Product);
		Assert.Equal("Example Company", loaded.CompanyName);
		Assert.Equal(new DateTime(2020, 1, 2), loaded.LicensedFrom);
	}

	[Fact]
	public void InternetLicenceListsItsProducts()
	{
		var path = WriteFile("internet.lic", "Fingerprint Extractor, Face Client internet license." + Environment.NewLine + "DATA" + Environment.NewLine);

		var loaded = Assert.IsType<InternetBasedLicense>(PublicLicenseDetails.Load(path));
		Assert.Equal(2, loaded.Products.Length);
		Assert.All(loaded.Products, x => Assert.Equal(1, x.Quantity));
		// FromData tells the format from the text alone, without a file path.
		Assert.IsType<InternetBasedLicense>(PublicLicenseDetails.FromData(File.ReadAllText(path)));
	}

	[Fact]
	public void SerialWithBadCharacterOrLengthIsRefused()
	{
		// Surrounding spaces are trimmed and lower-case hex letters raised to upper case.
		Assert.Equal("0123-4567-89AB-CDEF-0123-4567-89AB-CDEF", new SerialNumber(" 0123-4567-89ab-cdef-0123-4567-89ab-cdef ").Data);
		Assert.Contains("length", Assert.Throws<ApplicationException>(() => new SerialNumber("0123-4567-89AB-CDEF")).Message);
		// This text has the full length but a hyphen where the last digit belongs, so the
		// character check refuses it; four groups alone fail the length check.
		Assert.Contains("characters", Assert.Throws<ApplicationException>(() => new SerialNumber("0123-4567-89AB-CDEF-0123-4567-89AB-CDE-")).Message);
	}

	#endregion
}
