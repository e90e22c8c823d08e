/*
 * Base for named, identified rulebase objects that tracks unsaved changes and reports them to the
 * owning rulebase. LoadFromXML picks a subclass by element name, gives it the stored or a fresh
 * oid, then lets it read its own content. WriteXML wraps subclass content in an element carrying
 * the oid. Setters call Touch, which marks the object dirty, fires a modified event unless
 * HoldEvents postponed events, and touches the rulebase. ResumeEvents fires one deferred event if
 * the object is dirty.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
    public abstract class RuleObject
    {
        private string _name;
        private string _description;
        private bool _isDirty;
        private Rulebase _rulebase;
        private Guid _oid;
        /// <summary>
        /// While true, Touch still marks the object dirty and touches the rulebase but skips firing
        /// its own event.
        /// </summary>
        private bool _postponeEvents = false;


        protected RuleObject(string name, Guid oid)
        {
            _name = name;
            _oid = oid;
        }

        /// <summary>
        /// Each object created through this constructor gets a new random oid.
        /// </summary>
        protected RuleObject(string name)
            : this(name, Guid.NewGuid())
        {
        }

        public int RevisionId { get; internal set; }

                #region XML support

        protected internal virtual void WriteXML(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(XmlElementName);
            writer.WriteAttributeString("oid", Id.ToString());
            WriteXMLContent(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Subclasses implement code to write to XML the part that is specific for the subclass
        /// </summary>
        protected abstract void WriteXMLContent(System.Xml.XmlWriter writer);

        internal static RuleObject LoadFromXML(Rulebase rulebase, System.Xml.XmlElement ruleObjectElement)
        {
            RuleObject ruleObject = null;
            string elementName = ruleObjectElement.Name;

            Guid oid;
            // Elements without an oid attribute get a fresh Guid, so loading them twice yields
            // different Ids.
            if (ruleObjectElement.HasAttribute("oid"))
            {
                oid = new Guid(ruleObjectElement.GetAttribute("oid"));
            }
            else
            {
                oid = Guid.NewGuid();
            }

            switch (elementName)
            {
                case "rule":
                    // SelectSingleNode returns null when the child element is missing, so reading
                    // InnerText then throws NullReferenceException.
                    string ruleName = ruleObjectElement.SelectSingleNode("rulename").InnerText;
                    ruleObject = new Rule(ruleName, oid);
                    break;
                case "function":
                    string functionName = ruleObjectElement.SelectSingleNode("name").InnerText;
                    ruleObject = new Function(functionName, oid);
                    break;
                case "value":
                    string valueName = ruleObjectElement.SelectSingleNode("name").InnerText;
                    ruleObject = new Value(valueName, oid);
                    break;
                case "ruledef":
                    string ruleDefScript = ruleObjectElement.SelectSingleNode("script").InnerText;
                    // A ruledef carries script instead of XML content: the rule starts unnamed
                    // with JavaScript syntax, is filled by the static Rulebase.EditRule, and
                    // returns without calling LoadXMLContent.
                    Rule ruleDef = new Rule("", oid);
                    ruleDef.RuleExpressionSyntax = ExpressionType.JavaScript;
                    Rulebase.EditRule(ruleDef, ruleDefScript);
                    return ruleDef;
                default:
                    string message = String.Format("Unknown XML element {0}, unable to load the object", elementName);
                    LogUtility.Error(message, null, LogEventTypes.RulebaseEvent);
                    // Unknown element names are logged and thrown, so ruleObject is non-null when
                    // LoadXMLContent is reached.
                    throw new ApplicationException(message);
            }

            ruleObject.LoadXMLContent(rulebase, ruleObjectElement);
            return ruleObject;
        }

        /// <summary>
        /// Subclasses implement code to load from an XML element the part that is specific for the subclass
        /// </summary>
        protected abstract void LoadXMLContent(Rulebase rulebase, System.Xml.XmlElement ruleObjectElement);
        internal abstract string XmlElementName
        {
            get;
        }

        #endregion

        public string Name
        {
            get { return _name; }
            set
            {
                // Inside a rulebase the rename goes through it with the old and new names; a
                // standalone object renames itself through RenameRule, which also touches.
                if (_rulebase != null)
                {
                    _rulebase.RenameRule(_name, value);
                }
                else
                {
                    RenameRule(value);
                }
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                Touch();
            }
        }

        public Guid Id
        {
            get { return _oid; }
            internal set { _oid = value; Touch(); }
        }

        public Rulebase Rulebase
        {
            get { return _rulebase; }
            internal set
            {
                _rulebase = value;
                if (_rulebase != null)
                {
                    // Attaching sets dirty and fires RuleAdded directly rather than through Touch,
                    // so it ignores rulebase state and held events; setting null fires nothing.
                    _isDirty = true;
                    _rulebase.Fire_RuleModifiedEvent(this, new RuleEventArgs(this, RuleEventTypes.RuleAdded));
                }
            }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
        }

        protected bool PostponeEvents
        {
            get { return _postponeEvents; }
        }

        /// <summary>
        /// Stop firing rule modified events, until ResumeEvents is invoked.
        /// </summary>
        internal void HoldEvents()
        {
            _postponeEvents = true;
        }

        /// <summary>
        /// From now on, fire all rule modified custom events.
        /// </summary>
        internal void ResumeEvents()
        {
            // Only an actual hold is released; e.g. HoldEvents, three property changes, then
            // ResumeEvents fires one RuleModified event instead of three.
            if (_postponeEvents)
            {
                _postponeEvents = false;
                if (_isDirty)
                {
                    Fire_RuleModifiedEvent(RuleEventTypes.RuleModified);
                }
            }
        }

        /// <summary>
        /// Flag that this rule has been modified
        /// </summary>
        protected internal void Touch()
        {
            // Changes count only once the rulebase is Initialized, so edits made during loading
            // leave the object clean and fire nothing.
            if (_rulebase != null && _rulebase.RulebaseState == RulebaseState.Initialized)
            {
                if (!_isDirty)
                {
                    _isDirty = true;
                }
                if (!_postponeEvents)
                {
                    Fire_RuleModifiedEvent(RuleEventTypes.RuleModified);
                }
                // The rulebase is touched even while events are held, with the hold flag passed
                // along.
                _rulebase.Touch(_postponeEvents);
            }
        }

        /// <summary>
        /// Flag that the current state of this rule has been committed.
        /// </summary>
        protected internal void Untouch()
        {
            // Only clears the flag; no event is fired.
            _isDirty = false;
        }

        /// <summary>
        /// Allows to force a rule dirty.
        /// </summary>
        public void ForceDirty()
        {
            Touch();
        }

        internal void RenameRule(string newRuleName)
        {
            _name = newRuleName;
            Touch();
        }

        private void Fire_RuleModifiedEvent(RuleEventTypes eventType)
        {
            if (_rulebase != null)
            {
                 _rulebase.Fire_RuleModifiedEvent(this, new RuleEventArgs(this, eventType));
            }
        }

        internal abstract void ConvertTo(ExpressionType newSyntax);
    }
}
