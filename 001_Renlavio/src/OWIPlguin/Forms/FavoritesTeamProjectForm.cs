/*
 * Lets the user manage the favourite team projects kept by FavoritesTeamProjectManager. Each
 * change goes to the manager, and then FillList rebuilds the list view from it, so the view holds
 * no edits of its own. Each row's Tag carries its FavoriteTeamProject, which Selected reads back
 * for the remove, default and alerts buttons.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Managers;

namespace OWIPlguin.Forms
{
    /// <summary>
    /// Lists the favourite team projects: add, remove, set the default, edit the project alerts.
    /// </summary>
    internal partial class FavoritesTeamProjectForm : Form
    {
        public FavoritesTeamProjectForm()
        {
            InitializeComponent();
            FillList();
        }

        private FavoriteTeamProject Selected
        {
            get
            {
                // The list is single-select, so the first selected row is the selection; the
                // result is null when no row is selected.
                return lvFavorites.SelectedItems.Count > 0 ? (FavoriteTeamProject)lvFavorites.SelectedItems[0].Tag : null;
            }
        }

        private void FillList()
        {
            lvFavorites.Items.Clear();
            foreach (FavoriteTeamProject ftp in FavoritesTeamProjectManager.GetFavoritesProjects())
            {
                ListViewItem item = new ListViewItem(new string[] { ftp.TeamServerName, ftp.TeamProjectName, ftp.IsDefault ? "Yes" : "" });
                item.Tag = ftp;
                lvFavorites.Items.Add(item);
            }
            // Clearing the items leaves no selection, so the button states are refreshed by hand.
            // The remove, default and alerts buttons stay disabled until a row is picked.
            lvFavorites_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void lvFavorites_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnRemove.Enabled = btnDefault.Enabled = btnAlerts.Enabled = Selected != null;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (SelectTeamProjectForm form = new SelectTeamProjectForm())
            {
                // Adds only on OK, and only when no favourite has the same server URI and project
                // name; a duplicate is dropped without a message.
                if (form.ShowDialog(this) == DialogResult.OK
                    && !FavoritesTeamProjectManager.GetFavoritesProjects().Any(f => f.TeamServerUri == form.ServerUri && f.TeamProjectName == form.ProjectName))
                {
                    FavoritesTeamProjectManager.AddFavoriteProject(new FavoriteTeamProject()
                    {
                        TeamServerName = form.ServerName,
                        TeamServerUri = form.ServerUri,
                        TeamProjectName = form.ProjectName
                    });
                    FillList();
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            FavoritesTeamProjectManager.RemoveFavoriteProject(Selected);
            FillList();
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            FavoritesTeamProjectManager.DefineAsDefault(Selected);
            // Rebuilding after the change shows the Default column as the manager now holds it.
            FillList();
        }

        private void btnAlerts_Click(object sender, EventArgs e)
        {
            FavoriteTeamProject ftp = Selected;
            // Connects to the project's collection from the saved server URI to get the work item
            // store that the alert settings dialog needs.
            WorkItemStore store = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(ftp.TeamServerUri)).GetService<WorkItemStore>();
            global::Outlook.WorkItems.Extension.Controls.AlertSettings.ShowDialog(ftp.TeamServerName, ftp.TeamProjectName, store);
        }
    }
}
