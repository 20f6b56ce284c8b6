/*
 * Edits a CreateWIAction in a dialog. The constructor fills the work item type list from the named
 * project, preselects the type stored in the action's mapping, and offers the mail save formats.
 * Each control handler writes its value straight into the passed action, so changes take effect at
 * once and Cancel does not undo them. Callers read the edited action through the CreateWIAction
 * property.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Addin.Forms;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using FormatMail = OWIPlguin.FormatMail;


namespace Renlavio.Outlook.WorkItems.Extension
{
    internal partial class CreateWorkItemSettingsForm : Form
    {
		private WorkItemStore m_wiStore;
		private string m_projectName;
		private MAPIFolder m_folder;
		private CreateWIAction m_action;

		public CreateWIAction CreateWIAction
		{
			get
			{
				return m_action;
			}
		}

        /// <summary>
        /// With this constructor the fields stay null, so the handlers that use m_action or
        /// m_wiStore need the other constructor.
        /// </summary>
        public CreateWorkItemSettingsForm()
        {
            InitializeComponent();
        }

		public CreateWorkItemSettingsForm(WorkItemStore store, string projectName, 
			MAPIFolder folder, CreateWIAction action)
			: this()
		{
			m_wiStore = store;
			m_projectName = projectName;
			m_folder = folder;
			m_action = action;
			WorkItemTypeItem selected = null;
			string strWIType = null;
			// Without an action or mapping, strWIType stays null and no type is preselected, so
			// both buttons do nothing until the user picks one.
			if (action != null && action.Mapping != null)
			{
				strWIType = action.Mapping.WorkItemType;
			}
			foreach (WorkItemType wiType in m_wiStore.Projects[m_projectName].WorkItemTypes)
			{
				var item = new WorkItemTypeItem(wiType);
				cbWorkItemTypes.Items.Add(item);
				if (wiType.Name == strWIType)
					selected = item;
			}
			if (selected != null)
			{
				cbWorkItemTypes.SelectedItem = selected;				
			}
			// The rest of the constructor reads m_action directly, so action must not be null
			// here.
			cbFormat.Items.Add(new FormatMail(OlSaveAsType.olTXT, 
				"Text only (*.txt)"));
			cbFormat.Items.Add(new FormatMail(OlSaveAsType.olMSG, 
				"Outlook Message Format (*.msg)"));
			cbFormat.Items.Add(new FormatMail(OlSaveAsType.olMSGUnicode, 
				"Outlook Message Format - Unicode (*.msg)"));
			cbFormat.Items.Add(new FormatMail(OlSaveAsType.olHTML, 
				"HTML (*.htm;*.html)"));
			cbFormat.Items.Add(new FormatMail(OlSaveAsType.olMHTML, 
				"MHT Files (*.mht)"));
			// Selects the saved format, or the text format when none matches. Setting the index
			// raises cbFormat_SelectedIndexChanged, which writes the selection into m_action.FormatMail.
			int formatIndex = 0;
			for (int i = 0; i < cbFormat.Items.Count; i++)
			{
				if (((FormatMail)cbFormat.Items[i]).Format.ToString() == m_action.FormatMail)
					formatIndex = i;
			}
			cbFormat.SelectedIndex = formatIndex;
			// The check boxes show the saved options; their handlers write them back unchanged.
			checkBox1.Checked = m_action.AddMessageToAttachmentWI;
			chkAddAttachMailToAttachWI.Checked = m_action.AddMessageAttachments;
		}

		private void btnViewWIForm_Click(object sender, EventArgs e)
		{
			WorkItemTypeItem wiItem = cbWorkItemTypes.SelectedItem as WorkItemTypeItem;
			if (wiItem == null)
				return;
			WorkItemType wiType = wiItem.WorkItemType;
			// The new work item is not saved; it only lets the viewer show the fields of the
			// chosen type.
			WorkItem wi = new WorkItem(wiType);

			using (WIViewerForm wiViewer = new WIViewerForm(m_wiStore, wi))
			{
				wiViewer.ShowDialog();
			}
		}

		private void btnDefineMapping_Click(object sender, EventArgs e)
		{
			WorkItemTypeItem wiItem = cbWorkItemTypes.SelectedItem as WorkItemTypeItem;
			if (wiItem != null)
			{
				// The current mapping is passed in so the dialog can start from it.
				using(var defMapping = new DefineMappingForm(wiItem.WorkItemType, m_folder.Application,
					m_action.Mapping))
				{
					if (defMapping.ShowDialog() == DialogResult.OK)
					{
						m_action.Mapping = defMapping.Mapping;
						// Stamping the type name lets the constructor reselect this type the next
						// time the form opens.
						m_action.Mapping.WorkItemType = ((WorkItemTypeItem)cbWorkItemTypes.SelectedItem).WorkItemType.Name;
					}
				}
			}
		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			// The format list is enabled only while checkBox1 is checked.
			cbFormat.Enabled = checkBox1.Checked;
			m_action.AddMessageToAttachmentWI = checkBox1.Checked;
		}

		private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			FormatMail format = cbFormat.SelectedItem as FormatMail;
			if (format != null)
			{
				m_action.FormatMail = format.Format.ToString();
			}
		}

		private void chkAddAttachMailToAttachWI_CheckedChanged(object sender, EventArgs e)
		{
			m_action.AddMessageAttachments = chkAddAttachMailToAttachWI.Checked;
		}
	}
}
