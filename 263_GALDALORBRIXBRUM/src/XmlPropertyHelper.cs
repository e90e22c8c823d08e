using System;
using System.Xml;
using System.IO;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Globalization;
using System.Threading;
using System.Text;

namespace GALDALOR.BRIX.BRUM {
    public class XmlPropertyHelper {
        /// <summary>
        /// These caches are static and shared by all instances and threads; readers and writers
        /// take a lock.
        /// </summary>
        private static Dictionary<string, XPathExpression> xpathExpressions = new Dictionary<string, XPathExpression>();
        private static object xpathassaabloy = new object();
        private static Dictionary<int, XmlSerializer> xmlSerializers = new Dictionary<int, XmlSerializer>();
        private static object xmlserializerassaabloy = new object();

        public enum AccessMode {
            ReadOnly,
            ReadWrite
        }
        public AccessMode Mode {
            get { return mode; }
            set { mode = value; }
        }

        public XmlPropertyHelper(string propertiesXml, BusinessObject reference) : this(propertiesXml) {
            this.reference = reference;
        }
        private string propertiesXml;
        private BusinessObject reference;
        private bool dirty;
        private bool isempty = true;
        private AccessMode mode = AccessMode.ReadWrite;

        public XmlPropertyHelper(string propertiesXml) {
            if (!string.IsNullOrEmpty(propertiesXml)) isempty = false;
            this.propertiesXml = propertiesXml;
        }

        private XPathNavigator propertiesNavigator;

        /// <summary>
        /// Creates a new XPathDocument to be used for reading properties
        /// </summary>
        public XPathNavigator PropertiesNavigator {
            get {
                // The cached navigator is reused until a SetValue marks the helper dirty.
                if (propertiesNavigator != null && !dirty)
                    return propertiesNavigator;

                // if writing or empty
                if (Mode == AccessMode.ReadWrite || isempty) {
                    // force into ReadWrite mode by accessing the propety
                    if (propertiesNavigator == null)
                        propertiesNavigator = PropertiesDocument.CreateNavigator();

                    return propertiesNavigator;
                }

                // In ReadOnly mode the XML is parsed into a lighter XPathDocument; DTDs are parsed
                // but no external resolver is used.
                if (propertiesXml.Length > 0) {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Parse;
                    settings.XmlResolver = null;
                    XPathDocument document = new XPathDocument(XmlReader.Create(new StringReader(propertiesXml), settings));
                    propertiesNavigator = document.CreateNavigator();
                }

                return propertiesNavigator;
            }
        }

        private XmlDocument propertiesDocument;

        /// <summary>
        /// Creates a new XmlDocument to be used for reading and writing properties
        /// </summary>
        public XmlDocument PropertiesDocument {
            get {
                // Touching this property always forces ReadWrite mode, so later reads and
                // PropertiesXml come from this document.
                Mode = AccessMode.ReadWrite;
                if (propertiesDocument != null)
                    return propertiesDocument;

                propertiesDocument = new XmlDocument();
                propertiesDocument.XmlResolver = null;
                if (!isempty)
                    propertiesDocument.LoadXml(propertiesXml);

                if (reference != null) {
                    // Change events are hooked only when there is a reference object to mark
                    // dirty.
                    propertiesDocument.NodeChanged += new XmlNodeChangedEventHandler(properties_Changed);
                    propertiesDocument.NodeInserted += new XmlNodeChangedEventHandler(properties_Changed);
                    propertiesDocument.NodeRemoved += new XmlNodeChangedEventHandler(properties_Changed);
                }

                // The cached navigator is dropped so the next read builds one over this editable
                // document.
                propertiesNavigator = null;

                return propertiesDocument;
            }
        }

        void properties_Changed(object sender, XmlNodeChangedEventArgs e) {
            reference.markDirty();
        }

