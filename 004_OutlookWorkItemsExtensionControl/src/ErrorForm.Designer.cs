namespace Outlook.WorkItems.Extension.Controls
{
    partial class ErrorForm
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.m_txtMessage = new System.Windows.Forms.TextBox();
            this.m_lblDetails = new System.Windows.Forms.Label();
            this.m_txtDetails = new System.Windows.Forms.TextBox();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.AutoSize = true;
            this.m_lblMessage.Location = new System.Drawing.Point(12, 9);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Text = "Message:";
            // 
            // m_txtMessage
            // 
            this.m_txtMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_txtMessage.Location = new System.Drawing.Point(12, 27);
            this.m_txtMessage.Multiline = true;
            this.m_txtMessage.Name = "m_txtMessage";
            this.m_txtMessage.ReadOnly = true;
            this.m_txtMessage.Size = new System.Drawing.Size(460, 50);
            this.m_txtMessage.TabIndex = 1;
            // 
            // m_lblDetails
            // 
            this.m_lblDetails.AutoSize = true;
            this.m_lblDetails.Location = new System.Drawing.Point(12, 86);
            this.m_lblDetails.Name = "m_lblDetails";
            this.m_lblDetails.Text = "Details:";
            // 
            // m_txtDetails
            // 
            this.m_txtDetails.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_txtDetails.Location = new System.Drawing.Point(12, 104);
            this.m_txtDetails.Multiline = true;
            this.m_txtDetails.Name = "m_txtDetails";
            this.m_txtDetails.ReadOnly = true;
            this.m_txtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_txtDetails.Size = new System.Drawing.Size(460, 180);
            this.m_txtDetails.TabIndex = 2;
            this.m_txtDetails.WordWrap = false;
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnClose.Location = new System.Drawing.Point(397, 293);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 23);
            this.m_btnClose.TabIndex = 0;
            this.m_btnClose.Text = "Close";
            // 
            // ErrorForm
            // 
            this.AcceptButton = this.m_btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(484, 328);
            this.Controls.Add(this.m_lblMessage);
            this.Controls.Add(this.m_txtMessage);
            this.Controls.Add(this.m_lblDetails);
            this.Controls.Add(this.m_txtDetails);
            this.Controls.Add(this.m_btnClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Error";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label m_lblMessage;
        private System.Windows.Forms.TextBox m_txtMessage;
        private System.Windows.Forms.Label m_lblDetails;
        private System.Windows.Forms.TextBox m_txtDetails;
        private System.Windows.Forms.Button m_btnClose;

        #endregion
    }
}
