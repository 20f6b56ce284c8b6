namespace Renlavio.Outlook.WorkItems.Extension
{
    partial class FolderLinkTeamProjectForm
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderLinkTeamProjectForm));
            this.btnSelectTP = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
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
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelectTP
            // 
            resources.ApplyResources(this.btnSelectTP, "btnSelectTP");
            this.btnSelectTP.Name = "btnSelectTP";
            this.btnSelectTP.UseVisualStyleBackColor = true;
            this.btnSelectTP.Click += new System.EventHandler(this.btnSelectTP_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbFormat);
            this.groupBox1.Controls.Add(this.chkAddAttachMailToAttachWI);
            this.groupBox1.Controls.Add(this.chkAddMailToWIAttach);
            this.groupBox1.Controls.Add(this.btnDefineMapping);
            this.groupBox1.Controls.Add(this.cbWorkItemTypes);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.chkCreateWorkItem);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbFormat
            // 
            resources.ApplyResources(this.cbFormat, "cbFormat");
            this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat.FormattingEnabled = true;
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.SelectedIndexChanged += new System.EventHandler(this.cbFormat_SelectedIndexChanged);
            // 
            // chkAddAttachMailToAttachWI
            // 
            resources.ApplyResources(this.chkAddAttachMailToAttachWI, "chkAddAttachMailToAttachWI");
            this.chkAddAttachMailToAttachWI.Name = "chkAddAttachMailToAttachWI";
            this.chkAddAttachMailToAttachWI.UseVisualStyleBackColor = true;
            this.chkAddAttachMailToAttachWI.CheckedChanged += new System.EventHandler(this.chkAddAttachMailToAttachWI_CheckedChanged);
            // 
            // chkAddMailToWIAttach
            // 
            resources.ApplyResources(this.chkAddMailToWIAttach, "chkAddMailToWIAttach");
            this.chkAddMailToWIAttach.Name = "chkAddMailToWIAttach";
            this.chkAddMailToWIAttach.UseVisualStyleBackColor = true;
            this.chkAddMailToWIAttach.CheckedChanged += new System.EventHandler(this.chkAddMailToWIAttach_CheckedChanged);
            // 
            // btnDefineMapping
            // 
            resources.ApplyResources(this.btnDefineMapping, "btnDefineMapping");
            this.btnDefineMapping.Name = "btnDefineMapping";
            this.btnDefineMapping.UseVisualStyleBackColor = true;
            this.btnDefineMapping.Click += new System.EventHandler(this.btnDefineMapping_Click);
            // 
            // cbWorkItemTypes
            // 
            resources.ApplyResources(this.cbWorkItemTypes, "cbWorkItemTypes");
            this.cbWorkItemTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWorkItemTypes.FormattingEnabled = true;
            this.cbWorkItemTypes.Name = "cbWorkItemTypes";
            this.cbWorkItemTypes.SelectedIndexChanged += new System.EventHandler(this.cbWorkItemTypes_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // chkCreateWorkItem
            // 
            resources.ApplyResources(this.chkCreateWorkItem, "chkCreateWorkItem");
            this.chkCreateWorkItem.Name = "chkCreateWorkItem";
            this.chkCreateWorkItem.UseVisualStyleBackColor = true;
            this.chkCreateWorkItem.CheckedChanged += new System.EventHandler(this.chkCreateWorkItem_CheckedChanged);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnRemoveLink
            // 
            resources.ApplyResources(this.btnRemoveLink, "btnRemoveLink");
            this.btnRemoveLink.Name = "btnRemoveLink";
            this.btnRemoveLink.UseVisualStyleBackColor = true;
            this.btnRemoveLink.Click += new System.EventHandler(this.btnRemoveLink_Click);
            // 
            // FolderLinkTeamProjectForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnRemoveLink);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnSelectTP);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FolderLinkTeamProjectForm";
            this.Load += new System.EventHandler(this.FolderLinkTeamProjectForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnSelectTP;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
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
    }
}
