// Stands in for the Team Foundation server behind the client API: the server is a folder named by OWI_SERVER_DIR.
// Layout of the folder (relative paths only, so it can be copied anywhere):
//   server.xml                  <Server name="team.example" uri="http://team.example:8080/tfs">
//                                 <Identity DisplayName=".." Sid=".." Domain=".." Account=".." Mail=".."/>   the signed-in user
//                                 <Project name="..">
//                                   <WorkItemType name="Bug" state="Active"><Field name=".." refname=".." type="String|Integer|DateTime|PlainText|Html|History"/></WorkItemType>
//                                   <StoredQuery name="..">WIQL</StoredQuery>
//                                   <BuildDefinition id="1" name=".." trigger="None|Schedule|ScheduleForced">
//                                     <Schedule days="Monday, Friday" startTime="seconds after midnight"/>
//                                     <Build id=".." number=".." status="Succeeded" start=".." finish=".." drop=".." lastChangedBy=".." lastChangedOn="..">
//                                       <Node type="ConfigurationSummary" Platform=".." ...>nested <Node/>s</Node>   attributes other than type are the node's fields
//   workitems/<id>.xml          <WorkItem><Field ref="System.Title">..</Field>..<Attachment name=".." comment=".."/></WorkItem>
//   attachments/<id>/<file>     the attached files of work item <id>
//   subscriptions.xml           <Subscriptions><Subscription id subscriber eventType tag address type filter/></Subscriptions>
//   portal/, reports/           the team portal and the report server (registration entries "Wss" and "Reports" point at them)
// Every work item type also has the system fields ID, Title, Description, State, Assigned To, Work Item Type,
// Team Project, Created Date and History.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.TeamFoundation
{
    /// <summary>
    /// A server request that failed: unknown server, missing work item or build definition.
    /// </summary>
    public class TeamFoundationServerException : Exception
    {
        public TeamFoundationServerException(string message)
            : base(message)
        {
        }
    }
}

namespace Microsoft.TeamFoundation.Common
{
    /// <summary>
    /// The server folder, read anew on each call.
    /// </summary>
    internal static class ServerFolder
    {
        public static string Dir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("OWI_SERVER_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    throw new TeamFoundationServerException("OWI_SERVER_DIR is not set.");
                }
                return Path.GetFullPath(dir);
            }
        }

        public static XElement Load()
        {
            return XDocument.Load(Combine("server.xml")).Root;
        }

        /// <summary>
        /// The server element when its name or URI (trailing slash ignored) is given.
        /// </summary>
        public static XElement Resolve(string nameOrUri)
        {
            XElement root = Load();
            string key = (nameOrUri ?? "").TrimEnd('/');
            if (Same(key, (string)root.Attribute("name")) || Same(key, ((string)root.Attribute("uri")).TrimEnd('/')))
            {
                return root;
            }
            throw new TeamFoundationServerException("Unknown Team Foundation server: " + nameOrUri);
        }

        public static XElement Project(string name)
        {
            XElement project = Load().Elements("Project").FirstOrDefault(p => Same((string)p.Attribute("name"), name));
            if (project == null)
            {
                throw new TeamFoundationServerException("Unknown team project: " + name);
            }
            return project;
        }

        public static string Combine(params string[] parts)
        {
            return Path.Combine(Dir, Path.Combine(parts));
        }

        public static string FileUrl(params string[] parts)
        {
            return new Uri(Combine(parts)).AbsoluteUri;
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
