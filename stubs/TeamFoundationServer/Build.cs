// Stands in for Microsoft.TeamFoundation.Build.Client/.Common: build definitions, their schedules and finished builds,
// read from the projects in the server folder's server.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Common;

namespace Microsoft.TeamFoundation.Build.Client
{
    public interface IBuildServer
    {
        IBuildDetail[] QueryBuilds(string teamProject);

        IBuildDefinition[] QueryBuildDefinitions(string teamProject, QueryOptions options);

        /// <summary>
        /// Throws TeamFoundationServerException when the project has no definition of this name.
        /// </summary>
        IBuildDefinition GetBuildDefinition(string teamProject, string name);
    }

    public interface IBuildDefinition
    {
        string Name { get; }

        /// <summary>
        /// vstfs:///Build/Definition/&lt;id&gt;
        /// </summary>
        Uri Uri { get; }

        ContinuousIntegrationType ContinuousIntegrationType { get; }

        List<ISchedule> Schedules { get; }
    }

    public interface ISchedule
    {
        ScheduleDays DaysToBuild { get; }

        /// <summary>
        /// Seconds after midnight.
        /// </summary>
        int StartTime { get; }
    }

    public interface IBuildDetail
    {
        /// <summary>
        /// vstfs:///Build/Build/&lt;id&gt;
        /// </summary>
        Uri Uri { get; }

        string BuildNumber { get; }

        DateTime StartTime { get; }

        DateTime FinishTime { get; }

        BuildStatus Status { get; }

        IBuildDefinition BuildDefinition { get; }

        string DropLocation { get; }

        string LastChangedBy { get; }

        DateTime LastChangedOn { get; }

        IBuildInformation Information { get; }
    }

    public interface IBuildInformation
    {
        /// <summary>
        /// The nodes of this type (see InformationTypes), at the top level or at any depth.
        /// </summary>
        IBuildInformationNode[] GetNodesByType(string type, bool recursive);
    }

    public interface IBuildInformationNode
    {
        /// <summary>
        /// Keyed by InformationFields names.
        /// </summary>
        Dictionary<string, string> Fields { get; }
    }

    /// <summary>
    /// The real enum is a set of flags with None and All (InProgress is 1 there); here the values
    /// simply run from 0.
    /// </summary>
    public enum BuildStatus
    {
        InProgress,
        Succeeded,
        PartiallySucceeded,
        Failed,
        Stopped,
        NotStarted
    }

    /// <summary>
    /// The real enum also has Individual, Batch and Gated, so a trigger attribute naming one of
    /// them fails to parse here.
    /// </summary>
    public enum ContinuousIntegrationType
    {
        None,
        Schedule,
        ScheduleForced
    }

