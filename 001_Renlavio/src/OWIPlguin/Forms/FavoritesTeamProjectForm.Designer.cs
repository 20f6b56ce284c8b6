namespace OWIPlguin.Forms
{
    partial class FavoritesTeamProjectForm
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
            this.lvFavorites = new System.Windows.Forms.ListView();
            this.colServer = new System.Windows.Forms.ColumnHeader();
            this.colProject = new System.Windows.Forms.ColumnHeader();
            this.colDefault = new System.Windows.Forms.ColumnHeader();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnAlerts = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvFavorites
            // 
            this.lvFavorites.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colServer,
            this.colProject,
            this.colDefault});
            this.lvFavorites.FullRowSelect = true;
            this.lvFavorites.HideSelection = false;
            this.lvFavorites.Location = new System.Drawing.Point(12, 12);
            this.lvFavorites.MultiSelect = false;
            this.lvFavorites.Name = "lvFavorites";
            this.lvFavorites.Size = new System.Drawing.Size(380, 200);
            this.lvFavorites.TabIndex = 0;
            this.lvFavorites.View = System.Windows.Forms.View.Details;
            this.lvFavorites.SelectedIndexChanged += new System.EventHandler(this.lvFavorites_SelectedIndexChanged);
            // 
            // colServer
            // 
            this.colServer.Text = "Server";
            this.colServer.Width = 140;
            // 
            // colProject
            // 
            this.colProject.Text = "Team project";
            this.colProject.Width = 170;
            // 
            // colDefault
            // 
            this.colDefault.Text = "Default";
            this.colDefault.Width = 60;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(402, 12);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add...";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(402, 41);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(100, 23);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(402, 70);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(100, 23);
            this.btnDefault.TabIndex = 3;
            this.btnDefault.Text = "Set as default";
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnAlerts
            // 
            this.btnAlerts.Location = new System.Drawing.Point(402, 99);
            this.btnAlerts.Name = "btnAlerts";
            this.btnAlerts.Size = new System.Drawing.Size(100, 23);
            this.btnAlerts.TabIndex = 4;
            this.btnAlerts.Text = "Alerts...";
            this.btnAlerts.Click += new System.EventHandler(this.btnAlerts_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(402, 189);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            // 
            // FavoritesTeamProjectForm
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(514, 224);
            this.Controls.Add(this.lvFavorites);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnAlerts);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FavoritesTeamProjectForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Manage Team Projects";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView lvFavorites;
        private System.Windows.Forms.ColumnHeader colServer;
        private System.Windows.Forms.ColumnHeader colProject;
        private System.Windows.Forms.ColumnHeader colDefault;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnAlerts;
        private System.Windows.Forms.Button btnClose;
    }
}
