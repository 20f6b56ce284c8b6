/*
 * Exposes the mail compose ribbon as a typed property of the add-in's ribbon collection.
 */
namespace OWIPlguin
{
    internal partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonReadOnlyCollection
    {
        internal OWIRibbonMailWrite OWIRibbonMailWrite
        {
            get
            {
                return this.GetRibbon<OWIRibbonMailWrite>();
            }
        }
    }
}
