using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// The localized strings and views of one type, keyed by item key.
    /// </summary>
    [XmlInclude(typeof(Item))]
    public class TypeDictionary
    {
        private Dictionary<string, Item> itemMap;

        public TypeDictionary()
        {
            Items = new Collection<Item>();
        }

        public TypeDictionary(string type)
            : this()
        {
            Type = type;
        }

        [XmlAttribute]
        public string Type { get; set; }

        [XmlElement("Item")]
        public Collection<Item> Items { get; set; }

        public ListView ListView { get; set; }

        public PropertiesView PropertiesView { get; set; }

        public ResultsView ResultsView { get; set; }

        /// <summary>
        /// Gets the item with the key; a missing one is added when createIfNotFound, else null.
        /// </summary>
        public Item GetItem(string key, bool createIfNotFound = true)
        {
            Item item;
            if (!TryGetItem(key, out item) && createIfNotFound)
            {
                item = new Item { Key = key };
                Items.Add(item);
                itemMap.Add(key, item);
            }

            return item;
        }

        public bool TryGetItem(string key, out Item item)
        {
            if (itemMap == null)
            {
                itemMap = new Dictionary<string, Item>();
                foreach (var existing in Items)
                {
                    if (itemMap.ContainsKey(existing.Key))
                    {
                        throw new InvalidOperationException("Duplicate keys found for " + existing.Key + " in " + Type);
                    }

                    itemMap.Add(existing.Key, existing);
                }
            }

            return itemMap.TryGetValue(key, out item);
        }
    }
}
