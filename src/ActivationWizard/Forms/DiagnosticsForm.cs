/*
 * Builds a text report on the licensing service, the trial service and this computer's IP
 * addresses without blocking the window, and shows it in a read-only box to copy or save. Generate
 * disables the three action buttons and starts the BackgroundWorker, whose DoWork calls the static
 * GenerateReport. RunWorkerCompleted runs back on the UI thread: it enables Generate again and,
 * only on success, fills the box and enables Copy and Save. Copy and Save read the box, so they
 * act on the last report that finished.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Misc;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Service;

namespace Neurotec.ActivationWizard.Forms
{
	/// <summary>
	/// Generates a report on the licensing service, the trial service and this computer's
	/// addresses, to copy or save.
	/// </summary>
	public class DiagnosticsForm : Form
	{
		#region Fields

		private Label labelInfo;
		private GroupBox group;
		private TextBox textBoxReport;
		private Label labelStatus;
		private FlowLayoutPanel panelButtons;
		private Button buttonGenerate;
		private Button buttonCopy;
		private Button buttonSave;
		private Button buttonClose;
		private BackgroundWorker backgroundWorker;

		#endregion Fields

		#region Constructors

		public DiagnosticsForm()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Private methods

		private void InitializeComponent()
		{
			labelInfo = new Label();
			group = new GroupBox();
			textBoxReport = new TextBox();
			labelStatus = new Label();
			panelButtons = new FlowLayoutPanel();
			buttonGenerate = new Button();
			buttonCopy = new Button();
			buttonSave = new Button();
			buttonClose = new Button();
			backgroundWorker = new BackgroundWorker();
			SuspendLayout();

			// A fixed height: an auto-sized label does not grow for wrapped lines under Mono.
			labelInfo.Dock = DockStyle.Top;
			labelInfo.Height = 64;
			labelInfo.Padding = new Padding(6);
			labelInfo.Text = Resources.DiagnosticsForm_Label1_Text + Environment.NewLine + Resources.DiagnosticsForm_Label2_Text;

			textBoxReport.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
			textBoxReport.Multiline = true;
			textBoxReport.ReadOnly = true;
			textBoxReport.ScrollBars = ScrollBars.Both;
			textBoxReport.WordWrap = false;
			textBoxReport.Dock = DockStyle.Fill;
			group.Text = Resources.DiagnosticsForm_Group_Text;
			group.Dock = DockStyle.Fill;
			group.Padding = new Padding(6);
			group.Controls.Add(textBoxReport);

			labelStatus.Dock = DockStyle.Bottom;
			labelStatus.AutoSize = true;
			labelStatus.Padding = new Padding(6, 3, 6, 3);

			buttonGenerate.Text = Resources.DiagnosticsForm_ButtonGenerate_Text;
			buttonGenerate.AutoSize = true;
			buttonGenerate.Click += ButtonGenerateClick;
			buttonCopy.Text = Resources.DiagnosticsForm_ButtonCopy_Text;
			buttonCopy.AutoSize = true;
			buttonCopy.Enabled = false;
			buttonCopy.Click += ButtonCopyClick;
			buttonSave.Text = Resources.DiagnosticsForm_ButtonSave_Text;
			buttonSave.AutoSize = true;
			buttonSave.Enabled = false;
			buttonSave.Click += ButtonSaveClick;
			buttonClose.Text = Resources.DiagnosticsForm_ButtonClose_Text;
			buttonClose.AutoSize = true;
			buttonClose.DialogResult = DialogResult.Cancel;
			// Right to left puts Close in the corner and Generate first from the left.
			panelButtons.FlowDirection = FlowDirection.RightToLeft;
			panelButtons.Dock = DockStyle.Bottom;
			panelButtons.AutoSize = true;
			panelButtons.Controls.Add(buttonClose);
			panelButtons.Controls.Add(buttonSave);
			panelButtons.Controls.Add(buttonCopy);
			panelButtons.Controls.Add(buttonGenerate);

			backgroundWorker.DoWork += BackgroundWorkerDoWork;
			backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;

			Controls.Add(group);
			Controls.Add(labelStatus);
			Controls.Add(panelButtons);
			Controls.Add(labelInfo);
			CancelButton = buttonClose;
			ClientSize = new System.Drawing.Size(640, 480);
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Resources.DiagnosticsForm_Text;
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion Private methods

		#region Protected methods

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Under Mono a control docked in a group box keeps its first size until the group lays
			// out again.
			group.PerformLayout();
		}

		#endregion Protected methods

		#region Internal methods

		/// <summary>
		/// Builds the report: licensing service information, trial service report and IP addresses.
		/// </summary>
		internal static string GenerateReport()
		{
			var result = new StringBuilder();
			result.AppendLine("Licensing service:");
			// When no existing service is found, the section says "Not installed" instead of
			// failing the whole report.
			var governor = ProtectionGovernor.GetExisting();
			result.AppendLine(governor != null ? governor.GetInfo() : "Not installed");
			result.AppendLine();
			result.AppendLine("Trial service:");
			result.AppendLine(TrialLicenseDetails.GetInformation(false));
			result.AppendLine("IP addresses:");
			foreach (var address in Connection.GetIpAddresses())
			{
				result.AppendLine(address.ToString());
			}
			return result.ToString();
		}

		#endregion Internal methods

		#region Event handling

		private void ButtonGenerateClick(object sender, EventArgs e)
		{
			// Generate stays disabled until the worker completes, so RunWorkerAsync is never
			// called while it is busy, which would throw InvalidOperationException.
			buttonGenerate.Enabled = false;
			buttonCopy.Enabled = false;
			buttonSave.Enabled = false;
			labelStatus.Text = Resources.DiagnosticsForm_GenetaionInProgress;
			backgroundWorker.RunWorkerAsync();
		}

		private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			e.Result = GenerateReport();
		}

		private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			buttonGenerate.Enabled = true;
			// On error the box keeps any earlier report, but Copy and Save stay disabled, so only
			// a fresh successful run can be copied or saved.
			if (e.Error != null)
			{
				labelStatus.Text = string.Empty;
				Utilities.ShowError(e.Error.Message, e.Error);
				return;
			}
			textBoxReport.Text = (string)e.Result;
			buttonCopy.Enabled = true;
			buttonSave.Enabled = true;
			labelStatus.Text = Resources.DiagnosticForm_BackgroundWorkerRunWorkerCompleted_Diagnostics_generation_finished;
		}

		private void ButtonCopyClick(object sender, EventArgs e)
		{
			Clipboard.SetText(textBoxReport.Text);
		}

		private void ButtonSaveClick(object sender, EventArgs e)
		{
			using (var dialog = new SaveFileDialog { Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*", FileName = "diagnostics.txt" })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				try
				{
					// A failed write shows the error and returns before the saved message, so that
					// message appears only after the file was written.
					File.WriteAllText(dialog.FileName, textBoxReport.Text);
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex.Message, ex);
					return;
				}
				Utilities.ShowInformation(Resources.DiagnosticForm_BtnSaveCompInfToFileClick_Diagnostic_saved, dialog.FileName);
			}
		}

		#endregion Event handling
	}
}
