/*
 * Wraps a non-generic IList so its items can be cleared, appended and enumerated as objects. It
 * also exposes the element type read from the list's indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace GALDALOR.ShipRules.Common
{
    public class RuleObjectsContainer : IEnumerable<object>
    {
        /// <summary>
        /// Resolves the item type's full name to the stored Type whatever assembly name the stream
        /// carries. Any other type is resolved by Type.GetType from "type, assembly".
        /// </summary>
        private sealed class ItemBinder : SerializationBinder
        {
            private readonly Type _itemType;
            private readonly string _itemTypeFullName;

            public ItemBinder(Type itemType)
            {
                _itemType = itemType;
                _itemTypeFullName = itemType.FullName;
            }

            public override Type BindToType(string assemblyName, string typeFullName)
            {
                if (typeFullName == _itemTypeFullName) return _itemType;

                return Type.GetType(String.Format("{0}, {1}", typeFullName, assemblyName));
            }
        }

        private readonly IList _list;
        private readonly Type _itemType;

        /// <summary>
        /// The indexer property "Item" gives the element type: a List&lt;string&gt; yields string,
        /// and a list without such a property falls back to object.
        /// </summary>
        public RuleObjectsContainer(IList list)
        {
            var itemProp = list.GetType().GetProperty("Item");
            if (itemProp != null)
            {
                _itemType = itemProp.PropertyType;
            }
            else
            {
                _itemType = typeof(System.Object);
            }
            _list = list;
        }

        public Type ItemType
        {
            get { return _itemType; }
        }

        public void Clear()
        {
            _list.Clear();
        }

        public void AddInstances(IEnumerable<object> instances)
        {
            foreach (var i in instances)
            {
                _list.Add(i);
            }
        }

        /// <summary>
        /// OfType&lt;object&gt; skips null entries, so enumeration can yield fewer items than the
        /// list holds.
        /// </summary>
        public IEnumerator<object> GetEnumerator()
        {
            return _list.OfType<object>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
