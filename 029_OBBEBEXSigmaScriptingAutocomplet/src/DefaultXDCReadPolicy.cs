/*
 * Reads XML doc comments from one file. The constructor loads the whole file into memory through
 * the base class's reader, then ReadMember finds a member element by its name attribute and keeps
 * a detached copy in a per-instance dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Jolt;

namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    internal class DefaultXDCReadPolicy : AbstractXDCReadPolicy, IXmlDocCommentReadPolicy
    {
        private readonly XDocument m_docComments;
        Dictionary<string, XElement> _elementCache;

        public DefaultXDCReadPolicy(string xmlDocCommentsFullPath) : base(xmlDocCommentsFullPath)
        {
            _elementCache = new Dictionary<string, XElement>();
            using (XmlReader reader = CreateReader())
            {
                m_docComments = XDocument.Load(reader);
            }
        }

        XElement IXmlDocCommentReadPolicy.ReadMember(string memberName)
        {
            if (_elementCache.ContainsKey(memberName)) 
                return _elementCache[memberName];

            // Scans every member under doc/members; SingleOrDefault throws if two members share
            // the name, and misses are not cached, so each miss repeats the scan.
            XNode eNode = m_docComments.Element("doc").Element("members").Elements("member").SingleOrDefault(e => e.Attribute("name").Value == memberName);
            if (eNode == null) return null;

            XElement element = XElement.Load(((XElement)eNode).CreateReader());
            _elementCache[memberName] = element;

            return element;
        }
    }
}
