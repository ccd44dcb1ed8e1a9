namespace Neurotec.ActivationWizard.Controls
{
	/// <summary>
	/// The text box of the information notes on the wizard pages; the pages make it read-only
	/// and borderless.
	/// </summary>
	public class RichTextBox : System.Windows.Forms.RichTextBox
	{
	}
}
