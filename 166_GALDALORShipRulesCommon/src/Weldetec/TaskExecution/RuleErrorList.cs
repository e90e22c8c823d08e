/*
 * Thread-safe message list for rule and script execution that adds convenience methods for
 * information, warnings and errors, optional de-duplication, and a fatal error that records and
 * then aborts the script. Each public add method takes a per-instance lock, and the list also
 * saves and loads itself as XML: Save writes an element named after the runtime class with oid and
 * name attributes and then the messages, and Load reads those attributes back before appending the
 * stored messages. A static helper adds a message to whichever list is stored under "ErrorList" in
 * an execution context.
 */
using GALDALOR.BRIX.Scripting;
using Weldetec.TaskExecution;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using GALDALOR.Common;
using System.Linq;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// Collects the python messages that arise during execution, and 
    /// present them for viewing.
    /// </summary>
    [Serializable]
    public class RuleErrorList : MessageLog, IXmlPersist, IIdentity
    {
        #region Public properties

        /// <summary>
        /// Name of running task, normally equal to task file short name.
        /// Intended for identification in multi-review only.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Set to a new Guid by the constructor and replaced only by Load when the XML has an oid
        /// attribute.
        /// </summary>
        public Guid Oid { get; private set; }

        #endregion Public properties

        #region Public methods

        public void AddMessage(string message, string description)
        {
            lock (_syncLock)
            {
                AddInformation(message, description, null);
            }
        }

        public void AddWarning(string message, string description)
        {
            lock (_syncLock)
            {
                AddWarning(message, description, null);
            }
        }

        public void AddWarningIfUnique(string message, string description)
        {
            lock (_syncLock)
            {
                // A linear scan under the lock: the warning is skipped only when one with the same
                // type, text and description already exists.
                if (!this.Any(p => p.Type == MessageType.Warning && p.Text == message && p.Description == description))
                {
                    AddWarning(message, description, null);
                }
            }
        }

        public void AddError(string message, string description)
        {
            lock (_syncLock)
            {
                AddError(message, description, null);
            }
        }

        public void AddErrorIfUnique(string message, string description)
        {
            lock (_syncLock)
            {
                if (!this.Any(p => p.Type == MessageType.Error && p.Text == message && p.Description == description))
                {
                    AddError(message, description, null);
                }
            }
        }

        /// <summary>
        /// Records the error before throwing so the message stays in the list after the script is
        /// aborted; the exception text joins message and description with one space.
        /// </summary>
        public void FatalError(string message, string description)
        {
            lock (_syncLock)
            {
                AddError(message, description, null);
            }
            throw new AbortScriptException(message + ' ' + description);
        }

        /// <summary>
        /// Cast to List&lt;Message&gt; so the base list's AddRange is called rather than this
        /// overload; only this list is locked, not the source list.
        /// </summary>
        public void AddRange(RuleErrorList list)
        {
            lock (_syncLock)
            {
                ((List<Message>)this).AddRange(list);
            }
        }

        /// <summary>
        /// Does nothing when the context has no ErrorList entry or the entry is not a
        /// RuleErrorList, and takes no lock on the target list.
        /// </summary>
        public static void Add(IExecutionContext context, string message, string description, MessageType errorType = MessageType.Error)
        {
            RuleErrorList currentList = context["ErrorList"] as RuleErrorList;
            if (currentList != null)
            {
                currentList.Add(new Message(message, description, errorType, null));
            }
        }

        /// <summary>
        /// Method to save the contents of a collection class.
        /// </summary>
        /// <param name="writer">The xml writer to write the contents to.</param>
        /// <param name="persistenceContext">The persistence context currently controling the serialization.</param>
        protected void SaveContent(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            lock (_syncLock)
            {
                writer.WriteStartElement("ErrorList", XmlNamespace);
                writer.WriteStartAttribute("Count");
                writer.WriteValue(Count);
                writer.WriteEndAttribute();

                foreach (Message message in this)
                {
                    writer.WriteStartElement("RuleError", XmlNamespace);
                    writer.WriteAttributeString("Message", XmlNamespace, message.Text);
                    writer.WriteAttributeString("Description", XmlNamespace, message.Description);
                    // The message type is stored as its integer value in invariant culture, which
                    // LoadContent converts back.
                    writer.WriteAttributeString("ErrorType", XmlNamespace, ((int)message.Type).ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Method to load the contents into a collection class from the
        /// given XPath navigator position.
        /// </summary>
        /// <param name="itemNode">The xml navigator to read the contents from.</param>
        /// <param name="persistenceContext">The persistence context currently controling the serialization.</param>
        protected void LoadContent(XPathNavigator itemNode, IXmlPersistenceContext persistenceContext)
        {
            lock (_syncLock)
            {
                var nsmgr = persistenceContext.NamespaceManager;

                // The al prefix must be mapped by the context's namespace manager to the namespace
                // SaveContent wrote, or nothing is loaded.
                var node = itemNode.SelectSingleNode("al:ErrorList", nsmgr);
                if (node != null)
                {
                    string countStr = node.GetAttribute("Count", "");
                    if (!string.IsNullOrEmpty(countStr))
                    {
                        int count = Convert.ToInt32(countStr, CultureInfo.InvariantCulture);
                    }
                    var rules = node.Select("al:RuleError", nsmgr);
                    if (rules != null)
                    {
                        foreach (XPathNavigator rule in rules)
                        {
                            Message msg = new Message();
                            // Attributes are read in the element's own namespace, matching
                            // SaveContent, which writes them with the same namespace as the
                            // element.
                            msg.Text = rule.GetAttribute("Message", rule.NamespaceURI);
                            msg.Description = rule.GetAttribute("Description", rule.NamespaceURI);
                            // A missing ErrorType attribute yields an empty string, which
                            // Convert.ToInt32 rejects with FormatException.
                            msg.Type = (MessageType)Convert.ToInt32(rule.GetAttribute("ErrorType", rule.NamespaceURI), CultureInfo.InvariantCulture);
                            // Loaded messages are appended after any already in the list.
                            Add(msg);
                        }
                    }
                }
            }
        }

        public void Load(XPathNavigator navigator, IXmlPersistenceContext persistenceContext)
        {
            var nsmgr = persistenceContext.NamespaceManager;
            XPathNavigator attr;

            attr = navigator.SelectSingleNode("@oid");
            if (attr != null)
            {
                Oid = new Guid(attr.Value);
            }
            attr = navigator.SelectSingleNode("@name");
            if (attr != null)
            {
                Name = attr.Value;
            }
            LoadContent(navigator, persistenceContext);
        }

        public void Save(XmlWriter writer, IXmlPersistenceContext persistenceContext)
        {
            // Save and Load form a pair: Save wraps the content in the class element, and Load
            // expects the navigator already positioned on that element.
            writer.WriteStartElement(XmlElementName, XmlNamespace);
            writer.WriteAttributeString("oid", Oid.ToString());
            writer.WriteAttributeString("name", Name);

            SaveContent(writer, persistenceContext);
            writer.WriteEndElement();
        }
        #endregion Public methods

        #region Private properties

        /// <summary>
        /// The name of the xml element when serializing this class
        /// </summary>
        [XmlIgnore]
        private string XmlElementName { get; set; }

        /// <summary>
        /// The XML namespace used when serializing the collection base
        /// </summary>
        [XmlIgnore]
        private string XmlNamespace { get; set; }

        #endregion Private properties
        #region Constructors
        public RuleErrorList() : base()
        {
            Oid = System.Guid.NewGuid();
            // Taken from the runtime type, so a derived class saves under its own element name and
            // namespace.
            XmlElementName = this.GetType().Name;
            // For this class the result is "clr-namespace:Weldetec.TaskExecution".
            XmlNamespace = string.Format("clr-namespace:{0}", GetType().Namespace);
        }
        #endregion
        #region Default fields

        /// <summary>
        /// One lock per list instance; the static Add helper bypasses it.
        /// </summary>
        private readonly object _syncLock = new object();

        #endregion Default fields
    }
}
