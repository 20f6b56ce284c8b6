/*
 * Adds a "Team" tab to the Outlook mail compose window, with three buttons that put team server
 * content into the message being written. Insert Work Items opens a settings dialog. It then
 * builds an HTML table with one header row of the chosen field names and one row per chosen work
 * item, can attach each item's attachments, and inserts the table at the top of the HTML body.
 * Attach Reports attaches the file from a report viewer dialog. Attach Documents either downloads
 * the chosen documents as attachments or inserts links to them. Each handler reads the mail from
 * the ribbon's Inspector context, and downloaded files are saved in the user's temp folder through
 * GetTempFilePath.
 */
using Microsoft.Office.Tools.Ribbon;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Common;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Addin.Forms;
using Outlook.WorkItems.Extension.Controls;
using System;
using System.Linq;
using System.Windows.Forms;
using O = Microsoft.Office.Interop.Outlook;

namespace Outlook.WorkItems.Extension.Addin.Ribbons
{
    public partial class OWIRibbonMailWrite : OfficeRibbon
    {
        #region Constructors

        /// <summary>
        /// Built for the compose ribbon type, so the Context used by every handler below is the
        /// compose window's Inspector.
        /// </summary>
        public OWIRibbonMailWrite()
        {
            // Creates the tab, group and buttons and wires their Click events; the "Attach
            // Documents" button is wired to button2_Click and "Attach Reports" to button1_Click.
            InitializeComponent();
        }

        #endregion

        #region Events

        private void OWIRibbonMailWrite_Load(object sender, RibbonUIEventArgs e)
        {
        }

        #endregion

        #region Button Click Events

