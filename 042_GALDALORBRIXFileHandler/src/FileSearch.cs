namespace GALDALOR.BRIX.FileHandler
{
    using System;

    /// <summary>
    /// Search criteria for files. Unset criteria are empty strings, null ranges, Guid.Empty and
    /// enumOrigin.Unspecified; version numbers 0 to 0 ask for the latest revisions only.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://exchange.example/schema/FileHandler")]
    [System.Xml.Serialization.XmlRootAttribute("FileSearch", Namespace = "http://exchange.example/schema/FileHandler", IsNullable = false)]
    [System.ComponentModel.DesignerCategory("code")]
    [System.SerializableAttribute()]
    public class FileSearch
    {
        // The arrays and the lists hold the same entries; whichever was asked for last is the
        // live one, so writes into an array's elements and adds to a list both stay.
        private FileAttribute[] attributesField = new FileAttribute[0];
        private AttributeList attributeList;
        private Item[] itemsField = new Item[0];
        private ItemList itemList;

        public FileSearch()
        {
            name = string.Empty;
            nameOriginal = string.Empty;
            fileExtension = string.Empty;
            origin = enumOrigin.Unspecified;
        }

        public string name { get; set; }
        public string nameOriginal { get; set; }
        public string fileExtension { get; set; }
        public long? sizeFrom { get; set; }
        public long? sizeTo { get; set; }
        public DateTime? createdFrom { get; set; }
        public DateTime? createdTo { get; set; }
        public DateTime? lastModifiedFrom { get; set; }
        public DateTime? lastModifiedTo { get; set; }
        public Guid group { get; set; }
        public int versionNumberFrom { get; set; }
        public int versionNumberTo { get; set; }
        public enumOrigin origin { get; set; }
        public string[] types { get; set; }
        public bool includeThumbnails { get; set; }
        public Guid folder { get; set; }
        public int maxReturn { get; set; }

        public FileAttribute[] attributes
        {
            get
            {
                if (attributeList != null)
                    attributesField = attributeList.ToArray();
                attributeList = null;
                return attributesField;
            }
            set { attributesField = value; attributeList = null; }
        }

        public Item[] items
        {
            get
            {
                if (itemList != null)
                    itemsField = itemList.ToArray();
                itemList = null;
                return itemsField;
            }
            set { itemsField = value; itemList = null; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public AttributeList AttributeList
        {
            get { return attributeList ?? (attributeList = new AttributeList(attributesField)); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ItemList ItemList
        {
            get { return itemList ?? (itemList = new ItemList(itemsField)); }
        }
    }
}
