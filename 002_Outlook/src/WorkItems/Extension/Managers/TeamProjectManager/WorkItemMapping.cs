/*
 * Converts a work item type and its list of field mappings to and from an XML element.
 * SerializeWorkItemMapping writes a WorkItemMapping element with a MappingFields child holding one
 * MappingField element per entry, and DeserializeWorkItemMapping reads that same shape back into
 * the properties.
 */
using Microsoft.TeamFoundation.Framework.Common;
using Microsoft.TeamFoundation.Framework.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.Client;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Build.Common;
using System.Web;
using System.Linq.Expressions;
using System.Xml.Schema;

namespace Outlook.WorkItems.Extension.Managers.TeamProjectManager
{
    public class WorkItemMapping
    {
        public List<MappingField> MappingFields { get; set; }
        public string WorkItemType { get; set; }

        public System.Xml.Linq.XNode SerializeWorkItemMapping()
        {

            // The result is an XElement returned as XNode. A null WorkItemType or field value
            // makes the XAttribute constructor throw, and a null MappingFields list makes the
            // query throw.
            return new XElement("WorkItemMapping",
                        new XAttribute("workItemType", WorkItemType),

                        new XElement(
                            "MappingFields",
                            from mf in MappingFields
                            select new XElement(
                                "MappingField",
                                new XAttribute("wiField", mf.WIFieldName),
                                new XAttribute("messageField", mf.MessageFieldName),
                                new XAttribute("staticValue", mf.StaticValue )
                            )
                        )
                );
        }

        public void DeserializeWorkItemMapping(XElement xmapping)
        {
            this.WorkItemType = xmapping.Attribute("workItemType").Value;
            // Replaces the current list rather than appending to it. Every child of MappingFields
            // is read whatever its element name.
            this.MappingFields = (from mf in xmapping.Element("MappingFields").Elements()
                          select new MappingField()
                          {
                              // A missing attribute yields null here, so reading Value throws
                              // instead of giving an empty string.
                              WIFieldName = mf.Attribute("wiField").Value,
                              MessageFieldName = mf.Attribute("messageField").Value,
                              StaticValue = mf.Attribute("staticValue").Value
                          }
                          ).ToList();
        }

    }
}
