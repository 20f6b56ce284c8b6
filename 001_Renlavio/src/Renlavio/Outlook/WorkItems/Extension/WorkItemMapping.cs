using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renlavio.Outlook.WorkItems.Extension
{
	internal class WorkItemMapping
	{
		internal List<MappingField> MappingFields
		{
			get;
			set;
		}

		internal string WorkItemType { get; set; }

		/// <summary>
		/// XAttribute throws on a null value, so WorkItemType and every field string must be
		/// non-null, and MappingFields must be set.
		/// </summary>
		internal XNode SerializeWorkItemMapping()
		{
			return new XElement("WorkItemMapping",
				new XAttribute("workItemType", this.WorkItemType),
				new XElement("MappingFields", this.MappingFields.Select(mf => new XElement("MappingField",
					new XAttribute("wiField", mf.WIFieldName),
					new XAttribute("messageField", mf.MessageFieldName),
					new XAttribute("staticValue", mf.StaticValue)))
				)
			);
		}

		internal void DeserializeWorkItemMapping(XElement xmapping)
		{
			this.WorkItemType = xmapping.Attribute("workItemType").Value;
			// Every child of MappingFields is read as a field whatever its name; a missing
			// attribute throws.
			this.MappingFields = xmapping.Element("MappingFields").Elements().Select(
				mf => new MappingField() 
				{
					WIFieldName = mf.Attribute("wiField").Value,
					MessageFieldName = mf.Attribute("messageField").Value,
					StaticValue = mf.Attribute("staticValue").Value
				}).ToList();
		}
	}
}
