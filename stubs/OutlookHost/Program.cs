// Stands in for Outlook itself: loads an add-in assembly, starts its entry class over the mailbox named by
// OWI_MAILBOX_DIR, shows the explorer window and stops the add-in when that window closes. What the add-in
// throws into it is shown in a message box and the program goes on, as Outlook does.
// Usage: OutlookHost.exe <add-in assembly path> [entry class full name]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: OutlookHost.exe <add-in assembly path> [entry class full name]");
                return 1;
            }
            Application.EnableVisualStyles();
            Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            Type entry = args.Length > 1 ? assembly.GetType(args[1], true)
                : assembly.GetTypes().FirstOrDefault(t => t.IsDefined(typeof(StartupObjectAttribute), false))
                    ?? assembly.GetType("Renlavio.Outlook.WorkItems.Extension.ThisAddIn", true);
            Outlook.Application application = new Outlook.Application();
            OutlookAddIn addIn = null;
            Report(() => addIn = OutlookAddIn.Start(entry, application));
            Application.Run(new MainForm(application));
            addIn?.Stop();
            return 0;
        }

        /// <summary>Runs a call into the add-in: what it throws is shown to the user, and the host goes on.</summary>
        internal static void Report(Action call)
        {
            try
            {
                call();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Outlook", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
