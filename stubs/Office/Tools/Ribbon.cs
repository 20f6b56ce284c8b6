// Stands in for the VSTO ribbon runtime (Microsoft.Office.Tools.Ribbon): ribbons, tabs, groups and controls
// that an Outlook inspector creates for its item. Changed tells a host window to repaint; PerformClick and
// PerformSelect run the controls as a click or a choice would.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonUIEventArgs : EventArgs
    {
        internal RibbonUIEventArgs()
        {
        }
    }

    public class RibbonControlEventArgs : EventArgs
    {
        internal RibbonControlEventArgs()
        {
        }
    }

    /// <summary>A part of a ribbon.</summary>
    public class RibbonComponent : Component
    {
        private string label;

        internal RibbonComponent()
        {
        }

        /// <summary>Raised, on the thread that made it, for a change of the label, state or children of this part or of any part below it; the sender is the part that changed.</summary>
        public event EventHandler Changed;

        public string Name { get; set; }

        public object Tag { get; set; }

        public string Label
        {
            get => label;
            set
            {
                label = value;
                OnChanged(this);
            }
        }

        public RibbonComponent Parent { get; internal set; }

        public OfficeRibbon Ribbon => this as OfficeRibbon ?? Parent?.Ribbon;

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }

        internal void OnChanged(RibbonComponent source)
        {
            Changed?.Invoke(source, EventArgs.Empty);
            Parent?.OnChanged(source);
        }
    }

    /// <summary>Children of a ribbon part; adding, removing or clearing raises the owner's Changed.</summary>
    internal sealed class RibbonList<T> : Collection<T> where T : RibbonComponent
    {
        private readonly RibbonComponent owner;

        internal RibbonList(RibbonComponent owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
            owner.OnChanged(owner);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.OnChanged(owner);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.OnChanged(owner);
        }
    }

    public class OfficeRibbon : RibbonComponent
    {
        /// <summary>The ribbons of the open inspectors.</summary>
        internal static readonly List<OfficeRibbon> Open = new List<OfficeRibbon>();

        public OfficeRibbon()
        {
            Tabs = new RibbonList<RibbonTab>(this);
        }

        public event EventHandler<RibbonUIEventArgs> Load;

        /// <summary>Where the ribbon shows, e.g. "Microsoft.Outlook.Mail.Read" (several separated by commas).</summary>
        public string RibbonType { get; set; }

        /// <summary>The Inspector showing the ribbon.</summary>
        public object Context { get; internal set; }

        public IList<RibbonTab> Tabs { get; }

        /// <summary>The control of that Name in any tab, group or split button, or null.</summary>
        public RibbonControl FindControl(string name) => Find(Tabs.SelectMany(t => t.Groups).SelectMany(g => g.Items), name);

        internal void OnLoad() => Load?.Invoke(this, new RibbonUIEventArgs());

        private static RibbonControl Find(IEnumerable<RibbonControl> controls, string name)
        {
            foreach (RibbonControl control in controls)
            {
                RibbonControl found = control.Name == name ? control : control is RibbonSplitButton ? Find(((RibbonSplitButton)control).Items, name) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonTab()
        {
            Groups = new RibbonList<RibbonGroup>(this);
        }

        public IList<RibbonGroup> Groups { get; }
    }

    public class RibbonGroup : RibbonComponent
    {
        public RibbonGroup()
        {
            Items = new RibbonList<RibbonControl>(this);
        }

        public IList<RibbonControl> Items { get; }
    }

    public class RibbonControl : RibbonComponent
    {
        private bool enabled = true;
        private bool visible = true;

        internal RibbonControl()
        {
        }

        public bool Enabled
        {
            get => enabled;
            set
            {
                enabled = value;
                OnChanged(this);
            }
        }

        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                OnChanged(this);
            }
        }

        public Image Image { get; set; }

        public bool ShowImage { get; set; }

        public string ScreenTip { get; set; }

        public string SuperTip { get; set; }

        public string Description { get; set; }

        public RibbonControlSize ControlSize { get; set; }
    }

    public class RibbonButton : RibbonControl
    {
        public event EventHandler<RibbonControlEventArgs> Click;

        /// <summary>Raises Click.</summary>
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }

    public class RibbonSplitButton : RibbonButton
    {
        public RibbonSplitButton()
        {
            Items = new RibbonList<RibbonControl>(this);
        }

        public IList<RibbonControl> Items { get; }
    }

    public class RibbonSeparator : RibbonControl
    {
    }

    public class RibbonDropDownItem : RibbonComponent
    {
        public RibbonDropDownItem()
        {
        }
    }

    public class RibbonDropDown : RibbonControl
    {
        private int selectedItemIndex;

        public RibbonDropDown()
        {
            Items = new RibbonList<RibbonDropDownItem>(this);
        }

        public event EventHandler<RibbonControlEventArgs> SelectionChanged;

        public IList<RibbonDropDownItem> Items { get; }

        /// <summary>Setting it selects without raising SelectionChanged.</summary>
        public int SelectedItemIndex
        {
            get => selectedItemIndex;
            set
            {
                selectedItemIndex = value;
                OnChanged(this);
            }
        }

        public RibbonDropDownItem SelectedItem => selectedItemIndex >= 0 && selectedItemIndex < Items.Count ? Items[selectedItemIndex] : null;

        /// <summary>Selects the item as a user would: sets SelectedItemIndex and raises SelectionChanged.</summary>
        public void PerformSelect(int index)
        {
            SelectedItemIndex = index;
            SelectionChanged?.Invoke(this, new RibbonControlEventArgs());
        }
    }

    /// <summary>The ribbons of the open inspectors, or of one inspector.</summary>
    public class RibbonReadOnlyCollection
    {
        internal object Context { get; set; }

        protected T GetRibbon<T>() where T : OfficeRibbon
        {
            return (T)OfficeRibbon.Open.ToArray().FirstOrDefault(r => r is T && (Context == null || r.Context == Context));
        }

        protected T GetRibbonContextCollection<T>(object context) where T : RibbonReadOnlyCollection, new()
        {
            return new T { Context = context };
        }
    }
}
