namespace Outlook.WorkItems.Extension.Addin.Forms
{
    partial class DownloadAttachmentsForm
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
            this.chkInsertAsHtmlLink = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // teamTreeView
            // 
            this.teamTreeView.CheckChildNode = true;
            this.teamTreeView.Location = new System.Drawing.Point(12, 12);
            this.teamTreeView.Name = "teamTreeView";
            this.teamTreeView.ShowCheckBoxes = true;
            this.teamTreeView.ShowDocumentLibrairies = true;
            this.teamTreeView.ShowFile = true;
            this.teamTreeView.Size = new System.Drawing.Size(336, 340);
            this.teamTreeView.TabIndex = 0;
            // 
            // chkInsertAsHtmlLink
            // 
            this.chkInsertAsHtmlLink.AutoSize = true;
            this.chkInsertAsHtmlLink.Location = new System.Drawing.Point(12, 362);
            this.chkInsertAsHtmlLink.Name = "chkInsertAsHtmlLink";
            this.chkInsertAsHtmlLink.TabIndex = 1;
            this.chkInsertAsHtmlLink.Text = "Insert as HTML link";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(192, 387);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 387);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // DownloadAttachmentsForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 422);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.teamTreeView, this.chkInsertAsHtmlLink, this.btnOk, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadAttachmentsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Attach Team Portal Documents";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Outlook.WorkItems.Extension.Controls.TeamTreeView teamTreeView;
        private System.Windows.Forms.CheckBox chkInsertAsHtmlLink;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