    /// <summary>
    /// The real enum also has None and All, so a days attribute naming either fails to parse here.
    /// </summary>
    [Flags]
    public enum ScheduleDays
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64
    }

    public enum QueryOptions
    {
        /// <summary>
        /// Only All exists here, while the real enum has others such as None and Definitions;
        /// QueryBuildDefinitions ignores the option and always returns every definition.
        /// </summary>
        All
    }

    internal class BuildServer : IBuildServer
    {
        private static IEnumerable<BuildDefinition> Definitions(string teamProject)
        {
            return ServerFolder.Project(teamProject).Elements("BuildDefinition").Select(d => new BuildDefinition(d));
        }

        public IBuildDetail[] QueryBuilds(string teamProject)
        {
            return Definitions(teamProject).SelectMany(d => d.Element.Elements("Build").Select(b => new BuildDetail(b, d))).ToArray();
        }

        public IBuildDefinition[] QueryBuildDefinitions(string teamProject, QueryOptions options)
        {
            return Definitions(teamProject).ToArray();
        }

        public IBuildDefinition GetBuildDefinition(string teamProject, string name)
        {
            IBuildDefinition definition = Definitions(teamProject).FirstOrDefault(d => ServerFolder.Same(d.Name, name));
            if (definition == null)
            {
                throw new TeamFoundationServerException("Unknown build definition: " + name);
            }
            return definition;
        }
    }

    internal class BuildDefinition : IBuildDefinition
    {
        public readonly XElement Element;

        public BuildDefinition(XElement element)
        {
            Element = element;
        }

        public string Name
        {
            get { return (string)Element.Attribute("name"); }
        }

        public Uri Uri
        {
            get { return new Uri("vstfs:///Build/Definition/" + (string)Element.Attribute("id")); }
        }

        public ContinuousIntegrationType ContinuousIntegrationType
        {
            get { return (ContinuousIntegrationType)Enum.Parse(typeof(ContinuousIntegrationType), (string)Element.Attribute("trigger") ?? "None"); }
        }

        public List<ISchedule> Schedules
        {
            get { return Element.Elements("Schedule").Select(s => (ISchedule)new Schedule(s)).ToList(); }
        }
    }

    internal class Schedule : ISchedule
    {
        private readonly XElement element;

        public Schedule(XElement element)
        {
            this.element = element;
        }

        public ScheduleDays DaysToBuild
        {
            get { return (ScheduleDays)Enum.Parse(typeof(ScheduleDays), (string)element.Attribute("days")); }
        }

        public int StartTime
        {
            get { return (int)element.Attribute("startTime"); }
        }
    }

    internal class BuildDetail : IBuildDetail, IBuildInformation
    {
        private readonly XElement element;

        public BuildDetail(XElement element, IBuildDefinition definition)
        {
            this.element = element;
            BuildDefinition = definition;
        }

        public Uri Uri
        {
            get { return new Uri("vstfs:///Build/Build/" + (string)element.Attribute("id")); }
        }

        public string BuildNumber
        {
            get { return (string)element.Attribute("number"); }
        }

        public DateTime StartTime
        {
            get { return (DateTime)element.Attribute("start"); }
        }

        public DateTime FinishTime
        {
            get { return (DateTime)element.Attribute("finish"); }
        }

        public BuildStatus Status
        {
            get { return (BuildStatus)Enum.Parse(typeof(BuildStatus), (string)element.Attribute("status")); }
        }

        public IBuildDefinition BuildDefinition { get; }

        public string DropLocation
        {
            get { return (string)element.Attribute("drop"); }
        }

        public string LastChangedBy
        {
            get { return (string)element.Attribute("lastChangedBy"); }
        }

        public DateTime LastChangedOn
        {
            get { return (DateTime)element.Attribute("lastChangedOn"); }
        }

        public IBuildInformation Information
        {
            get { return this; }
        }

        public IBuildInformationNode[] GetNodesByType(string type, bool recursive)
        {
            return (recursive ? element.Descendants("Node") : element.Elements("Node"))
                .Where(n => (string)n.Attribute("type") == type)
                .Select(n => (IBuildInformationNode)new BuildInformationNode(n))
                .ToArray();
        }
    }

    internal class BuildInformationNode : IBuildInformationNode
    {
        public BuildInformationNode(XElement node)
        {
            Fields = node.Attributes().Where(a => a.Name != "type").ToDictionary(a => a.Name.LocalName, a => a.Value);
        }

        public Dictionary<string, string> Fields { get; }
    }
}

namespace Microsoft.TeamFoundation.Build.Common
{
    public static class InformationTypes
    {
        public const string BuildError = "BuildError";
        public const string BuildWarning = "BuildWarning";
        public const string ConfigurationSummary = "ConfigurationSummary";
        public const string OpenedWorkItem = "OpenedWorkItem";
    }

    public static class InformationFields
    {
        public const string AssignedTo = "AssignedTo";
        public const string File = "File";
        public const string Flavor = "Flavor";
        public const string LineNumber = "LineNumber";
        public const string Message = "Message";
        public const string Platform = "Platform";
        public const string Status = "Status";
        public const string TotalCompilationErrors = "TotalCompilationErrors";
        public const string TotalCompilationWarnings = "TotalCompilationWarnings";
        public const string WorkItemId = "WorkItemId";
    }
}
