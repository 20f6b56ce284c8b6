using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Renlavio.Outlook.WorkItems.Extension;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Timer = System.Windows.Forms.Timer;
using Exception = System.Exception;

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// The add-in started in the Outlook stand-in over a fresh copy of the sample mailbox and server,
    /// as Outlook starts it; disposing shuts it down.
    /// </summary>
    internal sealed class AddInSession : IDisposable
    {
        public readonly string Server = Sandbox.NewServer();
        public readonly Application App = Sandbox.NewMailbox();
        public readonly OutlookAddIn AddIn;

        public AddInSession()
        {
            // The generated Globals take one add-in per process; each test starts its own.
            typeof(ThisAddIn).Assembly.GetType("Renlavio.Outlook.WorkItems.Extension.Globals")
                .GetField("_ThisAddIn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            AddIn = OutlookAddIn.Start(typeof(ThisAddIn), App);
        }

        public MAPIFolder Folder(string name)
        {
            return Sandbox.Folder(App, name);
        }

        /// <summary>Opens the item and returns its ribbon of the given class, once its Load work is done.</summary>
        public T Open<T>(object item) where T : OfficeRibbon
        {
            return App.Inspectors.Add(item).Ribbons.OfType<T>().Single();
        }

        public void Dispose()
        {
            AddIn.Stop();
            Exception failure = Dialogs.Failure;
            Dialogs.Failure = null;
            if (failure != null)
                throw failure;
        }
    }

    /// <summary>
    /// Answers the modal dialogs that the next action opens, in order, the way a user would.
    /// </summary>
    internal static class Dialogs
    {
        public static Exception Failure;

        public static void Answer(params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            var seen = new HashSet<Form>(System.Windows.Forms.Application.OpenForms.Cast<Form>());
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !seen.Contains(f));
                if (form == null || queue.Count == 0)
                    return;
                seen.Add(form);
                Action<Form> answer = queue.Dequeue();
                if (queue.Count == 0)
                    timer.Stop();
                try
                {
                    answer(form);
                }
                catch (Exception ex)
                {
                    // Kept for the test, which would otherwise see only the dialog left open.
                    Failure = Failure ?? new InvalidOperationException("Answering " + form.GetType().Name + " (" + form.Text + ") failed", ex);
                    form.Close();
                }
            };
            timer.Start();
        }

        public static T Find<T>(this Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks an enabled button, also on a tab page not in front.</summary>
        public static void Press(this Control form, string button)
        {
            Button control = form.Find<Button>(button);
            Xunit.Assert.True(control.Enabled, button + " is disabled");
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Selects the node at the given path of texts in the form's tree view.</summary>
        public static TreeNode Select(this Control form, params string[] path)
        {
            TreeView tree = form.Controls.Find("treeView1", true).OfType<TreeView>().First();
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode node = null;
            foreach (string text in path)
            {
                node = nodes.Cast<TreeNode>().Single(n => n.Text == text);
                nodes = node.Nodes;
            }
            tree.SelectedNode = node;
            return node;
        }

        /// <summary>Waits, without blocking the dialogs, until the condition holds.</summary>
        public static void Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }
            Xunit.Assert.True(condition());
        }
    }
}
