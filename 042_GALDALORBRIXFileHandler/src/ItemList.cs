namespace GALDALOR.BRIX.FileHandler
{
    using System.Collections.Generic;

    /// <summary>
    /// A list that finds its entries by the value of one of their properties, named as text.
    /// Values are compared with Equals, so text matches only in the same case.
    /// </summary>
    public class FileHandlerList<T> : List<T>
    {
        public FileHandlerList() { }

        public FileHandlerList(IEnumerable<T> entries) : base(entries ?? new T[0]) { }

        protected bool Matches(T entry, string propertyName, object key)
        {
            object value = typeof(T).GetProperty(propertyName).GetValue(entry, null);
            return object.Equals(value, key);
        }

        /// <summary>The first entry whose property holds the key, or null.</summary>
        public object FindItem(string propertyName, object key)
        {
            return Find(entry => Matches(entry, propertyName, key));
        }
    }

    public class ItemList : FileHandlerList<Item>
    {
        public ItemList() { }

        public ItemList(IEnumerable<Item> items) : base(items) { }

        /// <summary>All items whose property holds the key.</summary>
        public ItemList FindItems(string propertyName, object key)
        {
            return new ItemList(FindAll(item => Matches(item, propertyName, key)));
        }
    }

    public class AttributeList : FileHandlerList<FileAttribute>
    {
        public AttributeList() { }

        public AttributeList(IEnumerable<FileAttribute> attributes) : base(attributes) { }
    }
}
