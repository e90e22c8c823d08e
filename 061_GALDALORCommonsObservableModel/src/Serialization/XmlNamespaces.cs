/*
 * Declares the available serialization formats and an interface for exporting script text to a
 * TextWriter. Also holds the XML namespace URIs and prefixes used when writing XML.
 */
using System;
using System.IO;

namespace GALDALOR.Commons.ObservableModel.Serialization
{
    public enum SerializationFormat
    {
        Xml,
        Binary,
        JavaScript
    }

    public interface ICustomScriptExporter
    {
        void ExportScript(TextWriter textWriter);
    }

    internal static class XmlNamespaces
    {
        /// <summary>
        /// These are the conventional prefixes for the W3C XML Schema instance namespace and the
        /// XML Schema namespace declared below.
        /// </summary>
        public const String XmlInstanceNamespacePrefix = "xsi";
        public const String XMLSchemaNamespacePrefix = "xsd";
        /// <summary>
        /// Holds the same value as Namespaces.ObservableModelXmlNamespace.
        /// </summary>
        public const String ObservableModelXmlNamespace = "http://schemas.example/2010/ObservableModel";
        public const String XmlInstanceNamespace = @"http://www.w3.org/2001/XMLSchema-instance";
        public const String XMLSchemaNamespace = "http://www.w3.org/2001/XMLSchema";
    }
}
