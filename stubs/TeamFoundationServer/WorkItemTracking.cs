// Stands in for Microsoft.TeamFoundation.WorkItemTracking.Client: projects, work item types, stored queries and
// work items of the server folder (workitems/<id>.xml, attachments/<id>/<file>).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Common;
using Microsoft.TeamFoundation.WorkItemTracking.Common;

namespace Microsoft.TeamFoundation.WorkItemTracking.Client
{
    /// <summary>
    /// The work items of a server.
    /// </summary>
    public class WorkItemStore
    {
        /// <summary>
        /// Opens the store of the server with this name or URI.
        /// </summary>
        public WorkItemStore(string teamFoundationServer)
            : this(new TeamFoundationServer(teamFoundationServer))
        {
        }

        public WorkItemStore(TeamFoundationServer server)
        {
            TeamFoundationServer = server;
            Projects = new ProjectCollection(ServerFolder.Load().Elements("Project").Select(p => new Project(p)).ToList());
        }

        public TeamFoundationServer TeamFoundationServer { get; }

        public TfsTeamProjectCollection TeamProjectCollection
        {
            get { return TeamFoundationServer; }
        }

        public ProjectCollection Projects { get; }

        /// <summary>
        /// Throws TeamFoundationServerException when there is no such work item.
        /// </summary>
        public WorkItem GetWorkItem(int id)
        {
            string file = ServerFolder.Combine("workitems", id.ToString(CultureInfo.InvariantCulture) + ".xml");
            if (!File.Exists(file))
            {
                throw new TeamFoundationServerException("Work item " + id + " does not exist.");
            }
            return Load(file);
        }

        /// <summary>
        /// Runs a WIQL query: SELECT ... FROM WorkItems [WHERE conditions] [ORDER BY [field] [ASC|DESC], ...].
        /// A condition is [field or reference name] op value with op =, &lt;&gt;, &lt;, &gt;, &lt;=, &gt;= or CONTAINS,
        /// joined by AND / OR and grouped with parentheses; a value is 'text', a number or @variable.
        /// </summary>
        public WorkItemCollection Query(string wiql)
        {
            return Query(wiql, null);
        }

        /// <summary>
        /// As Query(wiql), with @variables (e.g. @project) taken from the context by name.
        /// </summary>
        public WorkItemCollection Query(string wiql, IDictionary context)
        {
            string folder = ServerFolder.Combine("workitems");
            IEnumerable<WorkItem> all = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml").Select(Load).OrderBy(w => w.Id) : Enumerable.Empty<WorkItem>();
            return new WorkItemCollection(Wiql.Run(wiql, context, all));
        }

        private WorkItem Load(string file)
        {
            XElement item = XElement.Load(file);
            Func<string, string> value = name => item.Elements("Field").Where(f => (string)f.Attribute("ref") == name).Select(f => f.Value).FirstOrDefault();
            WorkItem workItem = new WorkItem(Projects[value("System.TeamProject")].WorkItemTypes[value("System.WorkItemType")]);
            foreach (XElement f in item.Elements("Field"))
            {
                Field field = workItem.Fields.Find((string)f.Attribute("ref"));
                if (field != null)
                {
                    field.Value = f.Value;
                }
            }
            foreach (XElement a in item.Elements("Attachment"))
            {
                workItem.Attachments.Add(new Attachment((string)a.Attribute("name"), (string)a.Attribute("comment"), workItem.Id));
            }
            return workItem;
        }
    }

    public class Project
    {
        internal Project(XElement project)
        {
            Name = (string)project.Attribute("name");
            // Built from the escaped project name, whereas real team project URIs end in a GUID
            // rather than the name.
            Uri = new Uri("vstfs:///Classification/TeamProject/" + Uri.EscapeDataString(Name));
            WorkItemTypes = new WorkItemTypeCollection(project.Elements("WorkItemType").Select(t => new WorkItemType(this, t)).ToList());
            StoredQueries = new StoredQueryCollection(project.Elements("StoredQuery").Select(q => new StoredQuery((string)q.Attribute("name"), q.Value)).ToList());
        }

        public string Name { get; }

        /// <summary>
        /// vstfs:///Classification/TeamProject/&lt;name&gt;
        /// </summary>
        public Uri Uri { get; }

        public WorkItemTypeCollection WorkItemTypes { get; }

        public StoredQueryCollection StoredQueries { get; }
    }

    public class StoredQuery
    {
        internal StoredQuery(string name, string queryText)
        {
            Name = name;
            QueryText = queryText;
        }

        public string Name { get; }

        /// <summary>
        /// WIQL, run with WorkItemStore.Query(text, context with "project").
        /// </summary>
        public string QueryText { get; }
    }

