using System.Linq;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace OWIPlguin.Forms
{
    /// <summary>
    /// The older name of <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.InsertWorkItemDataSettingsForm"/>,
    /// for one team project and one work item.
    /// </summary>
    public class InsertWorkItemDataSettingsForm : global::Outlook.WorkItems.Extension.Addin.Forms.InsertWorkItemDataSettingsForm
    {
        public InsertWorkItemDataSettingsForm(WorkItemStore store, string projectName)
            : base(projectName)
        {
            WorkItemStore = store;
        }

        /// <summary>
        /// The first ticked work item; <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.InsertWorkItemDataSettingsForm.FieldsToInsert"/> are its fields.
        /// </summary>
        public WorkItem SelectedWorkItem
        {
            get { return SelectedWorkItems.FirstOrDefault(); }
        }
    }
}
