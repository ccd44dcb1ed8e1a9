using System.ComponentModel;

namespace Neurotec.ActivationWizard.Controls.WizardBase
{
	/// <summary>
	/// Arguments of OnWizardNext and OnWizardBack. A page may cancel the move, or name the page
	/// to go to instead of the neighbouring one.
	/// </summary>
	public class WizardPageEventArgs : CancelEventArgs
	{
		#region Public properties

		/// <summary>
		/// The Name of the page to show next; null means the neighbouring page.
		/// </summary>
		public string NewPage { get; set; }

		#endregion
	}
}
