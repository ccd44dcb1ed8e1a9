using System;
using System.IO;
using System.Linq;
using Neurotec.Licensing.Domain.Entities.Licensing;
using DongleList = Neurotec.ActivationWizard.Licensing.DongleList;
using Neurotec.Licensing.Domain.Services;
using Xunit;

/// <summary>
/// The program's licensing classes running through part 2's wrapper into the stand-ins in stubs/.
/// </summary>
public class StandInTests : TempFolderTests
{
	[Fact]
	public void LicServiceListsCatalogueProducts()
	{
		var catalogue = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NLicenseManagerProducts.txt"))
			.Where(line => line.Contains("|") && !line.StartsWith("#"))
			.Select(line => line.Split('|').Select(field => field.Trim()).ToArray());

		var products = LicService.Instance.GetProductsEx();

		Assert.NotEmpty(catalogue);
		foreach (var fields in catalogue)
		{
			Assert.Contains(products, p => p.Id == uint.Parse(fields[0]) && p.ShortName == fields[2] && p.LongName == fields[3]);
		}
	}

	[Fact]
	public void DongleListReadsDongleFile()
	{
		var path = Path.Combine(_dir, "dongles.txt");
		File.WriteAllText(path, "dongle 17 1A2B3C4D\nlicence 102 SingleComputer 5\nlicence 205 Concurrent 3 2\n");
		Environment.SetEnvironmentVariable("NLICENSE_DONGLES", path);

		var dongle = Assert.Single(DongleList.Refresh());

		Assert.Equal(17, dongle.Number);
		Assert.Equal("1A2B3C4D", dongle.HardwareId);
		Assert.Equal(new[] { "Fingerprint Extractor x5", "Face Matcher x3" }, dongle.Licenses.Select(l => l.LongName + " x" + l.Quantity));
	}

	[Fact]
	public void SerialGenerateIdRunsIdGen()
	{
		var first = new SerialNumber("0123-4567-89AB-CDEF-0123-4567-89AB-CDEF");
		var second = new SerialNumber("0123-4567-89AB-CDEF-0123-4567-89AB-CDEE");

		var id = first.GenerateId().Data;

		Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){7}$", id);
		Assert.Equal(id, first.GenerateId().Data);
		Assert.NotEqual(id, second.GenerateId().Data);
	}

	[Fact]
	public void HardwareIdActivateIsRefused()
	{
		var hardwareId = new SerialNumber("0123-4567-89AB-CDEF-0123-4567-89AB-CDEF").GenerateId();

		var error = Assert.ThrowsAny<Exception>(() => hardwareId.Activate());

		Assert.Contains("licence server refused", error.Message);
	}
}
