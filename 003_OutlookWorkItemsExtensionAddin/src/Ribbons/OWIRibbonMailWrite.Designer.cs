namespace Outlook.WorkItems.Extension.Addin.Ribbons
{
    partial class OWIRibbonMailWrite : Microsoft.Office.Tools.Ribbon.OfficeRibbon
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OWIRibbonMailWrite));
            this.TeamReadTab = new Microsoft.Office.Tools.Ribbon.RibbonTab();
            this.group1 = new Microsoft.Office.Tools.Ribbon.RibbonGroup();
            this.btnInsertWorkItem = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.button1 = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.btnAttachDocument = new Microsoft.Office.Tools.Ribbon.RibbonButton();
            this.TeamReadTab.SuspendLayout();
            this.group1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TeamReadTab
            // 
            this.TeamReadTab.Groups.Add(this.group1);
            this.TeamReadTab.Label = "Team";
            this.TeamReadTab.Name = "TeamReadTab";
            // 
            // group1
            // 
            this.group1.Items.Add(this.btnInsertWorkItem);
            this.group1.Items.Add(this.btnAttachDocument);
            this.group1.Items.Add(this.button1);
            this.group1.Label = "Include";
            this.group1.Name = "group1";
            // 
            // btnInsertWorkItem
            // 
            this.btnInsertWorkItem.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnInsertWorkItem.Image = ((System.Drawing.Image)(resources.GetObject("btnInsertWorkItem.Image")));
            this.btnInsertWorkItem.Label = "Insert Work Items";
            this.btnInsertWorkItem.Name = "btnInsertWorkItem";
            this.btnInsertWorkItem.ShowImage = true;
            this.btnInsertWorkItem.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnInsertWorkItem_Click);
            // 
            // button1
            // 
            this.button1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Label = "Attach Reports";
            this.button1.Name = "button1";
            this.button1.ShowImage = true;
            this.button1.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button1_Click);
            // 
            // btnAttachDocument
            // 
            this.btnAttachDocument.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAttachDocument.Image = ((System.Drawing.Image)(resources.GetObject("btnAttachDocument.Image")));
            this.btnAttachDocument.Label = "Attach Documents";
            this.btnAttachDocument.Name = "btnAttachDocument";
            this.btnAttachDocument.ShowImage = true;
            this.btnAttachDocument.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button2_Click);
            // 
            // OWIRibbonMailWrite
            // 
            this.Name = "OWIRibbonMailWrite";
            this.RibbonType = "Microsoft.Outlook.Mail.Compose";
            this.Tabs.Add(this.TeamReadTab);
            this.Load += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs>(this.OWIRibbonMailWrite_Load);
            this.TeamReadTab.ResumeLayout(false);
            this.TeamReadTab.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab TeamReadTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnInsertWorkItem;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton button1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAttachDocument;
    }
}
