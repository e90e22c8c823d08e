/*
 * Upgrades an XML settings file in place to format version 2.1. Upgrade loads the file, finds
 * Root/Global/Version (adding "1.0" when missing), and runs the 1-to-2 transform when the major
 * number is 1. It then stamps 2.1 and saves to the same path. UpgradeFrom1To2 replaces the old
 * AutoUpdate flag with two new flags and adds an empty Category attribute to every application
 * version.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace GALDALOR.ApplicationVersionManager.Core
{
    public static class UpgradeService
    {
        public static void Upgrade(string versionFile)
        {
            XDocument doc;
            // Prohibiting DTDs and clearing the resolver stops the reader from processing document
            // type declarations or resolving external resources; whitespace-only nodes are
            // dropped, so the saved file is reformatted.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true };
            using (var reader = XmlReader.Create(versionFile, settings))
            {
                doc = XDocument.Load(reader);
            }
            if (doc.Root == null)
            {
                throw new Exception("No root element in the file: " + versionFile);
            }

            var graphElement = doc.Root.Elements("Global").FirstOrDefault();
            if (graphElement == null)
            {
                throw new Exception("No GlobalElement element in the file: " + versionFile);
            }

            var versionElement = graphElement.Elements("Version").FirstOrDefault();
            if (versionElement == null)
            {
                // A file without a Version element is treated as format 1.0 and therefore goes
                // through the 1-to-2 transform.
                graphElement.Add(new XElement("Version", "1.0"));
                versionElement = graphElement.Elements("Version").First();
            }

            // "1.0" gives major 1 and minor 0; parts after the second are ignored, while a value
            // with no second part makes versionSplits[1] throw and a non-numeric part makes
            // int.Parse throw.
            var versionSplits = versionElement.Value.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            var major = int.Parse(versionSplits[0]);
            var minor = int.Parse(versionSplits[1]);
            // Only major 1 has a transform; every other major passes through unchanged.
            switch (major)
            {
                case 1:
                    UpgradeFrom1To2(doc.Root);
                    break;
            }

            // Any version other than 2.1 is overwritten with 2.1, and the file is saved even when
            // nothing else changed.
            if (!(major == 2 && minor == 1))
            {
                versionElement.Value = string.Format("{0}.{1}", 2, 1);
            }
            doc.Save(versionFile);  
        }

        /// <summary>
        /// All three lookups run before any change, so a missing Global, AutoUpdate or Applications
        /// element throws with the tree still untouched.
        /// </summary>
        public static void UpgradeFrom1To2(XElement root)
        {
            var globalElement = root.Elements("Global").FirstOrDefault();
            if (globalElement == null)
            {
                throw new Exception("No GlobalElement element in the xml file.");
            }

            var autoUpdateElement = globalElement.Elements("AutoUpdate").FirstOrDefault();
            if (autoUpdateElement == null)
            {
                throw new Exception("No AutoUpdate element in the xml file.");
            }

            var appElement = root.Elements("Applications").FirstOrDefault();
            if (appElement == null)
            {
                throw new Exception("No Applications element in the xml file.");
            }

            // Both new flags copy AutoUpdate's text, e.g. "true" yields AutoSetLatestAsDefault and
            // AutoUpdateFromRegistry both "true", before the old element is removed.
            globalElement.Add(new XElement("AutoSetLatestAsDefault", autoUpdateElement.Value));
            globalElement.Add(new XElement("AutoUpdateFromRegistry", autoUpdateElement.Value));
            autoUpdateElement.Remove();

            foreach (var app in appElement.Elements("Application"))
            {
                foreach (var version in app.Elements("Version"))
                {
                    // XElement.Add throws if a Version already carries a Category attribute, so
                    // this expects version-1 data without it.
                    version.Add(new XAttribute("Category", string.Empty));
                }
            }


        }
    }
}
