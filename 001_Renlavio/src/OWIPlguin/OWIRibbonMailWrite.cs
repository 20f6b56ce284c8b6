/*
 * Handles the ribbon buttons on the Outlook mail compose window. Each handler reads the message
 * being composed from the ribbon's Inspector context and adds Team Foundation data to it. The work
 * item path lets the user pick a server and project, then a work item and its fields. It renders
 * those fields as an HTML table placed just after the opening body tag, and attaches the work
 * item's files after downloading them to the temp folder. Other buttons attach a report file,
 * attach a small XML file naming a chosen work item, or fetch portal documents as attachments or
 * body links; only the work item path catches exceptions and shows them in an ErrorForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Web;
using System.Net;
using System.Reflection;
using System.Xml.Linq;
using System.Linq;
using OWIPlguin.Forms;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Renlavio.Outlook.WorkItems.Extension;
using Microsoft.TeamFoundation.Proxy;
using Microsoft.Office.Interop.Outlook;

namespace OWIPlguin
{
    public partial class OWIRibbonMailWrite
    {
        #region Event Handlers

        /// <summary>
        /// Runs when the ribbon loads but does no setup, so each click handler builds its own
        /// dialogs and server connections every time it runs.
        /// </summary>
        private void OWIRibbonMailWrite_Load(object sender, RibbonUIEventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Inserts the chosen fields of a selected work item into the body as a two-column
        /// Property/Value table, then attaches the work item's files. Any exception from the
        /// dialogs, server calls, body edit or downloads is caught at the end and shown to the user
        /// instead of reaching Outlook.
        /// </summary>
        private void btnInsertWorkItem_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Cancelling either the project dialog or the settings dialog ends the handler and
                // leaves the message unchanged.
                using (SelectTeamProjectForm tpForm = new SelectTeamProjectForm())
                {
                    if (tpForm.ShowDialog() == DialogResult.OK)
                    {
                        // Connects to the server named in the project dialog; the store and
                        // project name are handed to the settings form so it can offer that
                        // project's work items.
                        WorkItemStore wis = new WorkItemStore(tpForm.ServerName);

                        using (InsertWorkItemDataSettingsForm form = new InsertWorkItemDataSettingsForm(wis, tpForm.ProjectName))
                        {
                            if (form.ShowDialog() == DialogResult.OK)
                            {
                                WorkItem workItem = form.SelectedWorkItem;
                                // The fields picked in the form; only fields in this set become
                                // table rows below.
                                IEnumerable<Microsoft.TeamFoundation.WorkItemTracking.Client.Field> fieldsToInsert = form.FieldsToInsert;

                                // The ribbon's Context is the compose Inspector; its current item
                                // is cast with as, so an item that is not a mail message gives
                                // null here.
                                MailItem mailItem = ((Inspector)Context).CurrentItem as MailItem;

                                // Header row with Property and Value captions; the Word-style
                                // inline styles let Outlook's HTML editor keep the table's look.
                                string text = @"<table class=MsoTableMediumGrid3Accent6 border=1 cellspacing=0 cellpadding=0 style='border-collapse:collapse;border:none;mso-border-alt:solid white 1.0pt;mso-border-themecolor:background1;mso-yfti-tbllook:1184;mso-padding-alt:0cm 5.4pt 0cm 5.4pt'>
                                                        <tr style='mso-yfti-irow:-1;mso-yfti-firstrow:yes'>
                                                            <td  valign=top style='border:solid white 1.0pt;mso-border-themecolor:background1;border-bottom:solid white 3.0pt;mso-border-bottom-themecolor:background1;background:#F79646;mso-background-themecolor:accent6;padding:0cm 5.4pt 0cm 5.4pt'>
                                                                <p class=MsoNormal style='mso-yfti-cnfc:5'><span class=SpellE><b><span style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";color:windowtext;mso-fareast-language:FR'>Property</span></b></span><b><span style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";color:windowtext;mso-fareast-language:FR'><o:p></o:p></span></b></p></td>
                                                            <td valign=top style='border-top:solid white 1.0pt;mso-border-top-themecolor:
                                                                  background1;border-left:none;border-bottom:solid white 3.0pt;mso-border-bottom-themecolor:
                                                                  background1;border-right:solid white 1.0pt;mso-border-right-themecolor:background1;
                                                                  mso-border-left-alt:solid white 1.0pt;mso-border-left-themecolor:background1;
                                                                  background:#F79646;mso-background-themecolor:accent6;padding:0cm 5.4pt 0cm 5.4pt'>
                                                                  <p class=MsoNormal style='mso-yfti-cnfc:1'><b><span style='font-size:12.0pt;
                                                                  font-family:""Times New Roman"",""serif"";color:windowtext;mso-fareast-language:
                                                                  FR'>Value<o:p></o:p></span></b></p>
                                                                  </td></tr>";
                                // Switches between the two row styles. It flips only when a row is
                                // actually written, so skipped fields don't break the alternation.
                                bool alt = true;
                                // Walking the work item's own field collection puts rows in the
                                // work item's field order, not in the order of the user's
                                // selection.
                                foreach (Microsoft.TeamFoundation.WorkItemTracking.Client.Field field in workItem.Fields)
                                {
                                    // LINQ Contains over the selected set; a field matches by the
                                    // Field objects' equality.
                                    if (fieldsToInsert.Contains(field))
                                    {
                                        if (alt)
                                        {
                                            // First row style, with the darker value-cell tint;
                                            // placeholder 0 takes the field name and 1 the value.
                                            string format = @"<tr style='mso-yfti-irow:0'><td valign=top style='border-top:none;border-left:solid white 1.0pt;
                                                      mso-border-left-themecolor:background1;border-bottom:none;border-right:solid white 3.0pt;
                                                      mso-border-right-themecolor:background1;mso-border-top-alt:solid white 1.0pt;
                                                      mso-border-top-themecolor:background1;background:#F79646;mso-background-themecolor:
                                                      accent6;padding:0cm 5.4pt 0cm 5.4pt'>
                                                      <p class=MsoNormal style='mso-yfti-cnfc:68'><span class=SpellE><b><span
                                                      style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";color:windowtext;
                                                      mso-fareast-language:FR'>{0}</span></b></span><b><span style='font-size:
                                                      12.0pt;font-family:""Times New Roman"",""serif"";color:windowtext;mso-fareast-language:
                                                      FR'><o:p></o:p></span></b></p>
                                                      </td>
                                                      <td valign=top style='border-top:none;border-left:none;border-bottom:solid white 1.0pt;
                                                      mso-border-bottom-themecolor:background1;border-right:solid white 1.0pt;
                                                      mso-border-right-themecolor:background1;mso-border-top-alt:solid white 1.0pt;
                                                      mso-border-top-themecolor:background1;mso-border-left-alt:solid white 1.0pt;
                                                      mso-border-left-themecolor:background1;background:#FBCAA2;mso-background-themecolor:
                                                      accent6;mso-background-themetint:127;padding:0cm 5.4pt 0cm 5.4pt'>
                                                      <p class=MsoNormal style='mso-yfti-cnfc:64'><span style='font-size:12.0pt;
                                                      font-family:""Times New Roman"",""serif"";color:windowtext;mso-fareast-language:
                                                      FR'>{1}</span></p>
                                                      </td>
                                                     </tr>";
                                            // The value goes through Convert.ToString (null
                                            // becomes empty) and is HTML-encoded so a < or & in it
                                            // shows as text rather than breaking the table; the
                                            // field name is inserted unencoded.
                                            text = text + String.Format(format, field.Name, WebUtility.HtmlEncode(Convert.ToString(field.Value)));
                                        }
                                        else
                                        {
                                            // Second row style, with the lighter value-cell tint
                                            // and the same two placeholders.
                                            string format = @"<tr style='mso-yfti-irow:1'>
                                                  <td valign=top style='border-top:solid white 1.0pt;mso-border-top-themecolor:
                                                  background1;border-left:solid white 1.0pt;mso-border-left-themecolor:background1;
                                                  border-bottom:none;border-right:solid white 3.0pt;mso-border-right-themecolor:
                                                  background1;mso-border-top-alt:solid white .75pt;mso-border-top-themecolor:
                                                  background1;mso-border-left-alt:solid white 1.0pt;mso-border-left-themecolor:
                                                  background1;mso-border-right-alt:solid white 3.0pt;mso-border-right-themecolor:
                                                  background1;background:#F79646;mso-background-themecolor:accent6;padding:
                                                  0cm 5.4pt 0cm 5.4pt'>
                                                  <p class=MsoNormal style='mso-yfti-cnfc:4'><b><span style='font-size:12.0pt;
                                                  font-family:""Times New Roman"",""serif"";color:windowtext;mso-fareast-language:
                                                  FR'>{0}<o:p></o:p></span></b></p>
                                                  </td>
                                                  <td valign=top style='border-top:none;border-left:none;border-bottom:solid white 1.0pt;
                                                  mso-border-bottom-themecolor:background1;border-right:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;mso-border-top-alt:solid white .75pt;
                                                  mso-border-top-themecolor:background1;mso-border-left-alt:solid white .75pt;
                                                  mso-border-left-themecolor:background1;mso-border-alt:solid white .75pt;
                                                  mso-border-themecolor:background1;mso-border-right-alt:solid white 1.0pt;
                                                  mso-border-right-themecolor:background1;background:#FDE4D0;mso-background-themecolor:
                                                  accent6;mso-background-themetint:63;padding:0cm 5.4pt 0cm 5.4pt'>
                                                  <p class=MsoNormal><span style='font-size:12.0pt;font-family:""Times New Roman"",""serif"";
                                                  color:windowtext;mso-fareast-language:FR'>{1}<o:p></o:p></span></p>
                                                  </td>
                                                 </tr>";
                                            text = text + String.Format(format, field.Name, WebUtility.HtmlEncode(Convert.ToString(field.Value)));
                                        }
                                        // With three selected fields, for example, the rows come
                                        // out dark, light, dark.
                                        alt = !alt;
                                    }
                                }
                                text = text + "</table>";

                                // Finds "<body" and then the '>' that closes that tag, so the
                                // table becomes the first content of the body, ahead of any text
                                // or signature already there.
                                int bodyStartIndex = mailItem.HTMLBody.IndexOf("<body");
                                int bodyEndIndex = mailItem.HTMLBody.IndexOf('>', bodyStartIndex);

                                // Assigning HTMLBody replaces the whole body with the spliced
                                // string.
                                mailItem.HTMLBody = mailItem.HTMLBody.Insert(bodyEndIndex + 1, text);

                                // Each attachment is downloaded with the current Windows
                                // credentials, written to the temp folder, and added to the
                                // message under its original name.
                                foreach (Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment attachment in workItem.Attachments)
                                {
                                    byte[] data;
                                    using (WebClient webClient = new WebClient())
                                    {
                                        webClient.UseDefaultCredentials = true;
                                        data = webClient.DownloadData(attachment.Uri);
                                    }
                                    // GetFileName drops any directory part of the name so the file
                                    // lands directly in the temp folder; two attachments with the
                                    // same name reuse one temp file, but each is attached before
                                    // the next download overwrites it.
                                    string fileName = Path.GetTempPath() + "\\" + Path.GetFileName(attachment.Name);


                                    File.WriteAllBytes(fileName, data);

                                    // olByValue copies the file's content into the message, so it
                                    // no longer depends on the temp file.
                                    mailItem.Attachments.Add(fileName, OlAttachmentType.olByValue, Type.Missing, attachment.Name);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Shows the caught exception in a modal dialog; the message keeps whatever changes
                // were made before the failure.
                using (ErrorForm errorForm = new ErrorForm(ex))
                {
                    errorForm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Attaches the file produced by the report viewer once it closes with OK; the display name
        /// is left as Missing, so Outlook takes it from the file.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            using (TeamReportViewerForm form = new TeamReportViewerForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    MailItem mailItem = ((Inspector)Context).CurrentItem as MailItem;

                    // Skips the attachment when the compose item is not a mail message.
                    if (mailItem != null)
                    {
                        mailItem.Attachments.Add(form.FilePath, OlAttachmentType.olByValue, Type.Missing, Type.Missing);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a small XML file identifying one work item by id, server and project. The
        /// designer hides this button, so this runs only if it is made visible.
        /// </summary>
        private void button3_Click(object sender, RibbonControlEventArgs e)
        {

            // The mail item is checked before the picker opens, so for an item that is not a mail
            // message no dialog appears at all.
            using (DomainProjectPicker pp = new DomainProjectPicker(DomainProjectPickerMode.AllowProjectSelect))
            {
                MailItem mailItem = ((Inspector)Context).CurrentItem as MailItem;

                if (mailItem != null)
                {
                    if (pp.ShowDialog() == DialogResult.OK)
                    {
                        // When several projects are selected, only the first is used.
                        if (pp.SelectedProjects.Count() > 0)
                        {
                            Microsoft.TeamFoundation.Server.ProjectInfo projectInfo = pp.SelectedProjects[0];

                            // Opens the store on the server chosen in the picker; its
                            // TeamFoundationServer name is written into the XML below.
                            WorkItemStore wiStore = new WorkItemStore(pp.SelectedServer.Name);


                            using (SelectWorkItemForm wiForm = new SelectWorkItemForm(wiStore, projectInfo.Name, null))
                            {
                                if (wiForm.ShowDialog() == DialogResult.OK)
                                {
                                    WorkItem quickLinkWorkItem = wiForm.SelectedWorkItem;

                                    // The saved document has a WorkItem root with id, serverName
                                    // and projectName children, e.g. an id element holding 42.
                                    XDocument document = new XDocument(
                                        new XElement("WorkItem",
                                            new XElement("id", quickLinkWorkItem.Id),
                                            new XElement("serverName", wiStore.TeamFoundationServer.Name),
                                            new XElement("projectName", quickLinkWorkItem.Project.Name)
                                        )
                                    );

                                    // Fixed name workItem.wi in an OWIPlugin subfolder of the temp
                                    // path; each use overwrites it, and Save requires that folder
                                    // to exist.
                                    string path = Path.GetTempPath() + "\\OWIPlugin\\workItem.wi";

                                    document.Save(path);

                                    // Attached by value, so the message keeps the XML even after
                                    // the temp file is overwritten by a later use.
                                    mailItem.Attachments.Add(path, OlAttachmentType.olByValue, Type.Missing, Type.Missing);
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Adds each portal document chosen in the download form, either as an attachment or as a
        /// link at the top of the body, as set by the form's InsertAsHtmlLink flag.
        /// </summary>
        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            MailItem mailItem = ((Inspector)Context).CurrentItem as MailItem;

            if (mailItem != null)
            {
                using (DownloadAttachmentsForm form = new DownloadAttachmentsForm())
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // Keys are document paths relative to the portal and values are server
                        // names; every pair opens its own server connection and registration
                        // lookup.
                        foreach (var pair in form.WssDocumentsToDownload)
                        {
                            string documentPath = pair.Key;
                            string serverName = pair.Value;

                            var tpc = new Microsoft.TeamFoundation.Client.TeamFoundationServer(serverName);

                            // The registration service is where the server records the addresses
                            // of its related tools, including the portal.
                            var registrationService = (Microsoft.TeamFoundation.Server.IRegistration)
                            tpc.GetService(typeof(Microsoft.TeamFoundation.Server.IRegistration));

                            // Reads the entries registered under "Wss"; only the first entry is
                            // used.
                            var registrationEntries = registrationService.GetRegistrationEntries("Wss");

                            string portalBaseUrl = null;
                            // Scans that entry's interfaces for BaseSiteUrl. If several match the
                            // last one wins; if none match, portalBaseUrl stays null and the URL
                            // begins with "/".
                            foreach (var serviceInterface in registrationEntries[0].ServiceInterfaces)
                            {
                                if (serviceInterface.Name == "BaseSiteUrl")
                                    portalBaseUrl = serviceInterface.Url;
                            }

                            // Base "B" and path "Docs/Spec.docx" give "B/Docs/Spec.docx".
                            var url = portalBaseUrl + "/" + documentPath;
                            // Keeps the text after the last slash: "Docs/Spec.docx" gives
                            // "Spec.docx"; with no slash LastIndexOf returns -1 and the whole path
                            // is kept.
                            var serverFileName = documentPath.Substring(documentPath.LastIndexOf("/") + 1, documentPath.Length - (documentPath.LastIndexOf("/") + 1));

                            if (form.InsertAsHtmlLink == false)
                            {
                                // Downloads to the temp folder with the current Windows
                                // credentials, attaches by value under the server file name, then
                                // deletes the temp copy since the attachment already holds the
                                // content.
                                using (var client = new WebClient())
                                {
                                    client.UseDefaultCredentials = true;
                                    var localPath = Path.GetTempPath() + "\\";
                                    var localFileName = Path.GetFileName(serverFileName);

                                    client.DownloadFile(url, localPath + localFileName);

                                    mailItem.Attachments.Add(localPath + localFileName, OlAttachmentType.olByValue, Type.Missing, serverFileName);
                                    File.Delete(localPath + localFileName);
                                }
                            }
                            else
                            {
                                // Same splice point as the work item table, just after the opening
                                // body tag, so with several documents each new link ends up above
                                // the ones added before it.
                                int bodyStartIndex = mailItem.HTMLBody.IndexOf("<body");
                                int bodyEndIndex = mailItem.HTMLBody.IndexOf('>', bodyStartIndex);

                                // Both URL and file name are HTML-encoded so quotes or ampersands
                                // can't break the href attribute or the link text.
                                string linkString = String.Format("<a href=\"{0}\">{1}</a><br />", WebUtility.HtmlEncode(url), WebUtility.HtmlEncode(serverFileName));
                                mailItem.HTMLBody = mailItem.HTMLBody.Insert(bodyEndIndex + 1, linkString);
                            }
                        }
                    }
                }
            }
        }
    }
}
