/*
 * Turns an Outlook mail into a Team Foundation work item, or updates one already tied to the same
 * conversation, and keeps the options for this as an action that can be written to and read from
 * XML. SerializeAction and DeserializeAction round-trip these options and the nested
 * WorkItemMapping through a CreateWIAction element. DoAction finds the team project link for the
 * mail's folder and either picks or creates the work item. It copies mapped mail values or static
 * values into the work item and attaches the mail and its attachments through temp files. After
 * saving, it writes the work item id back onto the mail as the RelatedWIIds property, which is the
 * marker that later conversation tracking searches for.
 */
using System;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.Office.Interop.Outlook;
using System.Xml.Linq;
using System.IO;
using Microsoft.TeamFoundation.Build.Client;

namespace Outlook.WorkItems.Extension.Managers.TeamProjectManager
{
    /// <summary>
    /// This action is used to create work items from Mails, or add message attachments to
    /// work items
    /// </summary>
    public class CreateWIAction : IAction<MailItem>
    {        
        #region Ctor
        #endregion

        #region Properties
        /// <summary>
        /// Used to store the mapping between message fields and work item fields
        /// </summary>
        public WorkItemMapping Mapping { get; set; }

        /// <summary>
        /// Used to link the Mail Item to the WorkItem
        /// </summary>
        public bool AddMessageToAttachmentWI { get; set; }

        /// <summary>
        /// Stores the option used to save the mail in attachment
        /// </summary>
        public string FormatMail { get; set; }

        /// <summary>
        /// Store the options used to choose to attach the message attachments to the WorkItem or not
        /// </summary>
        public bool AddMessageAttachments { get; set; }

        /// <summary>
        /// Stores the option used to enable or disable conversation tracking.
        /// </summary>
        public bool TrackConversationInWorkItem
        {
            get;
            set;
        }
        #endregion

        #region IAction<MailItem> Members
        /// <summary>
        /// This method serializes the acction to an XML Element
        /// </summary>
        /// <returns>the XML node that contains the serialized action</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "The method is too specific to be generalized to every IAction")]
        public XNode SerializeAction()
        {
            // Mapping must be set before this call, because its serialized element is nested here.
            // A null FormatMail is written as an empty string, so the formatMail attribute is
            // always present for DeserializeAction to read.
            return new XElement("CreateWIAction",
                                    new XAttribute("addMessageToAttachmentWI", this.AddMessageToAttachmentWI),
                                    new XAttribute("formatMail", this.FormatMail ?? String.Empty),
                                    new XAttribute("addMessageAttachments", this.AddMessageAttachments),
                                    new XAttribute("trackConversationInWorkItem", this.TrackConversationInWorkItem),
                                    Mapping.SerializeWorkItemMapping()
                                    );
        }

        /// <summary>
        /// Reads an element in the shape SerializeAction writes. The addMessageAttachments,
        /// addMessageToAttachmentWI and formatMail attributes must exist, or reading .Value throws.
        /// trackConversationInWorkItem is optional, and when it is missing the property keeps its
        /// current value, which is false on a new instance.
        /// </summary>
        public void DeserializeAction(XElement action)
        {
            // A fresh mapping is created first, so any earlier mapping is replaced rather than
            // merged with the one read below.
            this.Mapping = new WorkItemMapping();
            this.AddMessageAttachments = Convert.ToBoolean(action.Attribute("addMessageAttachments").Value);
            this.AddMessageToAttachmentWI = Convert.ToBoolean(action.Attribute("addMessageToAttachmentWI").Value);
            this.FormatMail = action.Attribute("formatMail").Value;
            if (action.Attribute("trackConversationInWorkItem") != null)
            {
                this.TrackConversationInWorkItem = Convert.ToBoolean(action.Attribute("trackConversationInWorkItem").Value);
            }
            this.Mapping.DeserializeWorkItemMapping(action.Element("WorkItemMapping"));
        }

