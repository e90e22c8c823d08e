/*
 * Protocol subtype that decides applicability by grouping its applicable recording concepts under
 * their top supertypes and checking a record against each group. It also holds lazily loaded
 * persistent settings and static helpers for message element names, XPath prefixes and XML schema
 * restrictions. Property accessors call Load before touching a backing field and report changes
 * with markDirty. RuleCriteria is built on first access and cached, and both AppliesTo and
 * CheckCriteria read it. GetProtocol looks a protocol up by name through the unit of work's finder
 * and creates one when none is found.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    ///  Specialization of Protocol that uses rule criteria to determine if it applies.
    /// </summary>
    public class SoftwareProtocol : Protocol, ISoftwareProtocol, IProtocol
    {
        public const string UpdateActionPostfix = "Reg";
        public const string AttributeNamespacePrefix = "";
        #region Fields

        private string activationRule;
        private bool nestChildren;
        /// <summary>
        /// Cache for RuleCriteria: it is null until the first read, after which the built
        /// dictionary is returned without rebuilding.
        /// </summary>
        private Dictionary<RecordingConcept, List<RecordingConcept>> rulecriteria = null;
        private string getExpression = string.Empty;
        private string setExpression = string.Empty;
        private bool isAttribute = false;

        #endregion

        #region Properties

        #region Getters/Setters

        #region IProtocol implementation
        

        public SoftwareProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) { }
        public SoftwareProtocol(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork) { }
        public SoftwareProtocol(string aName, bool nestChildren, IUnitOfWork unitOfWork)
            : base(aName, unitOfWork)
        {
            this.nestChildren = nestChildren;
        }
        //constructor specifying code and description
 
        public SoftwareProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork)
            : base(aName, aCode, aDescription, unitOfWork) { }
        public SoftwareProtocol(string aName, string aCode, string aDescription,
            SoftwareProtocol extends, IUnitOfWork unitOfWork)
            : base(aName, aCode, aDescription, unitOfWork) 
			{
				// Assigning through the overriding Extends property rather than passing the value
				// to the base constructor runs the setter that clears the parent's nesting flag.
				Extends = extends;
			}
        public SoftwareProtocol(string aName, string aCode, string aDescription, bool nestChildren, IUnitOfWork unitOfWork)
            : base(aName, aCode, aDescription, unitOfWork)
        {
            this.nestChildren = nestChildren;
        }

       

        #endregion

        #endregion

        #region Calculated

        public override IProtocol Extends
        {
            get { return base.Extends; }
            set
            {
                base.Extends = value;
                // The parent's IsNested is set to false only when this object is loaded and the
                // parent is a SoftwareProtocol; any other parent is stored unchanged.
                if (IsLoaded && Extends is SoftwareProtocol)
                    (Extends as SoftwareProtocol).IsNested = false;
            }
        }


        public string ActivationRule
        {
            get { Load(); return activationRule; }
            set { Load(); markDirty(activationRule == value); activationRule = value; }
        }

        public bool IsNested
        {
            get { Load(); return nestChildren; }
            set { Load(); markDirty(nestChildren == value); nestChildren = value; }
        }

        public string GetExpression
        {
            get { Load(); return getExpression; }
            set { Load(); markDirty(getExpression == value); getExpression = value; }
        }

        public string SetExpression
        {
            get { Load(); return setExpression; }
            set { Load(); markDirty(setExpression == value); setExpression = value; }
        }

        public bool AllowsGet
        {
            // AllowsGet and AllowsSet are both constant false, whatever the get and set
            // expressions hold.
            get { return false; }
        }

        public bool AllowsSet
        {
            get { return false; }
        }

        /// <summary>
        /// <value><c>true</c> if node is an attribute</value>
        /// <value><c>false</c> if node is an element</value>
        /// </summary>
        public bool IsAttribute
        {
            get { Load(); return isAttribute; }
            set
            {
                Load();
                markDirty(isAttribute == value);
                isAttribute = value;
            }
        }
        public Dictionary<RecordingConcept, List<RecordingConcept>> RuleCriteria
        {
            get
            {
                if (rulecriteria != null)
                    return rulecriteria;

                // Concepts are keyed by the root from GetTopSuperType. For example, concepts A and
                // B under root R and concept C under root S give {R: [A, B], S: [C]}.
                rulecriteria = new Dictionary<RecordingConcept, List<RecordingConcept>>();
                foreach (RecordingConcept rc in ApplicableConcepts)
                {
                    RecordingConcept root = rc.GetTopSuperType();
                    if (rulecriteria.ContainsKey(root))
                        rulecriteria[root].Add(rc);
                    else
                        rulecriteria.Add(root, new List<RecordingConcept>(new RecordingConcept[] { rc }));
                }
                return rulecriteria;
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// The result is never null: when the finder finds no protocol by that name, a new
        /// SoftwareProtocol with the name is created.
        /// </summary>
        public static SoftwareProtocol GetProtocol (string name, IUnitOfWork unitOfWork)
        {
            ISoftwareProtocolFinder finder = (ISoftwareProtocolFinder)unitOfWork.Finder("ISoftwareProtocolFinder");
            SoftwareProtocol prot = finder.Find(name);
            if (prot == null) prot = new SoftwareProtocol(name, unitOfWork);
            return prot;
        }

        /// <summary>
        /// Returns true at once when neither concepts nor types are configured. Otherwise only the
        /// concept groups are checked, not ApplicableTypes.
        /// </summary>
        public virtual bool AppliesTo(IRecordable item)
        {
            // How does unit treats this if true:
            // Does it see a configuration will conform to this rule without any attribute specified including optional ones. 
            // If so this brings back the attribute itself as an optional when it is, say "repeatable=1..unbounded".
            // Or does a unit see that attribute is optional and must exclude them all?
            // If the latter is the case this makes this rule very limited.
            if (ApplicableConcepts.Count == 0 && ApplicableTypes.Count == 0) return true;

            // Every root group must be satisfied. The first failing group returns true only when
            // GetExpression is exactly "not", and a full pass returns false in that same case, so
            // "not" turns the rule into its negation.
            bool result = true;
            foreach (RecordingConcept rc in RuleCriteria.Keys)
            {
                result = CheckCriteria(item, rc);
                if (!result)
                {       //return value based on get/set expression
                   return (string.Compare("not",GetExpression) == 0);
                }
            }
             return (string.Compare("not", GetExpression) != 0);

        }

        /// <summary>
        /// A group is satisfied as soon as any one of its concepts is present, so the groups
        /// combine as an AND of ORs; an empty group returns false.
        /// </summary>
        private bool CheckCriteria(IRecordable item, RecordingConcept rc)
        {
            bool result = true;
            foreach (RecordingConcept value in RuleCriteria[rc])
            {
                result = item.IsPresent(value);
                if (result) return result;
            }
            return false;
        }

        /// <summary>
        /// Ignores responseGroups and reports every protocol as relevant.
        /// </summary>
        public bool IsRelevant(List<string> responseGroups)
        {
            return true;
        }
        #endregion

        #region instance methods
        internal static string GetUpdateActionElementName(string elementName)
        {
            return elementName + UpdateActionPostfix;
        }
        /// <summary>
        /// Signal to clients that a protocol will have an updateAction element in
        /// a PUT message.
        /// </summary>
        internal static string GetElementName(string name, bool isPutMessage)
        {
            // For a PUT message the name "Price" becomes "PriceReg"; otherwise the name is
            // returned unchanged.
            return isPutMessage ? name + UpdateActionPostfix : name;
        }

        internal static string GetXPathQuery(XmlNode messageContext, string query)
        {
            // Adds the context node's namespace prefix to the query when the node has one, so
            // prefix "m" and query "Item" give "m:Item".
            string xPath = string.IsNullOrEmpty(messageContext.Prefix) ? query
                    : string.Format("{0}:{1}", messageContext.Prefix, query);
            return xPath;
        }

        /// <summary>
        /// Replaces the complex type's content model with complex content whose restriction derives
        /// from the qualified name built from name and ns, and returns the restriction so the
        /// caller can fill it in.
        /// </summary>
        internal System.Xml.Schema.XmlSchemaComplexContentRestriction AddRestriction(System.Xml.Schema.XmlSchemaComplexType complextype,
            string name, string ns)
        {
            System.Xml.Schema.XmlSchemaComplexContent complexContent = new System.Xml.Schema.XmlSchemaComplexContent();
            complextype.ContentModel = complexContent;
            System.Xml.Schema.XmlSchemaComplexContentRestriction restriction = new System.Xml.Schema.XmlSchemaComplexContentRestriction();
            complexContent.Content = restriction;
            restriction.BaseTypeName = new System.Xml.XmlQualifiedName(name, ns);
            return restriction;
        }

        #endregion

    }
}
