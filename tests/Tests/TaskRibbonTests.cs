/*
 * Drives the two task ribbon classes, OldRibbon and AddinRibbon, through an AddInSession on the
 * first item of the Tasks folder, then checks the work items and portal files they produce.
 * Answers for dialogs go to Dialogs.Answer before the click that opens them, in the order the
 * dialogs appear. Dialogs.Until waits for ribbon state that fills in after a click. OpenOn,
 * AttachDocumentsAndReport and AttachToWorkItem4 hold the button steps both ribbons share, so each
 * pair of tests runs the same steps on either class.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Reporting.WinForms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Managers;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Xunit;
using AddinRibbon = Outlook.WorkItems.Extension.Addin.Ribbons.OWIRibbonTask;
using OldRibbon = OWIPlguin.Ribbons.OWIRibbonTask;

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// The two task ribbons on the sample task.
    /// </summary>
    public class TaskRibbonTests
    {
        /// <summary>
        /// Returns the first item of the Tasks folder. Tests call this again after a ribbon has
        /// written to the task.
        /// </summary>
        private static TaskItem Task(AddInSession outlook)
        {
            return (TaskItem)outlook.Folder("Tasks").Items[1];
        }

        /// <summary>Whether both task ribbons of the ribbon's inspector show the project.</summary>
        private static bool Shows(OfficeRibbon ribbon, string project)
        {
            // Checks every ribbon of the inspector this ribbon belongs to, not only this one, by
            // the label of its splitButton1.
            return ((Inspector)ribbon.Context).Ribbons.All(r => ((RibbonButton)r.FindControl("splitButton1")).Label == project);
        }

        private static void Click(OfficeRibbon ribbon, string button)
        {
            ((RibbonButton)ribbon.FindControl(button)).PerformClick();
        }

        /// <summary>Opens the task, selects the project on the ribbon and returns the ribbon.</summary>
        private static T OpenOn<T>(AddInSession outlook, TaskItem task, string project) where T : OfficeRibbon
        {
            T ribbon = outlook.Open<T>(task);
            // Registered before the btnSelectTP click that opens the selection dialog.
            Dialogs.Answer(select =>
            {
                select.Select("team.example", project);
                select.Press("btnOk");
            });
            Click(ribbon, "btnSelectTP");
            // The create drop-down fills after the click. More than one item means the project's
            // work item types are there.
            Dialogs.Until(() => ((RibbonDropDown)ribbon.FindControl("btnCreateWI")).Items.Count > 1);
            return ribbon;
        }

        private static void Create(OfficeRibbon ribbon, string type)
        {
            var create = (RibbonDropDown)ribbon.FindControl("btnCreateWI");
            // Selects by position, using the index of the item whose label equals the type name.
            create.PerformSelect(create.Items.Select(i => i.Label).ToList().IndexOf(type));
        }

        /// <summary>
        /// Attaches the portal's Readme to the task as a file, then as a link, inserts a report and
        /// sends the task's attachments to the portal, as the ribbon's buttons do.
        /// </summary>
        private static void AttachDocumentsAndReport(OfficeRibbon ribbon, TaskItem task)
        {
            // The first pass attaches Readme.txt as a file, and the second inserts it into the
            // body as an HTML link. Afterwards the body starts with that quoted file link.
            foreach (bool asLink in new[] { false, true })
            {
                Dialogs.Answer(documents =>
                {
                    documents.Select("team.example", "Sample", "Documents", "Shared Documents", "Readme.txt").Checked = true;
                    documents.Find<CheckBox>("chkInsertAsHtmlLink").Checked = asLink;
                    documents.Press("btnOk");
                });
                Click(ribbon, "button2");
            }
            Assert.StartsWith("\"file://", task.Body);
            Assert.Contains("Readme.txt\" \r\nCheck the release notes", task.Body);
            // Exporting the Work Items report as CSV and clicking button1 adds it as an
            // attachment. The link pass added none, so exactly two names remain.
            Dialogs.Answer(viewer =>
            {
                viewer.Select("team.example", "Sample", "Reports", "Work Items");
                viewer.Find<ReportViewer>("reportViewer1").Export("CSV");
            });
            Click(ribbon, "button1");
            Assert.Equal(new[] { "Readme.txt", "Work Items.csv" }, task.Attachments.Cast<Microsoft.Office.Interop.Outlook.Attachment>().Select(a => a.FileName));

            // Sends the task's attachments to the Specifications folder of Sample's Shared
            // Documents.
            Dialogs.Answer(upload =>
            {
                upload.Select("team.example", "Sample", "Documents", "Shared Documents", "Specifications");
                upload.Press("btnUpload");
            });
            Click(ribbon, "btnSendAttachments");
        }

        /// <summary>Attaches the task (and its attachments) to work item 4; returns the names attached to it.</summary>
        private static string[] AttachToWorkItem4(OfficeRibbon ribbon, bool withAttachments)
        {
            // Finds work item 4 by id. The check box decides whether the task's own attachments go
            // with it. The names on work item 4 are read back sorted.
            Dialogs.Answer(select =>
            {
                select.Find<TextBox>("txtId").Text = "4";
                select.Press("btnFind");
                select.Find<CheckBox>("chkAttachments").Checked = withAttachments;
                select.Press("btnOk");
            });
            Click(ribbon, "btnAttachWI");
            return new WorkItemStore(ManagersTests.ServerUri).GetWorkItem(4).Attachments.Cast<Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment>().Select(a => a.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ProjectComesFromTheTaskItsFolderLinkOrTheDefaultFavourite()
        {
            // The ribbon falls back to this default favourite when neither the task nor its folder
            // names a project.
            var favourite = new FavoriteTeamProject { TeamServerName = "team.example", TeamServerUri = ManagersTests.ServerUri, TeamProjectName = "Renlavio.CRMExtensions", IsDefault = true };
            FavoritesTeamProjectManager.AddFavoriteProject(favourite);
            try
            {
                using (var outlook = new AddInSession())
                {
                    OfficeRibbon ribbon = outlook.Open<OldRibbon>(Task(outlook));
                    Dialogs.Until(() => Shows(ribbon, "Renlavio.CRMExtensions"));

                    // After the Tasks folder is linked to Sample, the reopened ribbon shows Sample
                    // instead of the favourite, with three entries in the create drop-down.
                    TeamProjectLinksManager.AddTeamProjectLink("Mailbox/Tasks", "Mailbox", "team.example", ManagersTests.ServerUri, "Sample", null, null);
                    ribbon = outlook.Open<OldRibbon>(Task(outlook));
                    Dialogs.Until(() => Shows(ribbon, "Sample") && ((RibbonDropDown)ribbon.FindControl("btnCreateWI")).Items.Count == 3);

                    // Picking a project on the ribbon stores it on the task as the TeamProject
                    // property. That property wins over the folder link when the task is reopened.
                    OpenOn<OldRibbon>(outlook, Task(outlook), "Renlavio.CRMExtensions");
                    Assert.Equal("Renlavio.CRMExtensions", Task(outlook).ItemProperties["TeamProject"].Value);
                    ribbon = outlook.Open<OldRibbon>(Task(outlook));
                    Dialogs.Until(() => Shows(ribbon, "Renlavio.CRMExtensions") && ribbon.FindControl("btnAttachWI").Enabled);
                }
            }
            finally
            {
                // Both are removed so the shared application data folder holds neither for later
                // tests.
                TeamProjectLinksManager.RemoveProjectLink("Mailbox/Tasks");
                FavoritesTeamProjectManager.RemoveFavoriteProject(favourite);
            }
        }

        [Fact]
        public void OldRibbonCreatesAWorkItemFromTheTask()
        {
            using (var outlook = new AddInSession())
            {
                OfficeRibbon ribbon = OpenOn<OldRibbon>(outlook, Task(outlook), "Sample");
                // Answered in advance for the dialog shown after the work item is created.
                Dialogs.Answer(viewer => viewer.Press("btnOk"));
                // The old ribbon needs no mapping: work item 5 takes the task's subject as its
                // title. The task's RelatedWIIds ends with a semicolon.
                Create(ribbon, "Task");

                WorkItem wi = new WorkItemStore(ManagersTests.ServerUri).GetWorkItem(5);
                Assert.Equal("Review release notes", wi.Title);
                Assert.Equal("Sample", wi.Fields["System.TeamProject"].Value);
                Assert.Equal("5;", Task(outlook).ItemProperties["RelatedWIIds"].Value);
            }
        }

        [Fact]
        public void OldRibbonAttachesTheTaskDocumentsAndAReport()
        {
            // The task is saved into the application data folder, which Windows always has.
            Directory.CreateDirectory(Sandbox.AppData);
            using (var outlook = new AddInSession())
            {
                TaskItem task = Task(outlook);
                OfficeRibbon ribbon = OpenOn<OldRibbon>(outlook, task, "Sample");
                AttachDocumentsAndReport(ribbon, task);
                // The uploaded report file shows the attachments reached the portal library.
                Assert.True(File.Exists(Path.Combine(outlook.Server, "portal/Sample/Shared Documents/Specifications/Work Items.csv")));

                // Without attachments, work item 4 receives only the task, saved as a .msg named
                // after its subject.
                Assert.Equal(new[] { "Review release notes.msg" }, AttachToWorkItem4(ribbon, false));
            }
        }

        [Fact]
        public void AddinRibbonCreatesAWorkItemMappedFromTheTask()
        {
            using (var outlook = new AddInSession())
            {
                OfficeRibbon ribbon = OpenOn<AddinRibbon>(outlook, Task(outlook), "Sample");
                // Two answers in order: first the mapping dialog, then the viewer after creation.
                Dialogs.Answer(
                    mapping =>
                    {
                        // Column 0 holds the work item field, column 1 the task property to copy
                        // and column 2 a fixed value. Start Date therefore comes from the task's
                        // StartDate, 7 March 2024.
                        var rows = mapping.Find<DataGridView>("gridMapping").Rows.Cast<DataGridViewRow>();
                        rows.Single(r => (string)r.Cells[0].Value == "Title").Cells[1].Value = "Subject";
                        rows.Single(r => (string)r.Cells[0].Value == "Start Date").Cells[1].Value = "StartDate";
                        rows.Single(r => (string)r.Cells[0].Value == "Description").Cells[2].Value = "From a task";
                        mapping.Press("btnOk");
                    },
                    viewer => viewer.Press("btnOk"));
                Create(ribbon, "Task");

                WorkItem wi = new WorkItemStore(ManagersTests.ServerUri).GetWorkItem(5);
                Assert.Equal("Review release notes", wi.Title);
                Assert.Equal(new DateTime(2024, 3, 7), wi.Fields["Start Date"].Value);
                Assert.Equal("From a task", wi.Description);
                Assert.Equal("5;", Task(outlook).ItemProperties["RelatedWIIds"].Value);
            }
        }

        [Fact]
        public void AddinRibbonAttachesTheTaskDocumentsAndAReport()
        {
            using (var outlook = new AddInSession())
            {
                TaskItem task = Task(outlook);
                OfficeRibbon ribbon = OpenOn<AddinRibbon>(outlook, task, "Sample");
                AttachDocumentsAndReport(ribbon, task);
                Assert.True(File.Exists(Path.Combine(outlook.Server, "portal/Sample/Shared Documents/Specifications/Readme.txt")));

                // With attachments, work item 4 also gets the task's Readme.txt and report besides
                // the .msg, and the task records 4 in RelatedWIIds.
                Assert.Equal(new[] { "Readme.txt", "Review release notes.msg", "Work Items.csv" }, AttachToWorkItem4(ribbon, true));
                Assert.Equal("4;", task.ItemProperties["RelatedWIIds"].Value);
            }
        }
    }
}