        private XPathExpression GetXPathExpression(string expression) {
            lock (xpathassaabloy) {
                if (xpathExpressions.ContainsKey(expression)) {
                    return xpathExpressions[expression];
                }
            }
            XPathExpression xpath = PropertiesNavigator.Compile(expression);
            // If the lock is not obtained within 50 ms the compiled expression is still returned,
            // just not cached.
            if (Monitor.TryEnter(xpathassaabloy, 50)) {
                try {
                    if (!xpathExpressions.ContainsKey(expression))
                        xpathExpressions.Add(expression, xpath);
                } finally {
                    Monitor.Exit(xpathassaabloy);
                }
            }
            return xpath;
        }
        public string PropertiesXml {
            get {
                // The current XML comes from whichever view is active; with neither built, the
                // original string is returned.
                if (Mode == AccessMode.ReadWrite && propertiesDocument != null) 
                    return propertiesDocument.InnerXml;

                if (Mode == AccessMode.ReadOnly && propertiesNavigator != null) 
                    return propertiesNavigator.InnerXml;

                return propertiesXml;
            }
        }

        /// <summary>
        /// Gets a string value for the key name oal of in the pro element.
        /// </summary>
        /// <param name="name">Name of the key</param>
        /// <returns>String value of key or string.Empty if none</returns>
        public string GetValue(string name) {
            // Keys are looked up as children of the root element "p", for example "p/Colour".
            return GetValue(name, "p");
        }

        /// <summary>
        /// Gets a string value for the key name within the given root element
        /// </summary>
        /// <param name="name">Name of the key</param>
        /// <returns>String value of key or string.Empty if none</returns>
        public string GetValue(string name, string root) {
            if (isempty || PropertiesNavigator == null) return string.Empty;
            XPathNavigator node = PropertiesNavigator.SelectSingleNode(GetXPathExpression(string.Format("{0}/{1}", root, name)));
            string value = node != null ? node.Value : string.Empty;
            return value;
        }

        /// <summary>
        /// Gets a int value for the key name oal of in the pro element.
        /// </summary>
        /// <param name="name">Name of the key</param>
        /// <returns>Int value of key or 0 if none</returns>
        public int GetValueInt(string name) {
            if (isempty || PropertiesNavigator == null) return 0;
            XPathNavigator node = PropertiesNavigator.SelectSingleNode(GetXPathExpression(string.Format("p/{0}", name)));
            // ValueAsInt throws if the element text is not a valid integer; a missing element
            // gives 0.
            int value = node != null ? node.ValueAsInt : 0;
            return value;
        }

        public double GetValueDouble(string name) {
            if (isempty || PropertiesNavigator == null) return 0;
            XPathNavigator node = PropertiesNavigator.SelectSingleNode(GetXPathExpression(string.Format("p/{0}", name)));
            double value = node != null ? node.ValueAsDouble : 0;
            return value;
        }

        /// <summary>
        /// Gets a DateTime value for the key name oal of in the pro element.
        /// </summary>
        /// <param name="name">Name of the key</param>
        /// <returns>DateTime value of key or DateTime.MinValue if none</returns>
        public DateTime GetValueDateTime(string name) {
            if (isempty || PropertiesNavigator == null) return DateTime.MinValue;
            XPathNavigator node = PropertiesNavigator.SelectSingleNode(GetXPathExpression(string.Format("p/{0}", name)));
            DateTime value = node != null ? node.ValueAsDateTime : DateTime.MinValue;
            return value;
        }

        /// <summary>
        /// Gets an object with type decided by designTimeType
        /// </summary>
        /// <param name="name">Name of the key</param>
        /// <param name="propertyType">Tpye of object</param>
        /// <returns>New instance of propertyType</returns>
        public object GetValue(string name, Type propertyType) {
            if (isempty || PropertiesNavigator == null) return null;
            XPathNavigator node = PropertiesNavigator.SelectSingleNode(GetXPathExpression(string.Format("p/{0}", name)));
            if (node != null) {
                XmlSerializer xmlSerializer = GetSerializer(propertyType, name);
                // The serializer is built with the key name as root, so the element named by the
                // key is deserialized directly.
                XmlReader reader = node.ReadSubtree();
                return xmlSerializer.Deserialize(reader);
            } else return null;
        }

