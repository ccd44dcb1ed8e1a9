/*
 * Lists the licences found on this computer and shows the licensing service's state, and starts
 * the add, configure, deactivate and diagnostics windows. The constructor picks the service
 * object, then RefreshLicenses fills the list from .lic files in the application folder, from
 * attached dongles and, in trial mode, from the used trials. RefreshService fills the status strip
 * and the start/stop button. Every action that may change licences or the service refreshes
 * afterwards. _licenses holds the file licences that loaded, and it is what the add and
 * deactivation windows receive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Licensing;
using Neurotec.ActivationWizard.Misc;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Entities;
using Neurotec.Licensing.Domain.Entities.Licensing;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Service;
using Dongle = Neurotec.ActivationWizard.Licensing.Dongle;
using DongleList = Neurotec.ActivationWizard.Licensing.DongleList;

namespace Neurotec.ActivationWizard.Forms
{
	/// <summary>
	/// Lists the licences found on this computer and shows the licensing service's mode and state.
	/// </summary>
	public class MainForm : Form
	{
		#region Private fields

		/// <summary>
		/// Rebuilt by each RefreshLicenses; a file that failed to load gets a row in the list but
		/// no entry here.
		/// </summary>
		private readonly List<PublicLicenseDetails> _licenses = new List<PublicLicenseDetails>();
		private readonly ProtectionGovernor _governor;

		private ToolStrip toolStrip;
		private ToolStripButton btnAdd;
		private ToolStripButton btnConfigure;
		private ToolStripButton btnDiagnostics;
		private ToolStripButton btnStartStop;
		private ListView lvLicenses;
		private ListViewGroup groupFiles;
		private ListViewGroup groupDongles;
		private ListViewGroup groupTrial;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel lblMode;
		private ToolStripStatusLabel lblState;
		private ToolStripStatusLabel lblAddresses;

		#endregion

		#region Public constructor

		public MainForm()
		{
			InitializeComponent();

			// The installed service when there is one, otherwise one for pg beside the program.
			_governor = ProtectionGovernor.GetExisting()
				?? ProtectionGovernor.Create(Path.Combine(Utilities.GetCurrentApplicationLocation(), Platform.IsWindows ? "pg.exe" : "pg"), null);

			// Both refreshes need _governor: RefreshLicenses reads its type, and RefreshService
			// reads its configuration and status.
			RefreshLicenses();
			RefreshService();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Opens the deactivation window once the main window is shown.
		/// </summary>
		public bool StartDeactivation { get; set; }

		#endregion

		#region Private methods

		private void InitializeComponent()
		{
			btnAdd = new ToolStripButton(Resources.MainForm_ButtonAdd_Text, Resources.addHS, OnAddClick, "btnAdd") { ToolTipText = Resources.MainForm_ButtonAdd_Tooltip };
			btnConfigure = new ToolStripButton(Resources.MainForm_ButtonConfigure_Text, null, OnConfigureClick, "btnConfigure");
			btnDiagnostics = new ToolStripButton(Resources.MainForm_ButtonDiagnostics_Text, null, OnDiagnosticsClick, "btnDiagnostics");
			btnStartStop = new ToolStripButton(string.Empty, null, OnStartStopClick, "btnStartStop");
			toolStrip = new ToolStrip { Name = "toolStrip", GripStyle = ToolStripGripStyle.Hidden };
			toolStrip.Items.AddRange(new ToolStripItem[] { btnAdd, btnConfigure, btnDiagnostics, new ToolStripSeparator(), btnStartStop });

			groupFiles = new ListViewGroup(Resources.MainForm_GetViewItem_License_files);
			groupDongles = new ListViewGroup(Resources.MainForm_GetViewItems_Dongle);
			groupTrial = new ListViewGroup(Resources.MainForm_GetViewItems_Trial_licenses);
			lvLicenses = new ListView
			{
				Name = "lvLicenses",
				Dock = DockStyle.Fill,
				View = View.Details,
				FullRowSelect = true,
				ShowGroups = true
			};
			lvLicenses.Columns.Add(Resources.MainForm_CollumnProducts_Text, 180);
			lvLicenses.Columns.Add(Resources.MainForm_CollumnCount_Text, 50);
			lvLicenses.Columns.Add(Resources.MainForm_CollumnPath_Text, 330);
			lvLicenses.Columns.Add(Resources.MainForm_CollumnDetails_Text, 330);
			lvLicenses.Groups.AddRange(new[] { groupFiles, groupDongles, groupTrial });

			lblMode = new ToolStripStatusLabel { Name = "lblMode", Margin = new Padding(0, 3, 16, 2) };
			lblState = new ToolStripStatusLabel { Name = "lblState", Margin = new Padding(0, 3, 16, 2) };
			lblAddresses = new ToolStripStatusLabel { Name = "lblAddresses", Spring = true, TextAlign = ContentAlignment.MiddleLeft };
			statusStrip = new StatusStrip { Name = "statusStrip", SizingGrip = false };
			statusStrip.Items.AddRange(new ToolStripItem[] { lblMode, lblState, lblAddresses });

			// Docked controls are laid out from the last added, so the list fills what the strips leave.
			Controls.Add(lvLicenses);
			Controls.Add(toolStrip);
			Controls.Add(statusStrip);

			Text = Resources.MainForm_Text;
			ClientSize = new Size(900, 420);
			StartPosition = FormStartPosition.CenterScreen;
		}

		private static string FormatProduct(ProductId product)
		{
			// A licence without a header carries no product.
			if (product == null) return string.Empty;
			ProductInfo info = ProductInfoResolver.Instance.GetProductInfo(product);
			// With no OS in the product info, only its text is shown; otherwise the text and the
			// OS name go through the format resource.
			return info.OS == OSType.NotSpecified
				? info.ToString()
				: string.Format(Resources.MainForm_GetViewItem_ProductId, info, ProductId.OSTypeToString(info.OS));
		}

		private void AddItem(ListViewGroup group, string product, object count, string path, string details)
		{
			// Count is an object so that rows can take 1, a product quantity or an empty string
			// for error rows.
			lvLicenses.Items.Add(new ListViewItem(new[] { product, Convert.ToString(count), path, details }, group));
		}

		private void AddLicenseItems(PublicLicenseDetails details)
		{
			var single = details as SingleComputerPublicLicenseDetails;
			if (single != null)
			{
				AddItem(groupFiles, FormatProduct(single.Product), 1, single.Path,
					string.Format(Resources.MainForm_GetViewItem_SingleComputerLicense, single.DistributorId, single.SequenceNumber));
				return;
			}

			var company = details as CompanyFileLicense;
			if (company != null)
			{
				AddItem(groupFiles, FormatProduct(company.Product), 1, company.Path,
					string.Format(Resources.MainForm_GetViewItem_CompanyFileLicense, company.CompanyName, company.LicensedFrom));
				return;
			}

			// An internet licence shows one row per product it holds.
			var internet = (InternetBasedLicense)details;
			// Any other licence type fails the cast above before any row is added, so
			// RefreshLicenses lists it as a single error row.
			string text = string.Format(Resources.MainForm_InternetLicense_Details, internet.LicenseId);
			if (internet.ValidUntil.HasValue)
			{
				// The valid-until text is built around the id text, so both appear in the details
				// column.
				text = string.Format(Resources.MainForm_InternetLicense_ValidUntil, text, internet.ValidUntil.Value);
			}
			foreach (ProductQuantity product in internet.Products)
			{
				AddItem(groupFiles, FormatProduct(product), product.Quantity, internet.Path, text);
			}
		}

		private void RefreshLicenses()
		{
			lvLicenses.BeginUpdate();
			lvLicenses.Items.Clear();
			// The list and _licenses are cleared together, so repeated refreshes never duplicate
			// rows or entries.
			_licenses.Clear();

			foreach (string file in Directory.GetFiles(Utilities.GetCurrentApplicationLocation(), "*.lic"))
			{
				try
				{
					PublicLicenseDetails details = PublicLicenseDetails.Load(file);
					AddLicenseItems(details);
					// Added only after its rows were shown, so a licence that cannot be displayed
					// is not offered to the other windows.
					_licenses.Add(details);
				}
				catch (Exception ex)
				{
					// A file that fails to load is listed with its error; the others still load.
					AddItem(groupFiles, Path.GetFileName(file), string.Empty, file, ex.Message);
				}
			}

			try
			{
				foreach (Dongle dongle in DongleList.Refresh())
				{
					foreach (ProductQuantity product in dongle.Licenses)
					{
						AddItem(groupDongles, FormatProduct(product), product.Quantity, string.Empty, dongle.HardwareId);
					}
				}
			}
			catch (Exception ex)
			{
				// A dongle failure adds one error row; rows for dongles listed before the failure
				// stay.
				AddItem(groupDongles, string.Empty, string.Empty, string.Empty, ex.Message);
			}

			// The trial group gets rows only when the service runs as a trial; otherwise it stays
			// empty.
			if (_governor.LicensingType == ProtectionGovernor.Type.Trial)
			{
				try
				{
					foreach (TrialLicenseDetails trial in TrialLicenseDetails.GetUsed())
					{
						AddItem(groupTrial, trial.Product.ToString(), trial.Product.LicenseCount, string.Empty, trial.Duration);
					}
				}
				catch (Exception ex)
				{
					// The trial server could not be reached.
					AddItem(groupTrial, Resources.MainForm_LabelNoInternet_Text, string.Empty, string.Empty, ex.Message);
				}
			}

			lvLicenses.EndUpdate();
		}

		private void RefreshService()
		{
			string mode;
			// A trial service is labelled as trial whatever mode its configuration holds.
			if (_governor.LicensingType == ProtectionGovernor.Type.Trial)
			{
				mode = Resources.MainForm_Trial;
			}
			else
			{
				switch (_governor.Configuration.LicensingMode.Value)
				{
					case ProtectionGovernorConfig.Mode.Server:
						mode = Resources.MainForm_Server;
						break;
					case ProtectionGovernorConfig.Mode.Gateway:
						mode = Resources.MainForm_Gateway;
						break;
					case ProtectionGovernorConfig.Mode.Single:
						mode = Resources.MainForm_SingleWithService;
						break;
					default:
						mode = Resources.MainForm_NoPg;
						break;
				}
			}
			// The status is read once, so the label and the start/stop button always agree.
			NLicensingServiceStatus status = _governor.GetStatus();
			lblMode.Text = string.Format("{0} {1}", Resources.MainForm_LabelType_Text, mode);
			lblState.Text = string.Format("{0} {1}", Resources.MainForm_LabelStatus_Text, status);
			lblAddresses.Text = string.Format("{0} {1}", Resources.MainForm_LabelIPAddress_Text, string.Join(", ", Connection.GetIpAddresses().Select(x => x.ToString())));

			bool running = status == NLicensingServiceStatus.Running;
			// The button offers the opposite of the current state: Stop while running, Start
			// otherwise.
			btnStartStop.Text = btnStartStop.ToolTipText = running ? Resources.MainForm_StopTooltip : Resources.MainForm_StartTooltip;
			btnStartStop.Image = running ? Resources.Stop : Resources.Run;
		}

		private void StartService()
		{
			try
			{
				// Start failures are shown rather than thrown, so the callers still refresh
				// afterwards.
				_governor.Start();
			}
			catch (Exception ex)
			{
				Utilities.ShowError(string.Format(Resources.MainForm_ServiceStartFailed_Format, ex.Message), ex);
			}
		}

		#endregion

		#region Event handlers

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (StartDeactivation)
			{
				// The list is reloaded after the window closes, whatever the user did in it.
				using (var form = new DeactivationForm(_licenses))
				{
					form.ShowDialog(this);
				}
				RefreshLicenses();
			}
		}

		private void OnAddClick(object sender, EventArgs e)
		{
			using (var form = new AddLicensesWizardForm(_licenses))
			{
				// Only Finish reloads; a cancelled wizard has saved no files.
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					RefreshLicenses();
				}
			}
		}

		private void OnConfigureClick(object sender, EventArgs e)
		{
			using (var form = new ConfigureWizardForm(_governor.Configuration))
			{
				if (form.ShowDialog(this) != DialogResult.OK) return;
				// The wizard's configuration replaces the service's one, and the service is
				// started with it.
				_governor.Configuration = form.Data.CurrentConfig;
				StartService();
			}
			// Both views refresh, as a new configuration may switch trial mode on or off and
			// change the mode label.
			RefreshLicenses();
			RefreshService();
		}

		private void OnDiagnosticsClick(object sender, EventArgs e)
		{
			using (var form = new DiagnosticsForm())
			{
				form.ShowDialog(this);
			}
		}

		private void OnStartStopClick(object sender, EventArgs e)
		{
			// The status is read again here, so a click acts on the current state even if the
			// button text is stale.
			if (_governor.GetStatus() == NLicensingServiceStatus.Running)
			{
				try
				{
					_governor.Stop();
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex.Message, ex);
				}
			}
			else
			{
				StartService();
			}
			// Refreshed after a failed start or stop too, so the strip shows the real state.
			RefreshService();
		}

		#endregion
	}
}
