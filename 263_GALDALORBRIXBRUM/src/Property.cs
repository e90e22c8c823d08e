/*
 * Property acts as a nested protocol that reads and writes one value of a referenced business
 * object through get and set expression strings, and it answers the step, property and derivation
 * parts of the protocol contract with fixed values or NotSupportedException. PropertyCollection
 * holds such properties for an owning business object, marks the owner dirty whenever it adds or
 * removes one, and turns the list into and out of a compact XML form. Serialize writes a K root
 * containing one P element per property, and Deserialize reads that same layout back into new
 * Property objects bound to the collection's owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Xml;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.BRUM
{
    public class Property : ISoftwareProtocol
    {
        private IBusinessObject reference;
        /// <summary>
        /// Write-only; GetPropertyValue, SetPropertyValue and UnitOfWork all go through this
        /// object.
        /// </summary>
        public IBusinessObject Reference { set { this.reference = value; } }
        /// <summary>
        /// A fresh identity for each instance; it is not written to XML, so every deserialized
        /// Property gets a new one.
        /// </summary>
        private Guid oid = Guid.NewGuid();
        private string name=string.Empty;
        private string code = string.Empty;
        private string getExpression =string.Empty;
        private string setExpression =string.Empty;
        private bool isAttribute = true;
        private ExecuteMethod execute = ExecuteMethod.ReflectTarget;

        public Property() { }
        public Property(IBusinessObject reference) { this.reference = reference; }
        public Property(string name, string getexpression, string setexpression, IBusinessObject reference) : this(reference) { this.name=name; this.getExpression = getexpression ;this.setExpression = setexpression ; }
        public Property(string name, string getexpression, string setexpression, bool isAttribute, IBusinessObject reference) : this(name,getexpression,setexpression,reference) { this.isAttribute = isAttribute; }

        public Guid Oid { get { return oid; } }
        public string Name { get { return name; } set { name = value; } }
        public string Code { get { return code; } set { code = value; } }
        public string Description { get { return string.Empty; } set { ;} }
        public string GetExpression { get { return getExpression; } set { getExpression = value; } }
        public string SetExpression { get { return setExpression; } set { setExpression = value; } }
        public bool IsAttribute { get { return isAttribute; } set { isAttribute = value; } }
        public bool IsTopProtocol { get { return false; } }
        /// <summary>
        /// Get and set are allowed only when the matching expression is non-empty.
        /// </summary>
        public bool AllowsGet { get { return GetExpression.Length > 0; } }
        public bool AllowsSet { get { return SetExpression.Length > 0; } }
        public ExecuteMethod Execute { get { return execute; } set { execute = value; } }
        public bool IsNested { get { return true; } set {;} }
        public Protocol.Occurrence ProtocolOccurrence {
            // A new Occurrence is built on every read.
            get { return new Protocol.Occurrence("1;1", this); }
        }
        public IProtocol Extends { get { return null; } }
        public bool ExtendsProtocol(IProtocol protocol) { return false; }
        public IProtocol AddDerivedProtocol(IProtocol derivedProtocol)
        {
            throw new NotSupportedException("You can't add derived protocols to Properties");
        }
        public bool AppliesTo(IRecordable item) { return true; }

        public List<IProtocol> AllSteps { get { return new List<IProtocol>(); } }
        public IProtocol AddStep(IProtocol step)
        {
            throw new NotSupportedException("Properties can't have steps");
        }
        public IProtocol RemoveStep(IProtocol step)
        {
            throw new NotSupportedException("Properties can't have steps");
        }
        public void RemoveSteps() {; }

        public PropertyCollection SimpleProperties { get { return new PropertyCollection(); } }
        public Property AddSimpleProperty(Property property)
        {
            throw new NotSupportedException("Properties can't have properties");
        }

        public bool IsRelevant(List<string> responseGroups) { return true; }
        public IProtocol GetStep(string protocolName) { return null; }
        public IProtocol GetStep(string protocolName, Stack protocolStack) { return null; }

        /// <summary>
        /// The expression is passed to the referenced object, which does the actual lookup.
        /// </summary>
        public string GetPropertyValue(string getExpression) { return reference.GetPropertyValue(getExpression); }
        public void SetPropertyValue(string setExpression, string v) { reference.SetPropertyValue(setExpression, v); }
        public override string ToString() { return Name; }
        /// <summary>
        /// Expects the layout WriteXml produces inside P: N, an optional C, G, S, A holding a
        /// boolean and E holding an integer, then the closing P. The reader ends just past that
        /// closing tag, ready for the next property.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("P");
            this.Name = reader.ReadElementString();
            if (reader.IsStartElement("C")) { this.Code = reader.ReadElementContentAsString(); }
            this.GetExpression = reader.ReadElementContentAsString();
            this.SetExpression = reader.ReadElementString();
            reader.ReadStartElement();
            this.IsAttribute = reader.ReadContentAsBoolean();
            reader.ReadEndElement();
            // ReadStartElement with no name accepts the E element by position.
            reader.ReadStartElement(); // E
            // The integer is cast straight to ExecuteMethod, matching how WriteXml stores it.
            this.Execute = (ExecuteMethod)reader.ReadContentAsInt();
            reader.ReadEndElement();
            reader.ReadEndElement();
        }
        public void WriteXml(XmlWriter writer)
        {
            // Writes only the child elements; the caller opens and closes the surrounding P
            // element.
            writer.WriteElementString("N", this.Name);
            writer.WriteElementString("C", this.Code);
            writer.WriteElementString("G", this.GetExpression);
            writer.WriteElementString("S", this.SetExpression);
            // Lower-cased so ReadContentAsBoolean accepts it as an XML boolean.
            writer.WriteElementString("A", this.IsAttribute.ToString().ToLower());
            writer.WriteElementString("E", Convert.ToInt32(this.Execute).ToString());
        }
        public System.Xml.Schema.XmlSchema GetSchema() { throw new Exception("The method or operation is not implemented."); }

        /// <summary>
        /// Null when no reference object is set.
        /// </summary>
        public IUnitOfWork UnitOfWork { get { return reference!=null?reference.UnitOfWork:null; } }
    }
    public class PropertyCollection : System.Collections.Generic.IEnumerable<Property>
    {
        private List<Property> _properties;
        /// <summary>
        /// Owner marked dirty by Add and each Remove.
        /// </summary>
        private BusinessObject reference;

        public PropertyCollection() { _properties = new List<Property>(); }
        public PropertyCollection(BusinessObject reference) : this() { this.reference = reference; }

        /// <summary>
        /// Adds to the existing list and returns the same collection; an empty string changes
        /// nothing.
        /// </summary>
        public PropertyCollection Deserialize(string propertycollectionxml)
        {
            if (propertycollectionxml.Length == 0) return this;
            XmlTextReader xmlreader = new XmlTextReader(new System.IO.StringReader(propertycollectionxml));
            // With no resolver, external resources named in the XML are not fetched.
            xmlreader.XmlResolver = null;
            
            try {
                xmlreader.ReadStartElement("K");
                // Each ReadXml leaves the reader on the next sibling, so the loop stops at the
                // closing K.
                while (xmlreader.LocalName=="P")
                {
                    Property property = new Property(this.reference);
                    property.ReadXml(xmlreader);
                    this.Add(property);
                }
                xmlreader.Read();
            }
            finally { if (xmlreader != null) xmlreader.Close(); }
            
            return this;
        }
        public string Serialize()
        {
            // No XML declaration is written, only the K element and its contents.
            System.IO.StringWriter stringwriter= new System.IO.StringWriter();
            XmlWriter writer = new XmlTextWriter(stringwriter);
            writer.WriteStartElement("K");
            foreach(Property property in this._properties)
            {
                writer.WriteStartElement("P");
                property.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            return stringwriter.ToString();
        }
        [Category("Properties")]
        public List<Property> Properties { get { return this._properties; } }
        [Category("Properties")]
        public int Count { get { return this._properties.Count; } }
        public Property this[int index] { get { return this._properties[index]; } }

        public Property Add(Property property){
            this._properties.Add(property);
            this.reference.markDirty();
            return property;
        }
        /// <summary>
        /// Marks the owner dirty before removing, even when the property is not in the list.
        /// </summary>
        public bool Remove(Property property) {
            this.reference.markDirty();
            return this._properties.Remove(property);
        }
        /// <summary>
        /// Removes the first property whose name matches without regard to case; false when none
        /// does.
        /// </summary>
        public bool Remove(string property) {
            Property prop = null;
            foreach(Property dprop in this._properties)
                if (String.Compare(dprop.Name, property, true) == 0) {
                    prop = dprop;
                    break;
                }
            if (prop == null) return false;
            return this.Remove(prop);
        }

        public IEnumerator<Property> GetEnumerator() { return this._properties.GetEnumerator(); }

        /// <summary>
        /// Name match ignores case, as in Remove by name.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            foreach (Property property in this._properties)
                if (String.Compare(property.Name, propertyName, true) == 0) return true;
            return false;
        }
        /// <summary>
        /// Uses List.Contains, so the match is by object equality rather than by name.
        /// </summary>
        public bool HasProperty(Property property) { return this._properties.Contains(property); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {return this._properties.GetEnumerator();}
    }
}
