// Stand-in for the Jolt library's XML doc comment read policies (Jolt is not served by a registry):
// only the members the scripting completion parts call.
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Jolt
{
    /// <summary>Reads the doc element of one member, by its doc comment id.</summary>
    public interface IXmlDocCommentReadPolicy
    {
        XElement ReadMember(string memberName);
    }

    /// <summary>Base of read policies: holds the path of the documentation file.</summary>
    public abstract class AbstractXDCReadPolicy
    {
        private readonly string m_xmlDocCommentsFullPath;

        protected AbstractXDCReadPolicy(string xmlDocCommentsFullPath)
        {
            m_xmlDocCommentsFullPath = xmlDocCommentsFullPath;
        }

        protected XmlReader CreateReader()
        {
            return XmlReader.Create(m_xmlDocCommentsFullPath, new XmlReaderSettings { IgnoreWhitespace = true });
        }
    }

    /// <summary>Default policy: loads the file once and searches the member elements.</summary>
    internal class DefaultXDCReadPolicy : AbstractXDCReadPolicy, IXmlDocCommentReadPolicy
    {
        private readonly XDocument m_docComments;

        public DefaultXDCReadPolicy(string xmlDocCommentsFullPath) : base(xmlDocCommentsFullPath)
        {
            using (XmlReader reader = CreateReader())
                m_docComments = XDocument.Load(reader);
        }

        public XElement ReadMember(string memberName)
        {
            XElement members = m_docComments.Root == null ? null : m_docComments.Root.Element("members");
            if (members == null)
                return null;
            return members.Elements("member").FirstOrDefault(e => (string)e.Attribute("name") == memberName);
        }
    }
}
