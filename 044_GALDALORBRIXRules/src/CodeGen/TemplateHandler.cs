using System;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using System.Reflection;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    /// <summary>
    /// This class is (obviously) used to instantiate templates.
    /// </summary>
    internal class TemplateHandler
    {
        /// <summary>
        /// Root element of the loaded template document; every instantiation reads from it, so a
        /// load must come before any instantiation.
        /// </summary>
        private XmlElement mXMLTemplate;

        /// <summary>
        /// Caches each tag's inner XML by tag name, so a reload of the template does not refresh
        /// tags already cached.
        /// </summary>
        private HybridDictionary templateCache;

        public TemplateHandler()
        {
            this.mXMLTemplate = null;
            templateCache = new HybridDictionary(10);
        }

        #region XML Loading, Instantiation of Templates

        /// <summary>
        /// Load the template file.
        /// </summary>
        /// <param name="inFileName">filename</param>
        public void LoadXMLTemplateFile(string inFileName)
        {
            this.mXMLTemplate = this.LoadXMLFile(inFileName).DocumentElement;
        }

        public XmlReader GetEmbeddedResourceAsReader(string name)
        {
            TextReader tr;
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream s = assembly.GetManifestResourceStream(name);
            if (s == null)
            {
                throw new ApplicationException("Could not find the embedded resource '" + name + "'");
            }
            tr = new StreamReader(s);
            return new XmlTextReader(tr);           
        }

        /// <summary>
        /// Load an XML template (from a file deployed as an embedded resource)
        /// into the handler.
        /// </summary>
        /// <param name="name">The fully qualified template file name</param>
        public void LoadEmbeddedXMLTemplate(string name, Assembly thisAssembly)
        {
            // Loads the embedded resource
            Assembly assembly = thisAssembly;
            
            Stream s = assembly.GetManifestResourceStream(name);
            if (s == null)
            {
                throw new ApplicationException("Could not find the embedded resource '" + name + "' in " + thisAssembly);
            }
            TextReader tr = new StreamReader(s);
            XmlDocument doc = new XmlDocument();
            doc.Load(tr);
            this.mXMLTemplate = doc.DocumentElement;

        }


        /// <summary>
        /// Load an XML template (from a file deployed as an embedded resource)
        /// into the handler.
        /// The template in name (assembly.filename) must be deployed as an
        /// embedded resource as "Resource" in Visual Studio.
        /// </summary>
        /// <param name="assembly">The assembly from which the resource is requested.</param>
        /// <param name="name">The fully qualified template file name</param>
        public void LoadEmbeddedXMLTemplate(Assembly assembly, string name)
        {
            Stream s = assembly.GetManifestResourceStream(name);
            if (s == null)
            {
                throw new ApplicationException("Could not find the embedded resource '" + name + "'");
            }
            TextReader tr = new StreamReader(s);
            XmlDocument doc = new XmlDocument();
            doc.Load(tr);
            this.mXMLTemplate = doc.DocumentElement;
        }


        /// <summary>
        /// Load an XML file from disk.
        /// </summary>
        /// <param name="inFileName">the qualified filename</param>
        /// <returns></returns>
        public XmlDocument LoadXMLFile(string inFileName)
        {
            XmlDocument outDoc = new XmlDocument();
            // Without a resolver, external entities and DTDs in the template file are not fetched.
            outDoc.XmlResolver = null;
            outDoc.PreserveWhitespace = true;
            outDoc.Load(inFileName);
            return outDoc;
        }

        /// <summary>
        /// Load an embedded XML file from a resource.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public XmlDocument LoadEmbeddedXMLFile(string name)
        {
            // Loads the embedded resource
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream s = assembly.GetManifestResourceStream(name);
            if (s == null)
            {

                throw new ApplicationException("Could not find the embedded resource '" + name + "'");
            }
            TextReader tr = new StreamReader(s);
            XmlDocument doc = new XmlDocument();
            doc.Load(tr);
            return doc;
        }

        /// <summary>
        /// Create a new XML instance for a specific tag, from the
        /// XML template already loaded.
        /// For example, you can use this to draw up an instance
        /// of a &lt;foreach&gt; tag for code generation; you start with
        /// the template, instantiate it, and populate the new instance with
        /// the appropriate items.
        /// </summary>
        /// <param name="inTagName">The name of the tag whose template you want to use.</param>
        /// <returns></returns>
        public XmlElement InstantiateTemplateElement(XmlDocument doc, string inTagName)
        {
            string toClone;

            if (this.templateCache.Contains(inTagName))
                toClone = (string) (this.templateCache[inTagName]);
            else
            {
                // Only the first element with the tag name is used; a missing tag makes
                // elementToCopy null and the next line throws.
                XmlElement elementToCopy = (XmlElement)this.mXMLTemplate.GetElementsByTagName(inTagName)[0];
                toClone = elementToCopy.InnerXml;
                this.templateCache.Add(inTagName, toClone);
            }

            // The new element is created by the given document but not attached to it.
            XmlElement outVal = doc.CreateElement(inTagName);
            outVal.InnerXml = toClone;

            return outVal;
        }

        /// <summary>
        /// Create a new XML instance for a specific tag, from the
        /// XML template already loaded.
        /// For example, you can use this to draw up an instance
        /// of a &lt;foreach&gt; tag for code generation; you start with
        /// the template, instantiate it, and populate the new instance with
        /// the appropriate items.
        /// </summary>
        /// <param name="inTagName">The name of the tag whose template you want to use.</param>
        /// <returns></returns>
        public XmlElement InstantiateTemplateElement(string inTagName)
        {
            return this.InstantiateTemplateElement(mXMLTemplate.OwnerDocument,inTagName);
        }
                

        /// <summary>
        /// Output the generated XMLDocument as a string.
        /// </summary>
        /// <param name="inXMLNode">The XML node to output</param>
        /// <returns>The generated template as a character string.</returns>
        public string GeneratedDocAsString(XmlNode inXMLNode)
        {
            // Only text content is returned; element markup in the template is dropped from the
            // generated output.
            return inXMLNode.InnerText;
        }

        public void Write(XmlNode inXMLNode, TextWriter writer)
        {
            writer.Write(inXMLNode.InnerText);
            writer.Flush();
        }
        

        /// <summary>
        /// Replace the tag in inXMLElement with the given inTagName, with the new value inValue.
        /// Note that this works on all child tags of the given element with that name.
        /// </summary>
        /// <param name="inXMLElement"></param>
        /// <param name="inTagName"></param>
        /// <param name="inValue"></param>
        public void ElementSubstitution(XmlElement inXMLElement, string inTagName, string inValue)
        {
            XmlNodeList tagsToSub = inXMLElement.GetElementsByTagName(inTagName);

            foreach (XmlNode n  in tagsToSub)
            {
                // An existing leading text child is overwritten; otherwise the value is added as a
                // new text child after any existing children.
                if (n.HasChildNodes)
                {
                    if (n.FirstChild.NodeType == XmlNodeType.Text)
                    {
                        n.FirstChild.Value = inValue;
                    }
                    else
                        n.AppendChild(n.OwnerDocument.CreateTextNode(inValue));

                }
                else
                {
                    n.AppendChild(n.OwnerDocument.CreateTextNode(inValue));

                }
            }
            
        }

        protected XmlDocument LoadEmbeddedXML(string name)
        {
            // Loads the embedded resource
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream s = assembly.GetManifestResourceStream(name);
            
            if (s == null)
            {
                throw new ApplicationException("Could not find the embedded resource '" + name + "'");
            }
            TextReader tr = new StreamReader(s);
            XmlDocument doc = new XmlDocument();
            doc.Load(tr);
            return doc;
        }

        #endregion
    }


}
