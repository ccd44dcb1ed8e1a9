/*
 * A wizard page gathers licenses and serial numbers from picked files, pasted clipboard text or
 * typed grid cells, and collects the accepted ones in WizardData.NewLicenses. Browse and Paste
 * hand their inputs to one BackgroundWorker, which parses, validates and de-duplicates each item
 * and reports a progress object per item. On the UI thread those objects become colored rows in
 * the matching grid. Typed cells are checked directly in ValidateSerialCell. Finish joins
 * AvailableLicenses with NewLicenses as the wizard result and saves the new ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizard.Forms.Pages
{
	public class AddLicensesPage : InternalWizardPage
	{
		#region Private fields

		/// <summary>
		/// Paths already passed to the worker on this page; Browse skips them, whatever their load
		/// outcome was.
		/// </summary>
		private readonly List<string> _openedFiles = new List<string>();

		private IContainer components;
		private GroupBox gbFiles;
		private Button btnBrowse;
		private GroupBox gbText;
		private OpenFileDialog openFileDialog;
		private Button btnPaste;
		private DataGridView dataGridViewSerials;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridView dataGridViewFiles;
		private ToolTip toolTip;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private ProgressBar pbAddFromFile;
		private BackgroundWorker backgroundWorker;
		private ProgressBar pbAddSerials;

		#endregion

		#region Public constructor

		public AddLicensesPage()
		{
			InitializeComponent();

			Banner.Title = Properties.Resources.AddLicensesPage_Banner_Title;
			Banner.Subtitle = Properties.Resources.AddLicensesPage_Banner_Subtitle;

			gbFiles.Text   = Properties.Resources.AddLicensesPage_GroupFromFiles_Title;
			gbText.Text    = Properties.Resources.AddLicensesPage_GroupSerials_Title;
			btnBrowse.Text = Properties.Resources.AddLicensesPage_ButtonBrowse_Text;
			btnPaste.Text  = Properties.Resources.AddLicensesPage_ButtonPaste_Text;

			// With the progress bars hidden, each grid is stretched down to the bar's bottom edge.
			dataGridViewFiles.Height        = pbAddFromFile.Bottom - dataGridViewFiles.Top;
			pbAddFromFile.Visible           = false;
			dataGridViewSerials.Height      = pbAddSerials.Bottom - dataGridViewSerials.Top;
			pbAddSerials.Visible            = false;
		}

		#endregion

		#region Private static methods

		/// <summary>
		/// Clones the first column's cell template, so the new cell gets that column's cell type;
		/// returns null if the clone isn't a DataGridViewCell.
		/// </summary>
		private static DataGridViewCell CreateCell(DataGridView dataGrid, object value)
		{
			var column   = dataGrid.Columns[0];
			var template = column.CellTemplate.Clone() as DataGridViewCell;
			if (template == null) return null;

			template.Value = value;

			return template;
		}

		#endregion

		#region Private properties

		private AddLicensesWizardForm.WizardData WizardData
		{
			get;
			set;
		}

		#endregion

		#region Private methods

		public override void OnSetActive(CancelEventArgs e)
		{
			SetWizardButtons(WizardButtons.Finish);

			// WizardData is reread from the owning AddLicensesWizardForm on every activation, and
			// the serial grid is emptied; the files grid keeps its rows.
			WizardData = ((AddLicensesWizardForm)GetWizard()).Data;
			dataGridViewSerials.Rows.Clear();

			base.OnSetActive(e);
		}

		public override void OnWizardFinish(CancelEventArgs e)
		{
			// Finishing with nothing new is refused by cancelling the event, which keeps the page
			// open.
			if (WizardData.NewLicenses.Count == 0)
			{
				Utilities.ShowInformation("No new licenses were added!");
				e.Cancel = true;
			}
			else
			{
				var licenses = new List<PublicLicenseDetails>();
				licenses.AddRange(WizardData.AvailableLicenses);
				licenses.AddRange(WizardData.NewLicenses);

				GetWizard().WizardResult= licenses;

				AddLicensesWizardForm.SaveLicFiles(WizardData.NewLicenses);
			}

			base.OnWizardFinish(e);
		}

		public override void OnQueryCancel(CancelEventArgs e)
		{
			CancelBackgroundWorker();
			base.OnQueryCancel(e);
		}

		/// <summary>
		/// Maps a path to licenses by extension: .lic gives one license, .sn gives one serial per
		/// line, and any other extension gives an empty array.
		/// </summary>
		private PublicLicenseDetails[] LoadFromFile(string file)
		{
			switch (Path.GetExtension(file))
			{
				case ".lic":
					return new[] { PublicLicenseDetails.Load(file) };
				default:
					return new PublicLicenseDetails[0];
				case ".sn":
					return (from line in File.ReadAllLines(file)
						select (PublicLicenseDetails)new SerialNumber(line.Trim())).ToArray();
				case ".txt":
					// A .txt file is tried as serial lines first; if reading or building any
					// serial throws, the error is logged and the whole file is loaded as one
					// license.
					try
					{
						return (from line in File.ReadAllLines(file)
							select (PublicLicenseDetails)new SerialNumber(line.Trim())).ToArray();
					}
					catch (Exception ex)
					{
						Utilities.WriteToLog(ex.ToString());
						return new[] { PublicLicenseDetails.Load(file) };
					}
			}
		}

		private void ValidateLicenses(params PublicLicenseDetails[] lic)
		{
			if (lic == null || lic.Length == 0) return;
			foreach (var l in lic)
			{
				l.Validate();
			}
		}

		private void ValidateSerialCell(DataGridViewCell cell)
		{
			// An emptied cell withdraws the serial it held before, so clearing a cell undoes its
			// earlier addition.
			var val = cell.EditedFormattedValue as string;
			if (val == null || val.Trim() == string.Empty)
			{
				var sn = cell.Tag as SerialNumber;
				if (sn != null)
				{
					WizardData.NewLicenses.Remove(sn);
				}
				return;
			}

			try
			{
				// The cell's previous serial is removed before the new text is checked, so an
				// edited cell replaces its entry instead of adding a second one.
				var sn = cell.Tag as SerialNumber;
				if (sn != null)
				{
					WizardData.NewLicenses.Remove(sn);
				}
				sn = new SerialNumber(val.Trim());
				try
				{
					sn.Validate();
				}
				catch (EndpointNotFoundException)
				{
					// Ignore licensing services being unavailable at time of adding serial number.
				}

				if (WizardData.ContainsLicense(sn))
				{
					cell.Style.ForeColor = Color.Gold;
					cell.ToolTipText = Properties.Resources.AddLicensePage_DuplicateSerial;
				}
				else
				{
					cell.Tag = sn;
					WizardData.NewLicenses.Add(sn);
					cell.Style.ForeColor = Color.Green;
					cell.ToolTipText = null;
				}
			}
			catch (Exception ex)
			{
				cell.Style.ForeColor = Color.Red;
				cell.ToolTipText = ex.Message;
			}
		}

		// used in Background worker
		private void DoLoadSerials(BackgroundWorker worker, IEnumerable<string> serials)
		{
			foreach (var serial in serials)
			{
				var progress = new SerialLoadProgress {Value = serial};
				try
				{
					var sn = new SerialNumber(serial.Trim());
					try
					{
						sn.Validate();
					}
					catch (EndpointNotFoundException)
					{
						// Ignore licensing services being unavailable at time of adding serial number.
					}
					if (WizardData.ContainsLicense(sn))
					{
						progress.IsWarning = true;
						progress.ToolTip = Properties.Resources.AddLicensePage_DuplicateSerial;	
					}
					else
					{
						WizardData.NewLicenses.Add(sn);
						progress.Serial = sn;
					}
				}
				catch (Exception ex)
				{
					progress.IsError = true;
					progress.ToolTip = ex.Message;
				}
				worker.ReportProgress(-1, progress);
				// Cancellation is checked only after an item is reported, so the current item
				// always finishes.
				if (worker.CancellationPending) return;
			}
		}

		// used in background worker
		private void DoLoadFromFiles(BackgroundWorker worker, IEnumerable<string> paths)
		{
			foreach (var path in paths)
			{
				var progress = new LoadProgress { Value = path };
				try
				{
					var lic = LoadFromFile(path);

					try
					{
						ValidateLicenses(lic);	
					}
					catch (EndpointNotFoundException)
					{
						// Ignore licensing services being unavailable at time of adding licenses.
					}

					// A single loaded license gets its own duplicate check and message; arrays of
					// any other length, including the empty one from an unknown extension, go
					// through the counting branch below.
					if (lic.Length == 1)
					{
						var l = lic[0];
						if (WizardData.ContainsLicense(l))
						{
							progress.ToolTip = Properties.Resources.AddLicensesPage_DuplicateLicenseFound;
							progress.IsWarning = true;
						}
						else
						{
							WizardData.NewLicenses.Add(l);
							if (l is SerialNumber)
							{
								progress.ToolTip = string.Format(Properties.Resources.AddLicensesPage_SerialNumber, l.Data);
							}
						}
					}
					else
					{
						// Repeats inside one file are dropped silently by Distinct, compared by
						// Data. Only clashes with licenses already in the wizard count as
						// duplicates. For example, 5 lines with one repeat and one already known
						// give 4 distinct, 3 added and 1 duplicate, which is shown as a warning.
						// An empty array gives 0 added and no warning.
						var distinct = lic.Distinct(new LicComparer());
						var toAddLicenses = distinct.Where(x => !WizardData.ContainsLicense(x)).ToList();

						WizardData.NewLicenses.AddRange(toAddLicenses);

						var duplicates = distinct.Count() - toAddLicenses.Count;
						if (duplicates > 0)
						{
							progress.ToolTip =
								string.Format(Properties.Resources.AddLicensesPage_SerialsInfoWithWarning, toAddLicenses.Count(), duplicates);
							progress.IsWarning = true;	
						}
						else
						{
							progress.ToolTip =
								string.Format(Properties.Resources.AddLicensePage_SerialsInfo, toAddLicenses.Count());
						}
					}
				}
				catch (Exception ex)
				{
					progress.IsError = true;
					progress.ToolTip = ex.Message;
				}
				worker.ReportProgress(-1, progress);
				if (worker.CancellationPending) break;
			}
		}

		/// <summary>
		/// Pumps messages while waiting, because the worker's progress and completion callbacks are
		/// posted to this UI thread and IsBusy stays true until they run.
		/// </summary>
		private void CancelBackgroundWorker()
		{
			if (backgroundWorker.IsBusy)
			{
				backgroundWorker.CancelAsync();
				while (backgroundWorker.IsBusy)
				{
					// Wait
					Application.DoEvents();
				}
			}
		}

		#endregion

		#region Event handlers

		private void WorkerDoWork(object sender, DoWorkEventArgs e)
		{
			var args = (WorkerArgs)e.Argument;
			var worker = sender as BackgroundWorker;
			if (worker == null) return;

			if (args.IsFromFile)
			{
				DoLoadFromFiles(worker, args.Values);
			}
			else
			{
				DoLoadSerials(worker, args.Values);
			}
		}

		private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// The SerialLoadProgress test decides the target grid and bar. The LoadProgress cast
			// matches both types, since SerialLoadProgress derives from it.
			var isSerial = e.UserState is SerialLoadProgress;
			var info = e.UserState as LoadProgress;
			var dataGrid = isSerial ? dataGridViewSerials : dataGridViewFiles;
			var progress = isSerial ? pbAddSerials : pbAddFromFile;

			var newRow = dataGrid.RowTemplate.Clone() as DataGridViewRow;
			if (newRow == null) return;
			if (info == null) return;

			var cell = CreateCell(dataGrid, info.Value);
			newRow.Cells.Add(cell);
			// Rows go in at index 0, so the newest result is on top and the serial grid's
			// placeholder row stays last.
			dataGrid.Rows.Insert(0, newRow);

			cell.ToolTipText = info.ToolTip;
			cell.Style.ForeColor = info.IsError ? Color.Red : info.IsWarning ? Color.DarkOrange : Color.Green;
			cell.Selected = false;

			// The bar is capped at Maximum, so extra reports don't push Value out of range.
			if (progress.Value != progress.Maximum)
			{
				progress.Value += 1;
			}

			// The Tag lets a later edit of this cell find and remove the serial that was added
			// here.
			if (isSerial) cell.Tag = ((SerialLoadProgress) info).Serial;
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Next is offered once any serial number is among the new licenses.
			if (WizardData.NewLicenses.Exists(x => x is SerialNumber))
				SetWizardButtons(WizardButtons.Next);

			EnableControls(true);

			pbAddFromFile.Visible    = false;
			// Both grids are restored to full height, undoing the shrink applied when a bar was
			// shown.
			dataGridViewFiles.Height = pbAddFromFile.Bottom - dataGridViewFiles.Top;
			pbAddSerials.Visible     = false;
			dataGridViewSerials.Height = pbAddSerials.Bottom - dataGridViewSerials.Top;
		}

		private void ButtonBrowseClick(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				EnableControls(false);

				// filter already loaded files
				var files = (openFileDialog.FileNames).Where(fileName => !_openedFiles.Contains(fileName));

				var fileArray = files as string[] ?? files.ToArray();
				pbAddFromFile.Value = 0;
				pbAddFromFile.Maximum = fileArray.Length;
				// The bar is shown only for more than one file, and the grid gives up the bar's
				// height plus a 6-pixel gap. If every picked file was already loaded, the worker
				// still runs with an empty array and re-enables the controls when it completes.
				if (fileArray.Length > 1)
				{
					pbAddFromFile.Visible = true;
					dataGridViewFiles.Height -= pbAddFromFile.Height + 6;
				}

				var arg = new WorkerArgs {IsFromFile = true, Values = fileArray};
				backgroundWorker.RunWorkerAsync(arg);
				_openedFiles.AddRange(fileArray);
			}
		}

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
			var clipbrd = Clipboard.GetText();
			// Lines are split on the platform newline, and blank or whitespace-only lines are
			// dropped: "A\r\n  \r\nB" yields ["A", "B"].
			var lines = clipbrd.Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
			var serials = (lines.Where(x => x.Trim() != string.Empty)).ToArray();

			EnableControls(false);

			pbAddSerials.Value = 0;
			pbAddSerials.Maximum = serials.Length;
			pbAddSerials.Visible = true;
			dataGridViewSerials.Height -= pbAddSerials.Height + 6;

			var arg = new WorkerArgs {IsFromFile = false, Values = serials};
			backgroundWorker.RunWorkerAsync(arg);
		}

		private void DataGridViewCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// empty row inserted for user
			if (e.RowIndex == dataGridViewSerials.Rows.Count - 1)
			{
				e.PaintBackground(e.CellBounds, false);
				e.Graphics.DrawString(Properties.Resources.AddLicensePage_PressHereToEnter, e.CellStyle.Font, Brushes.Gray, e.CellBounds);
				e.Handled = true;
			}
		}

		private void DataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				var cell = dataGridViewSerials[e.ColumnIndex, e.RowIndex];
				ValidateSerialCell(cell);

				// Removal is deferred until the grid finishes handling the value change.
				BeginInvoke(new MethodInvoker(RemoveEmptyRows));
			}
		}

		private void RemoveEmptyRows()
		{
			// Rows with empty text are removed, except the placeholder row, and the wizard buttons
			// are then recomputed from NewLicenses.
			var list = (from row in dataGridViewSerials.Rows.Cast<DataGridViewRow>()
				where string.IsNullOrEmpty(row.Cells[0].FormattedValue as string) && !row.IsNewRow
				select row).ToList();

			list.ForEach(x => dataGridViewSerials.Rows.Remove(x));

			SetWizardButtons(WizardData.NewLicenses.Exists(x => x is SerialNumber) ? WizardButtons.Next : WizardButtons.Finish);
		}

		private void DataGridViewLeave(object sender, EventArgs e)
		{
			var dataGrid = (DataGridView)sender;
			if (dataGrid == null) return;
			foreach (DataGridViewRow row in dataGrid.Rows)
			{
				row.Selected = false;
			}
			// Commits a pending edit when focus leaves, so a typed serial is validated before, for
			// example, Finish is pressed.
			dataGrid.EndEdit();
		}
		#endregion

		#region Component designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Banner text set here is replaced in the constructor by resource strings.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(AddLicensesPage));
			var filesHeaderStyle = new DataGridViewCellStyle();
			var filesCellStyle = new DataGridViewCellStyle();
			var serialsHeaderStyle = new DataGridViewCellStyle();
			var serialsCellStyle = new DataGridViewCellStyle();
			gbFiles = new GroupBox();
			pbAddFromFile = new ProgressBar();
			dataGridViewFiles = new DataGridView();
			dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
			btnBrowse = new Button();
			gbText = new GroupBox();
			pbAddSerials = new ProgressBar();
			dataGridViewSerials = new DataGridView();
			Column1 = new DataGridViewTextBoxColumn();
			btnPaste = new Button();
			openFileDialog = new OpenFileDialog();
			dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
			toolTip = new ToolTip(components);
			backgroundWorker = new BackgroundWorker();
			gbFiles.SuspendLayout();
			((ISupportInitialize)dataGridViewFiles).BeginInit();
			gbText.SuspendLayout();
			((ISupportInitialize)dataGridViewSerials).BeginInit();
			SuspendLayout();
			//
			// Banner
			//
			resources.ApplyResources(Banner, "Banner");
			Banner.Subtitle = "In order to continue, please load some licenses and serials from files or enter serial numbers manually";
			Banner.Title = "Add licenses and serial numbers";
			//
			// gbFiles
			//
			resources.ApplyResources(gbFiles, "gbFiles");
			gbFiles.Controls.Add(pbAddFromFile);
			gbFiles.Controls.Add(dataGridViewFiles);
			gbFiles.Controls.Add(btnBrowse);
			gbFiles.Name = "gbFiles";
			gbFiles.TabStop = false;
			//
			// pbAddFromFile
			//
			resources.ApplyResources(pbAddFromFile, "pbAddFromFile");
			pbAddFromFile.Name = "pbAddFromFile";
			//
			// dataGridViewFiles
			//
			dataGridViewFiles.AllowUserToAddRows = false;
			dataGridViewFiles.AllowUserToDeleteRows = false;
			dataGridViewFiles.AllowUserToResizeRows = false;
			resources.ApplyResources(dataGridViewFiles, "dataGridViewFiles");
			dataGridViewFiles.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewFiles.BackgroundColor = SystemColors.Window;
			dataGridViewFiles.BorderStyle = BorderStyle.None;
			dataGridViewFiles.CellBorderStyle = DataGridViewCellBorderStyle.None;
			dataGridViewFiles.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			filesHeaderStyle.BackColor = SystemColors.Control;
			filesHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			filesHeaderStyle.ForeColor = SystemColors.WindowText;
			filesHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			filesHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			filesHeaderStyle.WrapMode = DataGridViewTriState.True;
			dataGridViewFiles.ColumnHeadersDefaultCellStyle = filesHeaderStyle;
			dataGridViewFiles.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewFiles.ColumnHeadersVisible = false;
			dataGridViewFiles.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn2 });
			filesCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			filesCellStyle.BackColor = SystemColors.Window;
			filesCellStyle.Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			filesCellStyle.ForeColor = SystemColors.ControlText;
			filesCellStyle.SelectionBackColor = SystemColors.Highlight;
			filesCellStyle.SelectionForeColor = SystemColors.HighlightText;
			filesCellStyle.WrapMode = DataGridViewTriState.False;
			dataGridViewFiles.DefaultCellStyle = filesCellStyle;
			dataGridViewFiles.EditMode = DataGridViewEditMode.EditOnEnter;
			dataGridViewFiles.EnableHeadersVisualStyles = false;
			dataGridViewFiles.MultiSelect = false;
			dataGridViewFiles.Name = "dataGridViewFiles";
			dataGridViewFiles.ReadOnly = true;
			dataGridViewFiles.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			dataGridViewFiles.RowHeadersVisible = false;
			dataGridViewFiles.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			dataGridViewFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridViewFiles.Leave += DataGridViewLeave;
			//
			// dataGridViewTextBoxColumn2
			//
			dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			dataGridViewTextBoxColumn2.ReadOnly = true;
			//
			// btnBrowse
			//
			resources.ApplyResources(btnBrowse, "btnBrowse");
			btnBrowse.Image = Properties.Resources.openHS;
			btnBrowse.Name = "btnBrowse";
			toolTip.SetToolTip(btnBrowse, resources.GetString("btnBrowse.ToolTip"));
			btnBrowse.UseVisualStyleBackColor = true;
			btnBrowse.Click += ButtonBrowseClick;
			//
			// gbText
			//
			resources.ApplyResources(gbText, "gbText");
			gbText.Controls.Add(pbAddSerials);
			gbText.Controls.Add(dataGridViewSerials);
			gbText.Controls.Add(btnPaste);
			gbText.Name = "gbText";
			gbText.TabStop = false;
			//
			// pbAddSerials
			//
			resources.ApplyResources(pbAddSerials, "pbAddSerials");
			pbAddSerials.Name = "pbAddSerials";
			//
			// dataGridViewSerials
			//
			dataGridViewSerials.AllowUserToDeleteRows = false;
			dataGridViewSerials.AllowUserToResizeRows = false;
			resources.ApplyResources(dataGridViewSerials, "dataGridViewSerials");
			dataGridViewSerials.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewSerials.BackgroundColor = SystemColors.Window;
			dataGridViewSerials.BorderStyle = BorderStyle.None;
			dataGridViewSerials.CellBorderStyle = DataGridViewCellBorderStyle.None;
			dataGridViewSerials.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			serialsHeaderStyle.BackColor = SystemColors.Control;
			serialsHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			serialsHeaderStyle.ForeColor = SystemColors.WindowText;
			serialsHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			serialsHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			serialsHeaderStyle.WrapMode = DataGridViewTriState.True;
			dataGridViewSerials.ColumnHeadersDefaultCellStyle = serialsHeaderStyle;
			dataGridViewSerials.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewSerials.ColumnHeadersVisible = false;
			dataGridViewSerials.Columns.AddRange(new DataGridViewColumn[] { Column1 });
			serialsCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			serialsCellStyle.BackColor = SystemColors.Window;
			serialsCellStyle.Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			serialsCellStyle.ForeColor = SystemColors.ControlText;
			serialsCellStyle.SelectionBackColor = SystemColors.Highlight;
			serialsCellStyle.SelectionForeColor = SystemColors.HighlightText;
			serialsCellStyle.WrapMode = DataGridViewTriState.False;
			dataGridViewSerials.DefaultCellStyle = serialsCellStyle;
			dataGridViewSerials.EditMode = DataGridViewEditMode.EditOnEnter;
			dataGridViewSerials.EnableHeadersVisualStyles = false;
			dataGridViewSerials.MultiSelect = false;
			dataGridViewSerials.Name = "dataGridViewSerials";
			dataGridViewSerials.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			dataGridViewSerials.RowHeadersVisible = false;
			dataGridViewSerials.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			dataGridViewSerials.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridViewSerials.CellValueChanged += DataGridViewCellValueChanged;
			dataGridViewSerials.Leave += DataGridViewLeave;
			dataGridViewSerials.CellPainting += DataGridViewCellPainting;
			//
			// Column1
			//
			resources.ApplyResources(Column1, "Column1");
			Column1.Name = "Column1";
			//
			// btnPaste
			//
			resources.ApplyResources(btnPaste, "btnPaste");
			btnPaste.Image = Properties.Resources.pasteHS;
			btnPaste.Name = "btnPaste";
			toolTip.SetToolTip(btnPaste, resources.GetString("btnPaste.ToolTip"));
			btnPaste.UseVisualStyleBackColor = true;
			btnPaste.Click += ButtonPasteClick;
			//
			// openFileDialog
			//
			resources.ApplyResources(openFileDialog, "openFileDialog");
			openFileDialog.Multiselect = true;
			//
			// dataGridViewTextBoxColumn1
			//
			resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			//
			// toolTip
			//
			toolTip.ToolTipIcon = ToolTipIcon.Info;
			toolTip.ToolTipTitle = "Info";
			//
			// backgroundWorker
			//
			backgroundWorker.WorkerReportsProgress = true;
			backgroundWorker.WorkerSupportsCancellation = true;
			backgroundWorker.DoWork += WorkerDoWork;
			backgroundWorker.RunWorkerCompleted += RunWorkerCompleted;
			backgroundWorker.ProgressChanged += WorkerProgressChanged;
			//
			// AddLicensesPage
			//
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(gbFiles);
			Controls.Add(gbText);
			Name = "AddLicensesPage";
			Controls.SetChildIndex(gbText, 0);
			Controls.SetChildIndex(gbFiles, 0);
			Controls.SetChildIndex(Banner, 0);
			gbFiles.ResumeLayout(false);
			((ISupportInitialize)dataGridViewFiles).EndInit();
			gbText.ResumeLayout(false);
			((ISupportInitialize)dataGridViewSerials).EndInit();
			ResumeLayout(false);
		}

		#endregion

		#region Private subclasses

		/// <summary>
		/// Two licenses are treated as equal when their Data strings match.
		/// </summary>
		private class LicComparer : IEqualityComparer<PublicLicenseDetails>
		{
			#region Public methods

			public bool Equals(PublicLicenseDetails x, PublicLicenseDetails y)
			{
				return x.Data == y.Data;
			}

			public int GetHashCode(PublicLicenseDetails obj)
			{
				return base.GetHashCode();
			}

			#endregion
		}

		/// <summary>
		/// Tells WorkerDoWork whether Values holds file paths or serial strings.
		/// </summary>
		private struct WorkerArgs
		{
			#region Public properites

			public bool IsFromFile { get; set; }
			public string[] Values { get; set; }

			#endregion
		}

		/// <summary>
		/// The per-item result carried from the worker to WorkerProgressChanged: the displayed
		/// text, its tooltip and its status.
		/// </summary>
		private class LoadProgress
		{
			#region Public properties

			public string Value { get; set; }
			public string ToolTip { get; set; }
			public bool IsWarning { get; set; }
			public bool IsError { get; set; }

			#endregion
		}

		/// <summary>
		/// Carries the accepted serial, which becomes the Tag of the new grid cell; it is left
		/// unset for duplicates and errors.
		/// </summary>
		private class SerialLoadProgress : LoadProgress
		{
			#region Public properties

			public SerialNumber Serial { get; set; }

			#endregion
		}

		#endregion
	}
}
