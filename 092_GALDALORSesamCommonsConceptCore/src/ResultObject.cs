/*
 * Exposes arbitrary named values as properties to component-model consumers. The indexer stores
 * values in a dictionary, and GetProperties merges the type's own properties with one
 * ResultPropertyDescriptor per key. Reading an unknown key throws KeyNotFoundException, while
 * writing adds or replaces the entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class ResultObject : ICustomTypeDescriptor
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string key]
        {
            get
            {
                return properties[key];
            }
            set
            {
                properties[key] = value;
            }
        }

        /// <summary>
        /// This member and the six after it return null, and both GetEvents overloads return empty
        /// collections, so no attributes, names, converter, editor, events or defaults are offered.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return null;
        }

        public string GetClassName()
        {
            return null;
        }

        public string GetComponentName()
        {
            return null;
        }

        public TypeConverter GetConverter()
        {
            return null;
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return null;
        }

        public EventDescriptorCollection GetEvents()
        {
            return new EventDescriptorCollection(null);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return new EventDescriptorCollection(null);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var pdl = new List<PropertyDescriptor>();

            // The attribute filter applies only to the type's declared properties; dictionary
            // entries are always added.
            PropertyDescriptorCollection defaultProperties = TypeDescriptor.GetProperties(GetType(), attributes);
            pdl.AddRange(defaultProperties.Cast<PropertyDescriptor>());

            // Each entry's property type is its current value's runtime type, or object when the
            // value is null; for example, a stored 3.5 is reported as Double.
            pdl.AddRange(
                properties.Keys.Select(key => new ResultPropertyDescriptor(key, properties[key] != null ? properties[key].GetType() : typeof(object))));

            return new PropertyDescriptorCollection(pdl.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }
}
