namespace Outlook.WorkItems.Extension.Addin.Forms
{
    partial class InsertWorkItemDataSettingsForm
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
            this.teamTreeView = new Outlook.WorkItems.Extension.Controls.TeamTreeView();
            this.lblId = new System.Windows.Forms.Label();
            this.txtId = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lvWorkItems = new System.Windows.Forms.ListView();
            this.colId = new System.Windows.Forms.ColumnHeader();
            this.colTitle = new System.Windows.Forms.ColumnHeader();
            this.lblFields = new System.Windows.Forms.Label();
            this.lstFields = new System.Windows.Forms.CheckedListBox();
            this.chkAttachments = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // teamTreeView
            // 
            this.teamTreeView.Location = new System.Drawing.Point(12, 12);
            this.teamTreeView.Name = "teamTreeView";
            this.teamTreeView.Size = new System.Drawing.Size(220, 380);
            this.teamTreeView.TabIndex = 0;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.Location = new System.Drawing.Point(244, 15);
            this.lblId.Name = "lblId";
            this.lblId.Text = "Work item id:";
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(330, 12);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(80, 20);
            this.txtId.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(416, 10);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lvWorkItems
            // 
            this.lvWorkItems.CheckBoxes = true;
            this.lvWorkItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colId, this.colTitle });
            this.lvWorkItems.FullRowSelect = true;
            this.lvWorkItems.Location = new System.Drawing.Point(244, 40);
            this.lvWorkItems.Name = "lvWorkItems";
            this.lvWorkItems.Size = new System.Drawing.Size(364, 170);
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
            this.colTitle.Width = 280;
            // 
            // lblFields
            // 
            this.lblFields.AutoSize = true;
            this.lblFields.Location = new System.Drawing.Point(244, 218);
            this.lblFields.Name = "lblFields";
            this.lblFields.Text = "Fields to insert:";
            // 
            // lstFields
            // 
            this.lstFields.CheckOnClick = true;
            this.lstFields.Location = new System.Drawing.Point(244, 236);
            this.lstFields.Name = "lstFields";
            this.lstFields.Size = new System.Drawing.Size(364, 124);
            this.lstFields.TabIndex = 4;
            // 
            // chkAttachments
            // 
            this.chkAttachments.AutoSize = true;
            this.chkAttachments.Location = new System.Drawing.Point(244, 372);
            this.chkAttachments.Name = "chkAttachments";
            this.chkAttachments.TabIndex = 5;
            this.chkAttachments.Text = "Attach the work items' attachments";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(452, 405);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(533, 405);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            // 
            // InsertWorkItemDataSettingsForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(620, 440);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.teamTreeView, this.lblId, this.txtId, this.btnAdd, this.lvWorkItems, this.lblFields, this.lstFields, this.chkAttachments, this.btnOk, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertWorkItemDataSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Insert Work Items";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Outlook.WorkItems.Extension.Controls.TeamTreeView teamTreeView;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.TextBox txtId;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListView lvWorkItems;
        private System.Windows.Forms.ColumnHeader colId;
        private System.Windows.Forms.ColumnHeader colTitle;
        private System.Windows.Forms.Label lblFields;
        private System.Windows.Forms.CheckedListBox lstFields;
        private System.Windows.Forms.CheckBox chkAttachments;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
