/*
 * Collects new licenses and serial numbers for the wizard, either by loading files or by pasting
 * or typing serials into a grid. Files and pasted lines go to one BackgroundWorker as a
 * WorkerArgs. Its DoWork runs DoLoadFromFiles or DoLoadSerials, which parse and validate each
 * item, check it against WizardData for duplicates and add new ones to NewLicenses. Each item is
 * reported as a LoadProgress, and WorkerProgressChanged turns it into a colored row at the top of
 * the matching grid. Serials typed into a cell go through ValidateSerialCell instead, and the
 * cell's Tag keeps the entry it added so later edits can replace it. WizardData must be taken from
 * the wizard in OnSetActive before any load; on Finish the existing and new licenses become the
 * wizard result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Forms.Misc;
using Neurotec.ActivationWizard.Misc;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Model;
using Application = System.Windows.Forms.Application;
using Clipboard = System.Windows.Forms.Clipboard;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewAutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using DataGridViewCellPaintingEventArgs = System.Windows.Forms.DataGridViewCellPaintingEventArgs;
using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewContentAlignment = System.Windows.Forms.DataGridViewContentAlignment;
using DataGridViewEditMode = System.Windows.Forms.DataGridViewEditMode;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;
using DataGridViewSelectionMode = System.Windows.Forms.DataGridViewSelectionMode;
using DataGridViewTextBoxColumn = System.Windows.Forms.DataGridViewTextBoxColumn;
using DataGridViewTriState = System.Windows.Forms.DataGridViewTriState;
using MessageBox = System.Windows.Forms.MessageBox;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using ProgressBar = System.Windows.Forms.ProgressBar;
using ToolTipIcon = System.Windows.Forms.ToolTipIcon;

namespace Neurotec.ActivationWizard.Forms.Pages.Licensing
{
	public class AddLicensesPage : Controls.WizardBase.InternalWizardPage
	{
		#region Constructors

		public AddLicensesPage()
		{
			InitializeComponent();

			Banner.Title = Resources.AddLicensesPage_Banner_Title;
			Banner.Subtitle = Resources.AddLicensesPage_Banner_Subtitle;
			gbFiles.Text = Resources.AddLicensesPage_GroupFromFiles_Title;
			gbText.Text = Resources.AddLicensesPage_GroupSerials_Title;
			btnBrowse.Text = Resources.AddLicensesPage_ButtonBrowse_Text;
			btnPaste.Text = Resources.AddLicensesPage_ButtonPaste_Text;

			// While a progress bar is hidden, its grid stretches down over the bar's space; the
			// browse and paste handlers shrink the grid when they show a bar, and
			// RunWorkerCompleted restores this height.
			dataGridViewFiles.Height = pbAddFromFile.Bottom - dataGridViewFiles.Top;
			pbAddFromFile.Visible = false;

			dataGridViewSerials.Height = pbAddSerials.Bottom - dataGridViewSerials.Top;
			pbAddSerials.Visible = false;
		}

		#endregion

		/// <summary>
		/// Clones the first column's cell template so the new cell has the column's cell type, then
		/// sets its value; returns null if the column or the clone is null.
		/// </summary>
		private static DataGridViewCell CreateCell(DataGridView dataGrid, object value)
		{
			var column = dataGrid.Columns[0];
			if (column != null)
			{
				var cell = (DataGridViewCell)column.CellTemplate.Clone();
				if (cell != null)
				{
					cell.Value = value;
					return cell;
				}
			}
			return null;
		}

		/// <summary>
		/// Paths already handed to the worker, so picking the same file again does not reload it;
		/// OnSetActive does not clear this list.
		/// </summary>
		private readonly List<string> _openedFiles = new List<string>();

		#region Event Handling

		#region Wizard Page

		public override void OnSetActive(CancelEventArgs e)
		{
			// Finish is the default until a serial or mobile token is added, at which point the
			// page switches to Next.
			SetWizardButtons(WizardButtons.Finish);
			WizardData = ((AddLicensesWizardForm)GetWizard()).Data;
			dataGridViewSerials.Rows.Clear();
			base.OnSetActive(e);
		}

		public override void OnWizardFinish(CancelEventArgs e)
		{
			// Finish is refused while nothing new was added; otherwise, for example, 3 available
			// plus 2 new licenses give a result of 5, and only the 2 new ones are passed to
			// SaveLicFiles.
			if (WizardData.NewLicenses.Count == 0)
			{
				Utilities.ShowInformation("No new licenses were added!");
				e.Cancel = true;
			}
			else
			{
				var list = new List<NLicenseInfoEx>();
				list.AddRange(WizardData.AvailableLicenses);
				list.AddRange(WizardData.NewLicenses);
				GetWizard().WizardResult = list;
				AddLicensesWizardForm.SaveLicFiles(WizardData.NewLicenses);
			}
			base.OnWizardFinish(e);
		}

		public override void OnQueryCancel(CancelEventArgs e)
		{
			// Waits for any running load to stop before the page is cancelled, so no more rows are
			// reported into it.
			CancelBackgroundWorker();
			base.OnQueryCancel(e);
		}

		#endregion

		/// <summary>
		/// Picks a parser by exact extension; the switch is case-sensitive, so ".LIC" falls to the
		/// default and yields an empty array. For ".txt", any exception while reading or parsing
		/// lines as serials falls back to treating the whole file as one license. An empty array
		/// reaches the multi-license branch of DoLoadFromFiles and is reported with zero added.
		/// </summary>
		private NLicenseInfoEx[] LoadFromFile(string file)
		{
			var ext = Path.GetExtension(file);
			switch (ext)
			{
				case ".lic": // license
					return new[]
					{
						NLicenseInfoEx.FromFile(file, NLicenseInfoType.License, NLicenseInfoSourceType.Online)
					};
				case ".sn": // serial number file
					return File.ReadAllLines(file).Select(line => NLicenseInfoEx.FromData(line.Trim(),
						NLicenseInfoType.Serial, NLicenseInfoSourceType.Online)).ToArray();
				case ".txt": // serial number text file
					try
					{
						return File.ReadAllLines(file).Select(line => NLicenseInfoEx.FromData(line.Trim(),
							NLicenseInfoType.Serial, NLicenseInfoSourceType.Online)).ToArray();
					}
					catch (Exception e)
					{
						Utilities.WriteToLog(e.ToString());
						return new[]
						{
							NLicenseInfoEx.FromFile(file, NLicenseInfoType.License, NLicenseInfoSourceType.Online)
						};
					}
				default:
					return new NLicenseInfoEx[0];
			}
		}

		private void ValidateSerialCell(DataGridViewCell cell)
		{
			//  Column value:		Behavior:
			//  ------------------------------------------
			//  1)  null			Ignore
			//  2)  empty string	Remove serial from new licenses
			//  3)  invalid serial	Set red, remove serial from new licenses, set error
			//  4)  valid serial	Set green, add serial to new licenses, set serial tag

			var formattedValue = cell.EditedFormattedValue as string;
			if (formattedValue == null || formattedValue.Trim() == string.Empty)
			{
				// case 1 & 2
				var oldSerial = cell.Tag as NLicenseInfoEx;
				if (oldSerial != null)
					WizardData.NewLicenses.Remove(oldSerial);
			}
			else
			{
				try
				{
					// The cell's previous entry is removed before parsing, so text that fails to
					// parse or is a duplicate leaves nothing from this cell in NewLicenses.
					var oldSerial = cell.Tag as NLicenseInfoEx;
					if (oldSerial != null)
						WizardData.NewLicenses.Remove(oldSerial);

					// Input is trimmed and upper-cased here, while DoLoadSerials only trims.
					var newSerial = NLicenseInfoEx.FromData(formattedValue.Trim().ToUpper(),
						NLicenseInfoType.Serial, NLicenseInfoSourceType.Online);
					newSerial.Validate();
					if (WizardData.ContainsLicense(newSerial))
					{
						// duplicate serial, yellow
						cell.Style.ForeColor = Color.Gold;
						cell.ToolTipText = Resources.AddLicensePage_DuplicateSerial;
						return;
					}

					cell.Tag = newSerial;
					WizardData.NewLicenses.Add(newSerial);
					cell.Style.ForeColor = Color.Green;	// case 4
					cell.ToolTipText = null;
				}
				catch (Exception exception)
				{
					cell.Style.ForeColor = Color.Red;	// case 3
					cell.ToolTipText = exception.Message;
				}
			}
		}

		/// <summary>
		/// Carries the parsed serial so WorkerProgressChanged can store it in the new cell's Tag,
		/// linking the row to its NewLicenses entry for later edits. Its type also tells
		/// WorkerProgressChanged to use the serials grid.
		/// </summary>
		private class SerialLoadProgress : LoadProgress
		{
			public NLicenseInfoEx Serial { get; set; }
		}

		/// <summary>
		/// One loaded item's outcome: Value is the text shown in the row, and the flags pick its
		/// color, with IsError taking priority over IsWarning.
		/// </summary>
		private class LoadProgress
		{
			public string Value { get; set; }

			public string ToolTip { get; set; }

			public bool IsWarning { get; set; }

			public bool IsError { get; set; }
		}

		/// <summary>
		/// Runs on the worker thread and adds to the same NewLicenses list the UI reads. Progress
		/// is reported with -1 because the bar counts items in WorkerProgressChanged rather than
		/// using a percentage. Serial stays null for duplicate and failed rows.
		/// </summary>
		private void DoLoadSerials(BackgroundWorker worker, IEnumerable<string> serials)
		{
			foreach (var serialNumber in serials)
			{
				var result = new SerialLoadProgress
				{
					Value = serialNumber
				};

				try
				{
					var serial = NLicenseInfoEx.FromData(serialNumber.Trim(), NLicenseInfoType.Serial,
						NLicenseInfoSourceType.Online);
					serial.Validate();

					if (WizardData.ContainsLicense(serial))
					{
						result.IsWarning = true;
						result.ToolTip = Resources.AddLicensePage_DuplicateSerial;
					}
					else
					{
						WizardData.NewLicenses.Add(serial);
						result.Serial = serial;
					}
				}
				catch (Exception e)
				{
					result.IsError = true;
					result.ToolTip = e.Message;
				}

				worker.ReportProgress(-1, result);

				// Cancellation is checked only after reporting, so the item being processed still
				// gets its row.
				if (worker.CancellationPending)
					return;
			}
		}

		private void DoLoadFromFiles(BackgroundWorker worker, IEnumerable<string> paths)
		{
			foreach (var path in paths)
			{
				var result = new LoadProgress { Value = path };

				try
				{
					var licenses = LoadFromFile(path);

					if (licenses.Length == 1)
					{
						var license = licenses[0];

						if (WizardData.ContainsLicense(license))
						{
							result.ToolTip = Resources.AddLicensesPage_DuplicateLicenseFound;
							result.IsWarning = true;
						}
						else
						{
							WizardData.NewLicenses.Add(license);
							if (license.Type == NLicenseInfoType.Serial)
							{
								result.ToolTip = string.Format(Resources.AddLicensesPage_SerialNumber, license.Data);
								// A serial tooltip longer than 35 characters is cut to 35
								// characters plus "...", for example 50 characters become 38.
								if (result.ToolTip.Length > 35)
								{
									result.ToolTip = result.ToolTip.Substring(0, 35) + "...";
								}
							}
						}
					}
					else
					{
						// Duplicates inside the file are dropped silently by Distinct, and dups
						// counts only those already known to WizardData. For example, lines A, A,
						// B where B is already known give unique [A] and dups = 2 - 1 = 1.
						// uniqueLicenses is a deferred query that Count evaluates again.
						var uniqueLicenses = licenses.Distinct(new LicComparer());
						var unique = uniqueLicenses.Where(x => !WizardData.ContainsLicense(x)).ToList();
						WizardData.NewLicenses.AddRange(unique);
						var dups = uniqueLicenses.Count() - unique.Count();
						if (dups > 0)
						{
							result.ToolTip = string.Format(Resources.AddLicensesPage_SerialsInfoWithWarning,
								unique.Count(), dups);
							result.IsWarning = true;
						}
						else
						{
							result.ToolTip = string.Format(Resources.AddLicensePage_SerialsInfo,
								unique.Count());
						}
					}
				}
				catch (Exception e)
				{
					result.IsError = true;
					result.ToolTip = e.Message;
				}

				worker.ReportProgress(-1, result);

				if (worker.CancellationPending)
					return;
			}
		}

		/// <summary>
		/// The worker's progress and completion callbacks are posted to the UI thread, so messages
		/// are pumped while waiting; IsBusy does not clear until the completion callback has run
		/// there.
		/// </summary>
		private void CancelBackgroundWorker()
		{
			if (backgroundWorker.IsBusy)
			{
				backgroundWorker.CancelAsync();
				while (backgroundWorker.IsBusy)
					Application.DoEvents();
			}
		}

		/// <summary>
		/// IsFromFile selects the loader; Values holds file paths or serial lines.
		/// </summary>
		private struct WorkerArgs
		{
			public bool IsFromFile { get; set; }
			public string[] Values { get; set; }
		}

		private void WorkerDoWork(object sender, DoWorkEventArgs e)
		{
			var args = (WorkerArgs)e.Argument;
			var worker = sender as BackgroundWorker;
			if (worker == null)
				return;

			if (args.IsFromFile)
			{
				DoLoadFromFiles(worker, args.Values);
				return;
			}

			DoLoadSerials(worker, args.Values);
		}

		/// <summary>
		/// The target grid and progress bar are chosen from the UserState type. Each item becomes a
		/// one-cell row inserted at index 0, so the newest result appears first. The bar is
		/// advanced but capped at its Maximum.
		/// </summary>
		private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			var isSerial = e.UserState is SerialLoadProgress;
			var progress = e.UserState as LoadProgress;
			var dataGrid = isSerial ? dataGridViewSerials : dataGridViewFiles;
			var pb = isSerial ? pbAddSerials : pbAddFromFile;

			var template = dataGrid.RowTemplate.Clone() as DataGridViewRow;
			if (template == null)
				return;

			if (progress == null)
				return;

			var cell = CreateCell(dataGrid, progress.Value);
			template.Cells.Add(cell);
			dataGrid.Rows.Insert(0, template);
			cell.ToolTipText = progress.ToolTip;
			cell.Style.ForeColor = progress.IsError ? Color.Red : progress.IsWarning ? Color.DarkOrange : Color.Green;
			cell.Selected = false;
			if (pb.Value != pb.Maximum)
				pb.Value++;

			if (isSerial)
				cell.Tag = ((SerialLoadProgress)progress).Serial;
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// enable Next button if a serial or mobile token is added
			if (WizardData.NewLicenses.Exists(x => x.Type == NLicenseInfoType.Serial || x.Type == NLicenseInfoType.MobileToken))
				SetWizardButtons(WizardButtons.Next);

			EnableControls(true);

			// Both bars are hidden and both grid heights restored whichever load ran, matching the
			// constructor's layout.
			pbAddFromFile.Visible = false;
			dataGridViewFiles.Height = pbAddFromFile.Bottom - dataGridViewFiles.Top;
			pbAddSerials.Visible = false;
			dataGridViewSerials.Height = pbAddSerials.Bottom - dataGridViewSerials.Top;
		}

		private void ButtonBrowseClick(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				EnableControls(false);

				// Files already loaded are filtered out; for example, picking a.lic and b.lic
				// after a.lic was loaded leaves only b.lic. The worker still starts if nothing is
				// left.
				var openedFiles = from fileName in openFileDialog.FileNames where !_openedFiles.Contains(fileName) select fileName;
				var fileNames = openedFiles as string[] ?? openedFiles.ToArray();
				pbAddFromFile.Value = 0;
				pbAddFromFile.Maximum = fileNames.Length;
				// The bar appears only for more than one file, and the grid gives up the bar's
				// height plus a 6-pixel gap.
				if (fileNames.Length > 1)
				{
					pbAddFromFile.Visible = true;
					dataGridViewFiles.Height -= pbAddFromFile.Height + 6;
				}

				backgroundWorker.RunWorkerAsync(new WorkerArgs
				{
					IsFromFile = true,
					Values = fileNames
				});
				// Paths are recorded as soon as the load starts, whatever its outcome, so a file
				// that failed cannot be picked again to reload it.
				_openedFiles.AddRange(fileNames);
			}
		}

		/// <summary>
		/// The files grid is not toggled here. Disabling both buttons keeps a second RunWorkerAsync
		/// from starting while the shared worker is busy.
		/// </summary>
		private void EnableControls(bool enable)
		{
			btnBrowse.Enabled = enable;
			btnPaste.Enabled = enable;
			dataGridViewSerials.Enabled = enable;
			EnableFinishButton(enable);
			EnableNextButton(enable);
		}

		private void ButtonPasteClick(object sender, EventArgs e)
		{
			// Lines are split only on Environment.NewLine, and whitespace-only lines are dropped.
			// The bar is always shown here, even for a single serial.
			var lines = Clipboard.GetText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			var serials = lines.Where(x => x.Trim() != string.Empty).ToArray();
			EnableControls(false);

			pbAddSerials.Value = 0;
			pbAddSerials.Maximum = serials.Length;
			pbAddSerials.Visible = true;
			dataGridViewSerials.Height -= pbAddSerials.Height + 6;

			backgroundWorker.RunWorkerAsync(new WorkerArgs
			{
				IsFromFile = false,
				Values = serials
			});
		}

		private void DataGridViewCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// With user row adding enabled on the serials grid, the last row is the new-entry row,
			// painted with gray hint text instead of its normal contents.
			if (e.RowIndex == dataGridViewSerials.Rows.Count - 1)
			{
				e.PaintBackground(e.CellBounds, false);
				e.Graphics.DrawString(Resources.AddLicensePage_PressHereToEnter, e.CellStyle.Font,
					Brushes.Gray, e.CellBounds);
				e.Handled = true;
			}
		}

		private void DataGridViewCellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				var cell = dataGridViewSerials[e.ColumnIndex, e.RowIndex];
				ValidateSerialCell(cell);
				// Empty rows are removed after this event returns, rather than changing the Rows
				// collection while the grid is still raising the event.
				BeginInvoke(new System.Windows.Forms.MethodInvoker(RemoveEmptyRows));
			}
		}

		private void RemoveEmptyRows()
		{
			// ToList takes a snapshot first, so rows are not removed from the collection while it
			// is being enumerated.
			dataGridViewSerials.Rows.Cast<DataGridViewRow>()
				.Where(row => string.IsNullOrEmpty(row.Cells[0].FormattedValue as string) && !row.IsNewRow)
				.ToList()
				.ForEach(x => dataGridViewSerials.Rows.Remove(x));

			// The button choice follows the current NewLicenses, since a removed row may have
			// taken the last serial away.
			SetWizardButtons(WizardData.NewLicenses.Exists(x => x.Type == NLicenseInfoType.Serial ||
				x.Type == NLicenseInfoType.MobileToken) ? WizardButtons.Next : WizardButtons.Finish);
		}

		private void DataGridViewLeave(object sender, EventArgs e)
		{
			var dataGridView = (System.Windows.Forms.DataGridView)sender;
			if (dataGridView == null)
				return;

			foreach (DataGridViewRow item in dataGridView.Rows)
				item.Selected = false;
			// Committing the edit on leave raises CellValueChanged for a pending typed serial, so
			// it is validated before the user moves on.
			dataGridView.EndEdit();
		}

		#endregion

		/// <summary>
		/// Set in OnSetActive; read and changed both by UI handlers and by the worker thread.
		/// </summary>
		private AddLicensesWizardForm.WizardData WizardData { get; set; }

		private class LicComparer : IEqualityComparer<NLicenseInfoEx>
		{
			public bool Equals(NLicenseInfoEx x, NLicenseInfoEx y)
			{
				return x.Data == y.Data;
			}

			/// <summary>
			/// base.GetHashCode() is the comparer instance's own hash, so every license gets the
			/// same value and Distinct decides by Equals, comparing Data.
			/// </summary>
			public int GetHashCode(NLicenseInfoEx obj)
			{
				return base.GetHashCode();
			}
		}

		#region Additional Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides layout, this enables progress reports and cancellation on the worker,
		/// multi-select in the file dialog, a read-only files grid with no user-added rows, and a
		/// serials grid that allows adding rows, which gives the new-entry row painted by
		/// DataGridViewCellPainting.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLicensesPage));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.gbFiles = new System.Windows.Forms.GroupBox();
			this.pbAddFromFile = new System.Windows.Forms.ProgressBar();
			this.dataGridViewFiles = new System.Windows.Forms.DataGridView();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.gbText = new System.Windows.Forms.GroupBox();
			this.pbAddSerials = new System.Windows.Forms.ProgressBar();
			this.dataGridViewSerials = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnPaste = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.gbFiles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFiles)).BeginInit();
			this.gbText.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSerials)).BeginInit();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			this.Banner.Subtitle = "In order to continue, please load some licenses and serials from files or enter se" +
				"rial numbers manually";
			this.Banner.Title = "Add licenses and serial numbers";
			// 
			// gbFiles
			// 
			resources.ApplyResources(this.gbFiles, "gbFiles");
			this.gbFiles.Controls.Add(this.pbAddFromFile);
			this.gbFiles.Controls.Add(this.dataGridViewFiles);
			this.gbFiles.Controls.Add(this.btnBrowse);
			this.gbFiles.Name = "gbFiles";
			this.gbFiles.TabStop = false;
			// 
			// pbAddFromFile
			// 
			resources.ApplyResources(this.pbAddFromFile, "pbAddFromFile");
			this.pbAddFromFile.Name = "pbAddFromFile";
			// 
			// dataGridViewFiles
			// 
			this.dataGridViewFiles.AllowUserToAddRows = false;
			this.dataGridViewFiles.AllowUserToDeleteRows = false;
			this.dataGridViewFiles.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridViewFiles, "dataGridViewFiles");
			this.dataGridViewFiles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewFiles.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridViewFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridViewFiles.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dataGridViewFiles.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewFiles.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewFiles.ColumnHeadersVisible = false;
			this.dataGridViewFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn2});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewFiles.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewFiles.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dataGridViewFiles.EnableHeadersVisualStyles = false;
			this.dataGridViewFiles.MultiSelect = false;
			this.dataGridViewFiles.Name = "dataGridViewFiles";
			this.dataGridViewFiles.ReadOnly = true;
			this.dataGridViewFiles.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.dataGridViewFiles.RowHeadersVisible = false;
			this.dataGridViewFiles.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			this.dataGridViewFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewFiles.Leave += new System.EventHandler(this.DataGridViewLeave);
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Image = global::Neurotec.ActivationWizard.Properties.Resources.openHS;
			this.btnBrowse.Name = "btnBrowse";
			this.toolTip.SetToolTip(this.btnBrowse, resources.GetString("btnBrowse.ToolTip"));
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.ButtonBrowseClick);
			// 
			// gbText
			// 
			resources.ApplyResources(this.gbText, "gbText");
			this.gbText.Controls.Add(this.pbAddSerials);
			this.gbText.Controls.Add(this.dataGridViewSerials);
			this.gbText.Controls.Add(this.btnPaste);
			this.gbText.Name = "gbText";
			this.gbText.TabStop = false;
			// 
			// pbAddSerials
			// 
			resources.ApplyResources(this.pbAddSerials, "pbAddSerials");
			this.pbAddSerials.Name = "pbAddSerials";
			// 
			// dataGridViewSerials
			// 
			this.dataGridViewSerials.AllowUserToDeleteRows = false;
			this.dataGridViewSerials.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridViewSerials, "dataGridViewSerials");
			this.dataGridViewSerials.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewSerials.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridViewSerials.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridViewSerials.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dataGridViewSerials.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewSerials.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridViewSerials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewSerials.ColumnHeadersVisible = false;
			this.dataGridViewSerials.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewSerials.DefaultCellStyle = dataGridViewCellStyle4;
			this.dataGridViewSerials.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dataGridViewSerials.EnableHeadersVisualStyles = false;
			this.dataGridViewSerials.MultiSelect = false;
			this.dataGridViewSerials.Name = "dataGridViewSerials";
			this.dataGridViewSerials.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.dataGridViewSerials.RowHeadersVisible = false;
			this.dataGridViewSerials.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			this.dataGridViewSerials.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewSerials.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridViewCellValueChanged);
			this.dataGridViewSerials.Leave += new System.EventHandler(this.DataGridViewLeave);
			this.dataGridViewSerials.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DataGridViewCellPainting);
			// 
			// Column1
			// 
			resources.ApplyResources(this.Column1, "Column1");
			this.Column1.Name = "Column1";
			// 
			// btnPaste
			// 
			resources.ApplyResources(this.btnPaste, "btnPaste");
			this.btnPaste.Image = global::Neurotec.ActivationWizard.Properties.Resources.pasteHS;
			this.btnPaste.Name = "btnPaste";
			this.toolTip.SetToolTip(this.btnPaste, resources.GetString("btnPaste.ToolTip"));
			this.btnPaste.UseVisualStyleBackColor = true;
			this.btnPaste.Click += new System.EventHandler(this.ButtonPasteClick);
			// 
			// openFileDialog
			// 
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			this.openFileDialog.Multiselect = true;
			// 
			// dataGridViewTextBoxColumn1
			// 
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// toolTip
			// 
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = "Info";
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerReportsProgress = true;
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.WorkerDoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
			this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.WorkerProgressChanged);
			// 
			// AddLicensesPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbFiles);
			this.Controls.Add(this.gbText);
			this.Name = "AddLicensesPage";
			this.Controls.SetChildIndex(this.gbText, 0);
			this.Controls.SetChildIndex(this.gbFiles, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.gbFiles.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFiles)).EndInit();
			this.gbText.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSerials)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region Fields
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbFiles;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.GroupBox gbText;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Button btnPaste;
		private DataGridView dataGridViewSerials;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridView dataGridViewFiles;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		/// <summary>
		/// Shown only during multi-file loads; pbAddSerials is shown for every paste.
		/// </summary>
		private ProgressBar pbAddFromFile;
		private BackgroundWorker backgroundWorker;
		private ProgressBar pbAddSerials;
		#endregion
	}
}
