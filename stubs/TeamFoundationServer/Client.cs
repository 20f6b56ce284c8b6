// Stands in for Microsoft.TeamFoundation.Client: connections to the server of the folder, their services and Web Access links.
using System;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.Common;
using Microsoft.TeamFoundation.Framework.Client;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.Client
{
    /// <summary>
    /// A connection to the server, opened by its name or URI.
    /// </summary>
    public abstract class TfsConnection
    {
        internal TfsConnection(string nameOrUri)
        {
            XElement server = ServerFolder.Resolve(nameOrUri);
            Name = (string)server.Attribute("name");
            Uri = new Uri((string)server.Attribute("uri"));
        }

        public string Name { get; }

        public Uri Uri { get; }

        /// <summary>
        /// The signed-in user.
        /// </summary>
        public TeamFoundationIdentity AuthorizedIdentity
        {
            get { return new TeamFoundationIdentity(ServerFolder.Load().Element("Identity")); }
        }

        /// <summary>
        /// WorkItemStore, IRegistration, IEventService, IBuildServer or TswaClientHyperlinkService; null for others.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(WorkItemStore))
            {
                return new WorkItemStore(this as TeamFoundationServer ?? new TeamFoundationServer(Uri.ToString()));
            }
            if (serviceType == typeof(IRegistration))
            {
                return new Registration();
            }
            if (serviceType == typeof(IEventService))
            {
                return new Framework.Common.EventService(AuthorizedIdentity.Descriptor.Identifier);
            }
            if (serviceType == typeof(IBuildServer))
            {
                return new BuildServer();
            }
            if (serviceType == typeof(TswaClientHyperlinkService))
            {
                return new TswaClientHyperlinkService(Uri);
            }
            return null;
        }

        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }
    }

    public class TfsTeamProjectCollection : TfsConnection
    {
        public TfsTeamProjectCollection(Uri uri)
            : base(uri.ToString())
        {
        }

        internal TfsTeamProjectCollection(string nameOrUri)
            : base(nameOrUri)
        {
        }

        public TfsConfigurationServer ConfigurationServer
        {
            get { return new TfsConfigurationServer(Uri); }
        }

        /// <summary>
        /// The URI of the server with this name.
        /// </summary>
        public static Uri GetFullyQualifiedUriForName(string name)
        {
            return new Uri((string)ServerFolder.Resolve(name).Attribute("uri"));
        }
    }

    public class TeamFoundationServer : TfsTeamProjectCollection
    {
        /// <summary>
        /// Opens the server by its name or URI.
        /// </summary>
        public TeamFoundationServer(string name)
            : base(name)
        {
        }
    }

    public class TfsConfigurationServer : TfsConnection
    {
        public TfsConfigurationServer(Uri uri)
            : base(uri.ToString())
        {
        }
    }

    public static class TfsTeamProjectCollectionFactory
    {
        public static TfsTeamProjectCollection GetTeamProjectCollection(Uri uri)
        {
            return new TfsTeamProjectCollection(uri);
        }
    }

    public static class TfsConfigurationServerFactory
    {
        public static TfsConfigurationServer GetConfigurationServer(Uri uri)
        {
            return new TfsConfigurationServer(uri);
        }
    }

    /// <summary>
    /// The servers known on this machine: the one of the server folder.
    /// </summary>
    public static class RegisteredTfsConnections
    {
        public static RegisteredProjectCollection[] GetProjectCollections()
        {
            XElement server = ServerFolder.Load();
            return new[] { new RegisteredProjectCollection((string)server.Attribute("name"), new Uri((string)server.Attribute("uri"))) };
        }
    }

    public class RegisteredProjectCollection
    {
        internal RegisteredProjectCollection(string name, Uri uri)
        {
            Name = name;
            Uri = uri;
        }

        public string Name { get; }

        public Uri Uri { get; }
    }

    /// <summary>
    /// Web Access addresses under the server URI.
    /// </summary>
    public class TswaClientHyperlinkService
    {
        private readonly string root;

        internal TswaClientHyperlinkService(Uri server)
        {
            root = server.ToString().TrimEnd('/') + "/web/";
        }

        /// <summary>
        /// &lt;server&gt;/web/wi.aspx?id=N
        /// </summary>
        public Uri GetWorkItemEditorUrl(int workItemId)
        {
            return new Uri(root + "wi.aspx?id=" + workItemId);
        }

        /// <summary>
        /// &lt;server&gt;/web/build.aspx?id=N for the build vstfs:///Build/Build/N.
        /// </summary>
        public Uri GetViewBuildDetailsUrl(Uri buildUri)
        {
            string build = buildUri.ToString();
            return new Uri(root + "build.aspx?id=" + build.Substring(build.LastIndexOf('/') + 1));
        }
    }
}
