/*
 * Writes a graph of observable objects to XML and rebuilds it from XML. Serialize opens a root
 * element named after the object's type in a fixed namespace, and WriteProperties then walks each
 * stored property value. It skips values that are not serializable, and values equal to their
 * default unless they are always serialized. A nested object becomes a child element, and a list
 * of objects becomes a wrapper element holding either item elements or UniqueID references. Every
 * other value goes through a TypeConverter, XmlConverter or XmlSerializer, tried in that order.
 * Reading reverses this: ReadObject asks the object factory for an instance by element name, and
 * ReadXml matches child elements to properties by name and commits each value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace GALDALOR.Commons.ObservableModel.Serialization
{
    public class XmlObjectSerializer : IXmlObjectSerializer
    {
        /// <summary>
        /// Element name for each entry of a referential list; WriteObjectReference writes it and
        /// ReadObjectReference requires it.
        /// </summary>
        private const string ObjectIDName = "UniqueID";

        /// <summary>
        /// When null, ReadObject creates nothing and returns null.
        /// </summary>
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Created on first use by EnsureSerializer and filled with one XmlSerializer per type, so
        /// only reading reuses serializers.
        /// </summary>
        private Dictionary<Type, XmlSerializer> serializerMap;

        public XmlObjectSerializer(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Serializes the graph containing observable objects into a stream
        /// </summary>
        public void Serialize(ObservableObject graph, Stream stream)
        {
            // The false argument means the writer does not own the stream, so disposing the writer
            // flushes the output but leaves the stream open for the caller.
            XmlDictionaryWriter writer = XmlDictionaryWriter.CreateTextWriter(stream, Encoding.UTF8, false);

            using (writer)
            {
                Serialize(graph, writer);
            }
        }

        /// <summary>
        /// Serializes the graph containing observable objects into a <see cref="XmlWriter"/> 
        /// </summary>
        public void Serialize(ObservableObject graph, XmlWriter writer)
        {
            writer.WriteStartDocument();
            // The root's local name is the runtime type's short name. On reading, ReadObject
            // passes element names to the object factory, so these names must be ones the factory
            // can create.
            writer.WriteStartElement(graph.GetType().Name, "http://www.galdalor.com/2010/ObservableModel");
            // The xsi and xsd prefixes are declared once on the root, where nested content, such
            // as XmlSerializer output, can reuse them.
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
           
            WriteProperties(graph, writer);
           
            writer.WriteEndElement(); 
        }

        /// <summary>
        /// Deserializes the graph containing observable objects from a stream
        /// </summary>
        public ObservableObject Deserialize(Stream stream)
        {
            // A new XmlDictionaryReaderQuotas carries the default limits on nesting depth and
            // string length, so documents beyond those limits fail to read.
            XmlDictionaryReader reader =  XmlDictionaryReader.CreateTextReader(stream, Encoding.UTF8, new XmlDictionaryReaderQuotas(), null);
           
            using (reader)
            {
                return Deserialize(reader);
            }
        }

        /// <summary>
        /// Deserializes the graph containing observable objects form a <see cref="XmlReader"/>.
        /// </summary>
        public ObservableObject Deserialize(XmlReader xmlReader)
        {
            // With no parent collection, the root object is created and filled but not added to
            // any list.
            return ReadObject(xmlReader, null);
        }

        private static void WriteProperties(ObservableObject target, XmlWriter writer)
        {
            foreach (var propertyValue in target.PropertyValueMap)
            {
                // Non-serializable properties are left out, so on reading they keep whatever value
                // the new object starts with.
                if (!propertyValue.Key.DefaultMetadata.IsSerializable)
                {
                    continue;
                }

                // An entry is written when it is null, when it differs from the default (compared
                // by the entry's own Equals), or when it is marked always-serialized. For example,
                // an int property whose default is 0 and whose value is 0 is omitted, and on
                // reading its element is absent, so nothing is committed for it.
                if ((propertyValue.Value == null) || !propertyValue.Value.Equals(propertyValue.Key.DefaultMetadata.GetDefaultValue(target)) || propertyValue.Key.DefaultMetadata.IsAlwaysSerialized)
                {
                    ObservableProperty property = propertyValue.Key;
                    // A null entry passes the check above and is written as a null value.
                    object value = (propertyValue.Value == null) ? null : propertyValue.Value.Value;

                    // A referential property is written as a single element whose conversion
                    // WriteProperty chooses by TypeOfReference.
                    if (property.DefaultMetadata.IsReferentialProperty)
                    {
                        WriteProperty(writer, property, value);
                    }
                    else if (property.DefaultMetadata.IsListProperty)
                    {
                        // A value that does not implement IList throws InvalidCastException here.
                        IList collection = (IList)value;

                        if (property.DefaultMetadata.IsListOfObservableObject)
                        {
                            WriteObservableListProperty(property, writer, collection);
                        }
                        else
                        {
                            // A list of other items is handed to WriteProperty whole, where a
                            // TypeConverter or XmlSerializer writes it.
                            WriteProperty(writer, property, collection);
                        }
                    }
                    else
                    {
                        WriteProperty(writer, property, value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one wrapper element named after the property, holding either references or full
        /// item elements.
        /// </summary>
        private static void WriteObservableListProperty(ObservableProperty property, XmlWriter writer, IList collection)
        {
            // A null or empty list writes no element at all. When reading, an absent element
            // commits nothing, so the list keeps whatever the new object starts with.
            if ((collection == null) || (collection.Count == 0))
            {
                return;
            }

            writer.WriteStartElement(property.Name);

            if (property.DefaultMetadata.IsReferentialListProperty)
            {
                // Referential lists keep identifiers instead of objects, and these are written one
                // UniqueID element per index.
                IReferentialList rCollection = (IReferentialList)collection;

                for (int i = 0; i < collection.Count; i++)
                {
                    WriteObjectReference(writer, rCollection, i);
                }
            }
            else
            {
                // Each item must be an ObservableObject, or the foreach cast throws
                // InvalidCastException.
                foreach (ObservableObject item in collection)
                {
                    WriteObject(writer, item);
                }
            }

            writer.WriteEndElement(); // Property name
        }

        /// <summary>
        /// Writes an item as an element named by its runtime type, with its properties as children,
        /// recursing through WriteProperties.
        /// </summary>
        private static void WriteObject(XmlWriter writer, ObservableObject item)
        {
            writer.WriteStartElement(item.GetType().Name);
            WriteProperties(item, writer);
            writer.WriteEndElement(); 
        }

        /// <summary>
        /// Always throws an XmlException whose message names the element and the reader's position.
        /// </summary>
        private static void ThrowUnknownElement(string localName, XmlReader reader)
        {
            string lineNumber;
            string linePosition;
            GetLineInfo(reader, out lineNumber, out linePosition);

            string message = string.Format("Unknown XML element \"{0}\", Line number: {1}, Line Position: {2}.", localName, lineNumber, linePosition);
            throw new XmlException(message);
        }

        private static void GetLineInfo(XmlReader reader, out string lineNumber, out string linePosition)
        {
            // Placeholders are used when the reader cannot report where it is.
            lineNumber = "N\\A";
            linePosition = "N\\A";
            // Only readers implementing IXmlLineInfo, and holding position data, supply a line and
            // column.
            IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
            
            if ((xmlLineInfo != null) && xmlLineInfo.HasLineInfo())
            {
                lineNumber = xmlLineInfo.LineNumber.ToString();
                linePosition = xmlLineInfo.LinePosition.ToString();
            }
        }

        /// <summary>
        /// Always writes the property element. A null value leaves it empty, for example &lt;Name
        /// /&gt;, which ReadXml treats as a reset to the default, or to a null reference for
        /// referential properties.
        /// </summary>
        private static void WriteProperty(XmlWriter writer, ObservableProperty property, object value)
        {
            writer.WriteStartElement(property.Name);

            bool isObjectType = value != null;

            if (isObjectType)
            {
                // A non-referential nested object is written inline as a full object element.
                if (property.DefaultMetadata.IsObservableObjectType && !property.DefaultMetadata.IsReferentialProperty)
                {
                    WriteObject(writer, (ObservableObject)value);
                }
                else
                {
                    // An IXmlSerializable value writes its own content inside the property
                    // element, and ReadValue hands the matching element back to its ReadXml.
                    if (property.DefaultMetadata.IsXmlSerializable)
                    {
                        ((IXmlSerializable)value).WriteXml(writer);
                    }
                    else
                    {
                        TypeConverter converter = property.DefaultMetadata.TypeConverter;
                        Type type = value.GetType();

                        // For a referential property, the declared reference type decides the
                        // conversion instead of the value's runtime type, as ReadValue does.
                        if (property.DefaultMetadata.IsReferentialProperty)
                        {
                            type = ((ReferentialPropertyMetadata)property.DefaultMetadata).TypeOfReference;
                        }

                        // The property's TypeConverter takes precedence and uses invariant
                        // culture, then XmlConverter, then XmlSerializer. ReadValue follows the
                        // same order, so both sides choose the same route.
                        if ((converter != null) && converter.CanConvertTo(typeof(string)))
                        {
                            writer.WriteString(converter.ConvertToInvariantString(value));
                        }
                        else if (XmlConverter.IsTypeSupported(type))
                        {
                            writer.WriteString(XmlConverter.ConvertToString(value));
                        }
                        else
                        {
                            // A new serializer is built on each call because this static method
                            // cannot reach the per-instance cache. It uses the same namespace as
                            // EnsureSerializer.
                            XmlSerializer serializer = new XmlSerializer(type, "http://www.galdalor.com/2010/ObservableModel");
                            serializer.Serialize(writer, value);
                        }
                    }
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Determines if there is another element to process
        /// </summary>
        private static bool ReadNextElement(XmlReader reader)
        {
            // Returns true when the reader is on an element, and false when it reaches an end tag
            // or the end of input. It reads past whitespace, text and comments in between. For
            // example, after a property has been read, whitespace is skipped until the next <Prop>
            // (true) or </Owner> (false). It stops on the end tag and does not consume it, which
            // leaves it for the caller's ReadEndElement.
            if (reader.NodeType == XmlNodeType.Element)
            {
                return true;
            }

            if (reader.IsEmptyElement)
            {
                reader.Read();
            }

            while ((reader.NodeType != XmlNodeType.None) && (reader.NodeType != XmlNodeType.EndElement) && reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one object from the element under the reader and, when a parent collection is
        /// given, adds the object to it.
        /// </summary>
        private ObservableObject ReadObject(XmlReader xmlReader, IList parentCollection = null)
        {
            ObservableObject result = null;

            // Skips the XML declaration, whitespace and comments so the check below sees the first
            // real node.
            xmlReader.MoveToContent();

            if (xmlReader.NodeType == XmlNodeType.Element)
            {
                // When there is no factory or no name, nothing is read and null is returned.
                if (!string.IsNullOrEmpty(xmlReader.Name) && (objectFactory != null))
                {
                    // The factory receives the element's qualified name. A null result means the
                    // name is unknown and throws at the else branch below.
                    result = objectFactory.CreateObject(xmlReader.Name);

                    if (result != null)
                    {
                        try
                        {
                            // BeginInit comes before any value is committed, and the finally block
                            // always calls EndInit, so a failed read does not leave the object in
                            // its initializing state.
                            result.BeginInit();

                            ISupportsCustomDeserialization customSerializationAware = result as ISupportsCustomDeserialization;
                            if (customSerializationAware != null)
                            {
                                customSerializationAware.OnDeserializing();
                            }
                            // The object joins the parent list before its properties are read, so
                            // items keep document order.
                            if (parentCollection != null)
                            {
                                parentCollection.Add(result);
                            }
                            ReadXml(result, xmlReader);
                        }
                        finally
                        {
                            // OnDeserialized runs in the finally block, so it runs even when
                            // reading the properties throws.
                            ISupportsCustomDeserialization customSerializationAware = result as ISupportsCustomDeserialization;
                            if (customSerializationAware != null)
                            {
                                customSerializationAware.OnDeserialized();
                            }
                            result.EndInit();
                        }
                    }
                    else
                    {
                        ThrowUnknownElement(xmlReader.LocalName, xmlReader);
                    }
                }
            }
            else
            {
                // Any non-element at this point, such as the end of the input, is reported as an
                // unknown element.
                ThrowUnknownElement(xmlReader.LocalName, xmlReader);
            }

            return result;
        }

        /// <summary>
        /// Reads the child elements of an object element into its properties, and leaves the reader
        /// after the object's end tag.
        /// </summary>
        private void ReadXml(ObservableObject target, XmlReader reader)
        {
            // An empty element carries no properties, so every property keeps its starting value.
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }

            Dictionary<string, ObservableProperty> properties = ObservableProperty.GetProperties(target.GetType());

            // A type with no properties skips its non-empty element, content included.
            if (properties.Count > 0)
            {
                // Consumes the object's start tag so that ReadNextElement sees its children.
                reader.ReadStartElement();

                while(ReadNextElement(reader))
                {
                    if (properties.ContainsKey(reader.LocalName))
                    {
                        ObservableProperty property = properties[reader.Name];

                        if (property.DefaultMetadata.IsReferentialProperty)
                        {
                            // An empty referential element commits a null reference.
                            if (reader.IsEmptyElement)
                            {
                                target.CommitReferenceFromDeserealization(property, null);
                            }
                            else
                            {
                                object value = ReadValue(reader, property);
                                target.CommitReferenceFromDeserealization(property, value);
                            }
                        }
                        else if (property.DefaultMetadata.IsListProperty)
                        {
                            // An empty list element clears the existing list, which is fetched
                            // through the metadata getter.
                            if (reader.IsEmptyElement)
                            {
                                IList collection = property.DefaultMetadata.GetValue(target) as IList;
                                if (collection != null)
                                {
                                    collection.Clear();
                                }
                            }
                            else if (property.DefaultMetadata.IsListOfObservableObject)
                            {
                                // Reuses the current list when there is one. Otherwise a read-only
                                // property's own list is used, and failing that a new instance of
                                // the property type, which needs a parameterless constructor.
                                IList collection = target.GetValue(property) as IList;

                                if (collection == null)
                                {
                                    if (property.DefaultMetadata.IsReadOnly)
                                    {
                                        collection = property.DefaultMetadata.GetValue(target) as IList;
                                    }
                                    else
                                    {
                                        collection = Activator.CreateInstance(property.PropertyType) as IList;
                                    }
                                }

                                if (collection != null)
                                {
                                    ReadObservableListProperty(property, collection, reader);
                                }

                                // A read-only list has been filled in place, so only writable
                                // properties receive the list as a committed value.
                                if (!property.DefaultMetadata.IsReadOnly)
                                {
                                    target.CommitValueFromDeserialization(property, collection);
                                }
                            }
                            else // simple list 
                            {
                                // A list of non-observable items is read as a single value, by
                                // converter or XmlSerializer.
                                object value = ReadValue(reader, property);
                                target.CommitValueFromDeserialization(property, value);
                            }
                        }
                        else
                        {
                            // An empty element without attributes is what WriteProperty writes for
                            // null, but it is restored as the default value, not as null. For
                            // example, a string whose default is "x", written as null, reads back
                            // as "x".
                            if (reader.IsEmptyElement && !reader.HasAttributes)
                            {
                                target.CommitValueFromDeserialization(property, property.DefaultMetadata.GetDefaultValue(target));
                            }
                            else
                            {
                                object value = ReadValue(reader, property);
                                target.CommitValueFromDeserialization(property, value);
                            }
                        }

                        // Removing the matched property makes a later element with the same name
                        // fall to the skip branch, so the first occurrence wins.
                        properties.Remove(property.Name);
                    }
                    else
                    {
                        // Unknown or repeated elements are skipped with their whole content, and
                        // the loop moves on to the next sibling.
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            reader.Skip();
                        }
                    }
                }

                // Consumes the object's end tag, on which ReadNextElement stopped.
                reader.ReadEndElement(); 
            }
            else
            {
                // A type with no properties skips its element unread.
                reader.Skip();
            }
        }

        /// <summary>
        /// Reads one property element, including its end tag, and returns the converted value.
        /// </summary>
        private object ReadValue(XmlReader reader, ObservableProperty property)
        {
            Type type = property.PropertyType;

            // Referential values convert by TypeOfReference, mirroring WriteProperty.
            if (property.DefaultMetadata.IsReferential)
            {
                type = ((ReferentialPropertyMetadata)property.DefaultMetadata).TypeOfReference;
            }

            if (property.DefaultMetadata.IsXmlSerializable)
            {
                // The reader is still on the property element here, so the type's ReadXml must
                // consume that element itself; no ReadEndElement follows this branch. The type
                // needs a parameterless constructor.
                IXmlSerializable serilizable = (IXmlSerializable)Activator.CreateInstance(type);
                serilizable.ReadXml(reader);

                return serilizable;
            }

            reader.ReadStartElement(); // Property name

            object value;
            if (property.DefaultMetadata.IsObservableObjectType && !property.DefaultMetadata.IsReferentialProperty)
            {
                // The nested object element is read recursively and is not added to any
                // collection.
                value = ReadObject(reader, null);
            } 
            else
            {
                TypeConverter converter = property.DefaultMetadata.TypeConverter;

                if ((converter != null) && converter.CanConvertFrom(typeof(string)))
                {
                    // ReadString returns the text content, for example "42", which the converter
                    // parses using invariant culture.
                    value = converter.ConvertFromInvariantString(reader.ReadString());
                }
                else if (XmlConverter.IsTypeSupported(type))
                {
                    value = XmlConverter.ConvertFromString(reader.ReadString(), type);
                }
                else
                {
                    // The XmlSerializer reads one element in the fixed namespace. It is the
                    // element written by XmlSerializer in WriteProperty.
                    XmlSerializer serializer = EnsureSerializer(type);
                    value = serializer.Deserialize(reader);
                }
            }

            // Closes the property element that was opened above.
            reader.ReadEndElement();

            return value;
        }

        /// <summary>
        /// Returns the cached serializer for a type, creating it and adding it to serializerMap on
        /// first request.
        /// </summary>
        private XmlSerializer EnsureSerializer(Type type)
        {
            if (serializerMap == null)
            {
                serializerMap = new Dictionary<Type, XmlSerializer>();
            }

            if (serializerMap.ContainsKey(type))
            {
                return serializerMap[type];
            }
            
            XmlSerializer serializer = new XmlSerializer(type, "http://www.galdalor.com/2010/ObservableModel");

            serializerMap.Add(type, serializer);
            
            return serializer;
        }

        /// <summary>
        /// Reads a wrapper element into an existing list, as either references or full objects, and
        /// consumes the wrapper's end tag.
        /// </summary>
        private void ReadObservableListProperty(ObservableProperty property, IList collection, XmlReader reader)
        {
            reader.ReadStartElement(); // Property name

            if (property.DefaultMetadata.IsReferentialListProperty)
            {
                IReferentialList rCollection = (IReferentialList)collection;

                try
                {
                    // BeginInit and EndInit bracket all reference additions, and EndInit runs even
                    // if reading fails.
                    rCollection.BeginInit();

                    while (ReadNextElement(reader))
                    {
                        ReadObjectReference((ReferentialPropertyMetadata)property.DefaultMetadata, reader, rCollection);
                    }
                }
                finally
                {
                    rCollection.EndInit();
                }
            }
            else
            {
                while (ReadNextElement(reader))
                {
                    // ReadObject adds each item to the collection itself, so its return value is
                    // not needed here.
                    ReadObject(reader, collection);
                }
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// Each reference element must be named UniqueID, or ReadElementString throws. Its text is
        /// converted to TypeOfReference before it is added.
        /// </summary>
        private static void ReadObjectReference(ReferentialPropertyMetadata metadata, XmlReader reader, IReferentialList list)
        {
            reader.MoveToContent();
            object objectId = XmlConverter.ConvertFromString(reader.ReadElementString(ObjectIDName), metadata.TypeOfReference);
            list.AddReference(objectId);
        }

        private static void WriteObjectReference(XmlWriter writer, IReferentialList item, int index)
        {
            object value = item.GetReference(index);

            // A null reference writes nothing. For example, references [a, null, b] read back as
            // [a, b].
            if (value != null)
            {
                writer.WriteStartElement(ObjectIDName);
                writer.WriteString(XmlConverter.ConvertToString(value));
                writer.WriteEndElement();
            }
        }
    }
}