    public class WorkItemType
    {
        internal WorkItemType(Project project, XElement type)
        {
            Project = project;
            Name = (string)type.Attribute("name");
            DefaultState = (string)type.Attribute("state");
            FieldDefinitions = new FieldDefinitionCollection(new[]
                {
                    new FieldDefinition("ID", "System.Id", FieldType.Integer),
                    new FieldDefinition("Title", "System.Title", FieldType.String),
                    new FieldDefinition("Description", "System.Description", FieldType.PlainText),
                    new FieldDefinition("State", "System.State", FieldType.String),
                    new FieldDefinition("Assigned To", CoreFieldReferenceNames.AssignedTo, FieldType.String),
                    new FieldDefinition("Work Item Type", "System.WorkItemType", FieldType.String),
                    new FieldDefinition("Team Project", "System.TeamProject", FieldType.String),
                    new FieldDefinition("Created Date", "System.CreatedDate", FieldType.DateTime),
                    new FieldDefinition("History", "System.History", FieldType.History)
                }
                .Concat(type.Elements("Field").Select(f => new FieldDefinition((string)f.Attribute("name"), (string)f.Attribute("refname"), (FieldType)Enum.Parse(typeof(FieldType), (string)f.Attribute("type")))))
                .ToList());
        }

        internal string DefaultState { get; }

        public string Name { get; }

        public Project Project { get; }

        public FieldDefinitionCollection FieldDefinitions { get; }

        public WorkItem NewWorkItem()
        {
            return new WorkItem(this);
        }
    }

    public class FieldDefinition
    {
        internal FieldDefinition(string name, string referenceName, FieldType fieldType)
        {
            Name = name;
            ReferenceName = referenceName;
            FieldType = fieldType;
        }

        public string Name { get; }

        public string ReferenceName { get; }

        public FieldType FieldType { get; }

        internal bool Is(string name)
        {
            return ServerFolder.Same(Name, name) || ServerFolder.Same(ReferenceName, name);
        }
    }

    /// <summary>
    /// Only six members here; the real FieldType also has members such as Double, TreePath, Guid
    /// and Boolean, so a server.xml field of such a type makes Enum.Parse in WorkItemType throw.
    /// </summary>
    public enum FieldType
    {
        String,
        Integer,
        DateTime,
        PlainText,
        Html,
        History
    }

    public static class CoreFieldReferenceNames
    {
        public const string AssignedTo = "System.AssignedTo";
    }

    public class WorkItem
    {
        public WorkItem(WorkItemType type)
        {
            Type = type;
            Fields = new FieldCollection(type.FieldDefinitions.Select(d => new Field(d)).ToList());
            Attachments = new AttachmentCollection();
            Fields["System.State"].Value = type.DefaultState;
            Fields["System.WorkItemType"].Value = type.Name;
            Fields["System.TeamProject"].Value = type.Project.Name;
        }

        /// <summary>
        /// 0 until the first Save.
        /// </summary>
        public int Id
        {
            get { return (int?)Fields["System.Id"].Value ?? 0; }
        }

        public string Title
        {
            get { return (string)Fields["System.Title"].Value; }
            set { Fields["System.Title"].Value = value; }
        }

        public string Description
        {
            get { return (string)Fields["System.Description"].Value; }
            set { Fields["System.Description"].Value = value; }
        }

        /// <summary>
        /// Read-only here, while the real WorkItem.State also has a setter, so a state change
        /// cannot be made through this stub.
        /// </summary>
        public string State
        {
            get { return (string)Fields["System.State"].Value; }
        }

        public WorkItemType Type { get; }

        public Project Project
        {
            get { return Type.Project; }
        }

        public FieldCollection Fields { get; }

        public AttachmentCollection Attachments { get; }

