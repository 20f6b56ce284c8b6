using System;
using System.Web;
using System.Text.RegularExpressions;

namespace Outlook.WorkItems.Extension.Managers.TeamProjectManager
{
    public static class HtmlHelper
    {
        /// <summary>
        /// Any text between a '&lt;' and the next '&gt;' is removed before entities are decoded, so
        /// an encoded "&amp;lt;b&amp;gt;" comes out as literal "&lt;b&gt;".
        /// </summary>
        public static string StripTags(string HTML)
        {
            // Reg Ex removes all the tags
            Regex objRegex = new Regex("<[^>]*>");
            string subject = objRegex.Replace(HTML, "");

            // Decode HTML entities
            return HttpUtility.HtmlDecode(subject);
        }
    }
}
