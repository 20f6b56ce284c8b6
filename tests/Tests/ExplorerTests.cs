/*
 * Starts the add-in inside an AddInSession and drives it through the Team menu on the explorer's
 * menu bar and through a folder's context menu. Each test then checks what the managers have
 * stored. The link-form tests share one shape: register answers for every dialog the link form
 * opens, nested ones included, then open the form through LinkMenu and read back the saved
 * TeamProjectLink. Other tests cover the build calendar filled when the add-in starts, a mail
 * moved into a linked folder becoming a work item, and favourites management. Links seeded through
 * TeamBuildLinksManager or TeamProjectLinksManager are removed in finally blocks, so the cleanup
 * also runs when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Managers;
using Outlook.WorkItems.Extension.Managers.TeamBuildManager;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Xunit;
using Attachment = Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment;

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// The explorer jobs: the add-in started in the Outlook stand-in, driven through its menus.
    /// </summary>
    public class ExplorerTests
    {
        private static CommandBarControl Menu(AddInSession outlook, string caption)
        {
            // Finds the Team popup on the active explorer's menu bar and then the item with this
            // caption. Single throws if either is missing or appears twice, so the lookup itself
            // acts as an assertion.
            var team = outlook.App.ActiveExplorer().CommandBars.ActiveMenuBar.Controls.OfType<CommandBarPopup>().Single(c => c.Caption == "Team");
            return team.Controls.OfType<CommandBarControl>().Single(c => c.Caption == caption);
        }

        private static void LinkMenu(AddInSession outlook, MAPIFolder folder)
        {
            // Runs Link to Team Project... on the folder's context menu. This opens the link form,
            // which the handler registered beforehand answers.
            outlook.App.ShowFolderContextMenu(folder).Controls.OfType<CommandBarButton>().Single(c => c.Caption == "Link to Team Project...").Execute();
        }

        private static void SelectSample(Form link)
        {
            // Registered before btnSelectTP is pressed, because that press opens the project
            // picker from inside the link form's handler.
            Dialogs.Answer(select =>
            {
                select.Select("team.example", "Sample");
                select.Press("btnOk");
            });
            link.Press("btnSelectTP");
        }

        private static void ChooseSpecifications(Form link)
        {
            // Chooses the Specifications library under Shared Documents. The answer is registered
            // before btnSelectDestination opens the chooser.
            Dialogs.Answer(library =>
            {
                library.Select("team.example", "Sample", "Documents", "Shared Documents", "Specifications");
                library.Press("btnOk");
            });
            link.Press("btnSelectDestination");
        }

        [Fact]
        public void StartShowsTheMenusAndFillsTheBuildCalendar()
        {
            // The build link is added before the session starts, so the add-in finds it when it
            // starts. Succeeded builds map to the Green category and failed ones to Red; the
            // failed Nightly build must come out as a Red appointment.
            var sync = new SynchronizeBuildAction();
            sync.CategoryByStatus.Add(BuildStatus.Succeeded, "Green");
            sync.CategoryByStatus.Add(BuildStatus.Failed, "Red");
            TeamBuildLinksManager.AddBuildLink("Mailbox/Calendar", "Mailbox", "team.example", ManagersTests.ServerUri, "Renlavio.CRMExtensions", sync);
            try
            {
                using (var outlook = new AddInSession())
                {
                    Assert.NotNull(Menu(outlook, "Manage Team Projects..."));
                    Dialogs.Answer(about =>
                    {
                        Assert.Equal("AboutForm", about.GetType().Name);
                        about.Press("btnOk");
                    });
                    ((CommandBarButton)Menu(outlook, "About...")).Execute();
                    // Once the about box has been closed with OK, no visible form may be left
                    // open.
                    Assert.DoesNotContain(System.Windows.Forms.Application.OpenForms.Cast<Form>(), f => f.Visible);

                    Assert.Contains(outlook.Folder("Calendar").Items.Cast<AppointmentItem>(), a => a.Subject == "Nightly - Failed" && a.Categories == "Red");
                    // A recurring build definition gets an appointment of its own as well.
                    Assert.Contains(outlook.Folder("Calendar").Items.Cast<AppointmentItem>(), a => a.Subject == "Recurrent Build Definition : Nightly");
                }
            }
            finally
            {
                TeamBuildLinksManager.RemoveProjectLink("Mailbox/Calendar");
            }
        }

        [Fact]
        public void FolderIsLinkedReopenedAndUnlinked()
        {
            using (var outlook = new AddInSession())
            {
                MAPIFolder projects = outlook.Folder("Projects");
                // The work item type is Bug and no mapping is defined yet, so OK brings up a
                // message, closed by the nested answer, and the link form has to stay visible.
                Dialogs.Answer(link =>
                {
                    SelectSample(link);
                    link.Find<CheckBox>("chkCreateWorkItem").Checked = true;
                    var types = link.Find<ComboBox>("cbWorkItemTypes");
                    types.SelectedIndex = types.FindStringExact("Bug");
                    Dialogs.Answer(message => message.Close());
                    link.Press("btnOk");
                    Assert.True(link.Visible);

                    Dialogs.Answer(mapping =>
                    {
                        var grid = mapping.Find<DataGridView>("gridMapping");
                        // Maps Title to the mail's Subject and puts 1 in Priority's third cell.
                        // Rows are found by the field name in the first cell.
                        grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Title").Cells[1].Value = "Subject";
                        grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Priority").Cells[2].Value = "1";
                        mapping.Press("btnOk");
                    });
                    link.Press("btnDefineMapping");
                    link.Find<CheckBox>("chkAddMailToWIAttach").Checked = true;
                    var format = link.Find<ComboBox>("cbFormat");
                    // FindString matches by prefix, so the entry starting with HTML is chosen; it
                    // is saved as olHTML.
                    format.SelectedIndex = format.FindString("HTML");
                    link.Find<CheckBox>("chkUploadAttachments").Checked = true;
                    ChooseSpecifications(link);
                    link.Find<TextBox>("txtFileExtensions").Text = "txt";
                    // With the mapping defined, this second OK is accepted and the link is saved.
                    link.Press("btnOk");
                });
                LinkMenu(outlook, projects);

                // The link is stored under the folder's EntryID. The server URI is compared as a
                // Uri, so differences that Uri normalises do not fail the check.
                TeamProjectLink saved = TeamProjectLinksManager.GetTeamProjectLink(projects.EntryID);
                Assert.Equal("Sample", saved.TeamProjectName);
                Assert.Equal(new Uri(ManagersTests.ServerUri), new Uri(saved.TeamServerUri));
                Assert.Equal("Bug", saved.CreateWIAction.Mapping.WorkItemType);
                Assert.Equal("olHTML", saved.CreateWIAction.FormatMail);
                Assert.Equal("http://portal/Shared Documents/Specifications", saved.UploadAttachmentsAction.DestinationPath);
                Assert.Equal("txt", saved.UploadAttachmentsAction.FileExtensions);

                // Opening the link form again fills it from the saved link. btnRemoveLink then
                // deletes the link, which ContainsTeamProjectLink confirms.
                Dialogs.Answer(link =>
                {
                    Assert.Equal("team.example - Sample", link.Find<TextBox>("textBox1").Text);
                    Assert.True(link.Find<CheckBox>("chkCreateWorkItem").Checked);
                    Assert.Equal("Bug", link.Find<ComboBox>("cbWorkItemTypes").Text);
                    Assert.Equal("http://portal/Shared Documents/Specifications", link.Find<TextBox>("txtPath").Text);
                    link.Press("btnRemoveLink");
                });
                LinkMenu(outlook, projects);
                Assert.False(TeamProjectLinksManager.ContainsTeamProjectLink(projects.EntryID));
            }
        }

        [Fact]
        public void LinkUploadsOnlyWhenTickedAndKeepsTheLibraryChosenBefore()
        {
            using (var outlook = new AddInSession())
            {
                MAPIFolder projects = outlook.Folder("Projects");
                try
                {
                    Dialogs.Answer(link =>
                    {
                        SelectSample(link);
                        ChooseSpecifications(link);
                        link.Press("btnOk");
                    });
                    LinkMenu(outlook, projects);
                    // A library chosen without ticking chkUploadAttachments saves no upload action
                    // at all.
                    Assert.Null(TeamProjectLinksManager.GetTeamProjectLink(projects.EntryID).UploadAttachmentsAction);

                    Dialogs.Answer(link =>
                    {
                        // The library is chosen before the box is ticked, and the saved path must
                        // still be that library.
                        ChooseSpecifications(link);
                        link.Find<CheckBox>("chkUploadAttachments").Checked = true;
                        link.Press("btnOk");
                    });
                    LinkMenu(outlook, projects);
                    Assert.Equal("http://portal/Shared Documents/Specifications", TeamProjectLinksManager.GetTeamProjectLink(projects.EntryID).UploadAttachmentsAction.DestinationPath);
                }
                finally
                {
                    TeamProjectLinksManager.RemoveProjectLink(projects.EntryID);
                }
            }
        }

        [Fact]
        public void AnotherTypeNeedsItsMappingAndARecheckedActionKeepsTheOptionsShown()
        {
            using (var outlook = new AddInSession())
            {
                MAPIFolder projects = outlook.Folder("Projects");
                // Seeds the link with the create action from ManagersTests.NewCreateAction(true)
                // and no upload action.
                TeamProjectLinksManager.AddTeamProjectLink(projects.EntryID, projects.StoreID, "team.example", ManagersTests.ServerUri, "Sample", ManagersTests.NewCreateAction(true), null);
                try
                {
                    Dialogs.Answer(link =>
                    {
                        var types = link.Find<ComboBox>("cbWorkItemTypes");
                        // Task has no mapping yet, so OK is refused with a message and the form
                        // stays open.
                        types.SelectedIndex = types.FindStringExact("Task");
                        Dialogs.Answer(message => message.Close());
                        link.Press("btnOk");
                        Assert.True(link.Visible);

                        // Unticking and ticking chkCreateWorkItem again must keep the options it
                        // shows. This test never sets them itself, so the flags and olTXT asserted
                        // below have to survive the re-tick.
                        link.Find<CheckBox>("chkCreateWorkItem").Checked = false;
                        link.Find<CheckBox>("chkCreateWorkItem").Checked = true;
                        Dialogs.Answer(mapping =>
                        {
                            mapping.Find<DataGridView>("gridMapping").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Title").Cells[1].Value = "Subject";
                            mapping.Press("btnOk");
                        });
                        link.Press("btnDefineMapping");
                        link.Press("btnOk");
                    });
                    LinkMenu(outlook, projects);

                    CreateWIAction saved = TeamProjectLinksManager.GetTeamProjectLink(projects.EntryID).CreateWIAction;
                    Assert.Equal("Task", saved.Mapping.WorkItemType);
                    // Only the Title row was mapped for Task, so exactly one mapping field is
                    // saved.
                    Assert.Equal("Title", saved.Mapping.MappingFields.Single().WIFieldName);
                    Assert.True(saved.AddMessageAttachments && saved.AddMessageToAttachmentWI && saved.TrackConversationInWorkItem);
                    Assert.Equal("olTXT", saved.FormatMail);
                }
                finally
                {
                    TeamProjectLinksManager.RemoveProjectLink(projects.EntryID);
                }
            }
        }

        [Fact]
        public void MailLandingInALinkedFolderBecomesAWorkItem()
        {
            // The create action is set to the HTML format and uploads go to Shared Documents. The
            // link, keyed by Mailbox/Projects, exists before the session starts.
            var create = ManagersTests.NewCreateAction(false);
            create.FormatMail = "olHTML";
            var upload = new UploadAttachmentsAction { DestinationPath = "http://portal/Shared Documents" };
            TeamProjectLinksManager.AddTeamProjectLink("Mailbox/Projects", "Mailbox", "team.example", ManagersTests.ServerUri, "Sample", create, upload);
            try
            {
                using (var outlook = new AddInSession())
                {
                    ((MailItem)outlook.Folder("Inbox").Items[2]).Move(outlook.Folder("Projects"));

                    // The move must create work item 5, with the expected title and a .htm copy of
                    // the mail among its attachments.
                    WorkItem wi = new WorkItemStore(ManagersTests.ServerUri).GetWorkItem(5);
                    Assert.Equal("Requirements for the CRM export", wi.Title);
                    Attachment mail = wi.Attachments.Cast<Attachment>().Single(a => a.Name.EndsWith(".htm"));
                    Assert.Contains("<html", File.ReadAllText(mail.Uri.LocalPath));
                    // The mail's attached document must be uploaded to the portal library named in
                    // the upload action.
                    Assert.True(File.Exists(Path.Combine(outlook.Server, "portal/Sample/Shared Documents/export-requirements.doc")));
                }
            }
            finally
            {
                TeamProjectLinksManager.RemoveProjectLink("Mailbox/Projects");
            }
        }

        [Fact]
        public void FavouritesAreManagedAndTheirAlertsOpened()
        {
            using (var outlook = new AddInSession())
            {
                Dialogs.Answer(favourites =>
                {
                    // Each pass registers the project picker's answer before btnAdd opens it.
                    // Since C# 5 the lambda captures a fresh project variable on each pass of the
                    // foreach loop.
                    foreach (string project in new[] { "Sample", "Renlavio.CRMExtensions" })
                    {
                        Dialogs.Answer(select =>
                        {
                            select.Select("team.example", project);
                            select.Press("btnOk");
                        });
                        favourites.Press("btnAdd");
                    }
                    var list = favourites.Find<ListView>("lvFavorites");
                    // The second project becomes the default and Sample is then removed. That
                    // leaves the second project at index 0, whose alerts dialog is opened and
                    // cancelled.
                    list.Items[1].Selected = true;
                    favourites.Press("btnDefault");
                    list.Items[0].Selected = true;
                    favourites.Press("btnRemove");
                    list.Items[0].Selected = true;
                    Dialogs.Answer(alerts =>
                    {
                        Assert.Contains("Renlavio.CRMExtensions", alerts.Text);
                        Assert.Equal(5, alerts.Find<DataGridView>("m_grid").Rows.Count);
                        alerts.Press("m_btnCancel");
                    });
                    favourites.Press("btnAlerts");
                    favourites.Press("btnClose");
                });
                ((CommandBarButton)Menu(outlook, "Manage Team Projects...")).Execute();

                // Only the default favourite is left, and GetDefaultTeamProject must return that
                // same instance. It is removed at the end so later lookups start without it.
                FavoriteTeamProject favourite = FavoritesTeamProjectManager.GetFavoritesProjects().Single();
                Assert.Equal("Renlavio.CRMExtensions", favourite.TeamProjectName);
                Assert.Same(favourite, FavoritesTeamProjectManager.GetDefaultTeamProject());
                FavoritesTeamProjectManager.RemoveFavoriteProject(favourite);
            }
        }
    }
}
