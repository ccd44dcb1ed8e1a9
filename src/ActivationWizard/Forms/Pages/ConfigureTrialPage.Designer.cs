using System.Windows.Forms;

namespace Neurotec.ActivationWizard.Forms.Pages
{
    partial class ConfigureTrialPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Button btnShowSwitch;
        private Label lblDescrition;
        private ListView lvProducts;
        private ColumnHeader columnHeader1;
        private ListView lvSubItems;
        private ColumnHeader columnHeader2;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureTrialPage));
            this.btnShowSwitch = new System.Windows.Forms.Button();
            this.lblDescrition = new System.Windows.Forms.Label();
            this.lvProducts = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.lvSubItems = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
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
            this.btnShowSwitch.Click += new System.EventHandler(this.BtnShowSwitchClick);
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
            this.lvProducts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
            {
                this.columnHeader1
            });
            this.lvProducts.FullRowSelect = true;
            this.lvProducts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvProducts.HideSelection = false;
            this.lvProducts.MultiSelect = false;
            this.lvProducts.Name = "lvProducts";
            this.lvProducts.UseCompatibleStateImageBehavior = false;
            this.lvProducts.View = System.Windows.Forms.View.Details;
            this.lvProducts.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.LvProductsItemChecked);
            this.lvProducts.SelectedIndexChanged += new System.EventHandler(this.LvProductsSelectedIndexChanged);
            // 
            // lvSubItems
            // 
            resources.ApplyResources(this.lvSubItems, "lvSubItems");
            this.lvSubItems.CheckBoxes = true;
            this.lvSubItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
            {
                this.columnHeader2
            });
            this.lvSubItems.FullRowSelect = true;
            this.lvSubItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSubItems.HideSelection = false;
            this.lvSubItems.MultiSelect = false;
            this.lvSubItems.Name = "lvSubItems";
            this.lvSubItems.UseCompatibleStateImageBehavior = false;
            this.lvSubItems.View = System.Windows.Forms.View.Details;
            this.lvSubItems.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.LvSubItemsItemChecked);
            this.lvSubItems.SelectedIndexChanged += new System.EventHandler(this.LvSubItemsSelectedIndexChanged);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // ConfigureTrialPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvSubItems);
            this.Controls.Add(this.lvProducts);
            this.Controls.Add(this.lblDescrition);
            this.Controls.Add(this.btnShowSwitch);
            this.Name = "ConfigureTrialPage";
            this.Load += new System.EventHandler(this.ConfigureTrialPageLoad);
            this.Controls.SetChildIndex(this.btnShowSwitch, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.lblDescrition, 0);
            this.Controls.SetChildIndex(this.lvProducts, 0);
            this.Controls.SetChildIndex(this.lvSubItems, 0);
            this.ResumeLayout(false);
        }
    }
}