        /// <summary>
        /// Gets an object of type T from the properties field
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">Name of the element to return</param>
        /// <returns>Null or an instance of T</returns>
        public T GetValue<T>(string name) where T : class {
            return GetValue(name, typeof(T)) as T;
        }

        /// <summary>
        /// Sets the value for the key name in the pro element
        /// </summary>
        /// <param name="name">Name of the key</param>
        /// <param name="property">Valueobject to store</param>
        public void SetValue(string name, object property) {
            // The serializer root is named after the runtime type name, and only the inner XML of
            // that root is stored under the key.
            Type designTimeType = property.GetType();
            string designTimeTypeName = designTimeType.Name;
            XmlSerializer xmlSerializer = GetSerializer(designTimeType, designTimeTypeName);
            StringBuilder sb = new StringBuilder();
            xmlSerializer.Serialize(new StringWriter(sb), property);
            XmlDocument document = new XmlDocument();
            document.LoadXml(sb.ToString());
            XmlNode root = document.LastChild;
            SetValue(name, root.InnerXml);
        }
        private XmlSerializer GetSerializer(Type propertyType, string propertyTypeName) {
            // The cache key adds two hash codes, so different type and name pairs can collide and
            // return a serializer for the wrong type.
            int hashcode = propertyType.GetHashCode() + propertyTypeName.GetHashCode();
            lock (xmlserializerassaabloy) {
                if ( xmlSerializers.ContainsKey(hashcode)) return xmlSerializers[hashcode];
            }
            XmlRootAttribute root = new XmlRootAttribute(propertyTypeName);
            XmlSerializer xmlSerializer = null; 
            xmlSerializer = new XmlSerializer(propertyType, root);
            if ( Monitor.TryEnter(xmlserializerassaabloy, 50) ) {
                try {
                    if (!xmlSerializers.ContainsKey(hashcode))
                        xmlSerializers.Add(hashcode, xmlSerializer);
                } finally {
                    Monitor.Exit(xmlserializerassaabloy);
                }
            }
            return xmlSerializer;
        }

        /// <summary>
        /// Sets the value for the key name in the pro element
        /// </summary>
        /// <param name="name">Name of the key</param>
        /// <param name="value">Stringvalue to store</param>
        public void SetValue(string name, string value) {
            XmlNode root = GetPropertyRoot();
            XmlNode node = GetPropertyNode(root, name);
            // Writing an unchanged value does nothing, so the object is not marked dirty by a
            // no-op.
            if (string.Compare(node.InnerXml, value) != 0) {
                node.InnerXml = value;
                dirty = true;
                isempty = false;
                Mode = AccessMode.ReadWrite;
            }
        }
        public void SetValueInt(string name, int value) {
            SetValue(name, value.ToString());
        }
        public void SetValueDouble(string name, double value) {
            SetValue(name, value.ToString(CultureInfo.InvariantCulture));
        }
        public void SetValueDateTime(string name, DateTime value) {
            // Only the date part is stored; the time of day is lost, for example 2020-03-05 14:30
            // is stored as 2020-03-05.
            SetValue(name, value.ToString("yyyy-MM-dd"));
        }

        private XmlNode GetPropertyRoot() {
            // A missing "p" root is created on first write, so an empty helper becomes a document
            // with one "p" element.
            XmlNode root = PropertiesDocument.SelectSingleNode("p");
            if (root == null) {
                root = PropertiesDocument.CreateElement("p");
                PropertiesDocument.AppendChild(root);
            }
            return root;
        }

        private XmlNode GetPropertyNode(XmlNode root, string name) {
            XmlNode node = root.SelectSingleNode(name);
            if (node != null) return node;
            else {
                node = PropertiesDocument.CreateElement(name);
                root.AppendChild(node);
                return node;
            }
        }
    }
}
