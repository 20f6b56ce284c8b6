// Stands in for Microsoft.Reporting.WinForms.ServerReport: renders <ReportServerUrl folder><ReportPath>.rdl.
// Report file format: <Report><Title>text</Title><Body>one row a line, cells separated by |</Body></Report>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A report on the report server.
    /// </summary>
    public class ServerReport
    {
        /// <summary>
        /// Only these three formats exist here, while a real report server also renders PDF, Excel,
        /// Word and others.
        /// </summary>
        internal static readonly string[] Formats = { "XML", "CSV", "HTML4.0" };

        public Uri ReportServerUrl { get; set; }

        public string ReportPath { get; set; }

        /// <summary>
        /// Renders the report in format XML, CSV or HTML4.0 (UTF-8).
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streamIds, out Warning[] warnings)
        {
            // deviceInfo is ignored, while the real Render reads rendering options from it.
            string title;
            string[][] rows = Read(out title);
            string text;
            switch (format)
            {
                case "XML":
                    mimeType = "text/xml";
                    fileNameExtension = "xml";
                    text = new XElement("Report", new XAttribute("Title", title),
                        rows.Select(r => new XElement("Row", r.Select(c => new XElement("Cell", c))))).ToString();
                    break;
                case "CSV":
                    mimeType = "text/csv";
                    fileNameExtension = "csv";
                    text = string.Concat(rows.Select(r => string.Join(",", r.Select(c => "\"" + c.Replace("\"", "\"\"") + "\"")) + "\r\n"));
                    break;
                case "HTML4.0":
                    mimeType = "text/html";
                    fileNameExtension = "html";
                    text = "<html><head><title>" + WebUtility.HtmlEncode(title) + "</title></head><body><h1>" + WebUtility.HtmlEncode(title) + "</h1><table>"
                        + string.Concat(rows.Select(r => "<tr>" + string.Concat(r.Select(c => "<td>" + WebUtility.HtmlEncode(c) + "</td>")) + "</tr>"))
                        + "</table></body></html>";
                    break;
                default:
                    throw new ArgumentException("Unknown rendering format: " + format, "format");
            }
            encoding = "utf-8";
            streamIds = new string[0];
            // Warnings are always empty here, while a real rendering can return some.
            warnings = new Warning[0];
            return Encoding.UTF8.GetBytes(text);
        }

        internal string RenderText()
        {
            if (string.IsNullOrEmpty(ReportPath))
            {
                return "";
            }
            string title;
            string[][] rows = Read(out title);
            return title + "\r\n\r\n" + string.Join("\r\n", rows.Select(r => string.Join("\t", r)));
        }

        private string[][] Read(out string title)
        {
            // The report comes from a local file under the URL's path, in this stub's own XML
            // layout, not from a report server in RDL.
            XElement report = XElement.Load(Path.Combine(ReportServerUrl.LocalPath, ReportPath.TrimStart('/')) + ".rdl");
            title = (string)report.Element("Title");
            return ((string)report.Element("Body") ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0)
                .Select(l => l.Split('|').Select(c => c.Trim()).ToArray()).ToArray();
        }
    }
}
