// Stands in for the Office command bars (Microsoft.Office.Core): the explorer's menu bar and the folder
// context menu, whose controls a host window shows and runs with Execute.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize
    {
        RibbonControlSizeRegular = 0,
        RibbonControlSizeLarge = 1
    }

    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlPopup = 10
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars
    {
        internal CommandBars()
        {
        }

        public CommandBar ActiveMenuBar { get; } = new CommandBar();
    }

    public class CommandBar
    {
        internal CommandBar()
        {
        }

        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBarControls : IEnumerable<CommandBarControl>
    {
        private readonly List<CommandBarControl> controls = new List<CommandBarControl>();

        internal CommandBarControls()
        {
        }

        public int Count => controls.Count;

        /// <summary>Appends a popup (msoControlPopup) or a button (anything else); the other arguments are accepted and ignored.</summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            CommandBarControl control = Type is MsoControlType && (MsoControlType)Type == MsoControlType.msoControlPopup
                ? new CommandBarPopup() : (CommandBarControl)new CommandBarButton();
            controls.Add(control);
            return control;
        }

        public IEnumerator<CommandBarControl> GetEnumerator() => controls.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => controls.GetEnumerator();
    }

    public class CommandBarControl
    {
        internal CommandBarControl()
        {
        }

        public string Caption { get; set; }

        public string Tag { get; set; }
    }

    public class _CommandBarButton : CommandBarControl
    {
        internal _CommandBarButton()
        {
        }
    }

    public class CommandBarButton : _CommandBarButton
    {
        internal CommandBarButton()
        {
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>Runs the button as a click would: raises Click.</summary>
        public void Execute()
        {
            bool cancel = false;
            Click?.Invoke(this, ref cancel);
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup()
        {
        }

        public CommandBarControls Controls { get; } = new CommandBarControls();
    }
}
