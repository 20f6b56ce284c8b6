/*
 * Checks the two mail-read ribbons on inbox mails opened in an inspector. Mail stores the project,
 * the server and related ids as user properties on a mail and saves it. Ready opens a ribbon and
 * waits until its loading has finished. The tests then register dialog answers and click buttons,
 * and check the results in the mail's user properties, in work items read back through Server, and
 * in files in the sandbox portal folder. Folder links and favourites added during a test are
 * removed in finally blocks.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Managers;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Xunit;
using Attachment = Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment;
using RenlavioRibbon = Renlavio.Outlook.WorkItems.Extension.OWIRibbonMail;

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// The two mail-read ribbons of a received mail opened in an inspector.
    /// </summary>
    public class MailReadRibbonTests
    {
        /// <summary>The inbox mail at that index, with the project (on team.example) and related ids stored on it if given.</summary>
        private static MailItem Mail(AddInSession outlook, int index, string project = null, string related = null)
        {
            // Each property is added only when its value is given. Save writes the properties to
            // the mail before a ribbon is opened on it.
            var mail = (MailItem)outlook.Folder("Inbox").Items[index];
            if (project != null)
            {
                mail.ItemProperties.Add("TeamProject", OlUserPropertyType.olText).Value = project;
                mail.ItemProperties.Add("TeamServer", OlUserPropertyType.olText).Value = "team.example";
            }
            if (related != null)
            {
                mail.ItemProperties.Add("RelatedWIIds", OlUserPropertyType.olText).Value = related;
            }
            mail.Save();
            return mail;
        }

        /// <summary>Opens the mail and waits until the ribbon has its project and its types.</summary>
        private static T Ready<T>(AddInSession outlook, MailItem mail) where T : OfficeRibbon
        {
            T ribbon = outlook.Open<T>(mail);
            // Polls until btnAttachWI is enabled and, when btnCreateWI is a drop-down, it holds at
            // least two items: the placeholder and one type. On the plugin ribbon btnCreateWI is a
            // button, so only the first condition applies.
            Dialogs.Until(() => ribbon.FindControl("btnAttachWI").Enabled && !(ribbon.FindControl("btnCreateWI") is RibbonDropDown create && create.Items.Count < 2));
            return ribbon;
        }

        private static void Click(OfficeRibbon ribbon, string button)
        {
            ((RibbonButton)ribbon.FindControl(button)).PerformClick();
        }

        private static string Prop(MailItem mail, string name)
        {
            return (string)mail.ItemProperties[name].Value;
        }

        private static WorkItem Server(int id)
        {
            // Opens a new WorkItemStore on every call and fetches the item by id.
            return new WorkItemStore(ManagersTests.ServerUri).GetWorkItem(id);
        }

        private static string Label(AddInSession outlook, MailItem mail)
        {
            return Ready<RenlavioRibbon>(outlook, mail).FindControl("splitButton1").Label;
        }

        [Fact]
        public void ProjectComesFromTheMailTheFolderLinkOrTheDefaultFavourite()
        {
            using (var outlook = new AddInSession())
            {
                // Mail 3 has no project, no folder link and no default favourite, so the label
                // says so and the create and send buttons stay disabled.
                var none = outlook.Open<RenlavioRibbon>(Mail(outlook, 3));
                Assert.Equal("No project selected", none.FindControl("splitButton1").Label);
                Assert.False(none.FindControl("btnCreateWI").Enabled || none.FindControl("btnSendAttachments").Enabled);

                var ribbon = Ready<RenlavioRibbon>(outlook, Mail(outlook, 1, "Sample"));
                Assert.Equal("Sample", ribbon.FindControl("splitButton1").Label);
                // The drop-down begins with the select type placeholder, followed by the project's
                // types.
                Assert.Equal(new[] { "select type", "Bug", "Task" }, ((RibbonDropDown)ribbon.FindControl("btnCreateWI")).Items.Select(i => i.Label));

                string inbox = outlook.Folder("Inbox").EntryID;
                var favourite = new FavoriteTeamProject { TeamServerName = "team.example", TeamServerUri = ManagersTests.ServerUri, TeamProjectName = "Sample" };
                // Linking the inbox gives mail 3 the linked project. Once the link is removed and
                // Sample is made the default favourite, the label falls back to Sample.
                TeamProjectLinksManager.AddTeamProjectLink(inbox, "Mailbox", "team.example", ManagersTests.ServerUri, "Renlavio.CRMExtensions", null, null);
                try
                {
                    Assert.Equal("Renlavio.CRMExtensions", Label(outlook, Mail(outlook, 3)));
                    TeamProjectLinksManager.RemoveProjectLink(inbox);
                    FavoritesTeamProjectManager.AddFavoriteProject(favourite);
                    FavoritesTeamProjectManager.DefineAsDefault(favourite);
                    Assert.Equal("Sample", Label(outlook, Mail(outlook, 3)));
                }
                finally
                {
                    // Repeated here so the link and the favourite are removed even when an
                    // assertion above fails.
                    TeamProjectLinksManager.RemoveProjectLink(inbox);
                    FavoritesTeamProjectManager.RemoveFavoriteProject(favourite);
                }
            }
        }

        [Fact]
        public void SelectedProjectIsStoredOnTheMail()
        {
            using (var outlook = new AddInSession())
            {
                MailItem mail = Mail(outlook, 1);
                var ribbon = outlook.Open<RenlavioRibbon>(mail);
                Dialogs.Answer(select =>
                {
                    select.Select("team.example", "Sample");
                    select.Press("btnOk");
                });
                // The project picked in the dialog is written to the mail as its TeamProject and
                // TeamServer properties.
                Click(ribbon, "btnSelectTP");
                Assert.Equal("Sample", Prop(mail, "TeamProject"));
                Assert.Equal("team.example", Prop(mail, "TeamServer"));
            }
        }

        [Fact]
        public void CreatedWorkItemIsSavedAndRelatedToTheMail()
        {
            using (var outlook = new AddInSession())
            {
                MailItem mail = Mail(outlook, 1, "Sample");
                var create = (RibbonDropDown)Ready<RenlavioRibbon>(outlook, mail).FindControl("btnCreateWI");
                Dialogs.Answer(viewer =>
                {
                    Assert.Equal("WIViewerForm", viewer.GetType().Name);
                    viewer.Press("btnOk");
                });
                // Index 1 picks Bug, the entry after the placeholder. The new item is work item 5,
                // so RelatedWIIds becomes 5; with a trailing semicolon, the same form as 1;4; used
                // below.
                create.PerformSelect(1);
                Assert.Equal("5;", Prop(mail, "RelatedWIIds"));
                Assert.Equal(mail.Subject, Server(5).Title);
                Assert.Equal("Bug", Server(5).Type.Name);
            }
        }

        /// <summary>Answers SelectWorkItemForm with work item 4 and the HTML format.</summary>
        private static void AttachTo4(Form select)
        {
            select.Find<TextBox>("txtId").Text = "4";
            select.Press("btnFind");
            var format = select.Find<ComboBox>("cbFormat");
            format.SelectedIndex = format.FindString("HTML");
            select.Press("btnOk");
        }

        /// <summary>Answers UploadAttachmentsForm with the Shared Documents library of Sample.</summary>
        private static void UploadToSample(Form upload)
        {
            upload.Select("team.example", "Sample", "Documents", "Shared Documents");
            upload.Press("btnUpload");
        }

        [Fact]
        public void MailIsAttachedToTheChosenWorkItem()
        {
            using (var outlook = new AddInSession())
            {
                Dialogs.Answer(AttachTo4);
                Click(Ready<RenlavioRibbon>(outlook, Mail(outlook, 1, "Sample")), "btnAttachWI");
                Attachment attachment = Server(4).Attachments.Cast<Attachment>().Single();
                // The attachment is named after the mail's subject with .htm added, because
                // AttachTo4 chooses the HTML format.
                Assert.Equal("Customer import fails on large files.htm", attachment.Name);
                Assert.Contains("<html", File.ReadAllText(attachment.Uri.LocalPath));
            }
        }

        [Fact]
        public void RelatedWorkItemsAreListed()
        {
            using (var outlook = new AddInSession())
            {
                // Counts the dialogs that were answered, so the final check proves both of them
                // actually appeared.
                int shown = 0;
                Dialogs.Answer(related =>
                {
                    shown++;
                    var rows = related.Find<ListView>("listView1").Items.Cast<ListViewItem>();
                    // Each row joins its subitem texts, for example 1, Bug, the title and Active,
                    // for ids 1 and 4 taken from the related property.
                    Assert.Equal(new[] { "1 Bug Contact form loses the phone number on save Active", "4 Task Review the sample workflow Active" },
                        rows.Select(r => string.Join(" ", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
                    related.Close();
                });
                Click(Ready<RenlavioRibbon>(outlook, Mail(outlook, 1, "Sample", "1;4;")), "btnRelatedWI");

                Dialogs.Answer(message =>
                {
                    shown++;
                    Assert.Contains("There are no work items related to this message", Texts(message));
                    message.Close();
                });
                // Mail 2 has no related ids, so the button shows a message instead of the list.
                Click(outlook.Open<RenlavioRibbon>(Mail(outlook, 2)), "btnRelatedWI");
                Assert.Equal(2, shown);
            }
        }

        private static string[] Texts(Form message)
        {
            // Collects every non-public instance field of the form, with null for fields that are
            // not strings, so a test can search the message text whichever field holds it.
            return message.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(f => f.GetValue(message) as string).ToArray();
        }

        [Fact]
        public void AttachedWorkItemOpensOnlyFromAServerOfAFavouriteOrALink()
        {
            Directory.CreateDirectory(Sandbox.AppData);
            using (var outlook = new AddInSession())
            {
                MailItem mail = Mail(outlook, 2);
                string file = Path.Combine(outlook.Server, "workItem.wi");
                // Writes a .wi file naming work item 4, its server and its project, and attaches
                // it to mail 2.
                new XElement("WorkItem", new XElement("id", 4), new XElement("serverName", "team.example"), new XElement("projectName", "Sample")).Save(file);
                mail.Attachments.Add(file);
                var ribbon = outlook.Open<RenlavioRibbon>(mail);
                // No favourite or link points to team.example yet, so the button shows a message
                // naming that server.
                Dialogs.Answer(message =>
                {
                    Assert.Contains(Texts(message), t => t != null && t.Contains("team.example"));
                    message.Close();
                });
                Click(ribbon, "btnOpenAttachedWI");

                var favourite = new FavoriteTeamProject { TeamServerName = "team.example", TeamServerUri = ManagersTests.ServerUri, TeamProjectName = "Sample" };
                FavoritesTeamProjectManager.AddFavoriteProject(favourite);
                try
                {
                    string shown = null;
                    // Once there is a favourite on that server, the same button opens
                    // WIViewerForm. The handler records the form's type name and closes it.
                    Dialogs.Answer(viewer =>
                    {
                        shown = viewer.GetType().Name;
                        viewer.Close();
                    });
                    Click(ribbon, "btnOpenAttachedWI");
                    Assert.Equal("WIViewerForm", shown);
                }
                finally
                {
                    FavoritesTeamProjectManager.RemoveFavoriteProject(favourite);
                }
            }
        }

        [Fact]
        public void TickedAttachmentsAreSentToThePortal()
        {
            using (var outlook = new AddInSession())
            {
                Dialogs.Answer(UploadToSample);
                Click(Ready<RenlavioRibbon>(outlook, Mail(outlook, 1, "Sample")), "btnSendAttachments");
                // The mail's file import-error.txt must now be found in the Sample project's
                // Shared Documents folder on the portal.
                Assert.True(File.Exists(Path.Combine(outlook.Server, "portal/Sample/Shared Documents/import-error.txt")));
            }
        }

        [Fact]
        public void PluginRibbonPicksTheProjectAndStoresIt()
        {
            using (var outlook = new AddInSession())
            {
                MailItem mail = Mail(outlook, 1);
                var ribbon = outlook.Open<OWIPlguin.OWIRibbonMail>(mail);
                // The plugin ribbon keeps btnAttachWI disabled until a project has been chosen.
                Assert.False(ribbon.FindControl("btnAttachWI").Enabled);
                Dialogs.Answer(picker =>
                {
                    // The picker's list box comes up with the second project selected. OK keeps
                    // that choice, and it is stored on the mail.
                    Assert.Equal("Renlavio.CRMExtensions", picker.Controls.OfType<ListBox>().Single().Text);
                    picker.Press("okButton");
                });
                Click(ribbon, "btnSelectTP");
                Assert.Equal("Renlavio.CRMExtensions", Prop(mail, "TeamProject"));
                Assert.Equal("team.example", Prop(mail, "TeamServer"));
                Assert.True(ribbon.FindControl("btnCreateWI").Enabled && ribbon.FindControl("btnSendAttachments").Enabled);
            }
        }

        [Fact]
        public void PluginRibbonAttachesSendsAndCreates()
        {
            using (var outlook = new AddInSession())
            {
                // One ribbon instance runs three actions in turn, each answer registered just
                // before its click.
                var ribbon = Ready<OWIPlguin.OWIRibbonMail>(outlook, Mail(outlook, 1, "Sample"));
                Dialogs.Answer(AttachTo4);
                Click(ribbon, "btnAttachWI");
                Assert.Equal("Customer import fails on large files.htm", Server(4).Attachments.Cast<Attachment>().Single().Name);

                Dialogs.Answer(UploadToSample);
                Click(ribbon, "btnSendAttachments");
                Assert.True(File.Exists(Path.Combine(outlook.Server, "portal/Sample/Shared Documents/import-error.txt")));

                Dialogs.Answer(viewer =>
                {
                    var types = viewer.Find<ComboBox>("cbTypes");
                    // Chooses Task and overwrites the Title row's value. Work item 5, created by
                    // this click, must carry both.
                    types.SelectedIndex = types.FindStringExact("Task");
                    var title = viewer.Find<DataGridView>("grid").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Title");
                    title.Cells[1].Value = "Import a 9 MB file";
                    viewer.Press("btnOk");
                });
                Click(ribbon, "btnCreateWI");
                Assert.Equal("Import a 9 MB file", Server(5).Title);
                Assert.Equal("Task", Server(5).Type.Name);
            }
        }
    }
}
