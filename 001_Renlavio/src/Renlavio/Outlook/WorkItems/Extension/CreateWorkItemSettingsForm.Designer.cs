namespace Renlavio.Outlook.WorkItems.Extension
{
    internal partial class CreateWorkItemSettingsForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateWorkItemSettingsForm));
            this.label1 = new System.Windows.Forms.Label();
            this.cbWorkItemTypes = new System.Windows.Forms.ComboBox();
            this.btnDefineMapping = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.chkAddAttachMailToAttachWI = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbFormat = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnViewWIForm = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbWorkItemTypes
            // 
            resources.ApplyResources(this.cbWorkItemTypes, "cbWorkItemTypes");
            this.cbWorkItemTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWorkItemTypes.FormattingEnabled = true;
            this.cbWorkItemTypes.Name = "cbWorkItemTypes";
            // 
            // btnDefineMapping
            // 
            resources.ApplyResources(this.btnDefineMapping, "btnDefineMapping");
            this.btnDefineMapping.Name = "btnDefineMapping";
            this.btnDefineMapping.UseVisualStyleBackColor = true;
            this.btnDefineMapping.Click += new System.EventHandler(this.btnDefineMapping_Click);
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // chkAddAttachMailToAttachWI
            // 
            resources.ApplyResources(this.chkAddAttachMailToAttachWI, "chkAddAttachMailToAttachWI");
            this.chkAddAttachMailToAttachWI.Name = "chkAddAttachMailToAttachWI";
            this.chkAddAttachMailToAttachWI.UseVisualStyleBackColor = true;
            this.chkAddAttachMailToAttachWI.CheckedChanged += new System.EventHandler(this.chkAddAttachMailToAttachWI_CheckedChanged);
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
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnViewWIForm
            // 
            resources.ApplyResources(this.btnViewWIForm, "btnViewWIForm");
            this.btnViewWIForm.Name = "btnViewWIForm";
            this.btnViewWIForm.UseVisualStyleBackColor = true;
            this.btnViewWIForm.Click += new System.EventHandler(this.btnViewWIForm_Click);
            // 
            // CreateWorkItemSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnViewWIForm);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbFormat);
            this.Controls.Add(this.chkAddAttachMailToAttachWI);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.btnDefineMapping);
            this.Controls.Add(this.cbWorkItemTypes);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateWorkItemSettingsForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbWorkItemTypes;
        private System.Windows.Forms.Button btnDefineMapping;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox chkAddAttachMailToAttachWI;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbFormat;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnViewWIForm;
    }
}
