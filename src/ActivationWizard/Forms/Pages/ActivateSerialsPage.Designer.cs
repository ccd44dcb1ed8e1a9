namespace Neurotec.ActivationWizard.Forms.Pages
{
	partial class ActivateSerialsPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivateSerialsPage));
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.columnSerial = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnProduct = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnDistributor = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnStatus = new Neurotec.ActivationWizard.Controls.DataGridViewPercentageColumn();
			this.buttonShowId = new System.Windows.Forms.Button();
			this.buttonActivate = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.richTextBox1 = new Neurotec.ActivationWizard.Controls.RichTextBox();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			this.Banner.Subtitle = "Press \'Activate\' and let all serials finish activation process";
			this.Banner.Title = "Activate serial numbers";
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dataGridView.BackgroundColor = System.Drawing.Color.White;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnSerial,
            this.columnProduct,
            this.columnDistributor,
            this.columnNumber,
            this.columnStatus});
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.SelectionChanged += new System.EventHandler(this.DataGridViewSelectionChanged);
			// 
			// columnSerial
			// 
			this.columnSerial.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.columnSerial, "columnSerial");
			this.columnSerial.Name = "columnSerial";
			this.columnSerial.ReadOnly = true;
			this.columnSerial.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// columnProduct
			// 
			this.columnProduct.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.columnProduct, "columnProduct");
			this.columnProduct.Name = "columnProduct";
			this.columnProduct.ReadOnly = true;
			this.columnProduct.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// columnDistributor
			// 
			this.columnDistributor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.columnDistributor, "columnDistributor");
			this.columnDistributor.Name = "columnDistributor";
			this.columnDistributor.ReadOnly = true;
			this.columnDistributor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// columnNumber
			// 
			this.columnNumber.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			resources.ApplyResources(this.columnNumber, "columnNumber");
			this.columnNumber.Name = "columnNumber";
			this.columnNumber.ReadOnly = true;
			this.columnNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// columnStatus
			// 
			this.columnStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.columnStatus, "columnStatus");
			this.columnStatus.Name = "columnStatus";
			this.columnStatus.ReadOnly = true;
			// 
			// buttonShowId
			// 
			resources.ApplyResources(this.buttonShowId, "buttonShowId");
			this.buttonShowId.Name = "buttonShowId";
			this.buttonShowId.UseVisualStyleBackColor = true;
			this.buttonShowId.Click += new System.EventHandler(this.ButtonShowIdClick);
			// 
			// buttonActivate
			// 
			resources.ApplyResources(this.buttonActivate, "buttonActivate");
			this.buttonActivate.Name = "buttonActivate";
			this.buttonActivate.UseVisualStyleBackColor = true;
			this.buttonActivate.Click += new System.EventHandler(this.ButtonActivateClick);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = global::Neurotec.ActivationWizard.Properties.Resources.Info;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerReportsProgress = true;
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.WorkerDoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
			this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.WorkerProgressChanged);
			// 
			// richTextBox1
			// 
			resources.ApplyResources(this.richTextBox1, "richTextBox1");
			this.richTextBox1.BackColor = System.Drawing.Color.White;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			// 
			// ActivateSerialsPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonShowId);
			this.Controls.Add(this.buttonActivate);
			this.Name = "ActivateSerialsPage";
			this.Controls.SetChildIndex(this.buttonActivate, 0);
			this.Controls.SetChildIndex(this.buttonShowId, 0);
			this.Controls.SetChildIndex(this.pictureBox1, 0);
			this.Controls.SetChildIndex(this.richTextBox1, 0);
			this.Controls.SetChildIndex(this.dataGridView, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.Button buttonShowId;
		private System.Windows.Forms.Button buttonActivate;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.BackgroundWorker backgroundWorker;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnSerial;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnProduct;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnDistributor;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnNumber;
		private Controls.DataGridViewPercentageColumn columnStatus;
		private Controls.RichTextBox richTextBox1;
	}
}