        /// <summary>
        /// Creates the new WorkItem and links it to the mail 
        /// </summary>
        /// <param name="item">The mail to use to create the work item.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validkated by the method parent method")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Kept like this for future needs")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This method is designed to do a lot of checks before being able to create the work item")]
        public void DoAction(MailItem item)
        {
            if (item == null)
                return;
            // The parent folder's EntryID is the key into the team project links, so mails in
            // folders without a link are left untouched.
            MAPIFolder folder = (MAPIFolder)item.Parent;
            if (TeamProjectLinksManager.ContainsTeamProjectLink(folder.EntryID))
            {
                TeamProjectLink link = TeamProjectLinksManager.GetTeamProjectLink(folder.EntryID);
                WorkItemStore store = TeamProjectLinksManager.GetWorkItemStore(link.TeamServerUri);
                WorkItem wi = null;
                // With tracking on, a work item already tied to another mail in the same
                // conversation is reused instead of creating a new one.
                if (TrackConversationInWorkItem)
                {
                    Items collectionOfItemsWithSameConversationTopic = folder.Items;
                    // Single quotes are doubled so the topic stays inside the quoted filter
                    // literal; for example, Bob's build becomes 'Bob''s build'. Find returns the
                    // first match in the folder, which may be this mail itself.
                    MailItem itemWithConversation = collectionOfItemsWithSameConversationTopic.Find(String.Format("[ConversationTopic] = '{0}'", item.ConversationTopic.Replace("'", "''"))) as MailItem;
                    Boolean boolgetRelatedWIPropertyInMailItem = itemWithConversation != null && itemWithConversation.ItemProperties["RelatedWIIds"] != null;

                    // Steps through further matches with FindNext until one carries RelatedWIIds
                    // or the matches run out, at which point itemWithConversation is null and the
                    // condition becomes true.
                    while (!boolgetRelatedWIPropertyInMailItem)
                    {
                        itemWithConversation = collectionOfItemsWithSameConversationTopic.FindNext() as MailItem;
                        boolgetRelatedWIPropertyInMailItem = itemWithConversation != null
                                                                 && itemWithConversation.ItemProperties["RelatedWIIds"] != null ||
                                                             itemWithConversation == null;
                    }

                    if (itemWithConversation != null)
                    {
                        var wiIdText = itemWithConversation.ItemProperties["RelatedWIIds"].Value.ToString();
                        int wiId = 0;
                        // Only a value that parses as an integer is looked up in the store.
                        if (Int32.TryParse(wiIdText, out wiId))
                        {
                            wi = store.GetWorkItem(wiId);
                        }
                    }
                    else
                    {
                        // No mail in the conversation carries an id, so a new item is created
                        // using the mapping's work item type inside the linked team project.
                        wi = new WorkItem(store.Projects[link.TeamProjectName].WorkItemTypes[Mapping.WorkItemType]);
                    }
                }
                else
                {
                    wi = new WorkItem(store.Projects[link.TeamProjectName].WorkItemTypes[Mapping.WorkItemType]);
                }
                // For each mapping, a non-null mail property value takes priority; the static
                // value is used only when no message field is named or its value is null.
                foreach (MappingField mapping in Mapping.MappingFields)
                {
                    if (!String.IsNullOrEmpty(mapping.MessageFieldName) && (item.ItemProperties[mapping.MessageFieldName].Value != null))
                    {
                        // For PlainText or Html fields, the mail is saved to a temp file as plain
                        // text and read back, so the field receives the text form of the body
                        // rather than HTML markup. A History field instead receives the raw
                        // HTMLBody.
                        if ((mapping.MessageFieldName == "HTMLBody") && ((wi.Type.FieldDefinitions[mapping.WIFieldName].FieldType == FieldType.PlainText) || (wi.Type.FieldDefinitions[mapping.WIFieldName].FieldType == FieldType.Html)))
                        {
                            String temp = Path.GetTempFileName();
                            item.SaveAs(temp, OlSaveAsType.olTXT);
                            wi.Fields[mapping.WIFieldName].Value = File.ReadAllText(temp);
                            File.Delete(temp);
                        }
                        else if ((mapping.MessageFieldName == "HTMLBody") && (wi.Type.FieldDefinitions[mapping.WIFieldName].FieldType == FieldType.History))
                            wi.Fields[mapping.WIFieldName].Value = item.HTMLBody;
                        else
                            wi.Fields[mapping.WIFieldName].Value = item.ItemProperties[mapping.MessageFieldName].Value;                        
                    }
                    else if ((!string.IsNullOrEmpty(mapping.StaticValue)))
                    {
                        wi.Fields[mapping.WIFieldName].Value = mapping.StaticValue;
                    }
                }

                // The copies written to the temp folder for the work item are deleted once it is saved.
                var tempFiles = new System.Collections.Generic.List<String>();
                if (this.AddMessageToAttachmentWI)
                {
                    String subject = item.Subject;
                    // Removes every character that is not an ASCII letter or digit so the subject
                    // can serve as a file name; for example, "Re: Build #42" becomes "ReBuild42".
                    System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9]");
                    subject = rgx.Replace(subject, "");
                    // FormatMail must be the name of an OlSaveAsType member, such as "olMSG", or
                    // Enum.Parse throws.
                    OlSaveAsType type = (OlSaveAsType)Enum.Parse(typeof(OlSaveAsType), this.FormatMail);
                    switch (type)
                    {
                        case OlSaveAsType.olHTML:
                            subject += ".htm";
                            break;

                        case OlSaveAsType.olMHTML:
                            subject += ".mht";
                            break;

                        case OlSaveAsType.olMSG:
                        case OlSaveAsType.olMSGUnicode:
                            subject += ".msg";
                            break;
                        case OlSaveAsType.olTXT:
                            subject += ".txt";
                            break;
                        // Other save formats get no file extension.
                        default:
                            break;

                    }
                    // Mails whose cleaned subjects are the same map to the same temp path.
                    String targetFile = Path.GetTempPath() + @"\" + subject;

                    item.SaveAs(targetFile, type);
                    // Recorded so the file can be deleted once the work item has been saved.
                    tempFiles.Add(targetFile);
                    wi.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(targetFile));
                }

