using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.ActivationWizard.Controls.WizardBase
{
	/// <summary>
	/// The header at the top of every wizard page: a bold title and a subtitle below it.
	/// </summary>
	public class WizardBanner : UserControl
	{
		#region Fields

		private readonly Label _titleLabel;
		private readonly Label _subtitleLabel;

		#endregion

		#region Constructors

		public WizardBanner()
		{
			_titleLabel = new Label { Dock = DockStyle.Top, Height = 22 };
			_titleLabel.Font = new Font(_titleLabel.Font, FontStyle.Bold);
			_subtitleLabel = new Label { Dock = DockStyle.Fill, Padding = new Padding(12, 0, 0, 0) };

			BackColor = SystemColors.Window;
			Padding = new Padding(12, 10, 12, 4);
			Height = 64;
			// Docking runs from the last added control to the first, so the subtitle fills what
			// the title and the separator leave.
			Controls.Add(_subtitleLabel);
			Controls.Add(new Line { Dock = DockStyle.Bottom });
			Controls.Add(_titleLabel);
		}

		#endregion

		#region Public properties

		public string Title
		{
			get { return _titleLabel.Text; }
			set { _titleLabel.Text = value; }
		}

		public string Subtitle
		{
			get { return _subtitleLabel.Text; }
			set { _subtitleLabel.Text = value; }
		}

		#endregion
	}
}
