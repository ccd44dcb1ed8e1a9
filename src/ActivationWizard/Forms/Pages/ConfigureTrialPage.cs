/*
 * Builds a wizard page where the user picks trial products from a two-level checked list:
 * top-level products in lvProducts, each mapped through _items to its sub-product items, which are
 * shown in lvSubItems. Load builds that map from the product descriptions and pre-checks sub-items
 * named in the project settings. It then shows a list narrowed by the application's install path,
 * and the switch button toggles between that list and all products. The check handlers keep parent
 * and sub-item checks in step, using _suspend so they ignore changes they make themselves. On
 * Next, the titles of checked sub-items under checked parents replace the wizard's trial product
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Neurotec.ActivationWizard.Controls.WizardBase;
using Neurotec.ActivationWizard.Licensing;
using Neurotec.ActivationWizard.Misc;
using Neurotec.ActivationWizard.Properties;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.Licensing.Domain.Patterns;

namespace Neurotec.ActivationWizard.Forms.Pages
{
    public partial class ConfigureTrialPage : InternalWizardPage
    {
        /// <summary>
        /// True while every product is shown; flipped by the switch button.
        /// </summary>
        private bool _showAll;
        /// <summary>
        /// Set by FilterProducts: true only when the install path matched at least one product key;
        /// it decides whether the switch button is visible.
        /// </summary>
        private bool _filtered;
        /// <summary>
        /// Reentrancy guard, set while code changes selection or checks so that the list view
        /// handlers return early instead of cascading.
        /// </summary>
        private bool _suspend;
        /// <summary>
        /// Maps each top-level product item to its sub-item array, built once on load; the lists
        /// always show these same item instances.
        /// </summary>
        private readonly Dictionary<ListViewItem, ListViewItem[]> _items = new Dictionary<ListViewItem, ListViewItem[]>();

        public ConfigureTrialPage()
        {
            InitializeComponent();
            // Stretches the single header-less column to almost the full list width so titles fill
            // the row; it runs after InitializeComponent has applied the list sizes.
            lvSubItems.Columns[0].Width = lvSubItems.Width - 5;
            lvProducts.Columns[0].Width = lvProducts.Width - 5;

            // Resource strings replace the literal banner texts set in InitializeComponent.
            Banner.Title = Resources.ConfigureTrialPage_Banner_Title;
            Banner.Subtitle = Resources.ConfigureTrialPage_Banner_Subtitle;

            btnShowSwitch.Text = Resources.ConfigureTrialPage_ShowMore;
        }

        private ConfigureTrialWizardForm Wizard
        {
            get { return ((ConfigureTrialWizardForm)GetWizard()); }
        }

        public override void OnSetActive(CancelEventArgs e)
        {
            Wizard.SetWizardButtons(WizardButtons.Next);
            base.OnSetActive(e);
        }

        public override void OnWizardNext(WizardPageEventArgs e)
        {
            // Only sub-items under checked parents are collected, so a checked sub-item whose
            // parent is unchecked is ignored.
            var selectedProducts = new List<string>();
            foreach (ListViewItem item in lvProducts.CheckedItems)
            {
                selectedProducts.AddRange(_items[item]
                    .Where(x => x.Checked)
                    .Select(x => ((ProductDescription)x.Tag).Title));
            }

            // With nothing selected, the page shows an error and cancels navigation so the user
            // stays here.
            if (selectedProducts.Count == 0)
            {
                Utilities.ShowError(Resources.ConfigureTrialPage_Select_product);
                e.Cancel = true;
            }
            else
            {
                // The list is cleared first, so returning to this page replaces the earlier
                // choices instead of appending to them.
                Wizard.Data.TrialProducts.Clear();
                foreach (string productName in selectedProducts)
                    Wizard.Data.TrialProducts.Add(productName);
            }

            base.OnWizardNext(e);
        }

        /// <summary>
        /// Narrows products by install location. It cuts the path at the first "Bin" and takes the
        /// directory name; for example, "C:\X\Bin\Win64" gives "C:\X\" and then "C:\X". Each
        /// product key found in that path adds the first product whose title contains it.
        /// </summary>
        public ListViewItem[] FilterProducts()
        {
            try
            {
                var strLoc = Utilities.GetCurrentApplicationLocation();
                var i = strLoc.IndexOf("Bin");
                if (i != -1)
                {
                    strLoc = strLoc.Substring(0, i);
                    var path = Path.GetDirectoryName(strLoc);
                    var list = new List<ListViewItem>();

                    const string key = "SentiSight";
                    // Each key is checked on its own, so a path holding several keys adds several
                    // products.
                    if (path.Contains(key))
                    {
                        // First throws when no title contains the key; the catch then logs the
                        // error and all products are returned.
                        list.Add(_items.Keys.First(x => x.Text.Contains(key)));
                    }

                    const string surveillanceKey = "Surveillance";
                    if (path.Contains(surveillanceKey))
                    {
                        list.Add(_items.Keys.First(x => x.Text.Contains(surveillanceKey)));
                    }

                    const string nckey = "NCheck";
                    if (path.Contains(nckey))
                    {
                        list.Add(_items.Keys.First(x => x.Text.Contains(nckey)));
                    }

                    const string nbkey = "NVeiler";
                    if (path.Contains(nbkey))
                    {
                        list.Add(_items.Keys.First(x => x.Text.Contains(nbkey)));
                    }

                    if (path.Contains("MegaMatcher") || path.Contains("Biometric"))
                    {
                        list.Add(_items.Keys.First(x => x.Text.Contains("MegaMatcher")));
                        list.Add(_items.Keys.First(x => x.Text.Contains("VeriFinger")));
                        list.Add(_items.Keys.First(x => x.Text.Contains("VeriEye")));
                        // This lookup skips titles that also contain the surveillance key, so it
                        // picks a different entry from the one added by that key above.
                        list.Add(_items.Keys.First(x => x.Text.Contains("VeriLook") && !x.Text.Contains("Surveillance")));
                        list.Add(_items.Keys.First(x => x.Text.Contains("VeriSpeak")));
                    }

                    // No key matched, so the list is not narrowed and the switch button stays
                    // hidden.
                    if (list.Count == 0)
                    {
                        _filtered = false;
                        return _items.Keys.ToArray();
                    }

                    _filtered = true;

                    // Checked products, such as those pre-checked from settings, stay visible even
                    // when unmatched. Distinct removes an item added both by a key and for being
                    // checked.
                    list.AddRange(_items.Keys.Where(x => x.Checked));

                    return list.Distinct().ToArray();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteToLog(ex.ToString());
            }

            // Reached when the location has no "Bin" or a lookup throws: all products are shown
            // unfiltered.
            return _items.Keys.ToArray();
        }

        public ListViewItem[] FilterSubProducts(ListViewItem key)
        {
            try
            {
                var strLoc = Utilities.GetCurrentApplicationLocation();
                var i = strLoc.IndexOf("Bin");
                if (i != -1)
                {
                    strLoc = strLoc.Substring(0, i);
                    var path = Path.GetDirectoryName(strLoc);
                    var ret = _items[key];

                    const string cardKey = "Card";
                    // Card sub-items are kept only when both the product title and the path
                    // contain the card key; otherwise the embedded key is used. Checked sub-items
                    // are kept in either case.
                    if (path != null && key.Text.Contains(cardKey) && path.Contains(cardKey))
                    {
                        return ret.Where(x => x.Checked || x.Text.Contains(cardKey)).ToArray();
                    }

                    const string embeddedKey = "Embedded";
                    return ret.Where(x => x.Checked || x.Text.Contains(embeddedKey)).ToArray();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteToLog(ex.ToString());
            }

            // Reached when the location has no "Bin" or the filter throws; all sub-items of the
            // given key are returned.
            return _items[key];
        }


        /// <summary>
        /// Replaces the sub-item list with the item's children and selects the first one, which
        /// makes LvSubItemsSelectedIndexChanged show its description.
        /// </summary>
        private void ListSubItems(ListViewItem item)
        {
            lvSubItems.Items.Clear();

            lvSubItems.Items.AddRange(GetSubItems(item));

            lvSubItems.Items[0].Selected = true;
        }

        private ListViewItem[] GetSubItems(ListViewItem item)
        {
            return _items[item];
        }

        private void ShowLess()
        {
            // The same item instances are re-added, so their check states survive each rebuild of
            // the list.
            lvProducts.Items.Clear();
            lvProducts.Items.AddRange(FilterProducts());
        }

        private void ShowMore()
        {
            lvProducts.Items.Clear();
            lvProducts.Items.AddRange(_items.Keys.ToArray());
        }

        #region Event Handlers
        private void ConfigureTrialPageLoad(object sender, EventArgs e)
        {
            // Suppresses the handlers while items are built and added, so the pre-set checks do
            // not cascade.
            _suspend = true;
            var selected = Singleton<ProjectSettings>.Instance.Products;
            var products = ProductList.GetProductDescriptions();
            foreach (var product in products)
            {
                var subProducts = product.Products.ToList();
                var items = subProducts.Select(x => new ListViewItem(x.Title)
                {
                    Tag = x,
                    Checked = selected.Contains(x.Title)
                }).ToArray();
                var item = new ListViewItem(product.Title)
                {
                    Tag = product,
                    Checked = items.FirstOrDefault(x => x.Checked) != null
                };
                _items.Add(item, items);
            }

            ShowLess();
            _suspend = false;
            // Selecting after _suspend is cleared lets LvProductsSelectedIndexChanged fill the
            // sub-item list for the first product.
            lvProducts.Items[0].Selected = true;
            btnShowSwitch.Visible = _filtered;
        }

        private void BtnShowSwitchClick(object sender, EventArgs e)
        {
            _suspend = true;
            // Remembers the selected title, or the first one, so the same product can be
            // reselected after the list is rebuilt.
            var lastSelected = lvProducts.SelectedItems.Count > 0 
                ? lvProducts.SelectedItems[0].Text 
                : lvProducts.Items[0].Text;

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

            // Cleared before reselecting so the selection handler refreshes the sub-item list.
            _suspend = false;

            // If the narrowed list dropped the remembered product, the first item is selected
            // instead.
            var i = lvProducts.Items.Cast<ListViewItem>().Where(lvi => lvi.Text == lastSelected).FirstOrDefault();
            if (i != null)
                i.Selected = true;
            else
                lvProducts.Items[0].Selected = true;
        }

        private void LvProductsSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_suspend)
                return;
            
            _suspend = true;
            ListViewItem i = lvProducts.SelectedItems.Count > 0 ? lvProducts.SelectedItems[0] : null;
            if (i != null)
            {
                ListSubItems(i);
            }

            _suspend = false;
        }

        private void LvProductsItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_suspend)
                return;

            _suspend = true;
            var item = e.Item;
            // Selecting the checked product and listing its children makes lvSubItems hold exactly
            // the sub-items that are then checked or unchecked to match the parent.
            if (!item.Selected)
                item.Selected = true;

            ListSubItems(item);

            var subItems = lvSubItems.Items.Cast<ListViewItem>().Select(lvi => lvi).ToArray();

            // _suspend is still set here, so these sub-item checks do not trigger
            // LvSubItemsItemChecked to change the parent again.
            if (item.Checked)
                Array.ForEach(subItems, x => x.Checked = true);
            else
                Array.ForEach(subItems, x => x.Checked = false);

            _suspend = false;
        }

        private void LvSubItemsItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_suspend)
                return;

            _suspend = true;

            var item = e.Item;
            // Finds the parent by searching every sub-item array for this exact item instance.
            var key = _items.Keys.FirstOrDefault(k => _items[k].Contains(item));
            if (key != null)
            {
                // Checking any sub-item also checks its parent.
                if (item.Checked)
                {
                    key.Checked = true;
                }
                else
                {
                    // This is true when no sub-item is checked; only then is the
                    // parent unchecked. It reads lvSubItems, which holds the parent's sub-items
                    // because checking one selects it and its parent shows them.
                    var noneChecked = !lvSubItems.Items.Cast<ListViewItem>().Where(lvi => lvi.Checked).Any();

                    if (noneChecked)
                        key.Checked = false;
                }
            }

            // Selects the changed sub-item so its description is shown.
            item.Selected = true;
            _suspend = false;
        }

        private void LvSubItemsSelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the description of the selected sub-item and clears the label when nothing is
            // selected.
            if (lvSubItems.SelectedItems.Count > 0)
            {
                var p = lvSubItems.SelectedItems[0].Tag as ProductDescription;
                if (p != null)
                {
                    lblDescrition.Text = p.Description;
                }
            }
            else
            {
                lblDescrition.Text = string.Empty;
            }
        }
        #endregion
    }
}
