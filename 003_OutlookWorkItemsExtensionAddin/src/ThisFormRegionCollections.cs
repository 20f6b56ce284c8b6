using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Outlook.WorkItems.Extension.Addin.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Globals = Renlavio.Outlook.WorkItems.Extension.Globals;

namespace Outlook.WorkItems.Extension.Addin
{
    /// <summary>
    /// Provides read-only access to a collection of instances of the WindowFormRegions class, which object you can associate with a form region.
    /// </summary>
    [DebuggerNonUserCode()]
    internal sealed class ThisFormRegionCollection : FormRegionReadOnlyCollection
    {
        /// <summary>
        /// Initializes a new instance of the WindowFormRegionReadOnlyCollection class.
        /// </summary>
        /// <param name="list">The list to wrap.</param>
        public ThisFormRegionCollection(IList<IFormRegion> list) : base(list) { }

        /// <summary>
        /// Gets an instance of the WindowFormRegions class that corresponds to the specified Explorer.
        /// </summary>
        /// <param name="explorer">The current Outlook Explorer object.</param>
        /// <returns>An instance of the WindowFormRegions class that corresponds to the specified Explorer.</returns>
        internal WindowFormRegionCollection this[Explorer explorer]
        {
            // Returns the form regions shown in this one Explorer window, not every region held by
            // this collection.
            get
            {
                // The lookup goes through Globals.ThisAddIn rather than the list passed to the
                // constructor, so that list never affects the result.
                WindowFormRegionCollection collection = Globals.ThisAddIn.GetFormRegions<WindowFormRegionCollection>(explorer);
                return collection;
            }
        }

        /// <summary>
        /// Gets an instance of the WindowFormRegions class that corresponds to the specified Inspector.
        /// </summary>
        /// <param name="inspector">The current Outlook Inspector object.</param>
        /// <returns>An instance of the WindowFormRegions class that corresponds to the specified Inspector.</returns>
        internal WindowFormRegionCollection this[Inspector inspector]
        {
            // Returns the form regions hosted in this one Inspector window.
            get
            {
                // This is the same add-in lookup as the Explorer indexer, keyed by the Inspector
                // instead.
                WindowFormRegionCollection collection = Globals.ThisAddIn.GetFormRegions<WindowFormRegionCollection>(inspector);
                return collection;
            }
        }
    }

    /// <summary>
    /// Provides read-only access to a collection of WindowFormRegion objects.
    /// </summary>
    [DebuggerNonUserCode()]
    internal sealed class WindowFormRegionCollection : FormRegionReadOnlyCollection
    {
        /// <summary>
        /// Initializes a new instance of the WindowFormRegionReadOnlyCollection class.
        /// </summary>
        public WindowFormRegionCollection() { }
    }
}
