/*
 * Keeps the older OWIPlguin.Forms names for forms whose code lives in Outlook.WorkItems.Extension.
 * Each class here derives from the form of the same name and adds no members besides constructors,
 * which pass their arguments on unchanged. Code written against the older names thus gets the
 * newer classes' behaviour.
 */
using System;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace OWIPlguin.Forms
{
    /// <summary>
    /// The older name of <see cref="global::Outlook.WorkItems.Extension.Controls.ErrorForm"/>.
    /// </summary>
    internal class ErrorForm : global::Outlook.WorkItems.Extension.Controls.ErrorForm
    {
        /// <summary>
        /// This class and the report viewer are internal, so only this assembly can use those two
        /// older names; the other classes here are public.
        /// </summary>
        public ErrorForm(Exception exception)
            : base(exception)
        {
        }
    }

    /// <summary>
    /// The older name of <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.SelectTeamProjectForm"/>.
    /// </summary>
    public class SelectTeamProjectForm : global::Outlook.WorkItems.Extension.Addin.Forms.SelectTeamProjectForm
    {
    }

    /// <summary>
    /// The older name of <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.TeamReportViewerForm"/>.
    /// </summary>
    internal class TeamReportViewerForm : global::Outlook.WorkItems.Extension.Addin.Forms.TeamReportViewerForm
    {
    }

    /// <summary>
    /// The older name of <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.SelectWorkItemForm"/>.
    /// </summary>
    public class SelectWorkItemForm : global::Outlook.WorkItems.Extension.Addin.Forms.SelectWorkItemForm
    {
        /// <summary>
        /// All three arguments go to the base selection dialog as given; nothing is checked here,
        /// so null or empty values are left to the base class.
        /// </summary>
        public SelectWorkItemForm(WorkItemStore store, string projectName, string subject)
            : base(store, projectName, subject)
        {
        }
    }

    /// <summary>
    /// The older name of <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.UploadAttachmentsForm"/>.
    /// </summary>
    public class UploadAttachmentsForm : global::Outlook.WorkItems.Extension.Addin.Forms.UploadAttachmentsForm
    {
        /// <summary>
        /// The two overloads mirror the base ones: this one takes an Outlook attachments
        /// collection, and the next takes a whole mail item.
        /// </summary>
        public UploadAttachmentsForm(WorkItemStore store, string projectName, Microsoft.Office.Interop.Outlook.Attachments attachments)
            : base(store, projectName, attachments)
        {
        }

        public UploadAttachmentsForm(WorkItemStore store, string projectName, Microsoft.Office.Interop.Outlook.MailItem mailItem)
            : base(store, projectName, mailItem)
        {
        }
    }

    /// <summary>
    /// The older name of <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.WIViewerForm"/>.
    /// </summary>
    public class WIViewerForm : global::Outlook.WorkItems.Extension.Addin.Forms.WIViewerForm
    {
        /// <summary>
        /// The three overloads match the base viewer's: an existing work item, the same with an
        /// explicit editable flag, or a project name with no work item.
        /// </summary>
        public WIViewerForm(WorkItemStore store, WorkItem workItem)
            : base(store, workItem)
        {
        }

        public WIViewerForm(WorkItemStore store, WorkItem workItem, bool editable)
            : base(store, workItem, editable)
        {
        }

        public WIViewerForm(WorkItemStore store, string projectName)
            : base(store, projectName)
        {
        }
    }
}
