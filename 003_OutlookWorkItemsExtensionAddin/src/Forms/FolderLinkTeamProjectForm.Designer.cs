namespace Outlook.WorkItems.Extension.Addin.Forms
{
    partial class FolderLinkTeamProjectForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderLinkTeamProjectForm));
            this.btnSelectTP = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbFormat = new System.Windows.Forms.ComboBox();
            this.chkAddAttachMailToAttachWI = new System.Windows.Forms.CheckBox();
            this.chkAddMailToWIAttach = new System.Windows.Forms.CheckBox();
            this.btnDefineMapping = new System.Windows.Forms.Button();
            this.cbWorkItemTypes = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkCreateWorkItem = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRemoveLink = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.txtFileExtensions = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnSelectDestination = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkUploadAttachments = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.btnSelectTP, "btnSelectTP");
            this.btnSelectTP.Name = "btnSelectTP";
            this.btnSelectTP.UseVisualStyleBackColor = true;
            this.btnSelectTP.Click += new System.EventHandler(this.btnSelectTP_Click);

            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);

            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            resources.ApplyResources(this.cbFormat, "cbFormat");
            this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat.FormattingEnabled = true;
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.SelectedIndexChanged += new System.EventHandler(this.cbFormat_SelectedIndexChanged);

            resources.ApplyResources(this.chkAddAttachMailToAttachWI, "chkAddAttachMailToAttachWI");
            this.chkAddAttachMailToAttachWI.Name = "chkAddAttachMailToAttachWI";
            this.chkAddAttachMailToAttachWI.UseVisualStyleBackColor = true;
            this.chkAddAttachMailToAttachWI.CheckedChanged += new System.EventHandler(this.chkAddAttachMailToAttachWI_CheckedChanged);

            resources.ApplyResources(this.chkAddMailToWIAttach, "chkAddMailToWIAttach");
            this.chkAddMailToWIAttach.Name = "chkAddMailToWIAttach";
            this.chkAddMailToWIAttach.UseVisualStyleBackColor = true;
            this.chkAddMailToWIAttach.CheckedChanged += new System.EventHandler(this.chkAddMailToWIAttach_CheckedChanged);

            resources.ApplyResources(this.btnDefineMapping, "btnDefineMapping");
            this.btnDefineMapping.Name = "btnDefineMapping";
            this.btnDefineMapping.UseVisualStyleBackColor = true;
            this.btnDefineMapping.Click += new System.EventHandler(this.btnDefineMapping_Click);

            resources.ApplyResources(this.cbWorkItemTypes, "cbWorkItemTypes");
            this.cbWorkItemTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWorkItemTypes.FormattingEnabled = true;
            this.cbWorkItemTypes.Name = "cbWorkItemTypes";
            this.cbWorkItemTypes.SelectedIndexChanged += new System.EventHandler(this.cbWorkItemTypes_SelectedIndexChanged);

            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";

            resources.ApplyResources(this.chkCreateWorkItem, "chkCreateWorkItem");
            this.chkCreateWorkItem.Name = "chkCreateWorkItem";
            this.chkCreateWorkItem.UseVisualStyleBackColor = true;
            this.chkCreateWorkItem.CheckedChanged += new System.EventHandler(this.chkCreateWorkItem_CheckedChanged);

            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.btnRemoveLink, "btnRemoveLink");
            this.btnRemoveLink.Name = "btnRemoveLink";
            this.btnRemoveLink.UseVisualStyleBackColor = true;
            this.btnRemoveLink.Click += new System.EventHandler(this.btnRemoveLink_Click);

            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;

            this.tabPage1.Controls.Add(this.chkCreateWorkItem);
            this.tabPage1.Controls.Add(this.checkBox1);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.cbWorkItemTypes);
            this.tabPage1.Controls.Add(this.cbFormat);
            this.tabPage1.Controls.Add(this.btnDefineMapping);
            this.tabPage1.Controls.Add(this.chkAddAttachMailToAttachWI);
            this.tabPage1.Controls.Add(this.chkAddMailToWIAttach);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;

            this.tabPage2.Controls.Add(this.txtFileExtensions);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.btnSelectDestination);
            this.tabPage2.Controls.Add(this.txtPath);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.chkUploadAttachments);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.txtFileExtensions, "txtFileExtensions");
            this.txtFileExtensions.Name = "txtFileExtensions";

            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";

            resources.ApplyResources(this.btnSelectDestination, "btnSelectDestination");
            this.btnSelectDestination.Name = "btnSelectDestination";
            this.btnSelectDestination.UseVisualStyleBackColor = true;
            this.btnSelectDestination.Click += new System.EventHandler(this.btnSelectDestination_Click);

            resources.ApplyResources(this.txtPath, "txtPath");
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;

            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";

            resources.ApplyResources(this.chkUploadAttachments, "chkUploadAttachments");
            this.chkUploadAttachments.Name = "chkUploadAttachments";
            this.chkUploadAttachments.UseVisualStyleBackColor = true;
            this.chkUploadAttachments.CheckedChanged += new System.EventHandler(this.chkUploadAttachments_CheckedChanged);

            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnRemoveLink);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnSelectTP);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FolderLinkTeamProjectForm";
            this.Load += new System.EventHandler(this.FolderLinkTeamProjectForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnSelectTP;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkCreateWorkItem;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRemoveLink;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbFormat;
        private System.Windows.Forms.CheckBox chkAddAttachMailToAttachWI;
        private System.Windows.Forms.CheckBox chkAddMailToWIAttach;
        private System.Windows.Forms.Button btnDefineMapping;
        private System.Windows.Forms.ComboBox cbWorkItemTypes;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnSelectDestination;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkUploadAttachments;
        private System.Windows.Forms.TextBox txtFileExtensions;
    }
}
