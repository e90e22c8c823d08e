namespace GALDALOR.BRIX.FileHandler
{
    using System;

    /// <summary>
    /// Something files are related to, known by its id within its type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://exchange.example/schema/FileHandler")]
    [System.Xml.Serialization.XmlRootAttribute("Item", Namespace = "http://exchange.example/schema/FileHandler", IsNullable = false)]
    [System.ComponentModel.DesignerCategory("code")]
    [System.SerializableAttribute()]
    public class Item
    {
        public Guid guid { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
    }
}
