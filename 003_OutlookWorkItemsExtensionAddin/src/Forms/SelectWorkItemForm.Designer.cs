namespace Outlook.WorkItems.Extension.Addin.Forms
{
    partial class SelectWorkItemForm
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
            this.lblId = new System.Windows.Forms.Label();
            this.txtId = new System.Windows.Forms.TextBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.lblQuery = new System.Windows.Forms.Label();
            this.cbQueries = new System.Windows.Forms.ComboBox();
            this.lvWorkItems = new System.Windows.Forms.ListView();
            this.colId = new System.Windows.Forms.ColumnHeader();
            this.colTitle = new System.Windows.Forms.ColumnHeader();
            this.lblFileName = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.cbFormat = new System.Windows.Forms.ComboBox();
            this.chkAttachments = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.Location = new System.Drawing.Point(12, 15);
            this.lblId.Name = "lblId";
            this.lblId.Text = "Work item id:";
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(100, 12);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(100, 20);
            this.txtId.TabIndex = 0;
            // 
            // btnFind
            // 
            this.btnFind.Location = new System.Drawing.Point(206, 10);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(75, 23);
            this.btnFind.TabIndex = 1;
            this.btnFind.Text = "Find";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // lblQuery
            // 
            this.lblQuery.AutoSize = true;
            this.lblQuery.Location = new System.Drawing.Point(12, 44);
            this.lblQuery.Name = "lblQuery";
            this.lblQuery.Text = "Query:";
            // 
            // cbQueries
            // 
            this.cbQueries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbQueries.Location = new System.Drawing.Point(100, 41);
            this.cbQueries.Name = "cbQueries";
            this.cbQueries.Size = new System.Drawing.Size(348, 21);
            this.cbQueries.TabIndex = 2;
            this.cbQueries.SelectedIndexChanged += new System.EventHandler(this.cbQueries_SelectedIndexChanged);
            // 
            // lvWorkItems
            // 
            this.lvWorkItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colId, this.colTitle });
            this.lvWorkItems.FullRowSelect = true;
            this.lvWorkItems.HideSelection = false;
            this.lvWorkItems.Location = new System.Drawing.Point(12, 70);
            this.lvWorkItems.MultiSelect = false;
            this.lvWorkItems.Name = "lvWorkItems";
            this.lvWorkItems.Size = new System.Drawing.Size(436, 200);
            this.lvWorkItems.TabIndex = 3;
            this.lvWorkItems.View = System.Windows.Forms.View.Details;
            // 
            // colId
            // 
            this.colId.Text = "ID";
            this.colId.Width = 60;
            // 
            // colTitle
            // 
            this.colTitle.Text = "Title";
            this.colTitle.Width = 350;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(12, 284);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Text = "File name:";
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(100, 281);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(348, 20);
            this.txtFileName.TabIndex = 4;
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.Location = new System.Drawing.Point(12, 313);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Text = "Format:";
            // 
            // cbFormat
            // 
            this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat.Location = new System.Drawing.Point(100, 310);
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.Size = new System.Drawing.Size(348, 21);
            this.cbFormat.TabIndex = 5;
            // 
            // chkAttachments
            // 
            this.chkAttachments.AutoSize = true;
            this.chkAttachments.Location = new System.Drawing.Point(100, 339);
            this.chkAttachments.Name = "chkAttachments";
            this.chkAttachments.TabIndex = 6;
            this.chkAttachments.Text = "Add the item's attachments";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(292, 367);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(373, 367);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectWorkItemForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 402);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblId, this.txtId, this.btnFind, this.lblQuery, this.cbQueries, this.lvWorkItems, this.lblFileName, this.txtFileName, this.lblFormat, this.cbFormat, this.chkAttachments, this.btnOk, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectWorkItemForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Work Item";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.TextBox txtId;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Label lblQuery;
        private System.Windows.Forms.ComboBox cbQueries;
        private System.Windows.Forms.ListView lvWorkItems;
        private System.Windows.Forms.ColumnHeader colId;
        private System.Windows.Forms.ColumnHeader colTitle;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.ComboBox cbFormat;
        private System.Windows.Forms.CheckBox chkAttachments;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
