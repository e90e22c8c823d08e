// Stand-in for the Jolt library's XmlDocCommentReader (Jolt is not served by a registry):
// only the members the scripting completion parts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Jolt
{
    /// <summary>The folders searched for an assembly's documentation file.</summary>
    public class XmlDocCommentReaderSettings
    {
        public XmlDocCommentReaderSettings(IEnumerable<string> directoryNames)
        {
            DirectoryNames = directoryNames.ToArray();
        }

        public IList<string> DirectoryNames { get; private set; }
    }

    /// <summary>
    /// Reads the XML doc comments of an assembly's types and members from the documentation file
    /// (AssemblyName.xml) beside the assembly or in the folders of the settings.
    /// </summary>
    public class XmlDocCommentReader
    {
        private readonly IXmlDocCommentReadPolicy m_readPolicy;

        public XmlDocCommentReader(Assembly assembly)
            : this(assembly, new XmlDocCommentReaderSettings(new string[0]), path => new DefaultXDCReadPolicy(path))
        {
        }

        public XmlDocCommentReader(Assembly assembly, XmlDocCommentReaderSettings settings,
                                   Func<string, IXmlDocCommentReadPolicy> createReadPolicy)
        {
            string fileName = assembly.GetName().Name + ".xml";
            var folders = new List<string>();
            if (!string.IsNullOrEmpty(assembly.Location))
                folders.Add(Path.GetDirectoryName(assembly.Location));
            folders.AddRange(settings.DirectoryNames);

            string path = folders.Select(f => Path.Combine(f, fileName)).FirstOrDefault(File.Exists);
            if (path == null)
                throw new FileNotFoundException("No XML doc comment file found for assembly " + assembly.FullName, fileName);

            FullPath = path;
            m_readPolicy = createReadPolicy(path);
        }

        public string FullPath { get; private set; }

        public XElement GetComments(Type type) { return m_readPolicy.ReadMember(Convert.ToXmlDocCommentMember(type)); }

        public XElement GetComments(MethodBase method) { return m_readPolicy.ReadMember(Convert.ToXmlDocCommentMember(method)); }

        public XElement GetComments(PropertyInfo property) { return m_readPolicy.ReadMember(Convert.ToXmlDocCommentMember(property)); }

        public XElement GetComments(FieldInfo field) { return m_readPolicy.ReadMember(Convert.ToXmlDocCommentMember(field)); }

        public XElement GetComments(EventInfo eventInfo) { return m_readPolicy.ReadMember(Convert.ToXmlDocCommentMember(eventInfo)); }
    }
}
