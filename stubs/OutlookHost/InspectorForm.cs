// Stands in for an Outlook inspector window: one item (subject, body, attachments) under the ribbons of the
// started add-ins that fit it, their controls shown live. A new mail (no folder yet) is composed: its subject
// and HTML body are editable and the mail is saved when the window closes.
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    /// <summary>
    /// Shows one Outlook item in a window below the ribbons of its inspector, rebuilt as WinForms
    /// controls. The constructor adds the item to the application's inspectors, subscribes to each
    /// ribbon's Changed and renders; closing unsubscribes, closes the inspector and saves a
    /// composed mail that was edited. A click or choice goes through Run, which writes the edits
    /// back to the item, runs the ribbon control, then reloads the item and queues a re-render.
    /// RibbonChanged turns changes from any thread into at most one queued Render on the window's
    /// thread, which is skipped while Run is active.
    /// </summary>
    internal class InspectorForm : Form
    {
        private readonly OutlookItem item;
        private readonly Inspector inspector;
        private readonly bool compose;
        private readonly string initialBody;
        private readonly FlowLayoutPanel ribbons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        private readonly TextBox subject = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox body = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both };
        private readonly ListBox attachments = new ListBox { Dock = DockStyle.Bottom, Height = 80 };
        private readonly ContextMenuStrip splitMenu = new ContextMenuStrip();
        /// <summary>
        /// Count of Run calls in progress; while it is above zero, queued renders do nothing, so
        /// the WinForms controls are not disposed under a running handler.
        /// </summary>
        private int busy;
        /// <summary>
        /// 1 while a re-render is queued but not yet started; Interlocked.Exchange lets only the
        /// first of several change notifications queue one.
        /// </summary>
        private int pending;

        public InspectorForm(Outlook.Application application, OutlookItem item)
        {
            this.item = item;
            // A MailItem without a Parent folder is new and composed; any other item is shown
            // read-only.
            compose = item is MailItem && item.Parent == null;
            Text = (compose ? "New Mail" : item.Subject) + " - Inspector";
            Size = new Size(900, 600);
            subject.ReadOnly = body.ReadOnly = !compose;
            Controls.Add(body);
            Controls.Add(new Label { Text = "Attachments:", Dock = DockStyle.Bottom, Height = 18 });
            Controls.Add(attachments);
            Controls.Add(subject);
            Controls.Add(ribbons);
            // The handle must exist before any BeginInvoke in RibbonChanged, including for ribbon
            // changes raised before the window is shown.
            CreateHandle();
            inspector = application.Inspectors.Add(item);
            foreach (OfficeRibbon ribbon in inspector.Ribbons)
            {
                ribbon.Changed += RibbonChanged;
            }
            ShowItem();
            // Taken after ShowItem, so the closing check compares with the normalised text rather
            // than the raw HTMLBody.
            initialBody = body.Text;
            ActiveControl = subject;
            Render();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (OfficeRibbon ribbon in inspector.Ribbons)
            {
                ribbon.Changed -= RibbonChanged;
            }
            inspector.Close();
            // A new mail is saved only if its subject is not empty, its body differs from what was
            // first shown, or it has attachments; otherwise it is not saved.
            if (compose && (subject.Text != "" || body.Text != initialBody || item.Attachments.Count > 0))
            {
                SaveEdits();
                item.Save();
            }
            base.OnFormClosed(e);
        }

        private void ShowItem()
        {
            subject.Text = item.Subject;
            // First every CRLF becomes LF, then every LF becomes CRLF, so "a\r\nb\nc" shows as
            // "a\r\nb\r\nc" in the multiline TextBox; a composed mail shows its HTML source.
            body.Text = ((compose ? ((MailItem)item).HTMLBody : item.Body) ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n");
            attachments.Items.Clear();
            foreach (Attachment attachment in item.Attachments)
            {
                attachments.Items.Add(attachment.DisplayName);
            }
        }

        private void SaveEdits()
        {
            if (compose)
            {
                item.Subject = subject.Text;
                ((MailItem)item).HTMLBody = body.Text;
            }
        }

        /// <summary>Runs a ribbon control on the item as edited, reporting its errors, then shows the item and ribbons as the control left them.</summary>
        private void Run(Action action)
        {
            // The control must see the subject and body as typed, not as last saved.
            SaveEdits();
            busy++;
            Program.Report(action);
            busy--;
            ShowItem();
            // Renders queued while the action ran were skipped because busy was set, so one is
            // queued now that busy is back to its earlier value.
            RibbonChanged(null, EventArgs.Empty);
        }

        /// <summary>Ribbon changes may come from any thread: one re-render is queued on the window's thread.</summary>
        private void RibbonChanged(object sender, EventArgs e)
        {
            if (!IsDisposed && Interlocked.Exchange(ref pending, 1) == 0)
            {
                BeginInvoke((Action)(() =>
                {
                    // Cleared before rendering, so a change raised during Render queues another
                    // pass.
                    pending = 0;
                    if (busy > 0 || IsDisposed)
                    {
                        return;
                    }
                    try
                    {
                        Render();
                    }
                    catch (System.Exception ex) when (ex is ArgumentException || ex is NullReferenceException)
                    {
                        // A Render that fails with one of these exceptions queues another attempt
                        // instead of letting the exception escape.
                        RibbonChanged(null, EventArgs.Empty);
                    }
                }));
            }
        }

        /// <summary>Rebuilds the ribbon panels: a row per ribbon, a group box per group, labelled by tab.</summary>
        private void Render()
        {
            ribbons.SuspendLayout();
            // Copied to an array first because disposing a control removes it from
            // ribbons.Controls while the loop runs.
            foreach (Control old in ribbons.Controls.Cast<Control>().ToArray())
            {
                old.Dispose();
            }
            foreach (OfficeRibbon ribbon in inspector.Ribbons)
            {
                FlowLayoutPanel row = NewRow();
                // Each ribbon list is copied with ToArray before the loop, so a change from
                // another thread does not alter the collection during enumeration.
                foreach (RibbonTab tab in ribbon.Tabs.ToArray())
                {
                    row.Controls.Add(new Label { Text = tab.Label, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 24, 3, 0) });
                    foreach (RibbonGroup group in tab.Groups.ToArray())
                    {
                        FlowLayoutPanel controls = NewRow();
                        controls.Location = new Point(6, 18);
                        foreach (RibbonControl control in group.Items.ToArray())
                        {
                            AddControl(controls.Controls, control);
                        }
                        GroupBox box = new GroupBox { Text = group.Label, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                        box.Controls.Add(controls);
                        row.Controls.Add(box);
                    }
                }
                ribbons.Controls.Add(row);
            }
            ribbons.ResumeLayout();
        }

        private static FlowLayoutPanel NewRow() => new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };

        private void AddControl(Control.ControlCollection to, RibbonControl control)
        {
            RibbonDropDown dropDown = control as RibbonDropDown;
            RibbonButton button = control as RibbonButton;
            if (dropDown != null)
            {
                ComboBox box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
                box.Items.AddRange(dropDown.Items.ToArray().Select(i => (object)(i.Label ?? "")).ToArray());
                // An index past the end shows no selection: SelectedItemIndex 3 with two items
                // gives -1.
                box.SelectedIndex = dropDown.SelectedItemIndex < box.Items.Count ? dropDown.SelectedItemIndex : -1;
                // The handler is attached after SelectedIndex is set, so building the box does not
                // call PerformSelect.
                box.SelectedIndexChanged += (s, e) => Run(() => dropDown.PerformSelect(box.SelectedIndex));
                // The label and the box take Enabled and Visible from the ribbon control at render
                // time; later changes arrive through Changed and a new Render.
                to.Add(Live(new Label { Text = dropDown.Label, AutoSize = true, Margin = new Padding(3, 7, 0, 0) }, control));
                to.Add(Live(box, control));
            }
            else if (button != null)
            {
                Button run = new Button { Text = button.Label, AutoSize = true };
                run.Click += (s, e) => Run(button.PerformClick);
                to.Add(Live(run, control));
                RibbonSplitButton split = control as RibbonSplitButton;
                if (split != null)
                {
                    Button arrow = new Button { Text = "v", Width = 22, Margin = new Padding(0, 3, 3, 3) };
                    arrow.Click += (s, e) =>
                    {
                        // The menu is rebuilt on each arrow click from the split button's current
                        // items; items that are neither buttons nor separators are left out.
                        splitMenu.Items.Clear();
                        foreach (RibbonControl part in split.Items.ToArray())
                        {
                            RibbonButton partButton = part as RibbonButton;
                            if (partButton != null)
                            {
                                ToolStripItem menuItem = splitMenu.Items.Add(partButton.Label, null, (o, a) => Run(partButton.PerformClick));
                                menuItem.Enabled = part.Enabled;
                                // Available = false hides an invisible part, while a disabled part
                                // is still shown, greyed out.
                                menuItem.Available = part.Visible;
                            }
                            else if (part is RibbonSeparator)
                            {
                                splitMenu.Items.Add(new ToolStripSeparator());
                            }
                        }
                        splitMenu.Show(arrow, 0, arrow.Height);
                    };
                    to.Add(Live(arrow, control));
                }
            }
        }

        /// <summary>
        /// Copies the ribbon control's state once; the WinForms control is not updated until the
        /// next Render replaces it.
        /// </summary>
        private static Control Live(Control shown, RibbonControl control)
        {
            shown.Enabled = control.Enabled;
            shown.Visible = control.Visible;
            return shown;
        }
    }
}
