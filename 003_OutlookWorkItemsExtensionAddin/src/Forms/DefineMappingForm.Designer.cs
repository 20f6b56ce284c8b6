namespace Outlook.WorkItems.Extension.Addin.Forms
{
    partial class DefineMappingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.gridMapping = new System.Windows.Forms.DataGridView();
            this.colWIField = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItemField = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colStaticValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // gridMapping
            // 
            this.gridMapping.AllowUserToAddRows = false;
            this.gridMapping.AllowUserToDeleteRows = false;
            this.gridMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colWIField,
            this.colItemField,
            this.colStaticValue});
            this.gridMapping.Location = new System.Drawing.Point(12, 12);
            this.gridMapping.Name = "gridMapping";
            this.gridMapping.RowHeadersVisible = false;
            this.gridMapping.Size = new System.Drawing.Size(560, 300);
            this.gridMapping.TabIndex = 0;
            // 
            // colWIField
            // 
            this.colWIField.HeaderText = "Work item field";
            this.colWIField.Name = "colWIField";
            this.colWIField.ReadOnly = true;
            this.colWIField.Width = 170;
            // 
            // colItemField
            // 
            this.colItemField.HeaderText = "Item field";
            this.colItemField.Name = "colItemField";
            this.colItemField.Width = 170;
            // 
            // colStaticValue
            // 
            this.colStaticValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStaticValue.HeaderText = "Static value";
            this.colStaticValue.Name = "colStaticValue";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(416, 322);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(497, 322);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // DefineMappingForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 357);
            this.Controls.Add(this.gridMapping);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "DefineMappingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Define Mapping";
            ((System.ComponentModel.ISupportInitialize)(this.gridMapping)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView gridMapping;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWIField;
        private System.Windows.Forms.DataGridViewComboBoxColumn colItemField;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStaticValue;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
