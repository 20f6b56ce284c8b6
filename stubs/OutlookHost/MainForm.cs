// Stands in for the Outlook explorer window: the menu bar with the add-ins' command bars, the stores and
// folders with their context menu, the items of the chosen folder; items open in inspectors, move between
// folders, arrive from item files, and new mails open to compose.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    internal class MainForm : Form
    {
        private readonly Outlook.Application application;
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, AllowDrop = true };
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly ContextMenuStrip folderMenu = new ContextMenuStrip();
        private MAPIFolder shown;
        private object[] dragged;

        public MainForm(Outlook.Application application)
        {
            this.application = application;
            Text = "Outlook";
            Size = new Size(900, 600);
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("New Mail", null, (s, e) => new InspectorForm(application, (OutlookItem)application.CreateItem(OlItemType.olMailItem)).Show());
            file.DropDownItems.Add("Deliver mail file...", null, Deliver);
            file.DropDownItems.Add("Exit", null, (s, e) => Close());
            menu.Items.Add(file);
            AddControls(menu.Items, application.ActiveExplorer().CommandBars.ActiveMenuBar.Controls);

            FillTree(tree.Nodes, application.Session.Folders);
            tree.ExpandAll();
            tree.AfterSelect += (s, e) => ShowItems();
            tree.NodeMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    tree.SelectedNode = e.Node;
                    folderMenu.Items.Clear();
                    AddControls(folderMenu.Items, application.ShowFolderContextMenu((MAPIFolder)e.Node.Tag).Controls);
                    if (folderMenu.Items.Count > 0)
                    {
                        folderMenu.Show(tree, e.Location);
                    }
                }
            };
            tree.DragOver += (s, e) => e.Effect = dragged != null && FolderAt(e) != null ? DragDropEffects.Move : DragDropEffects.None;
            tree.DragDrop += (s, e) => MoveTo(FolderAt(e));

            list.Columns.Add("Class", 110);
            list.Columns.Add("Subject", 420);
            list.Columns.Add("Received/Start", 140);
            EventHandler open = (s, e) => Selected().ToList().ForEach(i => new InspectorForm(application, i).Show());
            list.ContextMenuStrip = new ContextMenuStrip();
            list.ContextMenuStrip.Items.Add("Open", null, open);
            list.ContextMenuStrip.Items.Add("Move to...", null, (s, e) => MoveTo(ChooseFolder()));
            list.ItemActivate += open;
            list.ItemDrag += (s, e) =>
            {
                dragged = Selected().ToArray();
                // The drag carries only the text "items" while the items wait in dragged, so only
                // a drop on this window's folder tree moves them; Outlook also lets items be
                // dragged out to other programs as files.
                list.DoDragDrop("items", DragDropEffects.Move);
                dragged = null;
            };

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            split.Panel1.Controls.Add(tree);
            split.Panel2.Controls.Add(list);
            Controls.Add(split);
            Controls.Add(menu);
            MainMenuStrip = menu;
            Load += (s, e) => split.SplitterDistance = 220;
        }

        /// <summary>Mirrors command bar controls as menu items: popups as sub-menus, buttons run by Execute, their errors reported.</summary>
        private static void AddControls(ToolStripItemCollection items, CommandBarControls controls)
        {
            foreach (CommandBarControl control in controls.ToArray())
            {
                ToolStripMenuItem item = new ToolStripMenuItem(control.Caption);
                if (control is CommandBarPopup)
                {
                    AddControls(item.DropDownItems, ((CommandBarPopup)control).Controls);
                }
                else
                {
                    item.Click += (s, e) => Program.Report(((CommandBarButton)control).Execute);
                }
                items.Add(item);
            }
        }

        private static void FillTree(TreeNodeCollection nodes, Folders folders)
        {
            foreach (MAPIFolder folder in folders)
            {
                TreeNode node = nodes.Add(folder.Name);
                node.Tag = folder;
                FillTree(node.Nodes, folder.Folders);
            }
        }

        private IEnumerable<OutlookItem> Selected() => list.SelectedItems.Cast<ListViewItem>().Select(i => (OutlookItem)i.Tag);

        private MAPIFolder FolderAt(DragEventArgs e) => tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)))?.Tag as MAPIFolder;

        private void ShowItems()
        {
            MAPIFolder folder = tree.SelectedNode?.Tag as MAPIFolder;
            if (shown != folder)
            {
                if (shown != null)
                {
                    shown.Items.ItemAdd -= ItemAdded;
                }
                if (folder != null)
                {
                    folder.Items.ItemAdd += ItemAdded;
                }
                shown = folder;
            }
            list.BeginUpdate();
            list.Items.Clear();
            foreach (OutlookItem item in (System.Collections.IEnumerable)folder?.Items ?? new object[0])
            {
                object when = item.ItemProperties[item is MailItem ? "ReceivedTime" : item is AppointmentItem ? "Start" : "StartDate"].Value;
                string text = when is DateTime && ((DateTime)when).Year < 4501 ? ((DateTime)when).ToString("g") : "";
                list.Items.Add(new ListViewItem(new[] { item.GetType().Name, item.Subject, text }) { Tag = item });
            }
            list.EndUpdate();
        }

        /// <summary>ItemAdd may come from any thread.</summary>
        private void ItemAdded(object item)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke((Action)ShowItems);
            }
        }

        private void MoveTo(MAPIFolder folder)
        {
            object[] items = dragged ?? Selected().ToArray();
            if (folder != null)
            {
                foreach (OutlookItem item in items)
                {
                    item.Move(folder);
                }
                ShowItems();
            }
        }

        private MAPIFolder ChooseFolder()
        {
            using (Form dialog = new Form { Text = "Move to", Size = new Size(300, 400), StartPosition = FormStartPosition.CenterParent })
            {
                TreeView folders = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
                FillTree(folders.Nodes, application.Session.Folders);
                folders.ExpandAll();
                MAPIFolder chosen = null;
                folders.AfterSelect += (s, e) => chosen = (MAPIFolder)e.Node.Tag;
                Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                dialog.Controls.Add(folders);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                return dialog.ShowDialog(this) == DialogResult.OK ? chosen : null;
            }
        }

        private void Deliver(object sender, EventArgs e)
        {
            if (shown == null)
            {
                MessageBox.Show(this, "Select a folder first.", Text);
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Items (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    shown.Deliver(dialog.FileName);
                }
            }
        }
    }
}