                if (this.AddMessageAttachments)
                {
                    if (item.Attachments.Count > 0)
                    {
                        foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in item.Attachments)
                        {
                            String dir = Path.GetFullPath(Path.GetTempPath());
                            // GetFileName drops any directory part of the attachment's name. Empty
                            // names and the "." and ".." entries are skipped.
                            String attachmentName = Path.GetFileName(attachment.FileName);
                            if (String.IsNullOrEmpty(attachmentName) || attachmentName == "." || attachmentName == "..")
                                continue;
                            // GetFullPath normalises the combined path so that the directory check
                            // below compares resolved folders.
                            String targetFile = Path.GetFullPath(Path.Combine(dir, attachmentName));
                            // The file must sit directly in the temp folder, otherwise the
                            // attachment is skipped.
                            if (!String.Equals(Path.GetDirectoryName(targetFile), dir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                                continue;
                            attachment.SaveAsFile(targetFile);
                            tempFiles.Add(targetFile);
                            wi.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(targetFile));
                        }
                    }
                }

                // Saving uploads the attachments, so the temp files must still exist at this point
                // and can only be deleted afterwards.
                wi.Save();
                tempFiles.ForEach(File.Delete);
                // The work item id is stored on the mail, and the text user property is added
                // first if the mail does not have it yet.
                ItemProperty relatedWiIds = item.ItemProperties["RelatedWIIds"];
                if (relatedWiIds == null)
                {
                    // Passing false adds the property to this item only and not to the folder's
                    // fields.
                    item.ItemProperties.Add("RelatedWIIds", OlUserPropertyType.olText, false, System.Reflection.Missing.Value);
                    relatedWiIds = item.ItemProperties["RelatedWIIds"];
                    relatedWiIds.Value = "";
                }
                // The id is read after Save because a new work item receives its id from the
                // server when it is saved.
                relatedWiIds.Value = wi.Id;
                // Saving the mail persists RelatedWIIds, so a later conversation search in this
                // folder can find it.
                item.Save();
            }
        }
        #endregion
    }
}
