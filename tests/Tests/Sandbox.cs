using System;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// Copies the sample server and mailbox of stubs/SampleData into temp folders and points the
    /// stand-ins at them. The add-in's own files go to one temp application data folder per run.
    /// </summary>
    internal static class Sandbox
    {
        private static readonly string root = Path.Combine(Path.GetTempPath(), "owi-" + Guid.NewGuid().ToString("N"));
        private static readonly string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/SampleData"));
        private static int count;

        static Sandbox()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(root, "appdata")).FullName);
        }

        public static string AppData
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OWIPlugin"); }
        }

        /// <summary>A fresh copy of the sample server; returns its folder.</summary>
        public static string NewServer()
        {
            string dir = Copy("server");
            Environment.SetEnvironmentVariable("OWI_SERVER_DIR", dir);
            return dir;
        }

        /// <summary>A fresh copy of the sample mailbox, opened.</summary>
        public static Application NewMailbox()
        {
            Environment.SetEnvironmentVariable("OWI_MAILBOX_DIR", Copy("mailbox"));
            return new Application();
        }

        public static MAPIFolder Folder(Application app, string name)
        {
            return app.Session.Folders["Mailbox"].Folders[name];
        }

        private static string Copy(string what)
        {
            string target = Path.Combine(root, what + ++count);
            foreach (string file in Directory.GetFiles(Path.Combine(sample, what), "*", SearchOption.AllDirectories))
            {
                string copy = target + file.Substring(Path.Combine(sample, what).Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return target;
        }
    }
}
