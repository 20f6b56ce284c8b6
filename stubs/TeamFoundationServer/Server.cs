// Stands in for Microsoft.TeamFoundation.Server: the registration of the server's tools and the project info of the picker.
using Microsoft.TeamFoundation.Common;

namespace Microsoft.TeamFoundation.Server
{
    public interface IRegistration
    {
        /// <summary>
        /// "Wss": BaseSiteUrl (the portal folder); "Reports": ReportsService and BaseReportsUrl (the reports folder); others: none.
        /// </summary>
        RegistrationEntry[] GetRegistrationEntries(string toolId);
    }

    public class RegistrationEntry
    {
        internal RegistrationEntry(params ServiceInterface[] serviceInterfaces)
        {
            ServiceInterfaces = serviceInterfaces;
        }

        public ServiceInterface[] ServiceInterfaces { get; }
    }

    public class ServiceInterface
    {
        internal ServiceInterface(string name, string url)
        {
            Name = name;
            Url = url;
        }

        public string Name { get; }

        public string Url { get; }
    }

    public class ProjectInfo
    {
        internal ProjectInfo(string name, string uri)
        {
            Name = name;
            Uri = uri;
        }

        public string Name { get; }

        public string Uri { get; }
    }

    /// <summary>
    /// Entries built from the server folder's location.
    /// </summary>
    internal class Registration : IRegistration
    {
        public RegistrationEntry[] GetRegistrationEntries(string toolId)
        {
            if (ServerFolder.Same(toolId, "Wss"))
            {
                return new[] { new RegistrationEntry(new ServiceInterface("BaseSiteUrl", ServerFolder.FileUrl("portal"))) };
            }
            if (ServerFolder.Same(toolId, "Reports"))
            {
                string reports = ServerFolder.FileUrl("reports");
                return new[] { new RegistrationEntry(new ServiceInterface("ReportsService", reports + "/ReportService2005.asmx"), new ServiceInterface("BaseReportsUrl", reports)) };
            }
            return new RegistrationEntry[0];
        }
    }
}
