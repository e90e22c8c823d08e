namespace GALDALOR.BRIX.FileHandler
{
    /// <summary>
    /// A file type, item type or file attribute type, known by its name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://exchange.example/schema/FileHandler")]
    [System.Xml.Serialization.XmlRootAttribute("Type", Namespace = "http://exchange.example/schema/FileHandler", IsNullable = false)]
    [System.ComponentModel.DesignerCategory("code")]
    [System.SerializableAttribute()]
    public class Type
    {
        public string name { get; set; }
        public string description { get; set; }
    }
}
