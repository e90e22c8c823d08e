/*
 * Stores named Property objects in a serialized list and keeps a dictionary beside it for lookup
 * by name. The dictionary is not serialized; it is built from the list on first use, which also
 * covers instances produced by deserialization. The indexer setter keeps the list and the
 * dictionary in step. A missing name throws through GetProperty but gives null through the
 * indexer.
 */
namespace GALDALOR.Sesam.Service.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class PropertyContainer : IPropertyContainer
    {
        private Dictionary<string, Property> propertyTable;

        protected PropertyContainer()
        {
            this.Properties = new List<Property>();
        }

        public bool HasProperty(string propertyName)
        {
            if (this.propertyTable == null)
            {
                this.InitializePropertyTable();
            }

            return this.propertyTable.ContainsKey(propertyName);
        }

        public object GetProperty(string propertyName)
        {
            return this.GetProperty<object>(propertyName);
        }

        public T GetProperty<T>(string propertyName)
        {
            if (!this.HasProperty(propertyName))
            {
                string message = string.Format("The object has no property with name {0}", propertyName);
                throw new Exception(message);
            }
            
            Property property = this[propertyName];
            // The cast unboxes or converts the reference, so asking for the wrong T throws
            // InvalidCastException.
            return (T)property.Value;
        }

        public void SetProperty(string propertyName, object value)
        {
            this[propertyName] = new Property { Name = propertyName, Value = value };
        }

        public Property this[string propertyName]
        {
            get
            {
                if (this.propertyTable == null)
                {
                    this.InitializePropertyTable();
                }

                if (this.propertyTable.ContainsKey(propertyName))
                {
                    return this.propertyTable[propertyName];
                }

                return null;
            }
            set
            {
                if (this.propertyTable == null)
                {
                    this.InitializePropertyTable();
                }

                if (this.propertyTable.ContainsKey(propertyName))
                {
                    // Replacing removes the old entry from the list and appends the new one, so a
                    // replaced property moves to the end: A, B, C with B replaced gives A, C, B.
                    this.Properties.RemoveAll(p => p.Name == propertyName);
                    this.propertyTable[propertyName] = value;
                }
                else
                {
                    this.propertyTable.Add(propertyName, value);
                }

                this.Properties.Add(value);
            }
        }

        private void InitializePropertyTable()
        {
            // ToDictionary throws if the list holds two properties with the same name.
            this.propertyTable = this.Properties.ToDictionary(v => v.Name);
        }

        [DataMember]
        public List<Property> Properties { get; set; }

        [DataMember]
        public bool ContentIsBlobbed { get; set; }

        [DataMember]
        public string BlobReference { get; set; }

        public virtual string MessageId
        {
            get
            {
                // Subclasses must override this to supply a message id; the base only throws.
                throw new NotSupportedException(string.Format("Large objects of type {0} can not be queued. The type need to override PropertyContainer.MessageId in order to specify a unique id for the queue message", GetType().FullName));
            }
        }
        /// <summary>
        /// The explicit implementation exposes the same list as a plain sequence through the
        /// interface.
        /// </summary>
        IEnumerable<Property> IPropertyContainer.Properties { get { return this.Properties; } }
    }
}
