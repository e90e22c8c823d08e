/*
 * Reads an OCX XML file to tell whether it uses schema version 3.0.0 or later. Both the version
 * and the namespace attribute are taken from the first element, in depth-first order, that carries
 * them. For such files a mismatching xmlns:ocx value is logged as an error, but the method still
 * reports the file as version 3.
 */
using System;
using System.Xml;
using OcxReader.Interfaces;

namespace OcxImport.Tools
{
    public class SchemaVersionHandler
    {
        private static readonly string OcxPrefixFor300 = "https://3docx.org/fileadmin//ocx_schema//V300//OCX_Schema.xsd";
        public static bool IsSchema300(string ocxFilePath, IOcxLogger ocxLogger)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ocxFilePath);
            var schemaVersionString = FindAttribute(doc.ChildNodes, "schemaVersion");
            var schemaVersion = GetSchemaVersion(schemaVersionString);
            // Any version from 3.0.0 upward counts, so "3.1.0" and "4.0.0" also return true,
            // "2.8.6" returns false, and a missing attribute returns false.
            var isSchema300 = schemaVersion != null && schemaVersion >= new Version(3, 0, 0);

            // The namespace is compared as an exact string. A mismatch is only logged and does not
            // change the result.
            if (isSchema300 && FindAttribute(doc.ChildNodes, "xmlns:ocx") != OcxPrefixFor300)
            {
                ocxLogger.LogError("Invalid value of the xmlns:ocx attribute in the model. The correct value is " + OcxPrefixFor300, null);
            }

            return isSchema300;
        }

        private static Version GetSchemaVersion(string versionString)
        {
            //Schema Versioning Used Major.Minor.Patch Semantic ex (3.0.2)
            var versions = versionString?.Split('.');
            if (versions == null)
                return null;

            // Only three-part versions are accepted, so "3.0" gives null and the file is treated
            // as below version 3. Non-numeric parts make Int32.Parse throw a FormatException.
            if (versions.Length != 3)
                return null;

            return new Version(Int32.Parse(versions[0]), Int32.Parse(versions[1]), Int32.Parse(versions[2]));
        }

        private static string FindAttribute(XmlNodeList list, string attributeName)
        {
            if (!(list.Count > 0))
                return null;
            foreach (XmlNode item in list)
            {
                if (item is null)
                    continue;
                var attributeCount = item.Attributes?.Count;
                // A node with no attributes is skipped together with its whole subtree, so its
                // children are never searched.
                if (!(attributeCount > 0))
                    continue;

                // A node's own attribute is checked before its children, so the shallowest match
                // along the search path wins.
                var value = item?.Attributes?[attributeName]?.Value;
                if (value != null)
                {
                    return value;
                }
                if (item.HasChildNodes)
                {
                    value = FindAttribute(item.ChildNodes, attributeName);
                    if (value != null)
                        return value;
                }
            }

            return null;
        }


    }
}
