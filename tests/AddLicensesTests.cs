/*
 * Drives the add-licences wizard two ways: loading files through the add page's private loader and
 * then finishing, and activating a serial on the page after it. Both tests show the form and pump
 * its message loop so pages become active, then reach controls by name. The first test reads what
 * the loader put into wizard.Data and the files grid, then compares the application folder's .lic
 * files before and after Finish to find the one saved, deleting it afterwards. The second test
 * presses Activate and waits for the button to come back enabled before reading the row the page
 * filled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Forms;
using Neurotec.ActivationWizard.Forms.Pages;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;
using Xunit;

public class AddLicensesTests : TempFolderTests
{
	// A licence file with a header, as SingleComputerPublicLicenseDetails.Save writes it, and made-up data.
	private const string LicenseText = "# License 102 SingleComputerLicense NotSpecified 12 34\n0A1B2C3D4E5F\n";
	private const string Serial1 = "0123-4567-89AB-CDEF-0123-4567-89AB-CDEF";
	private const string Serial2 = "FEDC-BA98-7654-3210-FEDC-BA98-7654-3210";

	private static T Find<T>(Control parent, string name) where T : Control
	{
		// Single throws when the name matches no control or several, so a renamed or duplicated
		// control fails the test here rather than later.
		return (T)parent.Controls.Find(name, true).Single();
	}

	/// <summary>
	/// Shows the wizard and lets its first page become active.
	/// </summary>
	private static void ShowWizard(Form wizard)
	{
		wizard.Show();
		// Twenty rounds of DoEvents with 10 ms sleeps, about 200 ms, let queued messages such as
		// the first page's activation run before the test reads the pages.
		for (var i = 0; i < 20; i++)
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void AddedFilesFillWizardDataAndFinishSavesLicence()
	{
		var lic = WriteFile("added.lic", LicenseText);
		// A serial listed twice is added once.
		var sn = WriteFile("serials.sn", Serial1 + "\n" + Serial2 + "\n" + Serial1 + "\n");
		var copy = WriteFile("copy.lic", LicenseText);
		string saved = null;

		using (var wizard = new AddLicensesWizardForm(new PublicLicenseDetails[0]))
		{
			try
			{
				ShowWizard(wizard);
				var page = (AddLicensesPage)wizard.Pages[0];

				// What Browse runs on its worker, here on the test's thread.
				var worker = typeof(AddLicensesPage).GetField("backgroundWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
				// The call runs synchronously, passing the page's own worker as Browse would, so
				// the wizard data and grid are filled when it returns.
				typeof(AddLicensesPage).GetMethod("DoLoadFromFiles", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(page, new[] { worker, new[] { lic, sn, copy } });

				// Three files give one non-serial licence: copy.lic has the same text as
				// added.lic, so it is not added again, yet ContainsLicense still finds it.
				var license = Assert.IsType<License>(Assert.Single(wizard.Data.NewLicenses, x => !(x is SerialNumber)));
				Assert.Equal("0A1B2C3D4E5F", license.Data);
				Assert.Equal(new[] { Serial1, Serial2 }, wizard.Data.NewLicenses.OfType<SerialNumber>().Select(x => x.Data));
				Assert.True(wizard.Data.ContainsLicense(PublicLicenseDetails.Load(copy)));

				// Cells are keyed by the path shown in column 0, so each loaded file must have
				// exactly one row.
				var cells = Find<DataGridView>(page, "dataGridViewFiles").Rows.Cast<DataGridViewRow>().ToDictionary(x => (string)x.Cells[0].Value, x => x.Cells[0]);
				Assert.Equal(Color.Green, cells[lic].Style.ForeColor);
				Assert.Equal(Color.Green, cells[sn].Style.ForeColor);
				// The serials file yields two distinct serials after its repeated line is dropped,
				// and its tooltip carries that count.
				Assert.Contains("2", cells[sn].ToolTipText);
				// Dark orange, not green, marks the file whose licence was already among the new
				// ones.
				Assert.Equal(Color.DarkOrange, cells[copy].Style.ForeColor);

				// The main window lists the .lic files of the application folder.
				var before = Directory.GetFiles(Utilities.GetCurrentApplicationLocation(), "*.lic");
				Find<Button>(wizard, "buttonFinish").PerformClick();
				// Single fails if Finish wrote no new .lic file or more than one; saved is set
				// only here, so the cleanup deletes only a file this test made.
				saved = Assert.Single(Directory.GetFiles(Utilities.GetCurrentApplicationLocation(), "*.lic").Except(before));

				Assert.Equal(DialogResult.OK, wizard.DialogResult);
				var loaded = Assert.IsType<License>(PublicLicenseDetails.Load(saved));
				Assert.Equal(license.Data, loaded.Data);
				// 12 is the sequence number in the header of LicenseText, so the saved file keeps
				// the header fields as well as the data.
				Assert.Equal(12, loaded.SequenceNumber);
			}
			finally
			{
				if (saved != null)
				{
					File.Delete(saved);
				}
			}
		}
	}

	[Fact]
	public void ActivatedSerialGetsIdGenIdAndServerRefusal()
	{
		var serial = new SerialNumber(Serial1);

		using (var wizard = new AddLicensesWizardForm(new PublicLicenseDetails[0]))
		{
			// A licence among the new ones is left out of the activation.
			wizard.Data.NewLicenses.Add(PublicLicenseDetails.Load(WriteFile("added.lic", LicenseText)));
			wizard.Data.NewLicenses.Add(serial);
			ShowWizard(wizard);
			// The add page offers Next once a serial is among the new licences.
			wizard.SetWizardButtons(WizardButtons.Next);
			Find<Button>(wizard, "buttonNext").PerformClick();

			var activate = Find<Button>(wizard, "buttonActivate");
			Action pressActivate = () =>
			{
				activate.PerformClick();
				var watch = Stopwatch.StartNew();
				while (!activate.Enabled && watch.Elapsed < TimeSpan.FromMinutes(1))
				{
					Application.DoEvents();
					Thread.Sleep(10);
				}
			};
			pressActivate();

			var row = Assert.Single(Find<DataGridView>(wizard, "dataGridView").Rows.Cast<DataGridViewRow>());
			var result = Assert.IsType<ActivateSerialsPage.ActivationResult>(row.Tag);
			Assert.Same(serial, result.Serial);
			// The expected id comes from a fresh SerialNumber of the same text, so GenerateId must
			// give equal results for equal serials.
			Assert.Equal(new SerialNumber(Serial1).GenerateId().Data, result.HardwareId.Data);
			Assert.Null(result.License);
			Assert.Contains("refused", result.Status);
			Assert.Equal(result.Status, row.Cells["columnStatus"].Value);
			Assert.Equal(Color.Red, row.Cells["columnStatus"].Style.BackColor);

			// A second press tries the refused serial again under the same result.
			row.Cells["columnStatus"].Value = null;
			pressActivate();
			Assert.Same(result, row.Tag);
			Assert.Equal(result.Status, row.Cells["columnStatus"].Value);

			wizard.Close();
		}
	}
}
