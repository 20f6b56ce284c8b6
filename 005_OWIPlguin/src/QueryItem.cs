/*
 * Wraps either a stored work item query or a plain text entry for display; ToString shows the
 * query name when a query is held, and otherwise the text.
 */
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace OWIPlguin
{
    public class QueryItem
    {
        StoredQuery m_query = null;
        string m_text = null;
        public QueryItem(StoredQuery query)
        {
            m_query = query;
        }
        public QueryItem(string text)
        {
            // Null becomes empty, so this constructor never leaves ToString returning null.
            if (text == null)
                text = string.Empty;
            m_text = text;
        }
        public override string ToString()
        {
            if (m_query != null)
                return m_query.Name;
            else
                return m_text;
        }
        public StoredQuery StoredQuery
        {
            get
            {
                return m_query;
            }
        }
    }
}
