namespace GALDALOR.BRIX.FileHandler
{
    using System;

    /// <summary>
    /// A file as it is exchanged with the File Handler: its metadata, and its content where asked
    /// for. The attributes and items are held in lists; the arrays are views of them for the XML
    /// serializer.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://exchange.example/schema/FileHandler")]
    [System.Xml.Serialization.XmlRootAttribute("File", Namespace = "http://exchange.example/schema/FileHandler", IsNullable = false)]
    [System.ComponentModel.DesignerCategory("code")]
    [System.SerializableAttribute()]
    public class File
    {
        // The arrays and the lists hold the same entries; whichever was asked for last is the
        // live one, so writes into an array's elements and adds to a list both stay.
        private FileAttribute[] attributesField = new FileAttribute[0];
        private AttributeList attributeList;
        private Item[] itemsField = new Item[0];
        private ItemList itemList;

        public File()
        {
            name = string.Empty;
            nameOriginal = string.Empty;
            fileExtension = string.Empty;
            origin = enumOrigin.Unspecified;
        }

        public Guid guid { get; set; }
        public Guid group { get; set; }
        public int versionNumber { get; set; }
        public string name { get; set; }
        public string nameOriginal { get; set; }
        public string fileExtension { get; set; }
        public string path { get; set; }
        public string serverName { get; set; }
        public long size { get; set; }
        public DateTime? created { get; set; }
        public DateTime? lastModified { get; set; }
        public enumOrigin origin { get; set; }
        public string type { get; set; }
        public Guid folder { get; set; }
        public Guid standardThumbnailOID { get; set; }
        public byte[] standardThumbnail { get; set; }
        public byte[] thumbnail { get; set; }
        public byte[] content { get; set; }

        /// <summary>The origin as the integer stored in mOrigin.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public int originInt
        {
            get { return (int)origin; }
            set { origin = (enumOrigin)value; }
        }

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

        /// <summary>
        /// Keeps the file of the highest version number in each group, in the order the groups
        /// first appear.
        /// </summary>
        public static File[] RemoveOldRevisions(File[] files)
        {
            System.Collections.Generic.List<File> latest = new System.Collections.Generic.List<File>();
            foreach (File file in files)
            {
                int index = latest.FindIndex(f => f.group == file.group);
                if (index < 0)
                    latest.Add(file);
                else if (file.versionNumber > latest[index].versionNumber)
                    latest[index] = file;
            }
            return latest.ToArray();
        }
    }
}
