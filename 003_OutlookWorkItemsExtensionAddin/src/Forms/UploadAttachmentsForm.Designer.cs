namespace Outlook.WorkItems.Extension.Addin.Forms
{
    partial class UploadAttachmentsForm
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
            this.lblAttachments = new System.Windows.Forms.Label();
            this.lstAttachments = new System.Windows.Forms.CheckedListBox();
            this.lblLibrary = new System.Windows.Forms.Label();
            this.teamTreeView = new Outlook.WorkItems.Extension.Controls.TeamTreeView();
            this.btnUpload = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAttachments
            // 
            this.lblAttachments.AutoSize = true;
            this.lblAttachments.Location = new System.Drawing.Point(12, 9);
            this.lblAttachments.Name = "lblAttachments";
            this.lblAttachments.Text = "Attachments:";
            // 
            // lstAttachments
            // 
            this.lstAttachments.CheckOnClick = true;
            this.lstAttachments.Location = new System.Drawing.Point(12, 27);
            this.lstAttachments.Name = "lstAttachments";
            this.lstAttachments.Size = new System.Drawing.Size(200, 319);
            this.lstAttachments.TabIndex = 0;
            // 
            // lblLibrary
            // 
            this.lblLibrary.AutoSize = true;
            this.lblLibrary.Location = new System.Drawing.Point(224, 9);
            this.lblLibrary.Name = "lblLibrary";
            this.lblLibrary.Text = "Library:";
            // 
            // teamTreeView
            // 
            this.teamTreeView.Location = new System.Drawing.Point(224, 27);
            this.teamTreeView.Name = "teamTreeView";
            this.teamTreeView.Size = new System.Drawing.Size(224, 319);
            this.teamTreeView.TabIndex = 1;
            // 
            // btnUpload
            // 
            this.btnUpload.Location = new System.Drawing.Point(292, 357);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(75, 23);
            this.btnUpload.TabIndex = 2;
            this.btnUpload.Text = "Upload";
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(373, 357);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // UploadAttachmentsForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 392);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblAttachments, this.lstAttachments, this.lblLibrary, this.teamTreeView, this.btnUpload, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadAttachmentsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send Attachments to Team Portal";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblAttachments;
        private System.Windows.Forms.CheckedListBox lstAttachments;
        private System.Windows.Forms.Label lblLibrary;
        private Outlook.WorkItems.Extension.Controls.TeamTreeView teamTreeView;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.Button btnCancel;
    }
}
