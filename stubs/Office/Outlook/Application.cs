// Stands in for the Outlook application, session, folders and windows (Microsoft.Office.Interop.Outlook),
// over the mailbox folder named by OWI_MAILBOX_DIR: each sub-folder of it is a store, each folder below a
// store is an Outlook folder, each "*.xml" file in a folder is an item (see OutlookItem).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olTaskItem = 3
    }

    public delegate void ItemsEvents_ItemAddEventHandler(object Item);

    public delegate void ApplicationEvents_11_FolderContextMenuDisplayEventHandler(CommandBar CommandBar, MAPIFolder Folder);

    /// <summary>An exception to a recurrence; only named by callers.</summary>
    public class Exception
    {
        internal Exception()
        {
        }
    }

    public class Application
    {
        private Explorer explorer;

        /// <summary>Assemblies of the started add-ins, whose ribbons open with each inspector.</summary>
        internal readonly List<Assembly> AddInAssemblies = new List<Assembly>();

        /// <summary>Opens the mailbox folder named by OWI_MAILBOX_DIR.</summary>
        public Application()
        {
            string root = Environment.GetEnvironmentVariable("OWI_MAILBOX_DIR");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
            {
                throw new InvalidOperationException("OWI_MAILBOX_DIR does not name a mailbox folder.");
            }
            Session = new NameSpace(this, root);
            Inspectors = new Inspectors(this);
        }

        public NameSpace Session { get; }

        public Inspectors Inspectors { get; }

        public event ApplicationEvents_11_FolderContextMenuDisplayEventHandler FolderContextMenuDisplay;

        public Explorer ActiveExplorer() => explorer ?? (explorer = new Explorer());

        public Inspector ActiveInspector() => Inspectors.Open.LastOrDefault();

        /// <summary>A new, unsaved item; a new mail is one being composed.</summary>
        public object CreateItem(OlItemType ItemType) => OutlookItem.Create(this, ItemType);

        /// <summary>Host call: builds the context menu of a folder, lets the add-ins fill it (FolderContextMenuDisplay) and returns it.</summary>
        public CommandBar ShowFolderContextMenu(MAPIFolder folder)
        {
            CommandBar bar = new CommandBar();
            FolderContextMenuDisplay?.Invoke(bar, folder);
            return bar;
        }
    }

    public class NameSpace
    {
        private readonly Dictionary<string, MAPIFolder> folders = new Dictionary<string, MAPIFolder>();

        internal NameSpace(Application application, string root)
        {
            Application = application;
            Root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar);
            Folders = new Folders(this, Root, "");
        }

        internal string Root { get; }

        public Application Application { get; }

        /// <summary>The stores (top-level folders), by name.</summary>
        public Folders Folders { get; }

        /// <summary>The folder whose EntryID (path under the mailbox, e.g. "Mailbox/Inbox") is given.</summary>
        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null)
        {
            string dir = Path.GetFullPath(Path.Combine(Root, EntryIDFolder ?? ""));
            if (!dir.StartsWith(Root + Path.DirectorySeparatorChar) || !Directory.Exists(dir))
            {
                throw new COMException("The folder " + EntryIDFolder + " was not found.");
            }
            return GetFolder(EntryIDFolder);
        }

        /// <summary>One folder object per folder, so that ItemAdd reaches every subscriber.</summary>
        internal MAPIFolder GetFolder(string entryId)
        {
            MAPIFolder folder;
            if (!folders.TryGetValue(entryId, out folder))
            {
                folders[entryId] = folder = new MAPIFolder(this, entryId);
            }
            return folder;
        }

        /// <summary>Where an item saved without a folder goes: the first store folder holding its kind of item.</summary>
        internal MAPIFolder DefaultFolder(OlItemType type)
        {
            return Folders.Cast<MAPIFolder>().SelectMany(store => store.Folders.Cast<MAPIFolder>())
                .FirstOrDefault(f => f.DefaultItemType == type) ?? throw new COMException("No folder holds " + type + ".");
        }
    }

    public class Folders : IEnumerable
    {
        private readonly NameSpace session;
        private readonly string dir;
        private readonly string prefix;

        internal Folders(NameSpace session, string dir, string prefix)
        {
            this.session = session;
            this.dir = dir;
            this.prefix = prefix;
        }

        /// <summary>By name (any case) or by 1-based position.</summary>
        public MAPIFolder this[object Index] =>
            (Index is int ? All().ElementAtOrDefault((int)Index - 1)
                : All().FirstOrDefault(f => string.Equals(f.Name, Convert.ToString(Index), StringComparison.OrdinalIgnoreCase)))
            ?? throw new COMException("The folder " + Index + " was not found.");

        public IEnumerator GetEnumerator() => All().GetEnumerator();

        private IEnumerable<MAPIFolder> All() => Directory.GetDirectories(dir).Select(Path.GetFileName)
            .Where(n => !n.EndsWith(".files", StringComparison.Ordinal)).OrderBy(n => n, StringComparer.Ordinal)
            .Select(n => session.GetFolder(prefix + n)).ToList();
    }

    /// <summary>A directory of the mailbox; "DefaultItemType.txt" in it may name its OlItemType (else olMailItem).</summary>
    public class MAPIFolder
    {
        private Items items;

        internal MAPIFolder(NameSpace session, string entryId)
        {
            Session = session;
            EntryID = entryId;
            Dir = Path.Combine(session.Root, entryId.Replace('/', Path.DirectorySeparatorChar));
            Folders = new Folders(session, Dir, entryId + "/");
        }

        internal NameSpace Session { get; }

        internal string Dir { get; }

        /// <summary>The folder's path under the mailbox, e.g. "Mailbox/Inbox".</summary>
        public string EntryID { get; }

        /// <summary>The store's name, e.g. "Mailbox".</summary>
        public string StoreID => EntryID.Split('/')[0];

        public string Name => EntryID.Substring(EntryID.LastIndexOf('/') + 1);

        /// <summary>E.g. "\\Mailbox\Inbox".</summary>
        public string FolderPath => @"\\" + EntryID.Replace('/', '\\');

        /// <summary>The parent folder, or the NameSpace for a store.</summary>
        public object Parent => EntryID.Contains("/") ? Session.GetFolder(EntryID.Substring(0, EntryID.LastIndexOf('/'))) : (object)Session;

        public Application Application => Session.Application;

        public Folders Folders { get; }

        public Items Items => items ?? (items = new Items(this));

        public OlItemType DefaultItemType
        {
            get
            {
                string file = Path.Combine(Dir, "DefaultItemType.txt");
                return File.Exists(file) ? (OlItemType)Enum.Parse(typeof(OlItemType), File.ReadAllText(file).Trim()) : OlItemType.olMailItem;
            }
        }

        /// <summary>Host call: delivers the item file (with its "&lt;name&gt;.files" folder) into this folder as a received item, raising ItemAdd; returns the new item.</summary>
        public object Deliver(string itemFile)
        {
            OutlookItem item = OutlookItem.Load(Application, null, itemFile);
            if (item is MailItem)
            {
                item.Sent = true;
                item.Set("ReceivedTime", DateTime.Now);
            }
            return item.MoveTo(this, false);
        }

        internal string NewItemPath()
        {
            string stamp = DateTime.UtcNow.ToString("yyyyMMddHHmmssfffffff", CultureInfo.InvariantCulture);
            string path = Path.Combine(Dir, stamp + ".xml");
            for (int n = 1; File.Exists(path); n++)
            {
                path = Path.Combine(Dir, stamp + "-" + n + ".xml");
            }
            return path;
        }
    }

    /// <summary>The items of a folder, read from its files in name order.</summary>
    public class Items : IEnumerable
    {
        private readonly MAPIFolder folder;
        private List<object> found;
        private int next;

        internal Items(MAPIFolder folder)
        {
            this.folder = folder;
        }

        /// <summary>Raised when an item is saved new into the folder, moved or delivered into it.</summary>
        public event ItemsEvents_ItemAddEventHandler ItemAdd;

        public int Count => Files().Length;

        /// <summary>1-based.</summary>
        public object this[int Index] => All()[Index - 1];

        /// <summary>A new unsaved item of the folder (of its DefaultItemType when no type is given).</summary>
        public object Add(object Type = null)
        {
            OutlookItem item = OutlookItem.Create(folder.Application, Type is OlItemType ? (OlItemType)Type : folder.DefaultItemType);
            item.Folder = folder;
            return item;
        }

        /// <summary>The first item matching "[Property] = 'value'" (apostrophes doubled in the value; case ignored), or null.</summary>
        public object Find(string Filter)
        {
            Match match = Regex.Match(Filter, @"^\s*\[([^\]]+)\]\s*=\s*'((?:[^']|'')*)'\s*$");
            if (!match.Success)
            {
                throw new COMException("Cannot parse the condition " + Filter + ".");
            }
            string name = match.Groups[1].Value;
            string value = match.Groups[2].Value.Replace("''", "'");
            found = All().Where(i => string.Equals(OutlookItem.Format(((OutlookItem)i).Get(name)), value, StringComparison.OrdinalIgnoreCase)).ToList();
            next = 0;
            return FindNext();
        }

        /// <summary>The next item matching the last Find, or null.</summary>
        public object FindNext() => found != null && next < found.Count ? found[next++] : null;

        public IEnumerator GetEnumerator() => All().GetEnumerator();

        internal void OnItemAdd(object item) => ItemAdd?.Invoke(item);

        private string[] Files() => Directory.GetFiles(folder.Dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal).ToArray();

        private List<object> All() => Files().Select(f => (object)OutlookItem.Load(folder.Application, folder, f)).ToList();
    }

    public class Explorer
    {
        internal Explorer()
        {
        }

        public CommandBars CommandBars { get; } = new CommandBars();
    }

    public class Inspectors
    {
        private readonly Application application;

        internal Inspectors(Application application)
        {
            this.application = application;
        }

        internal List<Inspector> Open { get; } = new List<Inspector>();

        /// <summary>Host call: opens the item in a new inspector, creating and loading the add-ins' ribbons that fit it.</summary>
        public Inspector Add(object Item)
        {
            Inspector inspector = new Inspector(application, Item);
            Open.Add(inspector);
            foreach (OfficeRibbon ribbon in inspector.Ribbons)
            {
                ribbon.OnLoad();
            }
            return inspector;
        }
    }

    /// <summary>The window of one item, with the ribbons of every started add-in whose RibbonType fits the item.</summary>
    public class Inspector
    {
        private readonly Application application;
        private readonly System.Threading.Thread thread = System.Threading.Thread.CurrentThread;
        private readonly object currentItem;

        internal Inspector(Application application, object item)
        {
            this.application = application;
            currentItem = item;
            MailItem mail = item as MailItem;
            string kind = item is AppointmentItem ? "Microsoft.Outlook.Appointment" : item is TaskItem ? "Microsoft.Outlook.Task"
                : mail != null && mail.Sent ? "Microsoft.Outlook.Mail.Read" : "Microsoft.Outlook.Mail.Compose";
            List<OfficeRibbon> ribbons = new List<OfficeRibbon>();
            foreach (Type type in application.AddInAssemblies.Distinct().SelectMany(a => a.GetTypes()))
            {
                if (typeof(OfficeRibbon).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    OfficeRibbon ribbon = (OfficeRibbon)Activator.CreateInstance(type);
                    if ((ribbon.RibbonType ?? "").Split(',').Any(t => t.Trim() == kind))
                    {
                        ribbon.Context = this;
                        ribbons.Add(ribbon);
                    }
                    else
                    {
                        ribbon.Dispose();
                    }
                }
            }
            Ribbons = ribbons.AsReadOnly();
            OfficeRibbon.Open.AddRange(ribbons);
        }

        /// <summary>Outlook refuses object model calls from any thread but its own.</summary>
        public object CurrentItem => System.Threading.Thread.CurrentThread == thread ? currentItem
            : throw new COMException("The Outlook object model was called from a thread other than Outlook's.");

        public IList<OfficeRibbon> Ribbons { get; }

        /// <summary>Host call: closes the window and disposes its ribbons.</summary>
        public void Close()
        {
            application.Inspectors.Open.Remove(this);
            foreach (OfficeRibbon ribbon in Ribbons)
            {
                OfficeRibbon.Open.Remove(ribbon);
                ribbon.Dispose();
            }
        }
    }
}
