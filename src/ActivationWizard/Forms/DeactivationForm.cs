using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizard.Forms
{
	/// <summary>
	/// Lists the single computer licenses and deactivates the checked ones online, or saves their
	/// deactivation ids beside them for deactivation from another computer.
	/// </summary>
	public class DeactivationForm : Form
	{
		#region Fields

		/// <summary>
		/// Extension of the file that holds a deactivation id beside its license.
		/// </summary>
		public const string DeactivationIdExtension = ".deactivation_id";

		private Label labelInfo;
		private ListView listView;
		private ColumnHeader columnName;
		private ColumnHeader columnPath;
		private ColumnHeader columnStatus;
		private ColumnHeader columnDetails;
		private FlowLayoutPanel panelButtons;
		private Button buttonDeactivate;
		private Button buttonClose;

		#endregion Fields

		#region Constructors

		public DeactivationForm(IEnumerable<PublicLicenseDetails> licenses)
		{
			InitializeComponent();
			// Every license starts checked; the user unchecks the ones to keep.
			foreach (var license in licenses.OfType<License>())
			{
				var item = new ListViewItem(new[] { System.IO.Path.GetFileName(license.Path), license.Path, string.Empty, string.Empty })
				{
					Checked = true,
					Tag = license
				};
				listView.Items.Add(item);
			}
			buttonDeactivate.Enabled = listView.Items.Count > 0;
		}

		#endregion Constructors

		#region Private methods

		private void InitializeComponent()
		{
			labelInfo = new Label();
			listView = new ListView();
			columnName = new ColumnHeader();
			columnPath = new ColumnHeader();
			columnStatus = new ColumnHeader();
			columnDetails = new ColumnHeader();
			panelButtons = new FlowLayoutPanel();
			buttonDeactivate = new Button();
			buttonClose = new Button();
			SuspendLayout();

			// A fixed height: an auto-sized label does not grow for wrapped lines under Mono.
			labelInfo.Dock = DockStyle.Top;
			labelInfo.Height = 48;
			labelInfo.Padding = new Padding(6);
			labelInfo.Text = Resources.DeactivationForm_LabelInfo_Text;

			columnName.Text = Resources.DeactivationForm_ColumnName_Text;
			columnName.Width = 140;
			columnPath.Text = Resources.DeactivationForm_ColumnPath_Text;
			columnPath.Width = 220;
			columnStatus.Text = Resources.DeactivationForm_ColumnStatus_Text;
			columnStatus.Width = 160;
			columnDetails.Text = Resources.DeactivationForm_ColumnDetails_Text;
			columnDetails.Width = 300;
			listView.Columns.AddRange(new[] { columnName, columnPath, columnStatus, columnDetails });
			listView.CheckBoxes = true;
			listView.FullRowSelect = true;
			listView.View = View.Details;
			listView.Dock = DockStyle.Fill;

			buttonClose.Text = Resources.DeactivationForm_ButtonClose_Text;
			buttonClose.AutoSize = true;
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonDeactivate.Text = Resources.DeactivationForm_ButtonDeactivate_Text;
			buttonDeactivate.AutoSize = true;
			buttonDeactivate.Click += ButtonDeactivateClick;
			// Right to left puts Close in the corner and Deactivate before it.
			panelButtons.FlowDirection = FlowDirection.RightToLeft;
			panelButtons.Dock = DockStyle.Bottom;
			panelButtons.AutoSize = true;
			panelButtons.Controls.Add(buttonClose);
			panelButtons.Controls.Add(buttonDeactivate);

			Controls.Add(listView);
			Controls.Add(panelButtons);
			Controls.Add(labelInfo);
			CancelButton = buttonClose;
			ClientSize = new System.Drawing.Size(700, 360);
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Resources.DeactivationForm_Text;
			ResumeLayout(false);
			PerformLayout();
		}

		private static void SetStatus(ListViewItem item, string status, string details)
		{
			item.SubItems[2].Text = status;
			item.SubItems[3].Text = details;
			// Lets the list repaint between licenses, as each online call may take a while.
			Application.DoEvents();
		}

		#endregion Private methods

		#region Internal methods

		/// <summary>
		/// Deactivates the checked licenses and returns the files the deactivation ids were saved
		/// to for those the server did not deactivate.
		/// </summary>
		internal List<string> DeactivateChecked()
		{
			var savedFiles = new List<string>();
			foreach (ListViewItem item in listView.CheckedItems)
			{
				var license = (License)item.Tag;
				string deactivationId;
				try
				{
					deactivationId = license.GenerateDeactivationId();
				}
				catch (Exception ex)
				{
					SetStatus(item, Resources.DeactivationForm_GenerationFailed, ex.Message);
					continue;
				}
				SetStatus(item, Resources.DeactivationForm_IdGenerated, string.Empty);
				try
				{
					license.Deactivate(deactivationId);
					SetStatus(item, Resources.DeactivationForm_Deactivated, string.Empty);
				}
				catch (Exception ex)
				{
					// The saved id lets the license be deactivated from another computer.
					var idPath = System.IO.Path.ChangeExtension(license.Path, DeactivationIdExtension);
					File.WriteAllText(idPath, deactivationId);
					savedFiles.Add(idPath);
					SetStatus(item, Resources.DeactivationForm_OnlineDeactivationFailed, string.Format(Resources.DeactivationForm_DeactivationIdsSaved, idPath) + " " + ex.Message);
				}
			}
			return savedFiles;
		}

		#endregion Internal methods

		#region Event handling

		private void ButtonDeactivateClick(object sender, EventArgs e)
		{
			if (listView.CheckedItems.Count == 0 || !Utilities.ShowQuestion(Resources.DeactivationForm_DeactivateConfirmation))
			{
				return;
			}
			Cursor = Cursors.WaitCursor;
			var savedFiles = DeactivateChecked();
			Cursor = Cursors.Default;
			if (savedFiles.Count > 0)
			{
				Utilities.ShowInformation(Resources.DeactivationForm_FailedDeactivationsMessage, string.Join(Environment.NewLine, savedFiles));
			}
		}

		#endregion Event handling
	}
}