        /// <summary>
        /// Writes workitems/&lt;id&gt;.xml, giving a new item the next id, and copies new attachments to attachments/&lt;id&gt;/.
        /// </summary>
        public void Save()
        {
            // No validation runs before writing; the real Save throws a ValidationException when a
            // field is invalid, while this stub writes whatever values are set.
            string folder = ServerFolder.Combine("workitems");
            Directory.CreateDirectory(folder);
            if (Id == 0)
            {
                Fields["System.Id"].Value = Directory.GetFiles(folder, "*.xml").Select(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out int id) ? id : 0).DefaultIfEmpty().Max() + 1;
                Fields["System.CreatedDate"].Value = DateTime.Now;
            }
            foreach (Attachment attachment in Attachments)
            {
                attachment.Store(Id);
            }
            new XElement("WorkItem",
                Fields.Where(f => f.Value != null).Select(f => new XElement("Field", new XAttribute("ref", f.FieldDefinition.ReferenceName), f.Value is DateTime ? ((DateTime)f.Value).ToString("s") : Convert.ToString(f.Value, CultureInfo.InvariantCulture))),
                Attachments.Select(a => new XElement("Attachment", new XAttribute("name", a.Name), new XAttribute("comment", a.Comment ?? ""))))
                .Save(Path.Combine(folder, Id.ToString(CultureInfo.InvariantCulture) + ".xml"));
        }
    }

    public class Field
    {
        private object value;

        internal Field(FieldDefinition definition)
        {
            FieldDefinition = definition;
        }

        public FieldDefinition FieldDefinition { get; }

        public string Name
        {
            get { return FieldDefinition.Name; }
        }

        /// <summary>
        /// int, DateTime or string by the field type; null when empty.
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                if (value == null || value as string == "")
                {
                    this.value = null;
                }
                else if (FieldDefinition.FieldType == FieldType.Integer)
                {
                    this.value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                }
                else if (FieldDefinition.FieldType == FieldType.DateTime)
                {
                    this.value = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    this.value = Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
        }
    }

    public class Attachment
    {
        private string source;

        public Attachment(string path)
            : this(path, null)
        {
        }

        public Attachment(string path, string comment)
        {
            source = path;
            Name = Path.GetFileName(path);
            Comment = comment;
        }

        internal Attachment(string name, string comment, int workItemId)
        {
            Name = name;
            Comment = comment;
            // A file URI into the server folder, whereas the real Attachment.Uri points at the
            // server's attachment service over HTTP.
            Uri = new Uri(ServerFolder.Combine("attachments", workItemId.ToString(CultureInfo.InvariantCulture), name));
        }

        public string Name { get; private set; }

        public string Comment { get; }

        /// <summary>
        /// The file URL of the stored file; null until the work item is saved.
        /// </summary>
        public Uri Uri { get; private set; }

        internal void Store(int workItemId)
        {
            if (source == null)
            {
                return;
            }
            string folder = ServerFolder.Combine("attachments", workItemId.ToString(CultureInfo.InvariantCulture));
            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, Name);
            for (int n = 2; File.Exists(target); n++)
            {
                target = Path.Combine(folder, Path.GetFileNameWithoutExtension(Name) + " (" + n + ")" + Path.GetExtension(Name));
            }
            File.Copy(source, target);
            Name = Path.GetFileName(target);
            Uri = new Uri(target);
            source = null;
        }
    }

    public class ProjectCollection : ReadOnlyCollection<Project>
    {
        internal ProjectCollection(IList<Project> list)
            : base(list)
        {
        }

        public Project this[string name]
        {
            get { return Named(this, name, p => p.Name); }
        }

        internal static T Named<T>(IEnumerable<T> items, string name, Func<T, string> nameOf)
        {
            foreach (T item in items)
            {
                if (ServerFolder.Same(nameOf(item), name))
                {
                    return item;
                }
            }
            throw new KeyNotFoundException(name);
        }
    }

    public class WorkItemTypeCollection : ReadOnlyCollection<WorkItemType>
    {
        internal WorkItemTypeCollection(IList<WorkItemType> list)
            : base(list)
        {
        }

        public WorkItemType this[string name]
        {
            get { return ProjectCollection.Named(this, name, t => t.Name); }
        }
    }

    public class FieldDefinitionCollection : ReadOnlyCollection<FieldDefinition>
    {
        internal FieldDefinitionCollection(IList<FieldDefinition> list)
            : base(list)
        {
        }

        /// <summary>
        /// By name or reference name.
        /// </summary>
        public FieldDefinition this[string name]
        {
            get
            {
                FieldDefinition definition = this.FirstOrDefault(d => d.Is(name));
                if (definition == null)
                {
                    throw new KeyNotFoundException(name);
                }
                return definition;
            }
        }
    }

    public class FieldCollection : ReadOnlyCollection<Field>
    {
        internal FieldCollection(IList<Field> list)
            : base(list)
        {
        }

        /// <summary>
        /// By name or reference name.
        /// </summary>
        public Field this[string name]
        {
            get
            {
                Field field = Find(name);
                if (field == null)
                {
                    throw new KeyNotFoundException(name);
                }
                return field;
            }
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        internal Field Find(string name)
        {
            return this.FirstOrDefault(f => f.FieldDefinition.Is(name));
        }
    }

    public class StoredQueryCollection : ReadOnlyCollection<StoredQuery>
    {
        internal StoredQueryCollection(IList<StoredQuery> list)
            : base(list)
        {
        }
    }

    public class WorkItemCollection : ReadOnlyCollection<WorkItem>
    {
        internal WorkItemCollection(IList<WorkItem> list)
            : base(list)
        {
        }
    }

    public class AttachmentCollection : Collection<Attachment>
    {
        internal AttachmentCollection()
        {
        }
    }
}
