// Stands in for the Outlook items (Microsoft.Office.Interop.Outlook): mail, appointments and tasks, their
// properties, user properties, attachments and recurrence. One item is one XML file in its folder:
//   <Item Class="olMailItem" Sent="true">          (Class: an OlItemType; Sent: received, not being composed)
//     <Subject>..</Subject> ...                    (built-in properties by name; dates ISO 8601)
//     <UserProperty Name="TeamProject">..</UserProperty>
//     <Attachment FileName="a.txt" DisplayName="a.txt" Stored="a.txt"/>   (file in "<item>.files/<Stored>")
//     <Recurrence RecurrenceType="olRecursWeekly" DayOfWeekMask="olFriday" Interval="1" .../>
//   </Item>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Keeps every property of an item in one case-insensitive name-to-value map, typed by fixed
    /// lists of date and flag names, and rebuilds or rewrites that map from the item's XML file in
    /// Load, Save and MoveTo. Items, ItemProperties, UserProperties and Attachments all read and
    /// change that one item state. Only the properties, enum members and save formats declared here
    /// exist, unlike Outlook, which has many more.
    /// </summary>
    public enum OlSaveAsType
    {
        olTXT = 0,
        olRTF = 1,
        olTemplate = 2,
        olMSG = 3,
        olDoc = 4,
        olHTML = 5,
        olVCal = 7,
        olICal = 8,
        olMSGUnicode = 9,
        olMHTML = 10
    }

    /// <summary>
    /// Only olByValue exists here and every attachment reports it; Outlook also has olByReference,
    /// olEmbeddeditem and olOLE.
    /// </summary>
    public enum OlAttachmentType
    {
        olByValue = 1
    }

    public enum OlUserPropertyType
    {
        olText = 1
    }

    [Flags]
    public enum OlDaysOfWeek
    {
        olSunday = 1,
        olMonday = 2,
        olTuesday = 4,
        olWednesday = 8,
        olThursday = 16,
        olFriday = 32,
        olSaturday = 64
    }

    /// <summary>
    /// Only daily and weekly recurrence exist here; Outlook also has olRecursMonthly,
    /// olRecursMonthNth, olRecursYearly and olRecursYearNth.
    /// </summary>
    public enum OlRecurrenceType
    {
        olRecursDaily = 0,
        olRecursWeekly = 1
    }

    /// <summary>What mail, appointment and task items share.</summary>
    public abstract class OutlookItem
    {
        /// <summary>Outlook's "no date".</summary>
        internal static readonly DateTime None = new DateTime(4501, 1, 1);

        private static readonly Dictionary<OlItemType, string[]> BuiltIn = new Dictionary<OlItemType, string[]>
        {
            { OlItemType.olMailItem, new[] { "Subject", "Body", "HTMLBody", "ConversationTopic", "SenderName", "SenderEmailAddress", "To", "CC", "ReceivedTime", "Categories" } },
            { OlItemType.olAppointmentItem, new[] { "Subject", "Body", "Location", "Start", "End", "AllDayEvent", "ReminderSet", "IsRecurring", "Categories" } },
            { OlItemType.olTaskItem, new[] { "Subject", "Body", "StartDate", "DueDate", "Status", "Categories" } }
        };

        private static readonly string[] Dates = { "ReceivedTime", "Start", "End", "StartDate", "DueDate" };
        private static readonly string[] Flags = { "AllDayEvent", "ReminderSet", "IsRecurring" };

        private readonly OlItemType type;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private string filePath;

        internal OutlookItem(Application application, OlItemType type)
        {
            Application = application;
            this.type = type;
            Attachments = new Attachments(this);
            ItemProperties = new ItemProperties(this);
            UserProperties = new UserProperties(this);
        }

        internal MAPIFolder Folder { get; set; }

        /// <summary>
        /// Sent is internal here, so add-in code cannot read it, whereas Outlook's MailItem.Sent is
        /// a public read-only property.
        /// </summary>
        internal bool Sent { get; set; }

        internal RecurrencePattern Pattern { get; set; }

        internal List<string> UserNames { get; } = new List<string>();

        internal List<Attachment> AttachmentList { get; } = new List<Attachment>();

        internal string[] Fields => BuiltIn[type];

        public Application Application { get; }

        /// <summary>The MAPIFolder holding the item (null for a new item of Application.CreateItem).</summary>
        public object Parent => Folder;

        public string Subject
        {
            get => (string)Get("Subject");
            set => Set("Subject", value);
        }

        public string Body
        {
            get => (string)Get("Body");
            set => Set("Body", value);
        }

        public string Categories
        {
            get => (string)Get("Categories");
            set => Set("Categories", value);
        }

        public Attachments Attachments { get; }

        public ItemProperties ItemProperties { get; }

        public UserProperties UserProperties { get; }

        /// <summary>Writes the item file; a new item goes to its folder (or its default folder) and raises ItemAdd there.</summary>
        public void Save()
        {
            bool isNew = filePath == null;
            // A new item saved without a folder goes to the first store folder, in ordinal name
            // order, whose DefaultItemType matches, so a new mail lands in a mail folder such as
            // an inbox, unlike Outlook, which saves it to Drafts.
            Folder = Folder ?? Application.Session.DefaultFolder(type);
            filePath = filePath ?? Folder.NewItemPath();
            AttachmentList.ForEach(a => a.Load());
            string dir = FilesDir(filePath);
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            XElement x = new XElement("Item", new XAttribute("Class", type));
            if (type == OlItemType.olMailItem)
            {
                x.Add(new XAttribute("Sent", Sent));
            }
            x.Add(values.Where(p => !In(UserNames, p.Key)).Select(p => new XElement(p.Key, Format(p.Value))));
            x.Add(UserNames.Select(n => new XElement("UserProperty", new XAttribute("Name", n), Format(values[n]))));
            foreach (Attachment a in AttachmentList)
            {
                string stored = a.FileName;
                for (int n = 1; File.Exists(Path.Combine(dir, stored)); n++)
                {
                    stored = n + "_" + a.FileName;
                }
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(a.Source = Path.Combine(dir, stored), a.Data);
                x.Add(new XElement("Attachment", new XAttribute("FileName", a.FileName), new XAttribute("DisplayName", a.DisplayName), new XAttribute("Stored", stored)));
            }
            if (Pattern != null)
            {
                x.Add(Pattern.ToXml());
            }
            x.Save(filePath);
            if (isNew)
            {
                Folder.Items.OnItemAdd(this);
            }
        }

        /// <summary>Writes the item in a readable rendering of the format: HTML for olHTML/olDoc, MIME-wrapped HTML for olMHTML, else headers and body as text.</summary>
        public void SaveAs(string Path, object Type = null)
        {
            // For olMSG, which is also the default, and for olTXT, olRTF and the other formats
            // this writes plain text headers and body, and for olDoc it writes HTML, unlike
            // Outlook, which writes a .msg file, RTF or a Word document for those.
            OlSaveAsType format = Type is OlSaveAsType ? (OlSaveAsType)Type : OlSaveAsType.olMSG;
            List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
            foreach (string name in Fields.Except(new[] { "Body", "HTMLBody", "ConversationTopic" }))
            {
                object value = Get(name);
                if (!"".Equals(value) && !false.Equals(value) && !None.Equals(value) && value != null)
                {
                    headers.Add(new KeyValuePair<string, string>(name, value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : Format(value)));
                }
            }
            string text;
            if (format == OlSaveAsType.olHTML || format == OlSaveAsType.olDoc || format == OlSaveAsType.olMHTML)
            {
                Match body = Regex.Match((string)Get("HTMLBody"), "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                text = "<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(Subject) + "</title></head><body><table>"
                    + string.Concat(headers.Select(h => "<tr><th align=\"left\">" + h.Key + "</th><td>" + WebUtility.HtmlEncode(h.Value) + "</td></tr>"))
                    + "</table><hr>" + (body.Success ? body.Groups[1].Value : (string)Get("HTMLBody")) + "</body></html>";
                if (format == OlSaveAsType.olMHTML)
                {
                    text = "MIME-Version: 1.0\r\nContent-Type: text/html; charset=\"utf-8\"\r\n\r\n" + text;
                }
            }
            else
            {
                text = string.Concat(headers.Select(h => h.Key + ": " + h.Value + "\r\n")) + "\r\n" + Body;
            }
            File.WriteAllText(Path, text);
        }

        /// <summary>Moves the item into the folder (saving it there), raising ItemAdd; returns the item.</summary>
        public object Move(MAPIFolder DestFldr) => MoveTo(DestFldr, true);

        internal static OutlookItem Create(Application application, OlItemType type)
        {
            return type == OlItemType.olAppointmentItem ? new AppointmentItem(application)
                : type == OlItemType.olTaskItem ? (OutlookItem)new TaskItem(application) : new MailItem(application);
        }

        internal static OutlookItem Load(Application application, MAPIFolder folder, string file)
        {
            XElement x = XElement.Load(file);
            OutlookItem item = Create(application, (OlItemType)Enum.Parse(typeof(OlItemType), (string)x.Attribute("Class")));
            item.Folder = folder;
            item.filePath = file;
            item.Sent = (bool?)x.Attribute("Sent") ?? false;
            foreach (XElement e in x.Elements())
            {
                string name = (string)e.Attribute("Name");
                switch (e.Name.LocalName)
                {
                    case "UserProperty":
                        item.AddUser(name);
                        item.values[name] = e.Value;
                        break;
                    case "Attachment":
                        string fileName = (string)e.Attribute("FileName");
                        item.AttachmentList.Add(new Attachment(fileName, (string)e.Attribute("DisplayName"), Path.Combine(FilesDir(file), (string)e.Attribute("Stored") ?? fileName)));
                        break;
                    case "Recurrence":
                        item.Pattern = RecurrencePattern.FromXml(e);
                        break;
                    default:
                        item.Set(e.Name.LocalName, e.Value);
                        break;
                }
            }
            return item;
        }

        internal static string Format(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("o", CultureInfo.InvariantCulture)
                : value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static object Parse(Type type, string text)
        {
            return type.IsEnum ? Enum.Parse(type, text)
                : type == typeof(DateTime) ? DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The canonical name of a built-in or user property, or null.</summary>
        internal string NameOf(string name) => Fields.Concat(UserNames).FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));

        internal void AddUser(string name)
        {
            if (NameOf(name) == null)
            {
                UserNames.Add(name);
                values[name] = "";
            }
        }

        internal object Get(string name)
        {
            object value;
            switch (name.ToLowerInvariant())
            {
                case "body":
                    return values.TryGetValue("Body", out value) ? value : values.TryGetValue("HTMLBody", out value) ? StripTags((string)value) : "";
                case "htmlbody":
                    return values.TryGetValue("HTMLBody", out value) ? value
                        : "<html><body>" + WebUtility.HtmlEncode(Body ?? "").Replace("\r\n", "\n").Replace("\n", "<br>") + "</body></html>";
                case "conversationtopic":
                    return values.TryGetValue(name, out value) ? value : Regex.Replace(Subject ?? "", @"^\s*((RE|FW|FWD)\s*:\s*)+", "", RegexOptions.IgnoreCase);
                case "isrecurring":
                    return Pattern != null;
            }
            if (values.TryGetValue(name, out value) || !In(Fields, name))
            {
                return value;
            }
            return In(Dates, name) ? None : In(Flags, name) ? (object)false : "";
        }

        internal void Set(string name, object value)
        {
            if (In(Fields, name))
            {
                name = NameOf(name);
                Type valueType = In(Dates, name) ? typeof(DateTime) : In(Flags, name) ? typeof(bool) : typeof(string);
                if (value != null && valueType != typeof(string))
                {
                    value = value is string ? Parse(valueType, (string)value) : Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
                }
                values.Remove(name == "Body" ? "HTMLBody" : name == "HTMLBody" ? "Body" : "");
            }
            values[name] = value;
        }

        internal object MoveTo(MAPIFolder folder, bool deleteOld)
        {
            AttachmentList.ForEach(a => a.Load());
            if (deleteOld && filePath != null)
            {
                File.Delete(filePath);
                if (Directory.Exists(FilesDir(filePath)))
                {
                    Directory.Delete(FilesDir(filePath), true);
                }
            }
            filePath = null;
            Folder = folder;
            Save();
            return this;
        }

        private static bool In(IEnumerable<string> names, string name) => names.Contains(name, StringComparer.OrdinalIgnoreCase);

        private static string FilesDir(string file) => Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + ".files");

        private static string StripTags(string html)
        {
            string text = Regex.Replace(html ?? "", @"<(head|style|script)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</p>|</div>|</tr>", "\r\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")).Trim();
        }
    }

    /// <summary>
    /// Past the shared members, MailItem here has only HTMLBody and ConversationTopic; SenderName,
    /// To, CC, ReceivedTime and the other stored fields are reachable only through ItemProperties,
    /// whereas Outlook's MailItem has them as properties.
    /// </summary>
    public sealed class MailItem : OutlookItem
    {
        internal MailItem(Application application) : base(application, OlItemType.olMailItem)
        {
        }

        public string HTMLBody
        {
            get => (string)Get("HTMLBody");
            set => Set("HTMLBody", value);
        }

        /// <summary>As stored, else the Subject without its "RE:"/"FW:" prefixes.</summary>
        public string ConversationTopic => (string)Get("ConversationTopic");
    }

    public sealed class AppointmentItem : OutlookItem
    {
        internal AppointmentItem(Application application) : base(application, OlItemType.olAppointmentItem)
        {
        }

        public DateTime Start
        {
            get => (DateTime)Get("Start");
            set => Set("Start", value);
        }

        public DateTime End
        {
            get => (DateTime)Get("End");
            set => Set("End", value);
        }

        public bool AllDayEvent
        {
            get => (bool)Get("AllDayEvent");
            set => Set("AllDayEvent", value);
        }

        public bool ReminderSet
        {
            get => (bool)Get("ReminderSet");
            set => Set("ReminderSet", value);
        }

        /// <summary>The recurrence, made recurring if it was not (saved with the item).</summary>
        public RecurrencePattern GetRecurrencePattern() => Pattern ?? (Pattern = new RecurrencePattern());
    }

    /// <summary>
    /// StartDate, DueDate and Status are reachable here only through ItemProperties, whereas
    /// Outlook's TaskItem has them as properties.
    /// </summary>
    public sealed class TaskItem : OutlookItem
    {
        internal TaskItem(Application application) : base(application, OlItemType.olTaskItem)
        {
        }
    }

    public class RecurrencePattern
    {
        internal RecurrencePattern()
        {
            Interval = 1;
            StartTime = EndTime = PatternStartDate = DateTime.Today;
        }

        public OlRecurrenceType RecurrenceType { get; set; }

        public OlDaysOfWeek DayOfWeekMask { get; set; }

        public int Interval { get; set; }

        public bool NoEndDate { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime PatternStartDate { get; set; }

        internal XElement ToXml() => new XElement("Recurrence", GetType().GetProperties().Select(p => new XAttribute(p.Name, OutlookItem.Format(p.GetValue(this)))));

        internal static RecurrencePattern FromXml(XElement e)
        {
            RecurrencePattern pattern = new RecurrencePattern();
            foreach (var p in typeof(RecurrencePattern).GetProperties().Where(p => e.Attribute(p.Name) != null))
            {
                p.SetValue(pattern, OutlookItem.Parse(p.PropertyType, e.Attribute(p.Name).Value));
            }
            return pattern;
        }
    }

    /// <summary>A built-in or user property of an item, by name.</summary>
    public class ItemProperty
    {
        private readonly OutlookItem item;

        internal ItemProperty(OutlookItem item, string name)
        {
            this.item = item;
            Name = name;
        }

        public string Name { get; }

        public object Value
        {
            get => item.Get(Name);
            set => item.Set(Name, value);
        }
    }

    public class UserProperty : ItemProperty
    {
        internal UserProperty(OutlookItem item, string name) : base(item, name)
        {
        }
    }

    /// <summary>The built-in properties of the item's kind, then its user properties.</summary>
    public class ItemProperties : IEnumerable
    {
        private readonly OutlookItem item;

        internal ItemProperties(OutlookItem item)
        {
            this.item = item;
        }

        /// <summary>The property of that name (any case), or null.</summary>
        public ItemProperty this[string Name] => item.NameOf(Name) == null ? null : new ItemProperty(item, item.NameOf(Name));

        /// <summary>Adds a user property (empty text) unless one of that name exists.</summary>
        public ItemProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            item.AddUser(Name);
            return this[Name];
        }

        public IEnumerator GetEnumerator() => item.Fields.Concat(item.UserNames).Select(n => new ItemProperty(item, n)).ToList().GetEnumerator();
    }

    public class UserProperties
    {
        private readonly OutlookItem item;

        internal UserProperties(OutlookItem item)
        {
            this.item = item;
        }

        public UserProperty this[string Name] => Find(Name);

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            item.AddUser(Name);
            return Find(Name);
        }

        /// <summary>The user property of that name (any case), or null.</summary>
        public UserProperty Find(string Name, object Custom = null)
        {
            string name = item.UserNames.FirstOrDefault(n => string.Equals(n, Name, StringComparison.OrdinalIgnoreCase));
            return name == null ? null : new UserProperty(item, name);
        }
    }

    public class Attachments : IEnumerable
    {
        private readonly OutlookItem item;

        internal Attachments(OutlookItem item)
        {
            this.item = item;
        }

        public int Count => item.AttachmentList.Count;

        /// <summary>1-based.</summary>
        public Attachment this[int Index] => item.AttachmentList[Index - 1];

        /// <summary>Attaches a copy of the file (read now; stored when the item is saved).</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            // Type and Position are ignored here and the file is always copied by value, unlike
            // Outlook, where Position places the attachment in a rich-text body.
            string source = (string)Source;
            string fileName = source.Substring(source.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            Attachment attachment = new Attachment(fileName == "" || fileName == "." || fileName == ".." ? "attachment" : fileName, DisplayName as string, source);
            attachment.Load();
            item.AttachmentList.Add(attachment);
            return attachment;
        }

        public IEnumerator GetEnumerator() => item.AttachmentList.ToList().GetEnumerator();
    }

    public class Attachment
    {
        private byte[] data;

        internal Attachment(string fileName, string displayName, string source)
        {
            FileName = fileName;
            DisplayName = displayName ?? fileName;
            Source = source;
        }

        public string FileName { get; }

        public string DisplayName { get; }

        public OlAttachmentType Type => OlAttachmentType.olByValue;

        internal string Source { get; set; }

        internal byte[] Data
        {
            get
            {
                Load();
                return data;
            }
        }

        public void SaveAsFile(string Path) => File.WriteAllBytes(Path, Data);

        internal void Load() => data = data ?? File.ReadAllBytes(Source);
    }
}
