/*
 * Lets the user pick a work item of one team project, either by typing its id or by running one of
 * the project's stored queries, and set the name and save format of the file the Outlook item is
 * written to. The constructor fills both combo boxes and restores the query chosen last time from
 * the user settings. Either way of finding items ends in ShowWorkItems, which lists the results
 * with each WorkItem kept in its row's Tag. OK reads the selected row back into SelectedWorkItem.
 * Callers then read FileName, FileFormat and AddMailAttachments.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using OWIPlguin;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// Chooses a work item of a team project, by id or from one of its stored queries, and the
    /// file name and format the Outlook item is saved in before it is attached to it.
    /// </summary>
    public partial class SelectWorkItemForm : Form
    {
        private WorkItemStore m_store;
        private string m_projectName;

        public SelectWorkItemForm(WorkItemStore store, string projectName, string subject)
        {
            InitializeComponent();
            m_store = store;
            m_projectName = projectName;
            // Splits the subject on characters not allowed in file names and joins the pieces with
            // underscores, so "Re: a/b" becomes "Re_ a_b"; a null subject gives "item".
            txtFileName.Text = string.Join("_", (subject ?? "item").Split("\\/:*?\"<>|".ToCharArray()));
            cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olMSG, "Outlook Message Format (*.msg)"));
            cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olMSGUnicode, "Outlook Message Format - Unicode (*.msg)"));
            cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olTXT, "Text only (*.txt)"));
            cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olHTML, "HTML (*.htm;*.html)"));
            cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olMHTML, "MHT Files (*.mht)"));
            // FileName and FileFormat read SelectedItem without a null check, so a format is
            // selected from the start.
            cbFormat.SelectedIndex = 0;
            try
            {
                // A missing project name or a server failure throws here and ends up in the error
                // dialog with the query list partly or wholly empty.
                foreach (StoredQuery query in store.Projects[projectName].StoredQueries)
                {
                    int index = cbQueries.Items.Add(new QueryItem(query));
                    // If several queries have the saved name, the last one wins; if none match, no
                    // query is selected.
                    if (query.Name == Properties.Settings.Default.SelectedQuery)
                    {
                        cbQueries.SelectedIndex = index;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        /// <summary>
        /// The chosen work item.
        /// </summary>
        public WorkItem SelectedWorkItem { get; private set; }

        /// <summary>
        /// The file name to save the item in, with the extension of <see cref="FileFormat"/>.
        /// </summary>
        public string FileName
        {
            get
            {
                string text = cbFormat.SelectedItem.ToString();
                // Takes the first pattern after "(*" up to ';' or ')': for a text of "HTML
                // (*.htm;*.html)" the substring is ".htm;*.html)", giving ".htm" after the typed
                // name.
                return txtFileName.Text + text.Substring(text.IndexOf("(*") + 2).Split(';', ')')[0];
            }
        }

        /// <summary>
        /// The format to save the item in.
        /// </summary>
        public Outlook.OlSaveAsType FileFormat
        {
            get { return ((FormatMail)cbFormat.SelectedItem).Format; }
        }

        /// <summary>
        /// Whether the item's own attachments go to the work item too.
        /// </summary>
        public bool AddMailAttachments
        {
            get { return chkAttachments.Checked; }
        }

        /// <summary>
        /// Runs a stored query of the project.
        /// </summary>
        internal static WorkItemCollection RunQuery(WorkItemStore store, string projectName, StoredQuery query)
        {
            // The table supplies the project name as the value of the query's "project" parameter.
            return store.Query(query.QueryText, new Hashtable { { "project", projectName } });
        }

        internal static void ShowError(Exception ex)
        {
            // The using block disposes the dialog once it is closed.
            using (Controls.ErrorForm form = new Controls.ErrorForm(ex))
            {
                form.ShowDialog();
            }
        }

        private void ShowWorkItems(IEnumerable workItems)
        {
            lvWorkItems.Items.Clear();
            foreach (WorkItem workItem in workItems)
            {
                lvWorkItems.Items.Add(new ListViewItem(new[] { workItem.Id.ToString(), workItem.Title }) { Tag = workItem });
            }
            // A single result, such as a lookup by id, is selected at once so OK can be pressed
            // directly.
            if (lvWorkItems.Items.Count == 1)
            {
                lvWorkItems.Items[0].Selected = true;
            }
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            try
            {
                // A non-numeric id makes int.Parse throw, and the error dialog shows it; the
                // earlier list stays as it was.
                ShowWorkItems(new[] { m_store.GetWorkItem(int.Parse(txtId.Text)) });
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        private void cbQueries_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                StoredQuery query = ((QueryItem)cbQueries.SelectedItem).StoredQuery;
                ShowWorkItems(RunQuery(m_store, m_projectName, query));
                // The query name is remembered only after it ran without error, and it reaches
                // disk only when OK saves the settings.
                Properties.Settings.Default.SelectedQuery = query.Name;
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lvWorkItems.SelectedItems.Count == 0 || txtFileName.Text.Length == 0)
            {
                MessageBox.Show("Select a work item and give a file name.");
                return;
            }
            // The Tag holds the WorkItem stored by ShowWorkItems; only the first selected row
            // counts.
            SelectedWorkItem = (WorkItem)lvWorkItems.SelectedItems[0].Tag;
            Properties.Settings.Default.Save();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
