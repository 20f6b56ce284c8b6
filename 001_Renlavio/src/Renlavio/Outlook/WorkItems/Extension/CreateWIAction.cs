using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Office.Interop.Outlook;

namespace Renlavio.Outlook.WorkItems.Extension
{
    internal class CreateWIAction
    {
        /// <summary>
        /// It is the mapping between the message fields and Work Items fields (can be static or not).
        /// </summary>
        public WorkItemMapping Mapping { get; set; }

        /// <summary>
        /// Guarda ou não a mensagem como anexo na Work Item.
        /// </summary>
        public bool AddMessageToAttachmentWI { get; set; }

        /// <summary>
        /// Formato no qual será guardado a mensagem anexa caso a mesma seja anexado a Work Item.
        /// </summary>
        public string FormatMail { get; set; }

        /// <summary>
        /// Guarda ou não os anexos da Message.
        /// </summary>
        public bool AddMessageAttachments { get; set; }

        /// <summary>
        /// Guarda ou não todas as mensagens de uma conversação na Work Item.
        /// </summary>
        public bool TrackConversationInWorkItem { get; set; }

        ///<summary>
        /// Responsible for the serialization of the action.
        ///</summary>
        public XNode SerializeAction()
        {
            // A null FormatMail is written as an empty attribute so formatMail is always present,
            // since DeserializeAction reads it unconditionally.
            XNode node = new XElement("CreateWIAction",
                                      new XAttribute("addMessageToAttachmentWI", AddMessageToAttachmentWI),
                                      new XAttribute("formatMail", FormatMail == null ? "" : FormatMail),
                                      new XAttribute("addMessageAttachments", AddMessageAttachments),
                                      new XAttribute("trackConversationInWorkItem", TrackConversationInWorkItem),
                                      Mapping.SerializeWorkItemMapping());

            return node;
        }

        ///<summary>
        /// Responsible for the deserialization of the action.
        ///</summary>
        public void DeserializeAction(XElement action)
        {
            this.Mapping = new WorkItemMapping();
            this.AddMessageAttachments = Convert.ToBoolean(action.Attribute("addMessageAttachments").Value);
            this.AddMessageToAttachmentWI = Convert.ToBoolean(action.Attribute("addMessageToAttachmentWI").Value);
            this.FormatMail = action.Attribute("formatMail").Value;

            // This attribute is optional; when it is absent TrackConversationInWorkItem keeps its
            // current value. The other three attributes must exist or reading them throws.
            if (action.Attribute("trackConversationInWorkItem") != null)
                this.TrackConversationInWorkItem = Convert.ToBoolean(action.Attribute("trackConversationInWorkItem").Value);

            this.Mapping.DeserializeWorkItemMapping(action.Element("WorkItemMapping"));
        }

