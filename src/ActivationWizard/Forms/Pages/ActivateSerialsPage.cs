/*
 * Lists the serial numbers from the wizard data, activates them on a background worker and then
 * hands the licences it got back to the wizard. OnSetActive fills _licenses and the grid through
 * the Licenses setter, with each row tagged with its serial. ButtonActivateClick starts
 * WorkerDoWork, which builds or reuses one ActivationResult per serial and reports it as progress.
 * WorkerProgressChanged finds the matching row and retags it with that result. _licenses and
 * _activationResults are read by the worker and by the UI handlers, so Finish, Cancel and Back
 * first stop any run through CancelActivation and only then merge and save the licences.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Services;

namespace Neurotec.ActivationWizard.Forms.Pages
{
	public partial class ActivateSerialsPage : InternalWizardPage
	{
		#region Fields

		/// <summary>
		/// Everything given to the Licenses setter, including licences that are not serials; after
		/// a full run only the serials remain.
		/// </summary>
		private readonly List<PublicLicenseDetails> _licenses = new List<PublicLicenseDetails>();
		/// <summary>
		/// Holds one entry per serial that has been tried; a null License marks a failed attempt.
		/// </summary>
		private readonly List<ActivationResult> _activationResults = new List<ActivationResult>();

		#endregion Fields

		#region Constructors

		public ActivateSerialsPage()
		{
			// Must run first, since it creates the controls; the resource texts set below then
			// replace the designer defaults.
			InitializeComponent();
			Banner.Title = Resources.ActivateSerialsPage_Banner_Title;
			Banner.Subtitle = Resources.ActivateSerialsPage_Banner_Subtitle;
			columnSerial.HeaderText = Resources.ActivateSerialsPage_ColumnSerial_Text;
			columnProduct.HeaderText = Resources.ActivateSerialsPage_ColumnProduct_Text;
			columnDistributor.HeaderText = Resources.ActivateSerialsPage_ColumnDistributor_Text;
			columnNumber.HeaderText = Resources.ActivateSerialsPage_ColumnNumber_Text;
			columnStatus.HeaderText = Resources.ActivateSerialsPage_ColumnStatus_Text;
			richTextBox1.Text = Resources.ActivateSerialsPage_LabelInfo_Text;
		}

		#endregion Constructors

		/// <summary>
		/// The state of one serial's attempt; it is sent as the progress UserState and ends up as
		/// the row's Tag.
		/// </summary>
		public class ActivationResult
		{
			#region Properties

			public SerialNumber Serial { get; set; }

			public HardwareId HardwareId { get; set; }

			public Neurotec.Licensing.Domain.Entities.Licensing.License License { get; set; }

			public string Status { get; set; }

			public ActivationResult()
			{
			}
			#endregion Properties
		}

		#region Methods

		public override void OnSetActive(CancelEventArgs e)
		{
			SetWizardButtons(WizardButtons.Finish);

			// Rebuilds the grid from the current wizard data on each visit.
			Licenses = Wizard.Data.NewLicenses.ToArray();

			base.OnSetActive(e);
		}

		public override void OnWizardFinish(CancelEventArgs e)
		{
			// A running worker must stop before results are merged; if the user declines, e.Cancel
			// keeps the wizard on this page.
			if (IsBusy)
			{
				if (Utilities.ShowQuestion(Resources.ActivateSerialPage_ActivationInProgress))
				{
					CancelActivation();
				}
				else
				{
					e.Cancel = true;
					return;
				}
			}

			// Warns when a run was cut short or never started, or when a serial failed. For
			// example, with 3 serials and a run cancelled after 1, the counts are 3 > 1; with 2
			// serials run and 1 failed, the counts match but a null License exists.
			if (_licenses.Count > _activationResults.Count || _activationResults.Exists(x => x.License == null))
			{
				Utilities.ShowInformation(Resources.ActivateSerialPage_NotAllSerialsActivated);
			}

			var wizard = Wizard;
			var result = new List<PublicLicenseDetails>();
			// Failed serials are dropped together with the successful ones; only the licences
			// obtained are added back.
			wizard.Data.NewLicenses.RemoveAll(x => x is SerialNumber);
			var activatedLicenses = _activationResults.FindAll(x => x.License != null).Select(x => x.License).ToArray();
			wizard.Data.NewLicenses.AddRange(activatedLicenses);
			AddLicensesWizardForm.SaveLicFiles(wizard.Data.NewLicenses);
			result.AddRange(wizard.Data.AvailableLicenses);
			result.AddRange(wizard.Data.NewLicenses);
			Wizard.WizardResult = result;

			base.OnWizardFinish(e);
		}

		public override void OnQueryCancel(CancelEventArgs e)
		{
			if (IsBusy)
			{
				if (Utilities.ShowQuestion(Resources.ActivateSerialPage_ActivationInProgress))
				{
					CancelActivation();
				}
				else
				{
					e.Cancel = true;
					return;
				}
			}
			// On cancel only the licences obtained are saved and returned, without
			// AvailableLicenses or the other NewLicenses.
			var activatedLicenses = _activationResults.FindAll(x => x.License != null).Select(x => x.License).ToArray();
			AddLicensesWizardForm.SaveLicFiles(activatedLicenses);
			Wizard.WizardResult = activatedLicenses;

			base.OnQueryCancel(e);
		}

		public override void OnWizardBack(WizardPageEventArgs e)
		{
			if (IsBusy)
			{
				if (Utilities.ShowQuestion(Resources.ActivateSerialPage_ActivationInProgress))
				{
					CancelActivation();
				}
				else
				{
					e.Cancel = true;
					return;
				}
			}
			// Each activated serial in NewLicenses is swapped for its licence, so the earlier
			// pages see licences; failed serials stay as serials.
			var activated = _activationResults.FindAll(x => x.License != null);
			var licenses = activated.Select(x => x.License).ToArray();
			activated.ForEach(x => Wizard.Data.NewLicenses.Remove(x.Serial));
			Wizard.Data.NewLicenses.AddRange(licenses.ToArray());
			AddLicensesWizardForm.SaveLicFiles(licenses.ToArray());
			// The results are handed over, so Finish or Cancel after a return does not add them again.
			_activationResults.Clear();
			base.OnWizardBack(e);
		}

		/// <summary>
		/// Cloning the column's template gives a cell of the column's own type, such as the
		/// percentage cell for status; returns null if the column is null or the clone is not a
		/// cell.
		/// </summary>
		private DataGridViewCell CreateCell(DataGridViewColumn column, object value)
		{
			if (column != null)
			{
				var result = column.CellTemplate.Clone() as DataGridViewCell;
				if (result != null)
				{
					result.Value = value;
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// CancelAsync only sets a flag that WorkerDoWork checks between serials, so the serial in
		/// progress still finishes. IsBusy is cleared through a message posted to the UI thread, so
		/// pumping messages is what lets this loop end.
		/// </summary>
		private void CancelActivation()
		{
			if (!IsBusy)
			{
				return;
			}
			backgroundWorker.CancelAsync();
			while (IsBusy)
			{
				Application.DoEvents();
			}
		}

		#endregion Methods

		#region Properties

		private bool IsBusy
		{
			get
			{
				return backgroundWorker.IsBusy;
			}
		}

		/// <summary>
		/// With OS NotSpecified the product's own text is used; otherwise the resource format
		/// combines the product with its OS name.
		/// </summary>
		private static string FormatProductName(ProductInfo productInfo)
		{
			return productInfo.OS == OSType.NotSpecified
				? productInfo.ToString()
				: string.Format(Resources.MainForm_GetViewItem_ProductId, productInfo, ProductId.OSTypeToString(productInfo.OS));
		}

		/// <exception cref="System.ArgumentNullException">value is <c>null</c>.</exception>
		private PublicLicenseDetails[] Licenses
		{
			get
			{
				return _activationResults.Where(a => a.License != null).Select(a => (PublicLicenseDetails)a.License).ToArray();
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_licenses.Clear();
				_licenses.AddRange(value);
				dataGridView.Rows.Clear();
				// Only serials get rows; the Tag lets WorkerProgressChanged find the row again.
				foreach (var license in value.OfType<SerialNumber>())
				{
					var row = dataGridView.RowTemplate.Clone() as DataGridViewRow;
					if (row == null)
					{
						continue;
					}
					// With no product, the product, distributor and number cells show the same
					// placeholder text.
					if (license.Product == null)
					{
						var noInfo = Resources.ActivateSerialPage_SerialInfo_NotAvailable;
						row.Cells.Add(CreateCell(columnSerial, license.Data));
						row.Cells.Add(CreateCell(columnProduct, noInfo));
						row.Cells.Add(CreateCell(columnDistributor, noInfo));
						row.Cells.Add(CreateCell(columnNumber, noInfo));
						row.Cells.Add(CreateCell(columnStatus, string.Empty));
						row.Tag = license;
						dataGridView.Rows.Add(row);
						continue;
					}
					row.Cells.Add(CreateCell(columnSerial, license.Data));
					row.Cells.Add(CreateCell(columnProduct, FormatProductName(LicService.Instance.GetProductInfo(license.Product))));
					row.Cells.Add(CreateCell(columnDistributor, license.DistributorId.ToString(CultureInfo.InvariantCulture)));
					row.Cells.Add(CreateCell(columnNumber, license.SequenceNumber.ToString(CultureInfo.InvariantCulture)));
					var cell = CreateCell(columnStatus, string.Empty);
					// Lets a long status, such as an exception message, wrap; the row height grows
					// because rows autosize to all cells.
					cell.Style.WrapMode = DataGridViewTriState.True;
					row.Cells.Add(cell);
					row.Tag = license;
					dataGridView.Rows.Add(row);
				}
			}
		}

		private AddLicensesWizardForm Wizard
		{
			get
			{
				return (AddLicensesWizardForm)GetWizard();
			}
		}

		#endregion Properties

		#region Event handling

		private void ButtonShowIdClick(object sender, EventArgs e)
		{
			try
			{
				if (dataGridView.SelectedRows.Count <= 0)
				{
					return;
				}
				// MultiSelect is off, so at most one row is selected. Its Tag is a SerialNumber
				// until progress is reported for it, then an ActivationResult.
				var row = dataGridView.SelectedRows[0];
				var serialNumber = row.Tag as SerialNumber;
				if (serialNumber != null)
				{
					// The id is generated again from the serial, since no attempt has stored one
					// yet.
					new ShowIdForm { Data = serialNumber.GenerateId().Data }.ShowDialog();
					return;
				}
				var activationResult = row.Tag as ActivationResult;
				if (activationResult != null)
				{
					new ShowIdForm { Data = activationResult.HardwareId.Data }.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(Resources.ActivationForm_Unable_to_show_id_for_specified_serial, ex.Message);
				// Stays disabled until DataGridViewSelectionChanged runs again.
				buttonShowId.Enabled = false;
			}
		}

		private void ButtonActivateClick(object sender, EventArgs e)
		{
			// Both are enabled again in RunWorkerCompleted.
			buttonActivate.Enabled = false;
			EnableFinishButton(false);
			backgroundWorker.RunWorkerAsync();
		}

		private void WorkerDoWork(object sender, DoWorkEventArgs e)
		{
			var worker = sender as BackgroundWorker;
			if (worker == null)
			{
				return;
			}
			// Only the serials are activated; other licences in _licenses are skipped, as in the
			// Licenses setter. Results of an earlier run are kept: a serial that got its licence
			// then is skipped, and one that failed is tried again under its own result.
			foreach (var result in _licenses.OfType<SerialNumber>().Select(serial => _activationResults.Find(x => x.Serial == serial) ?? new ActivationResult { Serial = serial }).Where(x => x.License == null))
			{
				// Returning here skips the RemoveAll below, so _licenses stays longer than
				// _activationResults; OnWizardFinish uses that count difference to detect an
				// interrupted run.
				if (worker.CancellationPending)
				{
					return;
				}
				// Progress goes 25, 50, 75, 100 per serial; the status column shows the number
				// until 100.
				backgroundWorker.ReportProgress(25, result);
				try
				{
					result.HardwareId = result.Serial.GenerateId();
					backgroundWorker.ReportProgress(50, result);
					// If either step throws, License stays null and HardwareId may already be set;
					// the exception message becomes the status.
					result.License = result.HardwareId.Activate();
					backgroundWorker.ReportProgress(75, result);
					result.Status = Resources.ActivationForm_Status_Activated;
				}
				catch (Exception ex)
				{
					result.Status = ex.Message;
				}
				backgroundWorker.ReportProgress(100, result);
				// A reused result is already in the list, so each serial is stored only once.
				if (!_activationResults.Contains(result))
				{
					_activationResults.Add(result);
				}
			}
			// The serials stay for another press of Activate.
			_licenses.RemoveAll(x => !(x is SerialNumber));
		}

		private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			var result = (ActivationResult)e.UserState;
			var row = dataGridView.Rows.Cast<DataGridViewRow>().FirstOrDefault(dataRow => dataRow.Tag == result);
			if (row == null)
			{
				// Perhaps serial has changed reference. Try to fix.
				row = dataGridView.Rows.Cast<DataGridViewRow>().FirstOrDefault(dataRow => dataRow.Tag == result.Serial);
				if (row == null)
				{
					return;
				}
				row.Tag = result;
			}
			// At 100 the number is replaced by the status text, green only when it equals the
			// activated text and red otherwise.
			row.Cells[columnStatus.Name].Value = e.ProgressPercentage.ToString(CultureInfo.InvariantCulture);
			if (e.ProgressPercentage != 100)
			{
				return;
			}
			row.Cells[columnStatus.Name].Value = result.Status;
			row.Cells[columnStatus.Name].Style.BackColor = (result.Status != Resources.ActivationForm_Status_Activated) ? Color.Red : Color.Green;
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			buttonActivate.Enabled = true;
			EnableFinishButton(true);
			// Exceptions per serial are caught in WorkerDoWork, so only an error escaping the loop
			// itself reaches here.
			if (e.Error != null)
			{
				Utilities.ShowError(e.Error.Message, e.Error);
			}
		}

		private void DataGridViewSelectionChanged(object sender, EventArgs e)
		{
			// For a result row, Show ID is enabled only when GenerateId succeeded; for a serial
			// row it stays enabled.
			buttonShowId.Enabled = !(dataGridView.SelectedRows.Count == 0);
			if (buttonShowId.Enabled)
			{
				var row = dataGridView.SelectedRows[0];
				var result = row.Tag as ActivationResult;
				if (result != null)
				{
					buttonShowId.Enabled = result.HardwareId != null;
				}
			}
		}

		#endregion Event handling
	}
}
