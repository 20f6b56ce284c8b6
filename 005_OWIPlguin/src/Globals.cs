namespace OWIPlguin {
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Microsoft.Office.Tools.Ribbon;
    using Microsoft.Office.Tools.Outlook;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using Office = Microsoft.Office.Core;
    using ThisAddIn = Renlavio.Outlook.WorkItems.Extension.ThisAddIn;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Globals {
        
        private Globals() {
        }

        private static ThisAddIn _ThisAddIn;

		private static ThisRibbonCollection _ThisRibbonCollection;

        internal static ThisAddIn ThisAddIn {
            get {
                return _ThisAddIn;
            }
            set {
                if ((_ThisAddIn == null)) {
                    _ThisAddIn = value;
                }
                else {
                    throw new System.NotSupportedException();
                }
            }
        }

        internal static ThisRibbonCollection Ribbons {
            get {
                if ((_ThisRibbonCollection == null)) {
                    _ThisRibbonCollection = new ThisRibbonCollection();
                }
                return _ThisRibbonCollection;
            }
        }

		private static ThisFormRegionCollection _ThisFormRegionCollection;

		internal static ThisFormRegionCollection FormRegions
		{
			get
			{
				if ((_ThisFormRegionCollection == null))
				{
					_ThisFormRegionCollection = new ThisFormRegionCollection(ThisAddIn.GetFormRegions());
				}
				return _ThisFormRegionCollection;
			}
		}
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonReadOnlyCollection {

        internal ThisRibbonCollection this[Outlook.Inspector inspector] {
            get {
                return this.GetRibbonContextCollection<ThisRibbonCollection>(inspector);
            }
        }

		internal OWIRibbonMail OWIRibbonMail
		{
			get
			{
				return this.GetRibbon<OWIRibbonMail>();
			}
		}
    }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal sealed class ThisFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionReadOnlyCollection
	{

		public ThisFormRegionCollection(System.Collections.Generic.IList<IFormRegion> list) : 
				base(list)
		{
		}

        internal WindowFormRegionCollection this[Outlook.Explorer explorer] {
            get {
                return Globals.ThisAddIn.GetFormRegions<WindowFormRegionCollection>(explorer);
            }
        }

        internal WindowFormRegionCollection this[Outlook.Inspector inspector] {
            get {
                return Globals.ThisAddIn.GetFormRegions<WindowFormRegionCollection>(inspector);
            }
        }
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal sealed class WindowFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionReadOnlyCollection
	{
	}
}
