using System.Windows.Forms;

namespace Neurotec.ActivationWizard.Controls
{
	/// <summary>
	/// A thin etched separator line.
	/// </summary>
	public class Line : Label
	{
		#region Constructors

		public Line()
		{
			AutoSize = false;
			BorderStyle = BorderStyle.Fixed3D;
			Height = 2;
		}

		#endregion
	}
}
