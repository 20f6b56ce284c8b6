/*
 * Gives static, process-wide access to the add-in instance, its ribbon collection and its form
 * region collection. ThisAddIn accepts one non-null assignment, and later assignments throw.
 * Ribbons and FormRegions are each built on first read and reused afterwards. FormRegions reads
 * from ThisAddIn, so the add-in must be assigned before FormRegions is first read. The window
 * indexers on ThisFormRegionCollection ask the add-in for the form regions of one Explorer or
 * Inspector on every access.
 */
using System;
using System.Collections.Generic;

using Renlavio.Outlook.WorkItems.Extension;
using Office = Microsoft.Office.Core;

namespace Renlavio.Outlook.WorkItems.Extension
{
    /// <summary>
    /// Provides access to all members defined by this project.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Globals
    {
        
        /// <summary>
        /// Stays null until the first non-null assignment through ThisAddIn.
        /// </summary>
        private static ThisAddIn _ThisAddIn;
        
        /// <summary>
        /// The private constructor blocks instances, so every member is reached statically.
        /// </summary>
        private Globals()
        {
        }
        
        /// <summary>
        /// The instance of <see cref="ThisAddIn"/> defined by this project.
        /// </summary>
        internal static ThisAddIn ThisAddIn
        {
            get
            {
                return _ThisAddIn;
            }
            set
            {
                // Assigning null while the field is empty leaves it null, so a later assignment
                // still succeeds.
                if ((_ThisAddIn == null))
                {
                    _ThisAddIn = value;
                    return;
                }
                // Once the field holds an instance, any further set throws, even with the same
                // instance.
                throw new System.NotSupportedException();
            }
        }
        
        private static ThisRibbonCollection _ThisRibbonCollection;
        
        /// <summary>
        /// The instance of <see cref="ThisRibbonCollection"/> defined by this project.
        /// </summary>
        internal static ThisRibbonCollection Ribbons
        {
            get
            {
                // Created on the first read, and the same instance is returned on every later
                // read.
                if ((_ThisRibbonCollection == null))
                {
                    _ThisRibbonCollection = new ThisRibbonCollection();
                }
                return _ThisRibbonCollection;
            }
        }
        
        private static ThisFormRegionCollection _ThisFormRegionCollection;
        
        /// <summary>
        /// The collection of <see cref="T:Microsoft.Office.Tools.Outlook.FormRegion"/> instances defined by this project.
        /// </summary>
        internal static ThisFormRegionCollection FormRegions
        {
            get
            {
                if ((_ThisFormRegionCollection == null))
                {
                    // Takes the add-in's form region list once, so ThisAddIn must already be
                    // assigned by this point.
                    _ThisFormRegionCollection = new ThisFormRegionCollection(ThisAddIn.GetFormRegions());
                }
                return _ThisFormRegionCollection;
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ThisFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionReadOnlyCollection
    {
        
        public ThisFormRegionCollection(System.Collections.Generic.IList<Microsoft.Office.Tools.Outlook.IFormRegion> list) : 
                base(list)
        {
        }
        
        internal WindowFormRegionCollection this[Microsoft.Office.Interop.Outlook.Explorer explorer]
        {
            get
            {
                // Each read calls the add-in again for this explorer window, and nothing is cached
                // here.
                return Globals.ThisAddIn.GetFormRegions<WindowFormRegionCollection>(explorer);
            }
        }
        
        internal WindowFormRegionCollection this[Microsoft.Office.Interop.Outlook.Inspector inspector]
        {
            get
            {
                // Works the same way as the explorer indexer, but for an inspector window.
                return Globals.ThisAddIn.GetFormRegions<WindowFormRegionCollection>(inspector);
            }
        }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class WindowFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionReadOnlyCollection
    {
        
        public WindowFormRegionCollection()
        {
        }
    }
}
