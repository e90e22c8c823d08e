/*
 * Defines properties that each write themselves as one short XML element: "m" for a measurement
 * with amount, unit symbol and phenomenon type code, "p" for a presence concept with an optional
 * name, and "s" for a name and value pair. ItemPropertyCollection holds these properties for one
 * business object. Deserialize rebuilds them from an XML fragment by dispatching on element name,
 * and Serialize writes them back in the same format. Adding or removing through the collection
 * marks the owning object dirty.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using log4net;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace GALDALOR.BRIX.BRUM
{
    public abstract class ItemProperty
    {
        /// <summary>
        /// Both fields are set only by the reference constructor; the parameterless one leaves them
        /// null.
        /// </summary>
        protected IUnitOfWork unitOfWork;
        protected BusinessObject reference;
        private string name;
        private string value;

        public ItemProperty()
        {
        }
        public ItemProperty(BusinessObject reference)
        {
            this.reference = reference;
            unitOfWork = reference.UnitOfWork;
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Virtual so that PresenceProperty can map Value onto its Concept.
        /// </summary>
        public virtual string Value
        {
            get { return value; }
            set { this.value = value; }
        }
        public abstract void ReadXml(XmlReader reader);
        public abstract void WriteXml(XmlWriter writer);
    }
    public class AbsenceProperty : ItemProperty
    {
        #region ISerializable Members

        public override void ReadXml(XmlReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void WriteXml(XmlWriter writer)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
    public class PresenceProperty : ItemProperty
    {
        private string concept;

        public PresenceProperty()
            : base()
        {
        }
        public PresenceProperty(BusinessObject reference)
            : base(reference)
        {
        }

        public string Concept
        {
            get { return concept; }
            set { concept = value; }
        }

        /// <summary>
        /// Value and Concept share one field, so the base value field stays unused for presence
        /// properties.
        /// </summary>
        public override string Value
        {
            get
            {
                return Concept;
            }
            set
            {
                Concept = value;
            }
        }
        public override void ReadXml(XmlReader reader)
        {
            // Expects the reader to be on the "p" element; the "c" attribute holds the concept.
            reader.MoveToAttribute("c");
            concept = reader.ReadContentAsString();

            reader.MoveToAttribute("n");
            // "n" is optional, and the LocalName check tells whether the move found it; when it is
            // absent, Name falls back to Concept, which matches WriteXml leaving "n" out when it
            // equals Concept.
            if (reader.LocalName == "n")
                Name = reader.ReadContentAsString();
            else
                Name = Concept;
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("p");
            writer.WriteAttributeString("c", Concept);
            // Writes "n" only when the name differs, so Concept "Red" with Name "Red" produces a
            // "p" element with just c="Red".
            if (String.Compare(Concept, Name) != 0)
                writer.WriteAttributeString("n", Name);
            writer.WriteEndElement();
        }
    }
    public class MeasurementProperty : ItemProperty
    {
        private decimal amount;
        private string unitsymbol;
        private string phenomenontypecode;

        public MeasurementProperty()
            : base()
        {
        }

        public MeasurementProperty(BusinessObject reference)
            : base(reference)
        {
        }

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        public string UnitSymbol
        {
            get { return unitsymbol; }
            set { unitsymbol = value; }
        }
        public string PhenomenonTypeCode
        {
            get { return phenomenontypecode; }
            set { phenomenontypecode = value; }
        }
        public override void ReadXml(XmlReader reader)
        {
            reader.MoveToAttribute("a");
            // Each of the three attributes is read in turn, so a measurement element is expected
            // to carry all of them.
            amount = reader.ReadContentAsDecimal();

            reader.MoveToAttribute("u");
            unitsymbol = reader.ReadContentAsString();
            
            reader.MoveToAttribute("p");
            phenomenontypecode = reader.ReadContentAsString();
        }
        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("m");
            // The amount is written in the XML number format, which ReadContentAsDecimal
            // reads.
            writer.WriteAttributeString("a", XmlConvert.ToString(Amount));
            writer.WriteAttributeString("u", UnitSymbol);
            writer.WriteAttributeString("p", PhenomenonTypeCode);
            writer.WriteEndElement();
        }
    }
    public class SimpleProperty : ItemProperty
    {
        public SimpleProperty()
            : base()
        {
        }
        public SimpleProperty(BusinessObject reference)
            : base(reference)
        {
        }

        public override void ReadXml(XmlReader reader)
        {
            // Reads the name and then the value, the same two attributes WriteXml emits.
            reader.MoveToAttribute("n");
            Name = reader.ReadContentAsString();

            reader.MoveToAttribute("v");
            Value = reader.ReadContentAsString();
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("s");
            writer.WriteAttributeString("n", Name);
            writer.WriteAttributeString("v", Value);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// This is so that we can build the derived properties from xml
    /// using the polymorphic declaration: IEnumerable&lt;ItemProperty&gt;
    /// which otherwise will not accept derived class lists.
    /// </summary>
    public class ItemPropertyCollection : IEnumerable<ItemProperty>
    {
        /// <summary>
        /// The owner whose markDirty is called on every Add, AddRange and Remove.
        /// </summary>
        private List<ItemProperty> _properties;
        private BusinessObject reference;

        public ItemPropertyCollection(BusinessObject reference)
        {
            _properties = new List<ItemProperty>();
            this.reference = reference;
        }
        public ItemPropertyCollection Deserialize(string propertycollectionxml)
        {
            // A null string throws NullReferenceException on Length.
            if (propertycollectionxml.Length == 0)  //reader is slow with string.empty, so shortcut it.
                return this;

            // Reading in Element fragment mode lets the input hold several top-level elements
            // without a root, for example an "m" element followed by an "s" element, which is what
            // Serialize produces.
            XmlParserContext context = new XmlParserContext(null,null,null,XmlSpace.None);
            //parse inner xml to extract element level 1 node names.
            using (XmlTextReader reader = new XmlTextReader(propertycollectionxml, XmlNodeType.Element, context))
            {
                // With no resolver, the reader resolves no external resources.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // Elements with any other name are skipped, and each matched element is handed
                    // to its property's ReadXml while the reader is on it.
                    switch (reader.LocalName)
                    {
                        case "m":
                            MeasurementProperty m = new MeasurementProperty(reference);
                            m.ReadXml(reader);
                            // Adding through this.Add means deserializing also marks the owner
                            // dirty.
                            this.Add(m);
                            break;
                        case "p":
                            PresenceProperty p = new PresenceProperty(reference);
                            p.ReadXml(reader);
                            this.Add(p);
                            break;
                        case "s":
                            SimpleProperty s = new SimpleProperty(reference);
                            s.ReadXml(reader);
                            this.Add(s);
                            break;
                    }
                }
            }
            // Parsed properties are appended to any already held rather than replacing them.
            return this;
        }
        public string Serialize()
        {
            // The elements are written one after another with no enclosing root, giving the
            // fragment form that Deserialize reads.
            StringWriter builder = new StringWriter();
            XmlWriter writer = new XmlTextWriter(builder);
            foreach (ItemProperty ip in _properties)
            {
                ip.WriteXml(writer);
            }
            return builder.ToString();
        }

        [Category("Properties")]
        public List<ItemProperty> Properties
        {
            get { return _properties; }
        }
        [Category("Properties")]
        public int Count
        {
            get
            {
                return _properties.Count;
            }
        }

        public ItemProperty this[int index]
        {
            get
            {
                return _properties[index];
            }
        }
        public ItemProperty Add(ItemProperty property)
        {
            // Returns the same property so that the caller can keep using it.
            _properties.Add(property);
            reference.markDirty();
            return property;
        }
        public void AddRange(ItemPropertyCollection itemPropertyCollection)
        {
            // Enumerates the other collection through its IEnumerable implementation.
            _properties.AddRange(itemPropertyCollection);
            reference.markDirty();
        }
        public bool Remove(ItemProperty property)
        {
            // The owner is marked dirty even when the property is not found and false is returned.
            reference.markDirty();
            return _properties.Remove(property);
        }
        #region IEnumerable<ItemProperty> Members

        public IEnumerator<ItemProperty> GetEnumerator()
        {
            return _properties.GetEnumerator();
        }
        #endregion

        public bool Contains(ItemProperty property)
        {
            return _properties.Contains(property);
        }
        #region IEnumerable<ItemProperty> Members

        /// <summary>
        /// The non-generic enumerator walks the same list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _properties.GetEnumerator();
        }

        #endregion
    }
}
