using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Forms.Pages;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizard.Forms
{
	/// <summary>
	/// Adds licences and serials, then activates the serials. The pages save the new licences as
	/// .lic files in the application folder; OK means the list of licences has to be reloaded.
	/// </summary>
	public class AddLicensesWizardForm : WizardSheetForm
	{
		#region Nested types

		/// <summary>
		/// What the pages read and write.
		/// </summary>
		public class WizardData
		{
			public WizardData(IEnumerable<PublicLicenseDetails> availableLicenses)
			{
				AvailableLicenses = availableLicenses.ToArray();
			}

			/// <summary>
			/// The licences already on this computer.
			/// </summary>
			public PublicLicenseDetails[] AvailableLicenses { get; private set; }

			/// <summary>
			/// The licences and serials added in the wizard.
			/// </summary>
			public List<PublicLicenseDetails> NewLicenses { get; } = new List<PublicLicenseDetails>();

			/// <summary>
			/// True when a licence with the same data is already available or added.
			/// </summary>
			public bool ContainsLicense(PublicLicenseDetails license)
			{
				return AvailableLicenses.Concat(NewLicenses).Any(x => x.Data == license.Data);
			}
		}

		#endregion

		#region Constructors

		public AddLicensesWizardForm(IEnumerable<PublicLicenseDetails> availableLicenses)
		{
			Data = new WizardData(availableLicenses);

			Text = Resources.AddLicensesWizardForm_Text;
			Pages.Add(new AddLicensesPage());
			Pages.Add(new ActivateSerialsPage());
		}

		#endregion

		#region Public properties

		public WizardData Data { get; private set; }

		#endregion

		#region Public static methods

		/// <summary>
		/// Saves each licence that is not a serial as a .lic file in the application folder.
		/// </summary>
		public static void SaveLicFiles(IEnumerable<PublicLicenseDetails> licenses)
		{
			foreach (var license in licenses.Where(x => !(x is SerialNumber)))
			{
				try
				{
					license.Save(GetLicFileName(license));
				}
				catch (Exception ex)
				{
					Utilities.ShowError(Resources.AddLicensesWizardForm_UnableToSave, ex);
				}
			}
		}

		#endregion

		#region Private static methods

		/// <summary>
		/// The name of the file the licence came from (or of its type), numbered so that no other
		/// file is overwritten.
		/// </summary>
		private static string GetLicFileName(PublicLicenseDetails license)
		{
			var folder = Utilities.GetCurrentApplicationLocation();
			var name = license.Path != null ? Path.GetFileNameWithoutExtension(license.Path) : license.Type.ToString();
			var fileName = Path.Combine(folder, name + ".lic");
			for (var i = 1; File.Exists(fileName); i++)
			{
				fileName = Path.Combine(folder, string.Format("{0}_{1}.lic", name, i));
			}
			return fileName;
		}

		#endregion
	}
}
