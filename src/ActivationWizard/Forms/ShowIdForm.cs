/*
 * Shows a piece of text in a read-only, resizable dialog and lets the user copy it to the
 * clipboard or save it to a chosen file. The caller sets Data before showing the form. Both button
 * handlers read Data back from the text box, so whatever is set there is what gets copied or
 * saved. A failed write is shown in a message box and logged instead of being thrown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizard.Forms
{
	/// <summary>
	/// Shows an id (for example a hardware id) so it can be copied or saved to a file.
	/// </summary>
	public class ShowIdForm : Form
	{
		#region Fields

		private readonly TextBox tbData;
		private readonly Button btnCopy;
		private readonly Button btnSave;
		private readonly Button btnClose;

		#endregion

		#region Constructors

		public ShowIdForm()
		{
			// Anchored on all four sides, so the text area grows with the form while the buttons
			// stay pinned to the bottom edge.
			tbData = new TextBox
			{
				Multiline = true,
				ReadOnly = true,
				ScrollBars = ScrollBars.Vertical,
				Font = new Font(FontFamily.GenericMonospace, 9f),
				Location = new Point(12, 12),
				Size = new Size(460, 180),
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
			};
			btnCopy = new Button { Text = Resources.ShowIdForm_ButtonCopy_Text, Location = new Point(12, 204), Size = new Size(90, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
			btnSave = new Button { Text = Resources.ShowIdForm_ButtonSave_Text, Location = new Point(108, 204), Size = new Size(90, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
			// Its DialogResult closes the form on click without a handler, and CancelButton below
			// also maps Escape to it.
			btnClose = new Button { Text = Resources.ShowIdForm_ButtonClose_Text, Location = new Point(382, 204), Size = new Size(90, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
			btnCopy.Click += ButtonCopyClick;
			btnSave.Click += ButtonSaveClick;

			Text = Resources.ShowIdForm_Text;
			ClientSize = new Size(484, 241);
			MinimumSize = new Size(320, 200);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			CancelButton = btnClose;
			Controls.AddRange(new Control[] { tbData, btnCopy, btnSave, btnClose });
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The id shown.
		/// </summary>
		public string Data
		{
			get { return tbData.Text; }
			set { tbData.Text = value; }
		}

		#endregion

		#region Event handlers

		private void ButtonCopyClick(object sender, EventArgs e)
		{
			Clipboard.SetText(Data);
		}

		private void ButtonSaveClick(object sender, EventArgs e)
		{
			using (var dialog = new SaveFileDialog { Filter = Resources.ShowIdForm_SaveDialog_Filter })
			{
				// Cancelling the dialog returns before anything is written.
				if (dialog.ShowDialog(this) != DialogResult.OK) return;
				try
				{
					File.WriteAllText(dialog.FileName, Data);
				}
				catch (Exception ex)
				{
					// Passing the exception picks the overload that logs it and shows the message
					// unformatted, so braces in the message are not read as format items.
					Utilities.ShowError(ex.Message, ex);
				}
			}
		}

		#endregion
	}
}
