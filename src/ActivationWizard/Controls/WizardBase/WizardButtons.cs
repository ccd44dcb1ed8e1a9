using System;

namespace Neurotec.ActivationWizard.Controls.WizardBase
{
	/// <summary>
	/// The navigation buttons a page offers. Back is enabled or disabled; Next and Finish are
	/// shown or hidden, so one of them can take the place of the other.
	/// </summary>
	[Flags]
	public enum WizardButtons
	{
		None = 0,
		Back = 1,
		Next = 2,
		Finish = 4
	}
}
