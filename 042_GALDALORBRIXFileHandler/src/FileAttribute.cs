namespace GALDALOR.BRIX.FileHandler
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://exchange.example/schema/FileHandler")]
    [System.Xml.Serialization.XmlRootAttribute("FA", Namespace = "http://exchange.example/schema/FileHandler", IsNullable = false)]
    [System.ComponentModel.DesignerCategory("code")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    public class FileAttribute
    {
        #region Private Fields

        private string valueField;

        private string descriptionField;

        private string typeField;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileAttribute"/> class.
        /// </summary>
        public FileAttribute()
        {
            value = string.Empty;
            type = string.Empty;
        }

        #endregion Constructors

        #region Public Properties

        public string value
        {
            get { return valueField; }
            set { valueField = value; }
        }

        public string description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        public string type
        {
            get { return typeField; }
            set { typeField = value; }
        }

        #endregion Public Properties
    }
}
