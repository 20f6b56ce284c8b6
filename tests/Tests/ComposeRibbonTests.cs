/*
 * Exercises the two compose ribbons, OldRibbon and AddinRibbon, on a freshly created mail. Each
 * test registers dialog answers with Dialogs.Answer, clicks a ribbon button through Click, and
 * then checks the mail's HTML body and the names of its attachments. Click creates the mail, opens
 * it under the chosen ribbon and presses the button, so every answer has to be registered before
 * Click runs. Both ribbons go through the same scenarios: inserting a work item table with its
 * attachments, attaching an exported report, and attaching portal documents or inserting links to
 * them. Each test uses its own AddInSession, which is disposed when the test ends.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Reporting.WinForms;
using Xunit;
using AddinRibbon = Outlook.WorkItems.Extension.Addin.Ribbons.OWIRibbonMailWrite;
using OldRibbon = OWIPlguin.OWIRibbonMailWrite;

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// The two mail-compose ribbons on a new mail.
    /// </summary>
    public class ComposeRibbonTests
    {
        /// <summary>
        /// Creates a new mail, opens it under ribbon type T and clicks the control with that name.
        /// The cast throws if the control is not a RibbonButton. The mail is returned after the
        /// click, so its body and attachments show what the button did.
        /// </summary>
        private static MailItem Click<T>(AddInSession outlook, string button) where T : OfficeRibbon
        {
            var mail = (MailItem)outlook.App.CreateItem(OlItemType.olMailItem);
            ((RibbonButton)outlook.Open<T>(mail).FindControl(button)).PerformClick();
            return mail;
        }

        private static string[] Attached(MailItem mail)
        {
            // Gives the display names in collection order, so tests compare exact arrays. An empty
            // array means the button attached nothing.
            return mail.Attachments.Cast<Attachment>().Select(a => a.DisplayName).ToArray();
        }

        private static void Export(Form viewer, string format)
        {
            // Picks the Work Items report under the Sample project's Reports group and exports it
            // from reportViewer1. The format sets the attachment's extension: CSV gives Work
            // Items.csv and HTML4.0 gives Work Items.html in the tests below.
            viewer.Select("team.example", "Sample", "Reports", "Work Items");
            viewer.Find<ReportViewer>("reportViewer1").Export(format);
        }

        private static void TickReadme(Form documents, bool asLink)
        {
            // Ticks Readme.txt in Shared Documents and sets whether it goes in as an HTML link
            // rather than as a file, then confirms with btnOk.
            documents.Select("team.example", "Sample", "Documents", "Shared Documents", "Readme.txt").Checked = true;
            documents.Find<CheckBox>("chkInsertAsHtmlLink").Checked = asLink;
            documents.Press("btnOk");
        }

        [Fact]
        public void OldRibbonInsertsAWorkItemTableAndItsAttachments()
        {
            using (var outlook = new AddInSession())
            {
                // The two handlers are given in the order the dialogs appear. The first picks the
                // project, and the second adds work item 2 by id and confirms.
                Dialogs.Answer(
                    select =>
                    {
                        select.Select("team.example", "Renlavio.CRMExtensions");
                        select.Press("btnOk");
                    },
                    insert =>
                    {
                        insert.Find<TextBox>("txtId").Text = "2";
                        insert.Press("btnAdd");
                        insert.Press("btnOk");
                    });
                MailItem mail = Click<OldRibbon>(outlook, "btnInsertWorkItem");
                // The body must begin with the inserted table, and the work item's file
                // outline.txt must be copied onto the mail as its only attachment.
                Assert.StartsWith("<html><body><table", mail.HTMLBody);
                Assert.Contains(">Write the release notes for version 1.2<", mail.HTMLBody);
                Assert.Contains(">Title<", mail.HTMLBody);
                Assert.Equal(new[] { "outline.txt" }, Attached(mail));
            }
        }

        [Fact]
        public void OldRibbonAttachesAnExportedReport()
        {
            using (var outlook = new AddInSession())
            {
                Dialogs.Answer(viewer => Export(viewer, "CSV"));
                MailItem mail = Click<OldRibbon>(outlook, "button1");
                Assert.Equal(new[] { "Work Items.csv" }, Attached(mail));
            }
        }

        [Fact]
        public void OldRibbonAttachesPortalDocumentsOrTheirLinks()
        {
            using (var outlook = new AddInSession())
            {
                // In the first pass the file itself is attached. The second pass uses a new mail,
                // which must get no attachment and a link in its body instead.
                Dialogs.Answer(documents => TickReadme(documents, false));
                MailItem mail = Click<OldRibbon>(outlook, "button2");
                Assert.Equal(new[] { "Readme.txt" }, Attached(mail));

                Dialogs.Answer(documents => TickReadme(documents, true));
                mail = Click<OldRibbon>(outlook, "button2");
                Assert.Empty(Attached(mail));
                // On this ribbon the link path keeps the space in Shared Documents as it is. The
                // add-in ribbon test below expects %20 in its place.
                Assert.Contains("/portal/Sample/Shared Documents/Readme.txt\">Readme.txt</a>", mail.HTMLBody);
            }
        }

        [Fact]
        public void AddinRibbonInsertsAWorkItemsTableWithLinksAndAttachments()
        {
            using (var outlook = new AddInSession())
            {
                Dialogs.Answer(insert =>
                {
                    // Runs the All Work Items query and ticks its first two rows. chkAttachments
                    // asks for their server attachments as well.
                    insert.Select("team.example", "Renlavio.CRMExtensions", "Work Item Queries", "All Work Items");
                    var items = insert.Find<ListView>("lvWorkItems").Items;
                    items[0].Checked = items[1].Checked = true;
                    insert.Find<CheckBox>("chkAttachments").Checked = true;
                    insert.Press("btnOk");
                });
                MailItem mail = Click<AddinRibbon>(outlook, "btnInsertWorkItem");
                Assert.StartsWith("<html><body><table", mail.HTMLBody);
                Assert.Contains(">ID</span>", mail.HTMLBody);
                // Each id in the table links to the web page for that work item on the
                // team.example server.
                Assert.Contains("<a href='http://team.example:8080/tfs/web/wi.aspx?id=2'>2</a>", mail.HTMLBody);
                Assert.Contains(">Contact form loses the phone number on save<", mail.HTMLBody);
                Assert.Equal(new[] { "outline.txt" }, Attached(mail));
            }
        }

        [Fact]
        public void AddinRibbonAttachesAnExportedReport()
        {
            using (var outlook = new AddInSession())
            {
                Dialogs.Answer(viewer => Export(viewer, "HTML4.0"));
                MailItem mail = Click<AddinRibbon>(outlook, "button1");
                Assert.Equal(new[] { "Work Items.html" }, Attached(mail));
            }
        }

        [Fact]
        public void AddinRibbonAttachesAReportOfANewerReportServer()
        {
            using (var outlook = new AddInSession())
            {
                // Writes a version string into reports/version.txt in the sandbox server folder
                // before the export. The CSV attachment must still be produced.
                File.WriteAllText(Path.Combine(outlook.Server, "reports/version.txt"), "2009.100.1600.1");
                Dialogs.Answer(viewer => Export(viewer, "CSV"));
                MailItem mail = Click<AddinRibbon>(outlook, "button1");
                Assert.Equal(new[] { "Work Items.csv" }, Attached(mail));
            }
        }

        [Fact]
        public void AddinRibbonAttachesPortalDocumentsOrTheirLinks()
        {
            using (var outlook = new AddInSession())
            {
                // The same two-pass check as the old ribbon, clicked through btnAttachDocument
                // instead of button2.
                Dialogs.Answer(documents => TickReadme(documents, false));
                MailItem mail = Click<AddinRibbon>(outlook, "btnAttachDocument");
                Assert.Equal(new[] { "Readme.txt" }, Attached(mail));

                Dialogs.Answer(documents => TickReadme(documents, true));
                mail = Click<AddinRibbon>(outlook, "btnAttachDocument");
                Assert.Empty(Attached(mail));
                // This ribbon writes the link with the space encoded as %20.
                Assert.Contains("/Shared%20Documents/Readme.txt\">Readme.txt</a>", mail.HTMLBody);
            }
        }

        [Fact]
        public void AddinRibbonShowsTheErrorWhenAnAttachmentIsGoneFromTheServer()
        {
            using (var outlook = new AddInSession())
            {
                Dialogs.Answer(insert =>
                {
                    insert.Select("team.example", "Renlavio.CRMExtensions");
                    insert.Find<TextBox>("txtId").Text = "2";
                    insert.Press("btnAdd");
                    insert.Find<CheckBox>("chkAttachments").Checked = true;
                    // The file is deleted after item 2 has been added but before OK is pressed, so
                    // the failure comes up while the attachments are being inserted.
                    File.Delete(Path.Combine(outlook.Server, "attachments/2/outline.txt"));
                    // This nested answer is registered before btnOk is pressed, because pressing
                    // it raises the ErrorForm. The handler checks that the message names the
                    // missing file and closes the form.
                    Dialogs.Answer(error =>
                    {
                        Assert.Equal("ErrorForm", error.GetType().Name);
                        Assert.Contains("outline.txt", error.Find<TextBox>("m_txtMessage").Text);
                        error.Close();
                    });
                    insert.Press("btnOk");
                });
                MailItem mail = Click<AddinRibbon>(outlook, "btnInsertWorkItem");
                // After the error the mail must hold no table at all, not a table without the
                // file.
                Assert.DoesNotContain("<table", mail.HTMLBody);
            }
        }
    }
}