        /// <summary>
        /// Handles "Insert Work Items": reads the selection from the dialog, renders it as a table
        /// and edits the current mail; nothing changes if the dialog is not confirmed with OK.
        /// </summary>
        private void btnInsertWorkItem_Click(object sender, RibbonControlEventArgs e)
        {
            // Any exception in the handler is shown in an ErrorForm instead of reaching Outlook.
            // This covers the server connection, attachment downloads and the body edit.
            try
            {
                using (var f = new InsertWorkItemDataSettingsForm())
                {
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        // The dialog supplies the work items, the fields that become columns, the
                        // server address and the attachment option, all read while the form is
                        // still open.
                        var aWorkItems = f.SelectedWorkItems;
                        var aFieldsToInsert = f.FieldsToInsert;
                        var aWorkItemStore = f.WorkItemStore;

                        var mail = (this.Context as O.Inspector).CurrentItem as O.MailItem;

                        // Opens the project collection from the server address chosen in the
                        // dialog; it is used only to reach the hyperlink service.
                        TfsTeamProjectCollection tpc =
                            TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(f.ServerUri));

                        // Can be null, so the id branch below checks it before building links.
                        var SiteHyperLinkService = tpc.GetService<TswaClientHyperlinkService>();

                        // Starts the table and its header row; the styling is
                        // Word/Outlook-specific HTML so the table takes on the mail editor's table
                        // style.
                        string htmlTable = @"<table class=MsoTableMediumGrid3Accent6 border=1 cellspacing=0 cellpadding=0 style='border-collapse:collapse;border:none;mso-border-alt:solid white 1.0pt;mso-border-themecolor:background1;mso-yfti-tbllook:1184;mso-padding-alt:0cm 5.4pt 0cm 5.4pt'>
                                                            <tr style='mso-yfti-irow:-1;mso-yfti-firstrow:yes'>";

                        // One header cell per selected field, in the same order as the data cells
                        // below, so the columns line up.
                        foreach (Field aField in aFieldsToInsert)
                        {
                            htmlTable +=
                                                            @"<td  valign=top style='border:solid white 1.0pt;mso-border-themecolor:background1;border-bottom:solid white 3.0pt;mso-border-bottom-themecolor:background1;background:#F79646;mso-background-themecolor:accent6;padding:0cm 5.4pt 0cm 5.4pt'>
                                                                <p class=MsoNormal style='mso-yfti-cnfc:5'><span class=SpellE><b><span style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";color:windowtext;mso-fareast-language:FR'>" + aField.Name + "</span></b></span><b><span style='font-size:12.0pt;font-family:\"Times New Roman\",\"serif\";color:windowtext;mso-fareast-language:FR'><o:p></o:p></span></b></p></td>";
                        }
                        htmlTable += "</tr>";

                        // One row per work item. Every field gets a cell even when the item lacks
                        // it, which keeps each row as wide as the header.
                        foreach (WorkItem aWorkItem in aWorkItems)
                        {
                            htmlTable += "<tr style='mso-yfti-irow:0'>";

                            foreach (Field aField in aFieldsToInsert)
                            {
                                // Fields missing from this work item's type get an empty cell in
                                // the else branch instead of throwing on the indexer.
                                if (aWorkItem.Fields.Contains(aField.Name))
                                {

                                    // The comparison ignores case, so a field named "ID" or "Id"
                                    // also gets a link to the item's web editor page.
                                    if (SiteHyperLinkService != null && aField.Name.ToLower() == "id")
                                    {
                                        try
                                        {
                                            // If building the editor URL fails, the catch below
                                            // writes the plain value, so one bad link does not
                                            // stop the table.
                                            Uri aUri = SiteHyperLinkService.GetWorkItemEditorUrl(aWorkItem.Id);

                                            htmlTable +=
                                                                                @"<td valign=top style='border-top:none;border-left:none;border-bottom:solid white 1.0pt;
                                                  mso-border-bottom-themecolor:background1;border-right:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;mso-border-top-alt:solid white .75pt;
                                                  mso-border-top-themecolor:background1;mso-border-left-alt:solid white .75pt;
                                                  mso-border-left-themecolor:background1;mso-border-alt:solid white .75pt;
                                                  mso-border-themecolor:background1;mso-border-right-alt:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;background:#FDE4D0;mso-background-themecolor:
                                                  accent6;mso-background-themetint:63;padding:0cm 5.4pt 0cm 5.4pt'>
                                                  <p class=MsoNormal><span style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";
                                                  color:windowtext;mso-fareast-language:FR'><a href='" + aUri.AbsoluteUri + "'>"
                                                  + aWorkItem.Fields[aField.Name].Value + "</a><o:p></o:p></span></p>\r\n                                                  </td>";
                                        }
                                        catch
                                        {
                                            htmlTable +=
                                                                @"<td valign=top style='border-top:none;border-left:none;border-bottom:solid white 1.0pt;
                                                  mso-border-bottom-themecolor:background1;border-right:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;mso-border-top-alt:solid white .75pt;
                                                  mso-border-top-themecolor:background1;mso-border-left-alt:solid white .75pt;
                                                  mso-border-left-themecolor:background1;mso-border-alt:solid white .75pt;
                                                  mso-border-themecolor:background1;mso-border-right-alt:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;background:#FDE4D0;mso-background-themecolor:
                                                  accent6;mso-background-themetint:63;padding:0cm 5.4pt 0cm 5.4pt'>
                                                  <p class=MsoNormal><span style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";
                                                  color:windowtext;mso-fareast-language:FR'>" + aWorkItem.Fields[aField.Name].Value + "<o:p></o:p></span></p>\r\n                                                  </td>";
                                        }
                                    }
                                    else
                                    {
                                        htmlTable +=
                                                                                @"<td valign=top style='border-top:none;border-left:none;border-bottom:solid white 1.0pt;
                                                  mso-border-bottom-themecolor:background1;border-right:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;mso-border-top-alt:solid white .75pt;
                                                  mso-border-top-themecolor:background1;mso-border-left-alt:solid white .75pt;
                                                  mso-border-left-themecolor:background1;mso-border-alt:solid white .75pt;
                                                  mso-border-themecolor:background1;mso-border-right-alt:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;background:#FDE4D0;mso-background-themecolor:
                                                  accent6;mso-background-themetint:63;padding:0cm 5.4pt 0cm 5.4pt'>
                                                  <p class=MsoNormal><span style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";
                                                  color:windowtext;mso-fareast-language:FR'>" + aWorkItem.Fields[aField.Name].Value + "<o:p></o:p></span></p>\r\n                                                  </td>";
                                    }
                                }
                                else
                                {
                                    htmlTable +=
                                                                    @"<td valign=top style='border-top:none;border-left:none;border-bottom:solid white 1.0pt;
                                                  mso-border-bottom-themecolor:background1;border-right:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;mso-border-top-alt:solid white .75pt;
                                                  mso-border-top-themecolor:background1;mso-border-left-alt:solid white .75pt;
                                                  mso-border-left-themecolor:background1;mso-border-alt:solid white .75pt;
                                                  mso-border-themecolor:background1;mso-border-right-alt:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;background:#FDE4D0;mso-background-themecolor:
                                                  accent6;mso-background-themetint:63;padding:0cm 5.4pt 0cm 5.4pt'>
                                                  <p class=MsoNormal><span style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";
                                                  color:windowtext;mso-fareast-language:FR'><o:p></o:p></span></p>"
                                                  + "\r\n                                                  </td>";
                                }
                            }

                            htmlTable += "</tr>";

                            // Runs once per work item, after its row is closed. Each attachment is
                            // downloaded, saved and added to the mail by value under its original
                            // name.
                            if (f.AttachWorkItemAttachment)
                            {
                                foreach (Attachment att in aWorkItem.Attachments)
                                {
                                    using (System.Net.WebClient mywebclient = new System.Net.WebClient())
                                    {
                                        // Downloads with the Windows credentials of the current
                                        // user.
                                        mywebclient.UseDefaultCredentials = true;

                                        byte[] mybytearray = mywebclient.DownloadData(att.Uri);
                                        // Attachments with the same name map to the same temp
                                        // path; WriteAllBytes overwrites the earlier file.
                                        string currentpath = GetTempFilePath(att.Name);

                                        System.IO.File.WriteAllBytes(currentpath, mybytearray);

                                        mail.Attachments.Add(currentpath, O.OlAttachmentType.olByValue, Type.Missing, att.Name);
                                    }
                                }
                            }
                        }

                        htmlTable += "</table>";

                        // Puts the table straight after the opening body tag, ahead of the
                        // existing content. For "<body lang=EN>Hi", addAfter is the index of the
                        // tag's '>', giving "<body lang=EN><table…>Hi". With no "<body" the first
                        // search returns -1, the second throws, and the catch reports it.
                        int bodyLocation = mail.HTMLBody.IndexOf("<body");
                        int addAfter = mail.HTMLBody.IndexOf('>', bodyLocation);
                        mail.HTMLBody = mail.HTMLBody.Insert(addAfter + 1, htmlTable);
                    }
                }
            }
            catch (Exception ex)
            {
                using (ErrorForm f = new ErrorForm(ex))
                {
                    f.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Handles "Attach Reports": the report dialog produces a file, and its path is attached by
        /// value. Nothing happens if the dialog is cancelled or the current item is not a mail.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            using (var f = new TeamReportViewerForm())
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    O.MailItem mail = (this.Context as O.Inspector).CurrentItem as O.MailItem;

                    if (mail != null)
                    {
                        mail.Attachments.Add(f.FilePath, O.OlAttachmentType.olByValue, Type.Missing, Type.Missing);
                    }
                }
            }
        }

        private void button3_Click(object sender, RibbonControlEventArgs e)
        {

        }

        /// <summary>
        /// Maps a file name to a full path directly inside the user's temp folder, or throws
        /// InvalidOperationException when it cannot.
        /// </summary>
        private static string GetTempFilePath(string fileName)
        {
            string tempDir = System.IO.Path.GetFullPath(System.IO.Path.GetTempPath());
            // The trailing separator makes the prefix check below match only paths inside the
            // folder. Without it, "C:\Temp" would also be a prefix of "C:\TempOther\x".
            if (!tempDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                tempDir += System.IO.Path.DirectorySeparatorChar;
            }

            // GetFileName drops any directory part: for temp folder "C:\Temp\" and input
            // "a/b/report.doc" the result is "C:\Temp\report.doc".
            string filePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(tempDir, System.IO.Path.GetFileName(fileName)));
            // Rejects any result outside the temp folder. It also rejects a name that ends in a
            // separator: that name has no file part, so the path is the folder itself and its
            // length equals tempDir's.
            if (!filePath.StartsWith(tempDir, StringComparison.OrdinalIgnoreCase) || filePath.Length == tempDir.Length)
            {
                throw new InvalidOperationException("Invalid file name: " + fileName);
            }

            return filePath;
        }

        /// <summary>
        /// Handles "Attach Documents"; it does nothing unless the current item is a mail and the
        /// dialog is confirmed with OK.
        /// </summary>
        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            O.MailItem mail = (this.Context as O.Inspector).CurrentItem as O.MailItem;

            if (mail != null)
            {
                using (DownloadAttachmentsForm f = new DownloadAttachmentsForm())
                {
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        // Each key is the full document address; only the key is used here.
                        foreach (var doc in f.WssDocumentsToDownload)
                        {
                            string wssFilePath = doc.Key;

                            string wssDoc = wssFilePath.Substring(wssFilePath.LastIndexOf("/") + 1, wssFilePath.Length - (wssFilePath.LastIndexOf("/") + 1));

                            // The dialog's option picks either downloading the file as an
                            // attachment or inserting a link to it in the body.
                            if (!f.InsertAsHtmlLink)
                            {
                                using (System.Net.WebClient webClient = new System.Net.WebClient())
                                {
                                    webClient.UseDefaultCredentials = true;

                                    string tempFilePath = GetTempFilePath(wssDoc);
                                    // Downloads with the current user's Windows credentials into
                                    // the temp folder, then attaches the file under the document's
                                    // name.
                                    webClient.DownloadFile(wssFilePath, tempFilePath);

                                    mail.Attachments.Add(tempFilePath, O.OlAttachmentType.olByValue, Type.Missing, wssDoc);
                                }
                            }
                            else
                            {
                                // Each link goes directly after the opening body tag. With several
                                // documents, later links end up above earlier ones, so they appear
                                // in reverse order.
                                int bodyLocation = mail.HTMLBody.IndexOf("<body");
                                int addAfter = mail.HTMLBody.IndexOf('>', bodyLocation);

                                string htmlLink = string.Format(@"<a href=""{0}"">{1}</a><br />", wssFilePath, wssDoc);

                                mail.HTMLBody = mail.HTMLBody.Insert(addAfter + 1, htmlLink);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
