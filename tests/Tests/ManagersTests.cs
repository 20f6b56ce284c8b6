/*
 * Runs the jobs of the Managers library against a fresh copy of the sample server and, where a
 * test needs it, the sample mailbox. Each test writes through a manager's static API and sometimes
 * edits the saved .owi file by hand. It then calls Reload so the manager rebuilds its static state
 * from disk. All tests share one application data folder for the whole run, so a test that adds
 * links or favourites removes them again, often in a finally block. ServerUri is also used by
 * TaskRibbonTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Interop.Outlook;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.Framework.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorItems.Extension.Managers.AlertManager;
using Outlook.WorItems.Extension.Managers.TeamCalendarManager;
using Outlook.WorkItems.Extension.Managers;
using Outlook.WorkItems.Extension.Managers.TeamBuildManager;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Xunit;
using Attachment = Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment;

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// The jobs of the Managers library, run over the sample mailbox and server.
    /// </summary>
    public class ManagersTests
    {
        /// <summary>
        /// Every test uses this address both to register links next to the server name
        /// "team.example" and to open the WorkItemStore it checks.
        /// </summary>
        internal const string ServerUri = "http://team.example:8080/tfs";

        /// <summary>Reads a manager's file again, as a new start of Outlook does.</summary>
        internal static void Reload(Type manager)
        {
            // Reruns the type's static initializer, so assertions made after it see only what the
            // manager wrote to its file. The type must have a static initializer, because
            // TypeInitializer is null when there is none.
            manager.TypeInitializer.Invoke(null, null);
        }

        /// <summary>
        /// Builds a Bug create action that saves the mail as plain text and attaches it along with
        /// the mail's own attachments. Title comes from the mail Subject, and Priority is the fixed
        /// value "2". The folder link test reads MappingFields[1], so Priority must stay second.
        /// </summary>
        internal static CreateWIAction NewCreateAction(bool trackConversation)
        {
            return new CreateWIAction
            {
                FormatMail = "olTXT",
                AddMessageToAttachmentWI = true,
                AddMessageAttachments = true,
                TrackConversationInWorkItem = trackConversation,
                Mapping = new WorkItemMapping
                {
                    WorkItemType = "Bug",
                    MappingFields = new List<MappingField>
                    {
                        new MappingField { WIFieldName = "Title", MessageFieldName = "Subject" },
                        new MappingField { WIFieldName = "Priority", StaticValue = "2" }
                    }
                }
            };
        }

        [Fact]
        public void FolderLinksAreSavedReloadedAndRemoved()
        {
            // Gives this test its own copy of the sample server, so changes made by earlier tests
            // do not show.
            Sandbox.NewServer();
            var upload = new UploadAttachmentsAction { DestinationPath = "http://portal/Shared Documents", FileExtensions = "txt" };
            // Link A gets both actions. AddTeamProjectLink must save FolderLinks.owi right away,
            // because the next lines load that file and add to it.
            TeamProjectLinksManager.AddTeamProjectLink("Links/A", "Links", "team.example", ServerUri, "Sample", NewCreateAction(true), upload);
            // A link written before the server URI was stored.
            string file = Path.Combine(Sandbox.AppData, "FolderLinks.owi");
            XDocument doc = XDocument.Load(file);
            // Link B has only the server name and project, with no teamServerUri attribute and no
            // action elements.
            doc.Root.Add(new XElement("FolderLink", new XAttribute("entryId", "Links/B"), new XAttribute("storeId", "Links"),
                new XElement("LinkTFS", new XAttribute("teamServer", "team.example"), new XAttribute("teamProject", "Sample"))));
            doc.Save(file);

            // After the reload, link A must bring back every setting given above, from the server
            // URI to the upload extensions.
            Reload(typeof(TeamProjectLinksManager));
            TeamProjectLink a = TeamProjectLinksManager.GetTeamProjectLink("Links/A");
            Assert.Equal(ServerUri, a.TeamServerUri);
            Assert.Equal("Bug", a.CreateWIAction.Mapping.WorkItemType);
            Assert.Equal("2", a.CreateWIAction.Mapping.MappingFields[1].StaticValue);
            Assert.True(a.CreateWIAction.TrackConversationInWorkItem);
            Assert.Equal("txt", a.UploadAttachmentsAction.FileExtensions);
            // Link B comes back with no create action. Its TeamServerUri is still enough for
            // GetWorkItemStore to reach the Sample project.
            TeamProjectLink b = TeamProjectLinksManager.GetTeamProjectLink("Links/B");
            Assert.Null(b.CreateWIAction);
            Assert.Equal("Sample", TeamProjectLinksManager.GetWorkItemStore(b.TeamServerUri).Projects[b.TeamProjectName].Name);

            // Removal must reach the file as well: after a second reload neither link is there.
            TeamProjectLinksManager.RemoveProjectLink("Links/A");
            TeamProjectLinksManager.RemoveProjectLink("Links/B");
            Reload(typeof(TeamProjectLinksManager));
            Assert.False(TeamProjectLinksManager.ContainsTeamProjectLink("Links/A"));
            Assert.False(TeamProjectLinksManager.ContainsTeamProjectLink("Links/B"));
        }

        [Fact]
        public void MailsOfOneConversationMakeOneWorkItem()
        {
            // The sample server holds four work items, so the first one created below is number 5
            // and the count query later expects five.
            Sandbox.NewServer();
            Application app = Sandbox.NewMailbox();
            MAPIFolder projects = Sandbox.Folder(app, "Projects");
            // Links the Projects folder with conversation tracking on and no upload action. The
            // finally block removes the link so it does not stay in the shared links file.
            TeamProjectLinksManager.AddTeamProjectLink(projects.EntryID, projects.StoreID, "team.example", ServerUri, "Sample", NewCreateAction(true), null);
            try
            {
                MAPIFolder inbox = Sandbox.Folder(app, "Inbox");
                var first = (MailItem)((MailItem)inbox.Items[1]).Move(projects);
                TeamProjectLinksManager.GetTeamProjectLink(projects.EntryID).CreateWIAction.DoAction(first);

                WorkItemStore store = new WorkItemStore(ServerUri);
                WorkItem wi = store.GetWorkItem(5);
                Assert.Equal("Customer import fails on large files", wi.Title);
                Assert.Equal("Bug", wi.Type.Name);
                Assert.Equal(2, wi.Fields["Priority"].Value);
                // The work item gets two attachments: the mail saved as text, named from its
                // Subject with the spaces dropped, and the file the mail carried. The names are
                // sorted so their order does not matter.
                Assert.Equal(new[] { "Customerimportfailsonlargefiles.txt", "import-error.txt" }, wi.Attachments.Cast<Attachment>().Select(at => at.Name).OrderBy(n => n));
                // Turns the attachment's Uri into a local path to read the saved mail text back.
                Assert.Contains("larger than 10 MB", File.ReadAllText(new Uri(wi.Attachments.Cast<Attachment>().First(at => at.Name.StartsWith("Customer")).Uri.ToString()).LocalPath));
                // The new work item's id is stored on the mail as RelatedWIIds, here with no
                // trailing separator.
                Assert.Equal("5", first.ItemProperties["RelatedWIIds"].Value.ToString());

                // The reply is in the same conversation, so with tracking on it updates work item
                // 5 instead of creating item 6. The work item takes the reply's subject as its
                // title. The count staying at five shows that no new item was made.
                var reply = (MailItem)((MailItem)inbox.Items[2]).Move(projects);
                TeamProjectLinksManager.GetTeamProjectLink(projects.EntryID).CreateWIAction.DoAction(reply);
                Assert.Equal("RE: Customer import fails on large files", store.GetWorkItem(5).Title);
                Assert.Equal("5", reply.ItemProperties["RelatedWIIds"].Value.ToString());
                Assert.Equal(5, store.Query("SELECT [System.Id] FROM WorkItems").Count);

                // A new conversation mapped to a type the project lacks fails with that cause.
                CreateWIAction epic = NewCreateAction(true);
                epic.Mapping.WorkItemType = "Epic";
                // Inbox item 1 is taken again because the earlier moves removed those mails from
                // the Inbox. DoAction then reports the mapped type as a KeyNotFoundException whose
                // message is just the name "Epic".
                var other = (MailItem)((MailItem)inbox.Items[1]).Move(projects);
                Assert.Equal("Epic", Assert.Throws<KeyNotFoundException>(() => epic.DoAction(other)).Message);
            }
            finally
            {
                TeamProjectLinksManager.RemoveProjectLink(projects.EntryID);
            }
        }

        [Fact]
        public void LandingMailAttachmentsGoToThePortalLibrary()
        {
            // Keeps the server folder so the portal files written into it can be checked.
            string server = Sandbox.NewServer();
            Application app = Sandbox.NewMailbox();
            MAPIFolder projects = Sandbox.Folder(app, "Projects");
            // The extensions are a comma-separated list that may contain spaces. Only .pdf and
            // .txt attachments are uploaded here.
            var upload = new UploadAttachmentsAction { DestinationPath = "http://portal/Shared Documents/Specifications", FileExtensions = "pdf, txt" };
            // With no create action, this link only uploads.
            TeamProjectLinksManager.AddTeamProjectLink(projects.EntryID, projects.StoreID, "team.example", ServerUri, "Sample", null, upload);
            try
            {
                MAPIFolder inbox = Sandbox.Folder(app, "Inbox");
                // Both moves take Inbox item 1 because each move takes that mail out of the Inbox:
                // first the log mail, then the specification mail.
                var log = (MailItem)((MailItem)inbox.Items[1]).Move(projects);
                var spec = (MailItem)((MailItem)inbox.Items[1]).Move(projects);
                upload.DoAction(log);
                upload.DoAction(spec);
                // The destination path maps to portal/<project>/<library path> inside the server
                // folder.
                string library = Path.Combine(server, "portal/Sample/Shared Documents/Specifications");
                Assert.True(File.Exists(Path.Combine(library, "import-error.txt")));
                // The .doc is skipped because its extension is not in the list. Each uploaded file
                // adds a Title entry to the portal's metadata.xml.
                Assert.False(File.Exists(Path.Combine(library, "export-requirements.doc")));
                Assert.Contains("Title=\"import-error.txt\"", File.ReadAllText(Path.Combine(server, "portal/Sample/_vti_bin/metadata.xml")));

                // An empty extension list uploads every attachment, so running the specification
                // mail again now copies the .doc.
                upload.FileExtensions = "";
                upload.DoAction(spec);
                Assert.True(File.Exists(Path.Combine(library, "export-requirements.doc")));
            }
            finally
            {
                TeamProjectLinksManager.RemoveProjectLink(projects.EntryID);
            }
        }

        [Fact]
        public void BuildCalendarGetsEachBuildOnceAndTheSchedule()
        {
            string server = Sandbox.NewServer();
            Application app = Sandbox.NewMailbox();
            MAPIFolder calendar = Sandbox.Folder(app, "Calendar");
            var sync = new SynchronizeBuildAction();
            sync.CategoryByStatus.Add(BuildStatus.Succeeded, "Green");
            sync.CategoryByStatus.Add(BuildStatus.Failed, "Red");
            // The reload shows that the status-to-category map is saved with the build link and
            // read back.
            TeamBuildLinksManager.AddBuildLink(calendar.EntryID, calendar.StoreID, "team.example", ServerUri, "Renlavio.CRMExtensions", sync);
            Reload(typeof(TeamBuildLinksManager));
            BuildCalendarLink link = TeamBuildLinksManager.GetBuildLink(calendar.EntryID);
            Assert.Equal("Red", link.SynchronizeBuildAction.CategoryByStatus[BuildStatus.Failed]);

            // Two runs leave four appointments, so the second run adds nothing the first already
            // made.
            link.SynchronizeBuildAction.DoAction(calendar);
            link.SynchronizeBuildAction.DoAction(calendar);
            List<AppointmentItem> items = calendar.Items.Cast<AppointmentItem>().ToList();
            Assert.Equal(4, items.Count);
            // A build appointment is titled "<definition> - <status>" and starts at the build's
            // start time. Its body lists the build number, the compile errors and the linked work
            // items.
            AppointmentItem failed = items.Single(i => i.Subject == "Nightly - Failed");
            Assert.Equal("Red", failed.Categories);
            Assert.Equal(new DateTime(2024, 1, 10, 2, 0, 0), failed.Start);
            Assert.Contains("Build Number : Nightly_20240110.1", failed.Body);
            Assert.Contains("ReportExporter.cs (117): CS0103", failed.Body);
            Assert.Contains("Bug 3", failed.Body);
            Assert.Equal("Green", items.Single(i => i.Subject == "Nightly - Succeeded").Categories);
            // The definition's schedule becomes one recurring appointment: weekly on Monday,
            // Wednesday and Friday at 02:00.
            RecurrencePattern pattern = items.Single(i => i.Subject == "Recurrent Build Definition : Nightly").GetRecurrencePattern();
            Assert.Equal(OlDaysOfWeek.olMonday | OlDaysOfWeek.olWednesday | OlDaysOfWeek.olFriday, pattern.DayOfWeekMask);
            Assert.Equal(OlRecurrenceType.olRecursWeekly, pattern.RecurrenceType);
            Assert.Equal(new TimeSpan(2, 0, 0), pattern.StartTime.TimeOfDay);

            // A build still running has no finish time yet.
            XDocument doc = XDocument.Load(Path.Combine(server, "server.xml"));
            // Adds build 3 with DateTime.MinValue as its finish time. The file is saved before
            // syncing so the next run reads it.
            doc.Descendants("BuildDefinition").First().Add(XElement.Parse("<Build id=\"3\" number=\"Nightly_20240112.1\" status=\"InProgress\" start=\"2024-01-12T02:00:00\" "
                + "finish=\"0001-01-01T00:00:00\" drop=\"\" lastChangedBy=\"TEAM\\sample.user\" lastChangedOn=\"2024-01-12T02:00:00\" />"));
            doc.Save(Path.Combine(server, "server.xml"));
            // Changing the map on the loaded link needs no reload, because DoAction reads this
            // same object.
            link.SynchronizeBuildAction.CategoryByStatus.Add(BuildStatus.InProgress, "Yellow");
            link.SynchronizeBuildAction.DoAction(calendar);
            AppointmentItem running = calendar.Items.Cast<AppointmentItem>().Single(i => i.Subject == "Nightly - InProgress");
            Assert.Equal(new DateTime(2024, 1, 12, 2, 0, 0), running.Start);
            // Even with no finish time, the appointment must end no earlier than it starts.
            Assert.True(running.End >= running.Start);

            // Removing the only build link and reloading leaves the list empty, so nothing carries
            // over to other tests.
            TeamBuildLinksManager.RemoveProjectLink(calendar.EntryID);
            Reload(typeof(TeamBuildLinksManager));
            Assert.Empty(TeamBuildLinksManager.GetAllBuildCalendarLink());
        }

        [Fact]
        public void FavouritesAreAddedMadeDefaultAndRemoved()
        {
            Sandbox.NewServer();
            var sample = new FavoriteTeamProject { TeamServerName = "team.example", TeamServerUri = ServerUri, TeamProjectName = "Sample" };
            FavoritesTeamProjectManager.AddFavoriteProject(sample);
            FavoritesTeamProjectManager.AddFavoriteProject(new FavoriteTeamProject { TeamServerName = "team.example", TeamServerUri = ServerUri, TeamProjectName = "Renlavio.CRMExtensions" });
            FavoritesTeamProjectManager.DefineAsDefault(sample);
            // Index 1 is the second favourite added, so after this line the file holds only
            // Sample, now the default.
            FavoritesTeamProjectManager.RemoveFavoriteProject(FavoritesTeamProjectManager.GetFavoritesProjects()[1]);
            // An entry written before the server URI was stored gets it from the server.
            string file = Path.Combine(Sandbox.AppData, "FavoritesTeamProject.owi");
            XDocument doc = XDocument.Load(file);
            // Copies the Sample entry, drops its teamServerUri, clears isDefault and renames the
            // project. The result is an entry with a server name but no address.
            XElement old = new XElement(doc.Root.Elements().First());
            old.SetAttributeValue("teamServerUri", null);
            old.SetAttributeValue("isDefault", false);
            old.SetAttributeValue("teamProjectName", "Renlavio.CRMExtensions");
            doc.Root.Add(old);
            doc.Save(file);

            // On reload the list keeps file order and Sample stays the default. The copied entry
            // gets its server URI from the server, and the file is rewritten to include it.
            Reload(typeof(FavoritesTeamProjectManager));
            List<FavoriteTeamProject> favourites = FavoritesTeamProjectManager.GetFavoritesProjects();
            Assert.Equal(new[] { "Sample", "Renlavio.CRMExtensions" }, favourites.Select(f => f.TeamProjectName));
            Assert.Equal("Sample", FavoritesTeamProjectManager.GetDefaultTeamProject().TeamProjectName);
            // Compared as Uri objects, so an equivalent address passes even if it is spelled
            // differently.
            Assert.Equal(new Uri(ServerUri), new Uri(favourites[1].TeamServerUri));
            Assert.Contains("teamServerUri", XDocument.Load(file).Root.Elements().Last().ToString());

            // Loops over a copy so that removals cannot disturb the loop if the manager hands out
            // its own list. Once no favourites remain, there is no default.
            foreach (FavoriteTeamProject favourite in favourites.ToList())
                FavoritesTeamProjectManager.RemoveFavoriteProject(favourite);
            Assert.Null(FavoritesTeamProjectManager.GetDefaultTeamProject());
        }

        [Fact]
        public void AlertSubscriptionsFollowTheEntry()
        {
            Sandbox.NewServer();
            // A new entry reads its state from the server. After the first update, a rebuilt entry
            // sees the subscription with the address trimmed of spaces.
            var entry = new SubscriptionEntry("A build completes", "BuildCompletionEvent", "TeamProject = 'Sample'", "Sample", "team.example");
            Assert.False(entry.IsSubscribed);
            entry.UpdateSubscriptionInBis(true, " dev@team.example ", DeliveryType.EmailHtml);
            entry = new SubscriptionEntry("A build completes", "BuildCompletionEvent", "TeamProject = 'Sample'", "Sample", "team.example");
            Assert.True(entry.IsSubscribed);
            Assert.Equal("dev@team.example", entry.Addresses);

            // Subscribing again with another address and delivery type replaces the single
            // subscription rather than adding a second one.
            entry.UpdateSubscriptionInBis(true, "qa@team.example", DeliveryType.EmailPlaintext);
            Subscription[] subscriptions = Subscriptions();
            Assert.Equal("qa@team.example", subscriptions.Single().DeliveryPreference.Address);
            Assert.Equal(DeliveryType.EmailPlaintext, subscriptions.Single().DeliveryPreference.Type);

            // A subscription kept under an older event name is found and moved to the new one.
            var renamed = new SubscriptionEntry("A build completes", new[] { "BuildCompletionEvent" }, "BuildCompletionEvent2", "TeamProject = 'Sample'", "Sample", "team.example");
            Assert.True(renamed.IsSubscribed);
            renamed.UpdateSubscriptionInBis(true, "qa@team.example", DeliveryType.EmailPlaintext);
            Assert.Equal("BuildCompletionEvent2", Subscriptions().Single().EventType);

            // Unsubscribing with false ignores the address and removes the subscription, leaving
            // none under either name.
            new SubscriptionEntry("A build completes", "BuildCompletionEvent2", "TeamProject = 'Sample'", "Sample", "team.example").UpdateSubscriptionInBis(false, "", DeliveryType.EmailHtml);
            Assert.Empty(Subscriptions());

            // One entry subscribes, changes its address twice and unsubscribes.
            entry = new SubscriptionEntry("A build completes", "BuildCompletionEvent", "TeamProject = 'Sample'", "Sample", "team.example");
            entry.UpdateSubscriptionInBis(true, "dev@team.example", DeliveryType.EmailHtml);
            Assert.Equal("dev@team.example", entry.Addresses);
            entry.UpdateSubscriptionInBis(true, "qa@team.example", DeliveryType.EmailHtml);
            // Each change replaces the subscription, so the last address and type win and there is
            // still only one.
            entry.UpdateSubscriptionInBis(true, "dev@team.example", DeliveryType.EmailPlaintext);
            Assert.Equal("dev@team.example", Subscriptions().Single().DeliveryPreference.Address);
            entry.UpdateSubscriptionInBis(false, "", DeliveryType.EmailHtml);
            Assert.Empty(Subscriptions());
        }

        /// <summary>
        /// Gathers subscriptions for both event names, each prefixed with the project as "Sample:",
        /// for the fixed identity string. A subscription under either name is therefore counted.
        /// </summary>
        private static Subscription[] Subscriptions()
        {
            IEventService events = new WorkItemStore(ServerUri).TeamProjectCollection.GetService<IEventService>();
            return new[] { "Sample:BuildCompletionEvent", "Sample:BuildCompletionEvent2" }
                .SelectMany(name => events.GetEventSubscriptions("S-1-5-21-1000-2000-3000-1001", name)).ToArray();
        }

        [Fact]
        public void HelpersAndCalendarChecks()
        {
            // Tags are removed before entities are decoded. "<p>a &amp; <i>&lt;b&gt;</i></p>"
            // loses <p> and <i>, and then &amp; and &lt;b&gt; decode to "a & <b>". Decoding first
            // would let <b> be stripped as a tag.
            Assert.Equal("a & <b>", HtmlHelper.StripTags("<p>a &amp; <i>&lt;b&gt;</i></p>"));

            Sandbox.NewServer();
            Application app = Sandbox.NewMailbox();
            var link = new WorkItemCalendarLink { TeamServerUri = ServerUri, SynchronizeWorkItemsAction = new SynchronizeWorkItemsAction() };
            // Work item sync accepts only a calendar folder: the Inbox throws ArgumentException
            // and the Calendar runs. Build sync rejects the Tasks folder the same way.
            Assert.Throws<ArgumentException>(() => link.SynchronizeWorkItemsAction.DoAction(Sandbox.Folder(app, "Inbox")));
            link.SynchronizeWorkItemsAction.DoAction(Sandbox.Folder(app, "Calendar"));
            Assert.Throws<ArgumentException>(() => new SynchronizeBuildAction().DoAction(Sandbox.Folder(app, "Tasks")));
        }
    }
}
