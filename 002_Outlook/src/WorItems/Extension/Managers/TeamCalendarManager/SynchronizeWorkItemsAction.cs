/*
 * Holds a work item query name and a list of work item to calendar field mappings. It reads and
 * writes them as XML, and begins syncing a calendar folder against the parent link's server.
 * SerializeAction writes the element and attribute names that DeserializeAction reads back.
 * DoAction reads the server URI from ParentLink, so the link must be assigned first.
 */
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Microsoft.TeamFoundation.Client;
using Microsoft.Office.Interop.Outlook;
using Microsoft.TeamFoundation.Framework.Client;
using Outlook.WorkItems.Extension.Managers;

namespace Outlook.WorItems.Extension.Managers.TeamCalendarManager
{
    /// <summary>
    /// Class holding the XML representation of an action to synchronize the 
    /// items from a query to Outlook Calendar entries.
    /// </summary>
    
    public class SynchronizeWorkItemsAction : IAction<MAPIFolder>
    {
        /// <summary>
        /// Set by WorkItemCalendarLink's setter. It stays null until then, and DoAction
        /// dereferences it.
        /// </summary>
        public WorkItemCalendarLink ParentLink { get; set; }

        public List<MappingField> MappingFields { get; set; }

        public string QueryName { get; set; }

        public SynchronizeWorkItemsAction()
        {
            // Starting with an empty list and an empty name lets SerializeAction run on a fresh
            // instance.
            MappingFields = new List<MappingField>();
            QueryName = "";
        }

        public void DeserializeAction(XElement action)
        {
            // Throws if the queryName attribute or the MappingFields element is missing.
            QueryName = action.Attribute("queryName").Value;
            MappingFields = (from XElement mf in action.Element("MappingFields").Elements()
                             select new MappingField { WIFieldName = mf.Attribute("wiField").Value, MessageFieldName = mf.Attribute("messageField").Value }).ToList(); ;
        }

        /// <summary>
        /// Runs the current Action. Connects to the configuration server of the
        /// parent link and obtains its work item store.
        /// </summary>
        public void DoAction(MAPIFolder item)
        {
            // Rejects null and non-calendar folders before any server connection is made.
            if (item == null || item.DefaultItemType != OlItemType.olAppointmentItem)
                throw new ArgumentException("item must be a MAPIFolder Type and DefaultItemType must be olAppointmentItem");

            TfsConfigurationServer tfs = TfsConfigurationServerFactory.GetConfigurationServer(new Uri(ParentLink.TeamServerUri));

            WorkItemStore wiStore = tfs.GetService<WorkItemStore>();
        }

        public XNode SerializeAction()
        {
            // StaticValue is not written, so after a round trip it keeps its default empty string.
            return new XElement("SynchronizeWorkItemsAction",
                new XAttribute("queryName", QueryName ?? ""),
                new XElement("MappingFields",
                    from MappingField mf in MappingFields
                    select new XElement("MappingField",
                        new XAttribute("wiField", mf.WIFieldName),
                        new XAttribute("messageField", mf.MessageFieldName))));
        }
    }
}
