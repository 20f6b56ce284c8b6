namespace OWIPlguin
{
    partial class OWIRibbonMail : Microsoft.Office.Tools.Ribbon.OfficeRibbon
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
            this.TeamTab = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.group1 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.splitButton1 = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.btnSelectTP = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.btnCreateWI = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.btnAttachWI = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.group2 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.btnSendAttachments = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.TeamTab.SuspendLayout();
            this.group1.SuspendLayout();
            this.group2.SuspendLayout();
            this.SuspendLayout();
            // 
            // TeamTab
            // 
            this.TeamTab.Groups.Add(this.group1);
            this.TeamTab.Groups.Add(this.group2);
            this.TeamTab.Label = "Team";
            this.TeamTab.Name = "TeamTab";
            // 
            // group1
            // 
            this.group1.Items.Add(this.splitButton1);
            this.group1.Items.Add(this.btnCreateWI);
            this.group1.Items.Add(this.btnAttachWI);
            this.group1.Label = "Work Items";
            this.group1.Name = "group1";
            // 
            // splitButton1
            // 
            this.splitButton1.Items.Add(this.btnSelectTP);
            this.splitButton1.Label = "splitButton1";
            this.splitButton1.Name = "splitButton1";
            // 
            // btnSelectTP
            // 
            this.btnSelectTP.Label = "Select Team Project...";
            this.btnSelectTP.Name = "btnSelectTP";
            this.btnSelectTP.ShowImage = true;
            this.btnSelectTP.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnSelectTP_Click);
            // 
            // btnCreateWI
            // 
            this.btnCreateWI.Label = "Create Work Item";
            this.btnCreateWI.Name = "btnCreateWI";
            this.btnCreateWI.ShowImage = true;
            this.btnCreateWI.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnCreateWI_Click);
            // 
            // btnAttachWI
            // 
            this.btnAttachWI.Label = "Attach to a Work Item";
            this.btnAttachWI.Name = "btnAttachWI";
            this.btnAttachWI.ShowImage = true;
            this.btnAttachWI.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnAttachWI_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.btnSendAttachments);
            this.group2.Label = "Team Portal";
            this.group2.Name = "group2";
            // 
            // btnSendAttachments
            // 
            this.btnSendAttachments.Label = "Send Attachments";
            this.btnSendAttachments.Name = "btnSendAttachments";
            this.btnSendAttachments.ShowImage = true;
            this.btnSendAttachments.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnSendAttachments_Click);
            // 
            // OWIRibbonMail
            // 
            this.Name = "OWIRibbonMail";
            this.RibbonType = "Microsoft.Outlook.Mail.Read";
            this.Tabs.Add(this.TeamTab);
            this.Load += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs>(this.OWIRibbonMail_Load);
            this.TeamTab.ResumeLayout(false);
            this.TeamTab.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.ResumeLayout(false);
        }

        internal Microsoft.Office.Tools.Ribbon.RibbonTab TeamTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton splitButton1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSelectTP;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCreateWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAttachWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSendAttachments;
    }
}
