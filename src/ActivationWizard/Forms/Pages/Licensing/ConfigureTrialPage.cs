/*
 * Lets the user pick trial products from a two-level checked list of product groups and their
 * sub-products, then writes licensing .cfg files and updates the wizard's protection
 * configuration. On Load, _items maps each group item to its sub-product items, with check marks
 * restored from ProjectSettings. lvProducts shows the groups, narrowed by the install path unless
 * the user switches to the full list, and lvSubItems shows the sub-products of the selected group.
 * The check handlers keep group and sub-product checks in step, using _suspend so their own
 * changes don't re-trigger them. Next stores the chosen titles in Wizard.Data.TrialProducts, while
 * Finish saves them to disk and settings before setting the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Forms.Pages.Licensing;
using Neurotec.ActivationWizard.Misc;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Service;

namespace Neurotec.ActivationWizard.Forms.Pages.Licensing
{
	public class ConfigureTrialPage : InternalWizardPage
	{
		/// <summary>
		/// The cast throws InvalidCastException if the page is hosted by any other wizard type.
		/// </summary>
		private ConfigureWizardForm Wizard { get { return (ConfigureWizardForm)GetWizard(); } }

		public ConfigureTrialPage()
		{
			InitializeComponent();

			// Each list has one header-less column, widened to nearly the full list width.
			lvSubItems.Columns[0].Width = lvSubItems.Width - 5;
			lvProducts.Columns[0].Width = lvProducts.Width - 5;
			
			// These run after InitializeComponent, so they replace the banner text set there.
			Banner.Title = Resources.ConfigureTrialPage_Banner_Title;
			Banner.Subtitle = Resources.ConfigureTrialPage_Banner_Subtitle;
			btnShowSwitch.Text = Resources.ConfigureTrialPage_ShowMore;
		}

		#region Overrides

		public override void OnSetActive(CancelEventArgs e)
		{
			// Finish is offered only for a trial without the licensing service; otherwise the
			// wizard continues with Next.
			if (Wizard.Data.ConfigurationMode == ConfigureWizardForm.WizardData.ConfigMode.Trial && !Wizard.Data.LicensingServiceEnabled)
			{
				Wizard.SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);
			}
			else
			{
				Wizard.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
			}
			
			base.OnSetActive(e);
		}

		public override void OnWizardBack(WizardPageEventArgs e)
		{
			// Back always returns to the mode-selection page by name, whatever page came before.
			e.NewPage = "ConfigureSelectModePage";
			base.OnWizardBack(e);
		}

		public override void OnWizardFinish(CancelEventArgs e)
		{
			var trialProducts = new List<string>();
			foreach (ListViewItem key in lvProducts.CheckedItems)
			{
				// Only checked sub-products under checked groups still in lvProducts count; a
				// checked sub-item under an unchecked group is ignored.
				trialProducts.AddRange(_items[key].Where(x => x.Checked).Select(x => ((ProductDescription)x.Tag).Title));
			}

			// An empty selection shows an error and cancels, but still passes through the base
			// handler.
			if (trialProducts.Count == 0)
			{
				Utilities.ShowError(Resources.ConfigureTrialPage_Select_product);
				e.Cancel = true;
				base.OnWizardFinish(e);
				return;
			}
			
			// Settings are saved before the config is updated; a failure in either step cancels
			// Finish.
			if (SaveTrialProducts(trialProducts))
			{
				bool noErrors;
				var protectionGovernor = GetFromValues(out noErrors);
				if (noErrors)
				{
					Wizard.Data.CurrentConfig = protectionGovernor;
					Wizard.WizardResult = protectionGovernor;
				}
				else
				{
					e.Cancel = true;
				}
			}
			else
			{
				e.Cancel = true;
			}

			base.OnWizardFinish(e);
		}

		public override void OnWizardNext(WizardPageEventArgs e)
		{
			var trialProducts = new List<string>();
			foreach (ListViewItem key in lvProducts.CheckedItems)
			{
				trialProducts.AddRange(_items[key].Where(x => x.Checked).Select(x => ((ProductDescription)x.Tag).Title));
			}

			if (trialProducts.Count == 0)
			{
				Utilities.ShowError(Resources.ConfigureTrialPage_Select_product);
				e.Cancel = true;
			}
			else
			{
				// Clearing first replaces the earlier selection, so going Back and Next again adds
				// no duplicates.
				Wizard.Data.TrialProducts.Clear();
				Wizard.Data.TrialProducts.AddRange(trialProducts);
			}

			base.OnWizardNext(e);
		}

		#endregion

		private readonly Dictionary<ListViewItem, ListViewItem[]> _items = new Dictionary<ListViewItem, ListViewItem[]>();

		private bool _showAll;
		private bool _filtered;
		private bool _suspend;

		/// <summary>
		/// Filters products according to the installation location. <br/>
		/// Products whose names appear in the installation path are shown together with the already checked ones. <br/>
		/// If none match, all products are shown.
		/// </summary>
		public ListViewItem[] FilterProducts()
		{
			try
			{
				var path = Utilities.GetCurrentApplicationLocation();
				// The path is cut before the first "Bin", and GetDirectoryName drops the trailing
				// separator, e.g. "C:\X\NCheck_SDK\Bin\Win64_x64\" gives "C:\X\NCheck_SDK". With
				// no "Bin", the full list is returned and _filtered is not changed.
				var index = path.IndexOf("Bin");
				if (index != -1)
				{
					path = path.Substring(0, index);
					var parent = Path.GetDirectoryName(path);
					var selected = new List<ListViewItem>();

					var product = "SentiVeillance";
					if (parent.Contains(product))
					{
						// First throws if no group matches; the catch below then logs it and the
						// full list is returned.
						selected.Add(_items.Keys.First(x => x.Text.Contains(product)));
					}

					product = "NCheck";
					if (parent.Contains("NCheck"))
					{
						selected.Add(_items.Keys.First(x => x.Text.Contains(product)));
					}

					// Either folder name selects the same five groups.
					if (parent.Contains("MegaMatcher") || parent.Contains("Biometric"))
					{
						selected.Add(_items.Keys.First(x => x.Text.Contains("MegaMatcher")));
						selected.Add(_items.Keys.First(x => x.Text.Contains("VeriFinger")));
						selected.Add(_items.Keys.First(x => x.Text.Contains("VeriEye")));
						selected.Add(_items.Keys.First(x => x.Text.Contains("VeriLook") && !x.Text.Contains("SentiVeillance")));//! because of substring match
						selected.Add(_items.Keys.First(x => x.Text.Contains("VeriSpeak")));
					}

					if (selected.Count == 0)
					{
						_filtered = false;
						return _items.Keys.ToArray();
					}

					_filtered = true;
					// Already checked groups are appended so earlier choices stay visible;
					// Distinct drops those matched above, keeping matched groups first.
					selected.AddRange(_items.Keys.Where(x => x.Checked));
					return selected.Distinct().ToArray();
				}
			}
			catch (Exception exc)
			{
				Utilities.WriteToLog(exc.ToString());
			}
			return _items.Keys.ToArray();
		}

		/// <summary>
		/// Filters subproducts according to the installation location.<br/>
		/// Checked subproducts are always shown, together with the Card ones for a Card installation or the Embedded ones otherwise.
		/// </summary>
		public ListViewItem[] FilterSubProducts(ListViewItem key)
		{
			try
			{
				var path = Utilities.GetCurrentApplicationLocation();
				var index = path.IndexOf("Bin");

				if (index != -1)
				{
					path = path.Substring(0, index);
					var parent = Path.GetDirectoryName(path);
					var items = _items[key];

					var product = "Card";
					// The Card sub-products are shown only when both the group title and the
					// install folder contain "Card"; in every other case the Embedded ones are
					// shown, and checked sub-products are shown either way.
					if (parent != null && key.Text.Contains(product) && parent.Contains(product))
					{
						return items.Where(x => x.Checked || x.Text.Contains(product)).ToArray();
					}

					product = "Embedded";

					return items.Where(x => x.Checked || x.Text.Contains(product)).ToArray();
				}
			}
			catch (Exception exc)
			{
				Utilities.WriteToLog(exc.ToString());
			}

			return _items[key];
		}

		private void ListSubItems(ListViewItem item)
		{
			lvSubItems.Items.Clear();
			lvSubItems.Items.AddRange(GetSubItems(item));
			// Selecting the first sub-product updates the description label; this needs the group
			// to have at least one sub-product.
			lvSubItems.Items[0].Selected = true;
		}

		private ListViewItem[] GetSubItems(ListViewItem item)
		{
			return _items[item];
		}

		private void ShowLess()
		{
			lvProducts.Items.Clear();
			// The same ListViewItem instances are re-added, so their check marks survive switching
			// views.
			lvProducts.Items.AddRange(FilterProducts());
		}

		private void ShowMore()
		{
			lvProducts.Items.Clear();
			lvProducts.Items.AddRange(_items.Keys.ToArray());
		}

		private void ConfigureTrialPageLoad(object sender, EventArgs e)
		{
			_suspend = true;

			// A sub-product starts checked if its title was saved earlier, and a group starts
			// checked if any of its sub-products is.
			var selected = ProjectSettings.Instance.Products;
			foreach (var productDescription in ProductList.GetProductDescriptions())
			{
				var listViewItems = productDescription.Products.ToList()
					.Select(x => new ListViewItem(x.Title) { Tag = x, Checked = selected.Contains(x.Title) })
					.ToArray();

				var mainItem = new ListViewItem(productDescription.Title)
				{
					Tag = productDescription,
					Checked = listViewItems.FirstOrDefault(x => x.Checked) != null
				};

				_items.Add(mainItem, listViewItems);
			}

			ShowLess();
			_suspend = false;
			// Selecting after _suspend is cleared lets the selection handler fill lvSubItems for
			// the first group.
			lvProducts.Items[0].Selected = true;

			// The switch button appears only when the path filter actually narrowed the list.
			btnShowSwitch.Visible = _filtered;
		}

		private void BtnShowSwitchClick(object sender, EventArgs e)
		{
			_suspend = true;
			// The selected group's text is remembered so the same group can be reselected after
			// the list is rebuilt, falling back to the first item.
			var lastSelected = lvProducts.SelectedItems.Count > 0 ? lvProducts.SelectedItems[0].Text : lvProducts.Items[0].Text;

			_showAll = !_showAll;

			if (_showAll)
			{
				btnShowSwitch.Text = Resources.ConfigureTrialPage_ShowLess;
				ShowMore();
			}
			else
			{
				btnShowSwitch.Text = Resources.ConfigureTrialPage_ShowMore;
				ShowLess();
			}

			_suspend = false;
			var item = lvProducts.Items.Cast<ListViewItem>().Where(lvi => lvi.Text == lastSelected).FirstOrDefault();
			if (item != null)
			{
				item.Selected = true;
			}
			else
			{
				lvProducts.Items[0].Selected = true;
			}
		}

		private void LvProductsSelectedIndexChanged(object sender, EventArgs e)
		{
			if (_suspend)
			{
				return;
			}
			// _suspend also blocks the check handlers while lvSubItems is refilled.
			_suspend = true;
			var selected = lvProducts.SelectedItems.Count > 0 ? lvProducts.SelectedItems[0] : null;
			if (selected != null)
			{
				ListSubItems(selected);
			}
			_suspend = false;
		}

		private void LvProductsItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (_suspend)
			{
				return;
			}
			_suspend = true;
			var changed = e.Item;

			// Checking a group selects it and shows its sub-products, then all of them follow its
			// new state; _suspend keeps their check events from flowing back.
			if (!changed.Selected)
			{
				changed.Selected = true;
			}
			ListSubItems(changed);

			var subitems = lvSubItems.Items.Cast<ListViewItem>().Select(lvi => lvi).ToArray();

			if (changed.Checked)
			{
				Array.ForEach(subitems, x => x.Checked = true);
			}
			else
			{
				Array.ForEach(subitems, x => x.Checked = false);
			}
			_suspend = false;
		}

		private void LvSubItemsItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (_suspend)
			{
				return;
			}
			_suspend = true;
			var changed = e.Item;
			// The owning group is found by searching every group's sub-product array.
			var mainProduct = _items.Keys.FirstOrDefault(key => _items[key].Contains(changed));
			if (mainProduct != null)
			{
				// Checking any sub-product checks its group; unchecking the last checked one
				// unchecks it. _suspend stops the group's check event from re-checking all
				// sub-products.
				if (changed.Checked)
				{
					mainProduct.Checked = true;
				}
				else
				{
					if (!lvSubItems.Items.Cast<ListViewItem>().Where(lvi => lvi.Checked).Any())
					{
						mainProduct.Checked = false;
					}
				}
			}
			changed.Selected = true;
			_suspend = false;
		}

		private void LvSubItemsSelectedIndexChanged(object sender, EventArgs e)
		{
			if (lvSubItems.SelectedItems.Count > 0)
			{
				// If the Tag is not a ProductDescription, the label keeps its previous text.
				var desc = lvSubItems.SelectedItems[0].Tag as ProductDescription;
				if (desc != null)
				{
					lblDescrition.Text = desc.Description;
				}
			}
			else
			{
				lblDescrition.Text = string.Empty;
			}
		}

		/// <summary>
		/// Writes the .cfg files for the trial products and remembers them in the project settings.
		/// Used by this page's Finish, and by the server page's Finish when the trial goes on with the
		/// licensing service. A failure is logged and shown, and false is returned.
		/// </summary>
		internal static bool SaveTrialProducts(List<string> trialProducts)
		{
			try
			{
				// Settings change only after the .cfg files are written, so a write failure leaves
				// them untouched.
				SaveConfigFile(trialProducts);

				ProjectSettings.Instance.Products = trialProducts.ToArray();
				ProjectSettings.Instance.Save();
				return true;
			}
			catch (Exception exc)
			{
				Utilities.WriteToLog(string.Format(Resources.ConfigureTrialProxyPage_Failed_to_save_cfg, exc.Message));
				Utilities.ShowError(string.Format(Resources.ConfigureTrialProxyPage_Failed_to_save_cfg, exc.Message));
				return false;
			}
		}

		private static void SaveConfigFile(List<string> trialProducts)
		{
			// Every platform except MacOSX and Unix is treated as Windows.
			var isWin = Environment.OSVersion.Platform != PlatformID.MacOSX && Environment.OSVersion.Platform != PlatformID.Unix;
			var nLicensingPrefix = isWin ? "NLicensing.dll" : "libNLicensing.so";

			var currentAppLocation = Utilities.GetCurrentApplicationLocation();
			var productsInfo = ProductList.GetComponents(trialProducts.ToArray());

			string start;

			if (isWin)
			{
				// On Windows the search root is the path up to the architecture folder, e.g.
				// "C:\SDK\Bin\Win64_x64\" gives "C:\SDK\Bin\"; otherwise the application location
				// is used.
				var i = currentAppLocation.IndexOf("Win32_x86");
				if (i == -1)
				{
					i = currentAppLocation.IndexOf("Win64_x64");
				}
				start = i != -1 ? currentAppLocation.Substring(0, i) : Utilities.GetCurrentApplicationLocation();
			}
			else
			{
				// Elsewhere the root is the "Lib" folder next to the path cut before "Bin", if
				// that folder exists; otherwise the application location.
				var index = currentAppLocation.IndexOf("Bin");
				start = index != -1 ? currentAppLocation.Substring(0, index) : Utilities.GetCurrentApplicationLocation();
				var path = Path.Combine(start, "Lib");
				if (Directory.Exists(path))
				{
					start = path;
				}
				else 
				{
					start = Utilities.GetCurrentApplicationLocation();
				}
			}

			var nLicensingFiles = Utilities.GetAllFileNames(start, nLicensingPrefix);
			foreach (var file in nLicensingFiles)
			{
				// Each file found gets a sibling .cfg with the same base name, e.g.
				// "NLicensing.dll" gives "NLicensing.cfg", replacing any existing file.
				WriteCfgFile(Path.ChangeExtension(file, ".cfg"), productsInfo);
			}

			//place in application directory if NLicensing wasn't found around
			if (nLicensingFiles.Length == 0)
			{
				// With no library found, one .cfg is written in the application folder and the
				// user is told where.
				start = Path.Combine(Utilities.GetCurrentApplicationLocation(), nLicensingPrefix);
				start = Path.ChangeExtension(start, ".cfg");

				WriteCfgFile(start, productsInfo);

				Utilities.ShowInformation(Resources.ConfigureTrialProxyPage_FailedToFindNLicensing, nLicensingPrefix, start);
			}

		}

		private static void WriteCfgFile(string fileName, IEnumerable<Product> products)
		{
			// Files are overwritten in ASCII, one line per product as "Name = A, B": license short
			// names joined by ", ". A product without licenses gives "Name = ".
			using (var streamWriter = new StreamWriter(fileName, false, Encoding.ASCII))
			{
				foreach (var product in products)
				{
					streamWriter.Write("{0} = ", product.Name);
					var strBuff = new StringBuilder();
					foreach (
						var info in
							product.Licenses)
					{
						if (strBuff.Length > 0)
						{
							strBuff.Append(", ");
						}
						strBuff.Append(info.ShortName);
					}
					streamWriter.WriteLine(strBuff.ToString());
				}
			}
		}

		private ProtectionGovernorConfig GetFromValues(out bool noErrors)
		{
			noErrors = true;
			var retVal = Wizard.Data.CurrentConfig;
			// The single mode is used when the licensing service is enabled; otherwise no
			// protection governor mode is set.
			retVal.TrialEnabled.Value = Wizard.Data.TrialEnabled;

			if (Wizard.Data.LicensingServiceEnabled)
			{
				retVal.LicensingMode.Value = ProtectionGovernorConfig.Mode.Single;
			}
			else
			{
				retVal.LicensingMode.Value = ProtectionGovernorConfig.Mode.NoPg;
			}

			return retVal;
		}

		#region Designer

		private IContainer components;
		private Button btnShowSwitch;
		private Label lblDescrition;
		private ListView lvProducts;
		private ListView lvSubItems;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;

		/// <summary>
		/// Disposes designer-created components before the base class cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls, applies layout from the form's resources and wires the list and
		/// button event handlers.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ConfigureTrialPage));
			this.btnShowSwitch = new Button();
			this.lblDescrition = new Label();
			this.lvProducts = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.lvSubItems = new ListView();
			this.columnHeader2 = new ColumnHeader();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			this.Banner.Subtitle = "In order to use the trial, please select products you want to try out";
			this.Banner.Title = "Products selection";
			// 
			// btnShowSwitch
			// 
			resources.ApplyResources(this.btnShowSwitch, "btnShowSwitch");
			this.btnShowSwitch.Name = "btnShowSwitch";
			this.btnShowSwitch.UseVisualStyleBackColor = true;
			this.btnShowSwitch.Click += new EventHandler(this.BtnShowSwitchClick);
			// 
			// lblDescrition
			// 
			resources.ApplyResources(this.lblDescrition, "lblDescrition");
			this.lblDescrition.Name = "lblDescrition";
			// 
			// lvProducts
			// 
			resources.ApplyResources(this.lvProducts, "lvProducts");
			this.lvProducts.CheckBoxes = true;
			this.lvProducts.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
			this.lvProducts.FullRowSelect = true;
			this.lvProducts.HeaderStyle = ColumnHeaderStyle.None;
			this.lvProducts.HideSelection = false;
			this.lvProducts.MultiSelect = false;
			this.lvProducts.Name = "lvProducts";
			this.lvProducts.UseCompatibleStateImageBehavior = false;
			this.lvProducts.View = View.Details;
			this.lvProducts.ItemChecked += new ItemCheckedEventHandler(this.LvProductsItemChecked);
			this.lvProducts.SelectedIndexChanged += new EventHandler(this.LvProductsSelectedIndexChanged);
			// 
			// lvSubItems
			// 
			resources.ApplyResources(this.lvSubItems, "lvSubItems");
			this.lvSubItems.CheckBoxes = true;
			this.lvSubItems.Columns.AddRange(new ColumnHeader[] { this.columnHeader2 });
			this.lvSubItems.FullRowSelect = true;
			this.lvSubItems.HeaderStyle = ColumnHeaderStyle.None;
			this.lvSubItems.HideSelection = false;
			this.lvSubItems.MultiSelect = false;
			this.lvSubItems.Name = "lvSubItems";
			this.lvSubItems.UseCompatibleStateImageBehavior = false;
			this.lvSubItems.View = View.Details;
			this.lvSubItems.ItemChecked += new ItemCheckedEventHandler(this.LvSubItemsItemChecked);
			this.lvSubItems.SelectedIndexChanged += new EventHandler(this.LvSubItemsSelectedIndexChanged);
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// ConfigureTrialPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.lvSubItems);
			this.Controls.Add(this.lvProducts);
			this.Controls.Add(this.lblDescrition);
			this.Controls.Add(this.btnShowSwitch);
			this.Name = "ConfigureTrialPage";
			this.Load += new EventHandler(this.ConfigureTrialPageLoad);
			this.Controls.SetChildIndex(this.btnShowSwitch, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.Controls.SetChildIndex(this.lblDescrition, 0);
			this.Controls.SetChildIndex(this.lvProducts, 0);
			this.Controls.SetChildIndex(this.lvSubItems, 0);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