        /// <summary>
        /// Responsável por processar a ação CreateWI.
        /// </summary>
        public void DoAction(MailItem item)
        {
            if (item != null)
            {
                var folder = (MAPIFolder) item.Parent;
                // Only messages in folders linked to a team project are processed; other messages
                // are ignored without error.
                if (TeamProjectLinksManager.ContainsTeamProjectLink(folder.EntryID))
                {
                    var link = TeamProjectLinksManager.GetTeamProjectLink(folder.EntryID);
                    var workItemStore = TeamProjectLinksManager.GetWorkItemStore(link.TeamServerName);

                    Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItem workItem = null;
                    if (this.TrackConversationInWorkItem)
                    {

                        // Single quotes are doubled so a topic such as "Bob's report" stays inside
                        // the filter's quoted literal. Find returns the first item in this folder
                        // whose topic matches.
                        var mailItem = folder.Items.Find(String.Format("[ConversationTopic] = '{0}'", item.ConversationTopic.Replace("'", "''"))) as MailItem;
                        var find = mailItem != null && mailItem.ItemProperties["RelatedWIIds"] != null;

                        // Walks the remaining matches until one carries RelatedWIIds or FindNext
                        // runs out; in the second case the loop ends with mailItem null.
                        while (!find)
                        {
                            mailItem = folder.Items.FindNext() as MailItem;
                            find = mailItem != null && mailItem.ItemProperties["RelatedWIIds"] != null || mailItem == null;
                        }

                        // A match means the conversation already has a work item, which is
                        // reopened by Id; otherwise a new item of the mapped type is created.
                        if (find && mailItem != null)
                        {
                            var wiId = (mailItem.ItemProperties["RelatedWIIds"].Value).ToString();
                            var workItemId = 0;
                            if (Int32.TryParse(wiId, out workItemId))
                                workItem = workItemStore.GetWorkItem(workItemId);
                        }
                        else
                            workItem = new Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItem(
                                                          workItemStore.Projects[link.TeamProjectName].WorkItemTypes[
                                                              this.Mapping.WorkItemType]);
                    }
                    else
                        workItem =
                            new Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItem(
                                workItemStore.Projects[link.TeamProjectName].WorkItemTypes[this.Mapping.WorkItemType]);

                    foreach (MappingField field in this.Mapping.MappingFields)
                    {
                        // A non-null message property value takes precedence over the static
                        // value; a field with neither is left untouched.
                        if (!String.IsNullOrEmpty(field.MessageFieldName) &&
                            (item.ItemProperties[field.MessageFieldName].Value != null))
                            workItem.Fields[field.WIFieldName].Value = item.ItemProperties[field.MessageFieldName].Value;
                        else if (!String.IsNullOrEmpty(field.StaticValue))
                            workItem.Fields[field.WIFieldName].Value = field.StaticValue;
                    }

                    //------------------- Guarda o anexo da mensagem na Work Item-------------------------
                    if (this.AddMessageToAttachmentWI)
                    {
                        string fileName;
                        var holder = Path.GetTempPath();
                        fileName = item.Subject;

                        // Keeps only ASCII letters and digits, e.g. "Re: Bug #42" becomes
                        // "ReBug42".
                        var rgx = new Regex("[^a-zA-Z0-9]");
                        fileName = rgx.Replace(fileName, "");

                        // FormatMail must be an OlSaveAsType member name such as "olMSG";
                        // Enum.Parse throws on any other text.
                        var type = (OlSaveAsType) Enum.Parse(typeof (OlSaveAsType), this.FormatMail);
                        switch (type)
                        {
                            case OlSaveAsType.olHTML:
                                fileName += ".htm";
                                break;
                            case OlSaveAsType.olMHTML:
                                fileName += ".mht";
                                break;
                            case OlSaveAsType.olMSG:
                            case OlSaveAsType.olMSGUnicode:
                                fileName += ".msg";
                                break;
                            case OlSaveAsType.olDoc:
                                break;
                            case OlSaveAsType.olTXT:
                                fileName += ".txt";
                                break;
                        }

                        string attachmentFile = Path.GetTempPath() + "\\" + fileName;

                        item.SaveAs(attachmentFile, type);
                        workItem.Attachments.Add(
                            new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(attachmentFile));
                    }

                    //--------------------- Guarda os anexos da mensagem dentro da Work Item. ---------------------
                    if (this.AddMessageAttachments && item.Attachments.Count > 0)
                    {
                        foreach (Attachment att in item.Attachments)
                        {

                            var holder = Path.GetFullPath(Path.GetTempPath());
                            var attachmentName = Path.GetFileName(att.FileName);
                            if (String.IsNullOrEmpty(attachmentName) || attachmentName == "." || attachmentName == "..")
                                continue;

                            var attachmentFile = Path.GetFullPath(Path.Combine(holder, attachmentName));
                            // Path.GetFileName has already dropped directory parts; this check
                            // also requires the resolved file to sit directly in the temp folder,
                            // otherwise the attachment is skipped.
                            if (!String.Equals(Path.GetDirectoryName(attachmentFile),
                                               holder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                                               StringComparison.OrdinalIgnoreCase))
                                continue;

                            att.SaveAsFile(attachmentFile);
                            workItem.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(attachmentFile));
                        }
                    }

                    // A new work item gets its Id only once saved, so this must come before the Id
                    // is written back to the message.
                    workItem.Save();

                    var relatedWIIdsProperty = item.ItemProperties["RelatedWIIds"];
                    // The user property is created as text the first time this message is linked
                    // to a work item.
                    if (relatedWIIdsProperty == null)
                    {
                        item.ItemProperties.Add("RelatedWIIds", OlUserPropertyType.olText, false, System.Reflection.Missing.Value);
                        relatedWIIdsProperty = item.ItemProperties["RelatedWIIds"];
                        relatedWIIdsProperty.Value = "";
                    }

                    var prop = (relatedWIIdsProperty.Value).ToString();
                    prop += workItem.Id;
                    relatedWIIdsProperty.Value = workItem.Id;
                    // Saving the message persists the RelatedWIIds property so later conversation
                    // lookups can find it.
                    item.Save();
                }
            }
        }
    }
}
