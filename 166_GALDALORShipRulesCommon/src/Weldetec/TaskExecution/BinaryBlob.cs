using System;
using System.Xml;
using System.Xml.XPath;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// Extends the generic file reference to
    /// also store the binary content.
    /// </summary>
    public class BinaryBlob : PersistentItem
    {
        #region Public properties

        private byte[] _byteArray;
        /// <summary>
        /// Gets or sets the array of bytes in the blob.
        /// </summary>
        /// <value>The byte array.</value>
        public byte[] ByteArray
        {
            get => _byteArray;
            set => _byteArray = value;
    }
        #endregion Public properties

        #region Private methods

        /// <summary>
        /// To be overridden by the actual object type, saving the actual object content.
        /// The writer is pointing at the object level.
        /// </summary>
        /// <param name="writer">The XML writer to write the content to</param>
        /// <param name="persistenceContext">The persistence context currently controlling the serialization</param>
        protected override void SaveContent(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            // Base content is written first, so the Bytes element sits under the same object
            // element as the base fields.
            base.SaveContent(writer, persistenceContext);
            writer.WriteStartElement("Bytes", XmlNamespace);
            writer.WriteStartAttribute("Image");
            // The whole array goes into one attribute as base64; for example, 3 bytes become 4
            // characters.
            writer.WriteBase64(_byteArray, 0, _byteArray.Length);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        /// <summary>
        /// To be overridden by the actual object type, loading the actual object content from the given navigator.
        /// The navigator points to the object level.
        /// </summary>
        /// <param name="itemNode">The XML navigator position to read the content from</param>
        /// <param name="persistenceContext">The persistence context currently controlling the serialization</param>
        protected override void LoadContent(XPathNavigator itemNode, IXmlPersistenceContext persistenceContext)
        {
            base.LoadContent(itemNode, persistenceContext);
            var namesapceManager = persistenceContext.NamespaceManager;
            // When no Bytes element exists, the array keeps its current value and is not cleared.
            var node = itemNode.SelectSingleNode("al:Bytes", namesapceManager);
            if (node != null)
            {
                string base64string = node.GetAttribute("Image", "");
                _byteArray = Convert.FromBase64String(base64string);
            }
        }
        #endregion Private methods

        public BinaryBlob()
        {
        }
        /// <summary>
        /// Public, static and not readonly, so any code can change it for every instance.
        /// </summary>
        public static long MaxSize = 100000000;
    }
}
