using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// An object known by its oid and name.
    /// </summary>
    public interface IIdentity
    {
        string Name { get; }

        Guid Oid { get; }
    }

    /// <summary>
    /// The namespaces an XML persistence pass reads with.
    /// </summary>
    public interface IXmlPersistenceContext
    {
        XmlNamespaceManager NamespaceManager { get; }
    }

    /// <summary>
    /// An object that saves itself as one XML element and loads itself from one.
    /// </summary>
    public interface IXmlPersist
    {
        void Save(XmlWriter writer, IXmlPersistenceContext persistenceContext);

        void Load(XPathNavigator navigator, IXmlPersistenceContext persistenceContext);
    }

    /// <summary>
    /// Base of the persistent workflow objects: an element named after the type, in the namespace
    /// "clr-namespace:" + the type's namespace, with oid and name attributes; derived types write
    /// their content inside it.
    /// </summary>
    [Serializable]
    public abstract class PersistentItem : IXmlPersist, IIdentity
    {
        protected PersistentItem()
        {
            Oid = Guid.NewGuid();
        }

        public string Name { get; set; }

        public Guid Oid { get; set; }

        [XmlIgnore]
        protected string XmlNamespace
        {
            get { return string.Format("clr-namespace:{0}", GetType().Namespace); }
        }

        public void Save(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            writer.WriteStartElement(GetType().Name, XmlNamespace);
            writer.WriteAttributeString("oid", Oid.ToString());
            if (Name != null) writer.WriteAttributeString("name", Name);
            SaveContent(writer, persistenceContext);
            writer.WriteEndElement();
        }

        public void Load(XPathNavigator navigator, IXmlPersistenceContext persistenceContext)
        {
            var attr = navigator.SelectSingleNode("@oid");
            if (attr != null) Oid = new Guid(attr.Value);
            attr = navigator.SelectSingleNode("@name");
            if (attr != null) Name = attr.Value;
            LoadContent(navigator, persistenceContext);
        }

        protected virtual void SaveContent(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
        }

        protected virtual void LoadContent(XPathNavigator itemNode, IXmlPersistenceContext persistenceContext)
        {
        }
    }
}
