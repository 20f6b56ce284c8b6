namespace OWIPlguin.Ribbons
{
    partial class OWIRibbonTask : Microsoft.Office.Tools.Ribbon.OfficeRibbon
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OWIRibbonTask));
            this.tab1 = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.group1 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.splitButton1 = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.btnSelectTP = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator2 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.btnCreateWI = new Microsoft.Office.Tools.Ribbon.RibbonDropDown();
            this.btnAttachWI = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.btnOpenAttachedWI = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator1 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.btnRelatedWI = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.group3 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.button1 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.group2 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.btnSendAttachments = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.button2 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.tab1.SuspendLayout();
            this.group1.SuspendLayout();
            this.group3.SuspendLayout();
            this.group2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab1
            // 
            this.tab1.Groups.Add(this.group1);
            this.tab1.Groups.Add(this.group3);
            this.tab1.Groups.Add(this.group2);
            this.tab1.Label = "Team";
            this.tab1.Name = "tab1";
            // 
            // group1
            // 
            this.group1.Items.Add(this.splitButton1);
            this.group1.Items.Add(this.separator2);
            this.group1.Items.Add(this.btnCreateWI);
            this.group1.Items.Add(this.btnAttachWI);
            this.group1.Items.Add(this.btnOpenAttachedWI);
            this.group1.Items.Add(this.separator1);
            this.group1.Items.Add(this.btnRelatedWI);
            this.group1.Label = "Work Items";
            this.group1.Name = "group1";
            // 
            // splitButton1
            // 
            this.splitButton1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.splitButton1.Image = ((System.Drawing.Image)(resources.GetObject("splitButton1.Image")));
            this.splitButton1.Items.Add(this.btnSelectTP);
            this.splitButton1.Label = "splitButton1";
            this.splitButton1.Name = "splitButton1";
            this.splitButton1.ScreenTip = "Select Team Project";
            // 
            // btnSelectTP
            // 
            this.btnSelectTP.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectTP.Image")));
            this.btnSelectTP.Label = "Select Team Project...";
            this.btnSelectTP.Name = "btnSelectTP";
            this.btnSelectTP.ShowImage = true;
            this.btnSelectTP.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnSelectTP_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            // 
            // btnCreateWI
            // 
            this.btnCreateWI.Image = ((System.Drawing.Image)(resources.GetObject("btnCreateWI.Image")));
            this.btnCreateWI.Label = "Create";
            this.btnCreateWI.Name = "btnCreateWI";
            this.btnCreateWI.ScreenTip = "Create new Work Item";
            this.btnCreateWI.ShowImage = true;
            this.btnCreateWI.SelectionChanged += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnCreateWI_SelectionChanged);
            // 
            // btnAttachWI
            // 
            this.btnAttachWI.Description = "Attach mail message or attachments to a Work Item";
            this.btnAttachWI.Image = ((System.Drawing.Image)(resources.GetObject("btnAttachWI.Image")));
            this.btnAttachWI.Label = "Attach to a Work Item";
            this.btnAttachWI.Name = "btnAttachWI";
            this.btnAttachWI.ScreenTip = "Attach mail message or attachments to a Work Item";
            this.btnAttachWI.ShowImage = true;
            this.btnAttachWI.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnAttachWI_Click);
            // 
            // btnOpenAttachedWI
            // 
            this.btnOpenAttachedWI.Label = "Open Attached Work Item";
            this.btnOpenAttachedWI.Name = "btnOpenAttachedWI";
            this.btnOpenAttachedWI.Visible = false;
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            // 
            // btnRelatedWI
            // 
            this.btnRelatedWI.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnRelatedWI.Image = ((System.Drawing.Image)(resources.GetObject("btnRelatedWI.Image")));
            this.btnRelatedWI.Label = "Related Work Items";
            this.btnRelatedWI.Name = "btnRelatedWI";
            this.btnRelatedWI.ScreenTip = "Find Related Work Items";
            this.btnRelatedWI.ShowImage = true;
            // 
            // group3
            // 
            this.group3.Items.Add(this.button1);
            this.group3.Label = "Reports";
            this.group3.Name = "group3";
            // 
            // button1
            // 
            this.button1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Label = "Insert Report";
            this.button1.Name = "button1";
            this.button1.ShowImage = true;
            this.button1.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button1_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.btnSendAttachments);
            this.group2.Items.Add(this.button2);
            this.group2.Label = "Team Portal";
            this.group2.Name = "group2";
            // 
            // btnSendAttachments
            // 
            this.btnSendAttachments.Image = ((System.Drawing.Image)(resources.GetObject("btnSendAttachments.Image")));
            this.btnSendAttachments.Label = "Send Attachments to Team Portal";
            this.btnSendAttachments.Name = "btnSendAttachments";
            this.btnSendAttachments.ScreenTip = "Send attachments of mail message to Team Portal WSS";
            this.btnSendAttachments.ShowImage = true;
            this.btnSendAttachments.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnSendAttachments_Click);
            // 
            // button2
            // 
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.Label = "Attach Document to Task";
            this.button2.Name = "button2";
            this.button2.ShowImage = true;
            this.button2.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button2_Click);
            // 
            // OWIRibbonTask
            // 
            this.Name = "OWIRibbonTask";
            this.RibbonType = "Microsoft.Outlook.Task";
            this.Tabs.Add(this.tab1);
            this.Load += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs>(this.OWIRibbonTask_Load);
            this.tab1.ResumeLayout(false);
            this.tab1.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.ResumeLayout(false);
        }

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tab1;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton splitButton1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSelectTP;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator2;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown btnCreateWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAttachWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnOpenAttachedWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRelatedWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSendAttachments;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button2;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button1;
    }
}
