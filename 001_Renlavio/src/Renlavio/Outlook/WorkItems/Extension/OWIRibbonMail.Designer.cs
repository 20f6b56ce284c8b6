namespace Renlavio.Outlook.WorkItems.Extension
{
    partial class OWIRibbonMail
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OWIRibbonMail));
            this.TeamTab = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.group1 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.splitButton1 = new Microsoft.Office.Tools.Ribbon.RibbonSplitButton();
            this.btnSelectTP = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator2 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.btnCreateWI = new Microsoft.Office.Tools.Ribbon.RibbonDropDown();
            this.btnAttachWI = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.btnOpenAttachedWI = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.separator1 = new Microsoft.Office.Tools.Ribbon.RibbonSeparator();
            this.btnRelatedWI = new Microsoft.Office.Tools.Ribbon.RibbonButton();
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
            this.btnOpenAttachedWI.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnOpenAttachedWI_Click);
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
            this.btnRelatedWI.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnRelatedWI_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.btnSendAttachments);
            this.group2.Label = "Team Portal";
            this.group2.Name = "group2";
            // 
            // btnSendAttachments
            // 
            this.btnSendAttachments.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnSendAttachments.Image = ((System.Drawing.Image)(resources.GetObject("btnSendAttachments.Image")));
            this.btnSendAttachments.Label = "Send Attachments";
            this.btnSendAttachments.Name = "btnSendAttachments";
            this.btnSendAttachments.ScreenTip = "Send attachments of mail message to Team Portal WSS";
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

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab TeamTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonSplitButton splitButton1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSelectTP;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAttachWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSendAttachments;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator2;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator1;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown btnCreateWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnOpenAttachedWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRelatedWI;
    }
}
