/*
 * Persistent item that, beyond what its base class saves, serializes a small byte array as a
 * base64 attribute of a TestBytes child element and restores it on load.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using System.Xml;
using System.Xml.XPath;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// Store a generic, dynamic set of objects and their collection parent.
    /// There are limited capabilities of extending this collection, and no easy
    /// access add delete functionality.
    /// </summary>
    public class RuleObjectCollection : PersistentItem
    {
        #region Public Properties

        public byte[] TestBytes { get => _testBytes; set => _testBytes = value; }
        byte[] _testBytes = new byte[1];
#pragma warning disable IDE0044
        private MTable _table = new MTable();
#pragma warning restore IDE0044
        #endregion Public Properties
        #region Constructors
        public RuleObjectCollection()
        {
            // The constructor fills the single byte so a fresh instance always has one byte to
            // save.
            _testBytes[0] = 7;
        }
        #endregion
        #region interface and implementation

        protected override void SaveContent(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            base.SaveContent(writer, persistenceContext);
            writer.WriteStartElement("TestBytes", XmlNamespace);
            writer.WriteStartAttribute("Image");
            // Exactly one byte is written whatever the array length, so the array must hold at
            // least one element and any bytes after the first are not saved.
            writer.WriteBase64(_testBytes, 0, 1);
            writer.WriteEndAttribute();
            writer.WriteEndElement();

        }
        protected override void LoadContent(XPathNavigator itemNode, IXmlPersistenceContext persistenceContext)
        {
            base.LoadContent(itemNode, persistenceContext);
            var namesapceManager = persistenceContext.NamespaceManager;
            var node = itemNode.SelectSingleNode("al:TestBytes", namesapceManager);
            if (node != null)
            {

                string base64string = node.GetAttribute("Image", "");
                // The decoded array replaces the field and may be of any length; if the element is
                // absent the constructor's byte is kept.
                _testBytes = System.Convert.FromBase64String(base64string);
            }
        }
        #endregion interface and implementation
    }
}
