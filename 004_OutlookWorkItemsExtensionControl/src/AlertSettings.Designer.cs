namespace Outlook.WorkItems.Extension.Controls
{
	partial class AlertSettings
	{
		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertSettings));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_grid = new System.Windows.Forms.DataGridView();
			this.m_lblProj = new System.Windows.Forms.Label();
			this.okCancelTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.overarchingTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_columnSubscribe = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.m_columnAlertName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_columnEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_columnFormat = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_grid)).BeginInit();
			this.okCancelTableLayoutPanel.SuspendLayout();
			this.overarchingTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.MinimumSize = new System.Drawing.Size(75, 23);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnOk
			// 
			resources.ApplyResources(this.m_btnOk, "m_btnOk");
			this.m_btnOk.MinimumSize = new System.Drawing.Size(75, 23);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_grid
			// 
			this.m_grid.AllowUserToAddRows = false;
			this.m_grid.AllowUserToDeleteRows = false;
			this.m_grid.AllowUserToResizeRows = false;
			this.m_grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
			this.m_grid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
									this.m_columnSubscribe,
									this.m_columnAlertName,
									this.m_columnEmail,
									this.m_columnFormat});
			resources.ApplyResources(this.m_grid, "m_grid");
			this.m_grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.m_grid.MultiSelect = false;
			this.m_grid.Name = "m_grid";
			this.m_grid.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.m_grid.RowHeadersVisible = false;
			this.m_grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.m_grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.m_grid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_grid_CellValueChanged);
			this.m_grid.CurrentCellDirtyStateChanged += new System.EventHandler(this.m_grid_CurrentCellDirtyStateChanged);
			// 
			// m_lblProj
			// 
			resources.ApplyResources(this.m_lblProj, "m_lblProj");
			this.m_lblProj.Name = "m_lblProj";
			// 
			// okCancelTableLayoutPanel
			// 
			resources.ApplyResources(this.okCancelTableLayoutPanel, "okCancelTableLayoutPanel");
			this.okCancelTableLayoutPanel.Controls.Add(this.m_btnOk, 0, 0);
			this.okCancelTableLayoutPanel.Controls.Add(this.m_btnCancel, 1, 0);
			this.okCancelTableLayoutPanel.Name = "okCancelTableLayoutPanel";
			// 
			// overarchingTableLayoutPanel
			// 
			resources.ApplyResources(this.overarchingTableLayoutPanel, "overarchingTableLayoutPanel");
			this.overarchingTableLayoutPanel.Controls.Add(this.m_lblProj, 0, 0);
			this.overarchingTableLayoutPanel.Controls.Add(this.m_grid, 0, 1);
			this.overarchingTableLayoutPanel.Name = "overarchingTableLayoutPanel";
			// 
			// m_columnSubscribe
			// 
			this.m_columnSubscribe.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.m_columnSubscribe.Frozen = true;
			resources.ApplyResources(this.m_columnSubscribe, "m_columnSubscribe");
			this.m_columnSubscribe.Name = "m_columnSubscribe";
			// 
			// m_columnAlertName
			// 
			this.m_columnAlertName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.m_columnAlertName, "m_columnAlertName");
			this.m_columnAlertName.Name = "m_columnAlertName";
			this.m_columnAlertName.ReadOnly = true;
			this.m_columnAlertName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// m_columnEmail
			// 
			this.m_columnEmail.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.m_columnEmail, "m_columnEmail");
			this.m_columnEmail.Name = "m_columnEmail";
			this.m_columnEmail.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// m_columnFormat
			// 
			this.m_columnFormat.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.m_columnFormat.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
			resources.ApplyResources(this.m_columnFormat, "m_columnFormat");
			this.m_columnFormat.Name = "m_columnFormat";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// AlertSettings
			// 
			this.AcceptButton = this.m_btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.overarchingTableLayoutPanel);
			this.Controls.Add(this.okCancelTableLayoutPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AlertSettings";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.m_grid)).EndInit();
			this.okCancelTableLayoutPanel.ResumeLayout(false);
			this.overarchingTableLayoutPanel.ResumeLayout(false);
			this.overarchingTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		private System.Windows.Forms.DataGridViewCheckBoxColumn m_columnSubscribe;
		private System.Windows.Forms.DataGridViewTextBoxColumn m_columnAlertName;
		private System.Windows.Forms.DataGridViewTextBoxColumn m_columnEmail;
		private System.Windows.Forms.DataGridViewComboBoxColumn m_columnFormat;
		private System.Windows.Forms.Label label1;
		#endregion
	}
}
