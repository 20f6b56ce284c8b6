/*
 * Wraps a WorkItemType so that ToString gives the type's name, while the property returns the
 * wrapped object.
 */
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace OWIPlguin
{
	public class WorkItemTypeItem
	{
		private WorkItemType m_workItemType;

		public WorkItemType WorkItemType
		{
			get { return m_workItemType; }
		}

		public WorkItemTypeItem(WorkItemType workItemType)
		{
			m_workItemType = workItemType;
		}

		public override string ToString()
		{
			// A null type passed to the constructor fails here.
			return m_workItemType.Name;
		}
	}
}
