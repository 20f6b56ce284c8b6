namespace Outlook.WorkItems.Extension.Managers.TeamProjectManager
{
    /// <summary>
    /// Class that describes the link between an WI's field and 
    /// the same value on an Outlook's Calendar Entry
    /// </summary>
    
    public class MappingField
    {
        public string WIFieldName { get; set; }
        public string MessageFieldName { get; set; }
        public string StaticValue { get; set; } 

        /// <summary>
        /// Empty defaults keep SerializeAction from passing null to XAttribute, which would throw.
        /// </summary>
        public MappingField()
        {
            MessageFieldName = "";
            WIFieldName = "";
            StaticValue = "";
        }
    }
}
