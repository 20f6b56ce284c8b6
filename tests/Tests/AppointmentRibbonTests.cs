/*
 * Drives the plugin's and the add-in's appointment ribbons through an AddInSession built over
 * fresh copies of the sample mailbox and server. Each test opens the calendar's sample
 * appointment, sometimes bound to a team project, clicks ribbon controls and checks the results in
 * the work item store, the portal folder, or the item's attachments and body. Every dialog a click
 * opens is modal, so Dialogs.Answer has to be armed before the click, and the click returns only
 * once an answer has closed the dialog. Favourites, folder links and PATH outlive the session, so
 * the tests that change them restore them in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Reporting.WinForms;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Managers;
using Outlook.WorkItems.Extension.Managers.TeamBuildManager;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Xunit;
using AddinRibbon = Outlook.WorkItems.Extension.Addin.Ribbons.OWIRibbonAppointment;
using Attachment = Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment;
using Plugin = OWIPlguin.Ribbons.OWIRibbonAppointment;

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// The two appointment ribbons, on the sample calendar's appointment.
    /// </summary>
    public class AppointmentRibbonTests
    {
        /// <summary>
        /// The team project of the sample server; the portal site and the report folder that the
        /// dialogs walk also carry this name.
        /// </summary>
        private const string Crm = "Renlavio.CRMExtensions";

        /// <summary>The sample appointment, bound to the project when one is given.</summary>
        private static AppointmentItem Appointment(AddInSession outlook, string project = null)
        {
            // Outlook collections count from 1, so this is the calendar's first item.
            var item = (AppointmentItem)outlook.Folder("Calendar").Items[1];
            if (project != null)
            {
                item.ItemProperties.Add("TeamProject", OlUserPropertyType.olText).Value = project;
                item.ItemProperties.Add("TeamServer", OlUserPropertyType.olText).Value = ManagersTests.ServerUri;
            }
            return item;
        }

        /// <summary>
        /// Opens a new inspector on the appointment without binding it, waits for the create button
        /// to be enabled as the sign that the ribbon has settled its project, then reads that
        /// project from the split button's label.
        /// </summary>
        private static string Project<T>(AddInSession outlook) where T : OfficeRibbon
        {
            T ribbon = outlook.Open<T>(Appointment(outlook));
            Dialogs.Until(() => ribbon.FindControl("btnCreateWI").Enabled);
            return ribbon.FindControl("splitButton1").Label;
        }

        private static void Click(OfficeRibbon ribbon, string button)
        {
            var control = (RibbonButton)ribbon.FindControl(button);
            // Ribbon buttons can stay disabled while the ribbon loads; Until waits up to ten
            // seconds and fails the test if the button is still disabled.
            Dialogs.Until(() => control.Enabled);
            control.PerformClick();
        }

        private static void Create(OfficeRibbon ribbon, string type)
        {
            var create = (RibbonDropDown)ribbon.FindControl("btnCreateWI");
            // The work item types are filled in after the ribbon loads, so this waits for the
            // named type before selecting it by its index.
            Dialogs.Until(() => create.Items.Any(i => i.Label == type));
            create.PerformSelect(create.Items.IndexOf(create.Items.Single(i => i.Label == type)));
        }

        private static WorkItem WorkItem(int id)
        {
            return new WorkItemStore(ManagersTests.ServerUri).GetWorkItem(id);
        }

        /// <summary>Attaches the appointment to work item 3, with its own attachments when asked.</summary>
        private static void Attach(OfficeRibbon ribbon, bool attachments)
        {
            // Armed before the click because the select dialog is modal: Click does not return
            // until btnOk closes it.
            Dialogs.Answer(select =>
            {
                select.Find<TextBox>("txtId").Text = "3";
                select.Press("btnFind");
                select.Find<CheckBox>("chkAttachments").Checked = attachments;
                select.Press("btnOk");
            });
            Click(ribbon, "btnAttachWI");
            // The appointment itself is attached as a .msg file named after its subject.
            Assert.Contains(WorkItem(3).Attachments.Cast<Attachment>(), a => a.Name == "Sprint planning.msg");
        }

        /// <summary>Sends the appointment's attachment to the portal, attaches a portal document, inserts another as a link and inserts a report.</summary>
        private static void PortalAndReport(AddInSession outlook, OfficeRibbon ribbon, AppointmentItem item)
        {
            // Uploads into the Shared Documents library of the Crm portal site; the check below
            // looks for the copy in the sandbox server's portal folder.
            Dialogs.Answer(upload =>
            {
                upload.Select("team.example", Crm, "Documents", "Shared Documents");
                upload.Press("btnUpload");
            });
            Click(ribbon, "btnSendAttachments");
            Assert.True(File.Exists(Path.Combine(outlook.Server, "portal", Crm, "Shared Documents", "outline.txt")));

            // The first pass attaches the document as a file and the second inserts it as a link,
            // so afterwards the item holds the attachment and its body starts with the quoted file
            // URL, a line break, and then the existing text that begins with Plan.
            foreach (bool link in new[] { false, true })
            {
                Dialogs.Answer(documents =>
                {
                    documents.Select("team.example", Crm, "Documents", "Shared Documents", "Specifications", "Requirements.txt").Checked = true;
                    documents.Find<CheckBox>("chkInsertAsHtmlLink").Checked = link;
                    documents.Press("btnOk");
                });
                Click(ribbon, "button2");
            }
            Assert.Contains(item.Attachments.Cast<Microsoft.Office.Interop.Outlook.Attachment>(), a => a.FileName == "Requirements.txt");
            Assert.Matches("^\"file://[^\"]*/Specifications/Requirements.txt\" \r\nPlan", item.Body);

            Dialogs.Answer(report =>
            {
                report.Select("team.example", Crm, "Reports", "Bugs");
                // Exporting the Bugs report as CSV is what adds Bugs.csv to the item's
                // attachments.
                report.Find<ReportViewer>("reportViewer1").Export("CSV");
            });
            Click(ribbon, "button1");
            Assert.Contains(item.Attachments.Cast<Microsoft.Office.Interop.Outlook.Attachment>(), a => a.FileName == "Bugs.csv");
        }

        [Fact]
        public void ProjectComesFromTheItemTheFolderLinkOrTheFavouriteAndIsSelected()
        {
            // As the default favourite, Crm is the project the ribbons show when neither the item
            // nor its folder names one.
            var favourite = new FavoriteTeamProject { TeamServerName = "team.example", TeamServerUri = ManagersTests.ServerUri, TeamProjectName = Crm, IsDefault = true };
            FavoritesTeamProjectManager.AddFavoriteProject(favourite);
            // Favourites and folder links are kept outside the session, so finally removes them
            // whether or not the asserts pass.
            try
            {
                using (var outlook = new AddInSession())
                {
                    Assert.Equal(Crm, Project<Plugin>(outlook));
                    Assert.Equal(Crm, Project<AddinRibbon>(outlook));
                    // A link from the calendar folder to Sample takes precedence over the default
                    // favourite for items in that folder.
                    TeamProjectLinksManager.AddTeamProjectLink("Mailbox/Calendar", "Mailbox", "team.example", ManagersTests.ServerUri, "Sample", null, null);
                    Assert.Equal("Sample", Project<Plugin>(outlook));
                    Assert.Equal("Sample", Project<AddinRibbon>(outlook));

                    // Choosing Crm through btnSelectTP takes precedence over the folder link;
                    // Project then reopens the appointment, so the check reads a new ribbon.
                    foreach (OfficeRibbon ribbon in new OfficeRibbon[] { outlook.Open<Plugin>(Appointment(outlook)), outlook.Open<AddinRibbon>(Appointment(outlook)) })
                    {
                        Dialogs.Answer(select =>
                        {
                            select.Select("team.example", Crm);
                            select.Press("btnOk");
                        });
                        Click(ribbon, "btnSelectTP");
                        Assert.Equal(Crm, ribbon.GetType() == typeof(Plugin) ? Project<Plugin>(outlook) : Project<AddinRibbon>(outlook));
                    }
                }
            }
            finally
            {
                FavoritesTeamProjectManager.RemoveFavoriteProject(favourite);
                TeamProjectLinksManager.RemoveProjectLink("Mailbox/Calendar");
            }
        }

        [Fact]
        public void PluginCreatesAWorkItemFromTheAppointment()
        {
            using (var outlook = new AddInSession())
            {
                AppointmentItem item = Appointment(outlook, Crm);
                // Closes the viewer of the created work item with OK; the sample server gives the
                // new work item the id 5.
                Dialogs.Answer(viewer => viewer.Press("btnOk"));
                Create(outlook.Open<Plugin>(item), "Task");

                WorkItem created = WorkItem(5);
                Assert.Equal("Sprint planning", created.Title);
                // The work item's Start Date and Finish Date come from the appointment's Start and
                // End.
                Assert.Equal(item.Start, created.Fields["Start Date"].Value);
                Assert.Equal(item.End, created.Fields["Finish Date"].Value);
                // The new id is recorded on the appointment in RelatedWIIds, with each id followed
                // by ';'. Reading it through a new Appointment call shows it was stored on the
                // item.
                Assert.Equal("5;", Appointment(outlook).ItemProperties["RelatedWIIds"].Value);
            }
        }

        [Fact]
        public void PluginAttachesSendsInsertsDocumentsAndReports()
        {
            using (var outlook = new AddInSession())
            {
                AppointmentItem item = Appointment(outlook, Crm);
                // The sample server's outline.txt gives btnSendAttachments a file to upload.
                item.Attachments.Add(Path.Combine(outlook.Server, "attachments", "2", "outline.txt"));
                var ribbon = outlook.Open<Plugin>(item);
                // The plugin attaches only the appointment, without its own attachments.
                Attach(ribbon, false);
                PortalAndReport(outlook, ribbon, item);
            }
        }

        [Fact]
        public void AddinCreatesAMappedWorkItem()
        {
            using (var outlook = new AddInSession())
            {
                AppointmentItem item = Appointment(outlook, Crm);
                // Two dialogs, answered in order: the field mapping, then the viewer of the
                // created work item.
                Dialogs.Answer(mapping =>
                {
                    // Rows are keyed by the work item field in column 0. Column 1 names an
                    // appointment property as the source, and column 2 holds a fixed value, as the
                    // 2024-03-15 for Finish Date shows.
                    var rows = mapping.Find<DataGridView>("gridMapping").Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[0].Value);
                    rows["Title"].Cells[1].Value = "Subject";
                    rows["Start Date"].Cells[1].Value = "Start";
                    rows["Finish Date"].Cells[2].Value = "2024-03-15";
                    mapping.Press("btnOk");
                }, viewer => viewer.Press("btnOk"));
                var ribbon = outlook.Open<AddinRibbon>(item);
                Create(ribbon, "Task");

                WorkItem created = WorkItem(5);
                Assert.Equal("Sprint planning", created.Title);
                Assert.Equal(item.Start, created.Fields["Start Date"].Value);
                Assert.Equal(new DateTime(2024, 3, 15), created.Fields["Finish Date"].Value);
                Assert.Equal("5;", Appointment(outlook).ItemProperties["RelatedWIIds"].Value);

                // With a task opened since, the mapping lists the task's fields: one the appointment lacks counts as empty.
                outlook.App.Inspectors.Add(outlook.Folder("Tasks").Items[1]);
                Dialogs.Answer(mapping =>
                {
                    // DueDate, the task field chosen here as the source, is empty for the
                    // appointment, so the fixed 2024-03-15 is what reaches Finish Date on work
                    // item 6.
                    var row = mapping.Find<DataGridView>("gridMapping").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Finish Date");
                    row.Cells[1].Value = "DueDate";
                    row.Cells[2].Value = "2024-03-15";
                    mapping.Press("btnOk");
                }, viewer => viewer.Press("btnOk"));
                Create(ribbon, "Task");
                Assert.Equal(new DateTime(2024, 3, 15), WorkItem(6).Fields["Finish Date"].Value);
            }
        }

        [Fact]
        public void AddinAttachesShowsRelatedSendsInsertsDocumentsAndReports()
        {
            using (var outlook = new AddInSession())
            {
                AppointmentItem item = Appointment(outlook, Crm);
                item.Attachments.Add(Path.Combine(outlook.Server, "attachments", "2", "outline.txt"));
                var ribbon = outlook.Open<AddinRibbon>(item);
                // With attachments asked for, outline.txt joins the .msg on work item 3.
                Attach(ribbon, true);
                Assert.Contains(WorkItem(3).Attachments.Cast<Attachment>(), a => a.Name == "outline.txt");
                Dialogs.Answer(related =>
                {
                    // The related list holds only work item 3; closing the form ends the modal
                    // dialog so that Click returns.
                    Assert.Equal("3", related.Find<ListView>("listView1").Items.Cast<ListViewItem>().Single().Text);
                    related.Close();
                });
                Click(ribbon, "btnRelatedWI");
                PortalAndReport(outlook, ribbon, item);
            }
        }
        [Fact]
        public void AddinShowsTheBuildReportOfABuildAppointment()
        {
            // Under Mono, Process.Start(url) runs the program named like the URL found on PATH: one that notes it ran stands in for the browser.
            string url = ManagersTests.ServerUri + "/web/build.aspx?id=2";
            // A unique temporary folder keeps repeated runs apart.
            string bin = Path.Combine(Path.GetTempPath(), "owi-browser-" + Guid.NewGuid().ToString("N"));
            string browser = Path.Combine(bin, url.Replace("//", "/"));
            string opened = bin + ".opened";
            Directory.CreateDirectory(Path.GetDirectoryName(browser));
            // When run, the script writes its own path ($0) to the .opened file.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$0\" > '" + opened + "'\n");
            // The shell finds the script on PATH only if it is executable.
            Process.Start("chmod", "+x '" + browser + "'").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (var outlook = new AddInSession())
                {
                    // Builds that succeeded get the category Green and failed ones get Red;
                    // DoAction over the calendar adds the build appointments, among them Nightly -
                    // Failed.
                    var sync = new SynchronizeBuildAction();
                    sync.CategoryByStatus.Add(BuildStatus.Succeeded, "Green");
                    sync.CategoryByStatus.Add(BuildStatus.Failed, "Red");
                    new BuildCalendarLink { TeamServerUri = ManagersTests.ServerUri, TeamProjectName = Crm, SynchronizeBuildAction = sync };
                    sync.DoAction(outlook.Folder("Calendar"));

                    // The plain sample appointment is not a build appointment, so its build report
                    // button stays disabled.
                    Assert.False(outlook.Open<AddinRibbon>(Appointment(outlook)).FindControl("btnShowBuildReport").Enabled);
                    AppointmentItem build = outlook.Folder("Calendar").Items.Cast<AppointmentItem>().Single(a => a.Subject == "Nightly - Failed");
                    Click(outlook.Open<AddinRibbon>(build), "btnShowBuildReport");
                    Dialogs.Until(() => File.Exists(opened));
                    Assert.EndsWith(url, File.ReadAllText(opened).Trim());
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
