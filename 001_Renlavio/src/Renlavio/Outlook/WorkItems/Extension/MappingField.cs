namespace Renlavio.Outlook.WorkItems.Extension
{
    /// <summary>
    /// The constructor sets all three values to empty strings so serialization never meets null.
    /// </summary>
    internal class MappingField
    {
		private string fieldName;
		private string msgfield;
		private string value;

		public MappingField()
		{
			this.MessageFieldName = "";
			this.WIFieldName = "";
			this.StaticValue = "";
		}

		public string WIFieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		public string MessageFieldName
		{
			get { return msgfield; }
			set { msgfield = value; }
		}

		public string StaticValue
		{
			get { return value; }
			set { this.value = value; }
		}
    }
}
