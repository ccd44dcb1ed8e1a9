using System.ComponentModel;
using System.Windows.Forms;

namespace Neurotec.ActivationWizard.Controls.WizardBase
{
	/// <summary>
	/// A page of a WizardSheetForm. The wizard calls the virtual handlers as the user moves
	/// between pages; a page cancels a move by setting Cancel on the arguments.
	/// </summary>
	public class InternalWizardPage : UserControl
	{
		#region Fields

		/// <summary>
		/// The header with the page title and subtitle.
		/// </summary>
		protected WizardBanner Banner;

		#endregion

		#region Constructors

		public InternalWizardPage()
		{
			Banner = new WizardBanner { Name = "Banner", Dock = DockStyle.Top };
			Controls.Add(Banner);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The wizard that hosts this page.
		/// </summary>
		public WizardSheetForm GetWizard()
		{
			return (WizardSheetForm)ParentForm;
		}

		/// <summary>
		/// Called before the page is shown; Cancel keeps the current page.
		/// </summary>
		public virtual void OnSetActive(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Called on Next; Cancel stays on the page, NewPage picks the page to show.
		/// </summary>
		public virtual void OnWizardNext(WizardPageEventArgs e)
		{
		}

		/// <summary>
		/// Called on Back; Cancel stays on the page, NewPage picks the page to show.
		/// </summary>
		public virtual void OnWizardBack(WizardPageEventArgs e)
		{
		}

		/// <summary>
		/// Called on Finish; Cancel keeps the wizard open.
		/// </summary>
		public virtual void OnWizardFinish(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Called when the wizard is cancelled or closed; Cancel keeps it open.
		/// </summary>
		public virtual void OnQueryCancel(CancelEventArgs e)
		{
		}

		#endregion

		#region Protected methods

		protected void SetWizardButtons(WizardButtons buttons)
		{
			GetWizard().SetWizardButtons(buttons);
		}

		protected void EnableNextButton(bool enable)
		{
			GetWizard().EnableNextButton(enable);
		}

		protected void EnableFinishButton(bool enable)
		{
			GetWizard().EnableFinishButton(enable);
		}

		#endregion
	}
}
