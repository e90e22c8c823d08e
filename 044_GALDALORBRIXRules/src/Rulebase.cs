/*
 * Keeps a named rulebase: rule objects (rules and functions), rulebase-level variables, base types
 * and using namespaces, loaded from and saved to an XML document with a baseline and optional
 * revisions. Rule objects sit in one list, with two indexes over it that must stay in step: one
 * from rule name to list position, and one from mangled consequent name to positions ordered by
 * descending priority. Public add and delete calls record operations in the current revision, or
 * in the baseline when there is no current revision. Add calls also apply their operation straight
 * away. Loading only records operations into revisions, so the caches are filled when a revision
 * is synced. Touch marks the rulebase dirty and in need of validation and rebuild, but only once
 * the state is Initialized. Save clears the dirty flag.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Reflection;
using System.Linq;

using GALDALOR.Brix.Rules.Production;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules
{
	/// <summary>
	/// Rule objects, variables and scope are caches that SyncToRevision rebuilds from a revision.
	/// Base types, namespaces, id and file settings live outside revisions and survive a revision
	/// switch.
	/// </summary>
	public class Rulebase : Versionable<Rulebase>, IRuleset
	{
		/// <summary>
		/// Written as the version attribute of the root element by Save.
		/// </summary>
		public const string RulesVersionId = "4.0";

		/// <summary>
		/// These names serve both as XPath steps when loading and as element names when saving, so
		/// changing one changes the file format in both directions.
		/// </summary>
		public const string xmlTagRuleBase = "rulebase";
		public const string xmlTagClassName = "classname";
		public const string xmlTagBaseTypes = "basetypes";
		public const string xmlTagUsing = "using";
		public const string xmlTagNamespace = "namespace";
		public const string xmlTagBaseType = "basetype";

		public const string xmlTagRule = "rule";
		public const string xmlTagRuleName = "rulename";
		public const string xmlTagName = "name";
		public const string xmlTagVariable = "vardec";
		public const string xmlTagVariableName = "varname";
		public const string xmlTagVariableType = "vartype";
		public const string xmlTagReturnArgument = "return";
		public const string xmlTagInputArgument = "argument";
		public const string xmlTagRuleDescription = "description";
		public const string xmlTagRuleAuthor = "author";
		public const string xmlTagRuleDate = "authordate";
		public const string xmlTagRulePriority = "priority";
		public const string xmlTagRuleSource = "source";
		public const string xmlTagConsequent = "consequent";
		public const string xmlTagPremise = "premise";
		public const string xmlTagComment = "comment";
		/// <summary>
		/// Used as the name passed to the Attributes indexer when LoadPremiseFromDOM reads action
		/// comments.
		/// </summary>
		public const string xmlTagCommentAttribute = "@comment";
		public const string xmlTagAtomicPredicate = "atomic";
		public const string xmlTagAndPredicate = "and";
		public const string xmlTagOrPredicate = "or";
		public const string xmlTagNotPredicate = "not";
		public const string xmlTagNamedPredicate = "named";
		public const string xmlTagExistsPredicate = "exists";
		public const string xmlTagForallPredicate = "forall";
		public const string xmlTagPredicateName = "name";
		public const string xmlTagPreAction = "preactions";
		public const string xmlTagTrueAction = "trueactions";
		public const string xmlTagFalseAction = "falseactions";
		public const string xmlTagAction = "action";
		public const string xmlTagCollectionVar = "varname";
		public const string xmlTagCollection = "in";
		/// <summary>
		/// Values of the root expressionsyntax attribute. On load only "js" is recognized; any
		/// other value, or no attribute, leaves the RuleExpression default. Save writes the
		/// attribute only for JavaScript.
		/// </summary>
		public const string xmlConstExpressionSyntaxJs = "js";
		public const string xmlConstExpressionSyntaxRuleExpression = "rulex";

		/// <summary>
		/// Raised from DeleteRuleObjectFromRuleObjectCache. Unlike RulebaseModifiedEvent, it
		/// ignores TriggerEvents.
		/// </summary>
		internal event RuleModified RuleModifiedEvent;

		internal event RulebaseModified RulebaseModifiedEvent;

		/// <summary>
		/// Document passed to LoadRulebaseFromDOM. Save does not write it back; it writes fresh XML
		/// from the in-memory state.
		/// </summary>
		XmlDocument _rulebaseXml;
		string _className;
		string _rulebaseId;
		Dictionary<string, Vardec> _variables;
		/// <summary>
		/// Rule name to position in _ruleVec. Every removal from _ruleVec must be followed by
		/// _RebuildRuleMap, because the positions of later entries shift down.
		/// </summary>
		Dictionary<string, int> _ruleMap;
		List<RuleObject> _ruleVec;
		/// <summary>
		/// Mangled consequent name to positions in _ruleVec, kept in descending priority order by
		/// _AddRule. Only FunctionalObject entries are indexed.
		/// </summary>
		Dictionary<string, List<int>> _predicateMap;
		/// <summary>
		/// Holds one field per rulebase variable, added in _AddRulebaseVariable and removed in
		/// RemoveVariableDeclaration.
		/// </summary>
		Scope _scope;

        bool _isDirty;
        bool _isValid;
        /// <summary>
        /// Both flags start true, so the first Validate call always runs the validator and a new
        /// rulebase reports that it needs a rebuild.
        /// </summary>
        bool _needsValidation = true;
        bool _needsRebuild = true;
        string _filename;
        /// <summary>
        /// Touch does nothing unless this is Initialized. LoadRulebaseFromDOM sets it to Loading,
        /// so edits made while loading neither mark the rulebase dirty nor fire events.
        /// </summary>
        RulebaseState _state;
        string _description;
		List<string> _usingNamespaces;
		List<string> _baseTypes;
		/// <summary>
		/// When false, Fire_RulebaseModifiedEvent is silent. SyncToRevision clears it while
		/// replaying a revision.
		/// </summary>
		bool _triggerEvents = true;
		bool _isComEnabled;
		/// <summary>
		/// Kept equal to the GUID inside _rulebaseId ("rbid-" plus the GUID) by the constructor,
		/// the loader and IsComEnabled.
		/// </summary>
		Guid _guid;

        public override string VersionableName
        {
            get { return this.Name; }
        }

		/// <summary>
		/// The caches are reset before LoadRevision so the revision's operations are replayed onto
		/// an empty rule set rather than merged into the old one. Events are turned off during the
		/// replay, and one Touch at the end reports the change as a whole.
		/// </summary>
		protected override void SyncToRevision(IRevision<Rulebase> revision)
		{
			this.TriggerEvents = false;
			this._InitializeRevisionDependentCaches();
			this.LoadRevision(revision);
			this.TriggerEvents = true;
			this.Touch();
		}

		/// <summary>
		/// Routes the base class's dirty marking through Touch, so it obeys the same state and
		/// event rules.
		/// </summary>
		protected internal override void MarkDirty()
		{
			this.Touch();
		}

		#region Constructors

        /// <summary>
        /// Starts with the RuleExpression syntax and a fresh random id. _usingNamespaces stays null
        /// until AddUsingNamespace creates it.
        /// </summary>
        internal Rulebase()
        {
			this.RulebaseExpressionSyntax = ExpressionType.RuleExpression;
			this._guid = Guid.NewGuid();
			this._rulebaseId = this._NewId(this._guid);
			this._InitializeRevisionDependentCaches();
			this._baseTypes = new List<string>();
        }

		/// <summary>
		/// Resets only the data rebuilt from revisions. The scope is recreated because it mirrors
		/// _variables.
		/// </summary>
		void _InitializeRevisionDependentCaches()
		{
			this._variables = new Dictionary<string, Vardec>();
			this._ruleMap = new Dictionary<string, int>();
			this._ruleVec = new List<RuleObject>();
			this._predicateMap = new Dictionary<string, List<int>>();
			this._scope = new Scope(TypeBindingScheme.None);
		}

        internal Rulebase(string name)
            : this()
        {
            // The name is reduced to a legal token before it becomes the class name, so ClassName
            // can differ from the name passed in.
            this._className = BRIXToken.MakeLegalToken(name);
        }

		/// <summary>
		/// Formats the GUID in its default hyphenated form after the "rbid-" prefix.
		/// _GetGuidFromRulebaseId recognizes this format.
		/// </summary>
		string _NewId(Guid guid)
		{
			return "rbid-" + guid.ToString();
		}

		/// <summary>
		/// With the prefix, the rest of the stored id is parsed, and the Guid constructor throws
		/// FormatException if it is not a valid GUID. Without the prefix (for example an empty id),
		/// a new GUID and id are assigned and a warning is logged. In that case the returned GUID
		/// matches the new id.
		/// </summary>
		Guid _GetGuidFromRulebaseId(string rulebaseId)
		{
			var guid = Guid.Empty;

			if (rulebaseId.StartsWith("rbid-"))
			{
				// Reads the field rather than the parameter. LoadRulebaseFromDOM assigns the field
				// just before calling, so both hold the same text there.
				var idStr = this._rulebaseId.Substring("rbid-".Length);
				guid = new Guid(idStr);
			}
			else
			{
				guid = Guid.NewGuid();
				this._rulebaseId = this._NewId(guid);
				LogUtility.Log(string.Format("Rulebase {0} has an id that could not be parsed ({1}). A new rulebase id has been assigned", this.DisplayName, rulebaseId), TraceLevel.Warning, this, LogEventTypes.RulebaseEvent);
			}

			return guid;
		}

		protected bool TriggerEvents
		{
			get { return this._triggerEvents; }
			set { this._triggerEvents = value; }
		}

        /// <summary>
        /// The root must carry an id attribute, and a displayname attribute when classname is
        /// absent or empty. A missing one makes SelectSingleNode return null, and reading InnerText
        /// then throws. The state is left as Loading.
        /// </summary>
        internal void LoadRulebaseFromDOM(XmlDocument rulebaseXml)
        {
            this._state = RulebaseState.Loading;
            this._rulebaseXml = rulebaseXml;

			XmlNode exprSyntaxNode = this._rulebaseXml.SelectSingleNode("rulebase/@expressionsyntax");
			if (exprSyntaxNode != null)
			{
				var exprSyntax = exprSyntaxNode.InnerText;
				if (exprSyntax == xmlConstExpressionSyntaxJs)
				{
					this.RulebaseExpressionSyntax = ExpressionType.JavaScript;
				}
			}

			this._rulebaseId = this._rulebaseXml.SelectSingleNode("rulebase/@id").InnerText;
			this._guid = this._GetGuidFromRulebaseId(this._rulebaseId);
			XmlNode descNode = this._rulebaseXml.SelectSingleNode("rulebase/@description");
			if (descNode != null)
			{
				this._description = descNode.InnerText;
			}
			else
			{
				this._description = string.Empty;
			}

			// Replaces an id that is still null or empty at this point. Touch has no effect here
			// because the state is Loading.
			if (string.IsNullOrEmpty(this._rulebaseId))
			{
                this._guid = Guid.NewGuid();
				this._rulebaseId = this._NewId(this._guid);
				this.Touch();
			}

			XmlNode classNameNode = this._rulebaseXml.SelectSingleNode("rulebase/@classname");
			if (classNameNode != null && !(string.IsNullOrEmpty(classNameNode.InnerText)))
			{
				this._className = classNameNode.InnerText;
			}
			else
			{
				// Save writes the class name only as displayname, so files it produces always take
				// this branch on reload.
				this._className = BRIXToken.MakeLegalToken(this._rulebaseXml.SelectSingleNode("rulebase/@displayname").InnerText);
			}

			// The root element. Base types, namespaces, baseline and revisions are all looked up
			// as its direct children.
			XmlElement baseElement = this._rulebaseXml.SelectSingleNode(xmlTagRuleBase) as XmlElement;

			var baseTypesNode = baseElement.SelectSingleNode(xmlTagBaseTypes) as XmlElement;
			if (baseTypesNode != null)
			{
				// Goes through AddBaseType, so repeated basetype entries collapse to one.
				this._LoadBaseTypesFromDOM(baseTypesNode);
			}

			var usingNode = baseElement.SelectSingleNode(xmlTagUsing) as XmlElement;
			if (usingNode != null)
			{
				this._LoadUsedNamespacesFromDOM(usingNode);
			}

			// In the revisioned layout, baseline objects sit under a baseline element, and each
			// revision element is a sibling that becomes a new revision in document order. Its
			// revno attribute is not read. Without a baseline element, the objects are read
			// directly from the root into the baseline.
			var baselineNode = baseElement.SelectSingleNode("baseline");

			if (baselineNode != null)
			{
				var descElementNode = baselineNode.SelectSingleNode(xmlTagRuleDescription);
				string descStr = "";
				if (descElementNode != null)
				{
					descStr = descElementNode.InnerText;
					// The baseline description changes only when the element exists. Otherwise the
					// baseline keeps its previous description.
					this.BaselineRevision.Description = descStr;
				}

				//Load the main baseline
				this.LoadRulebaseObjectsFromDOM(baselineNode, this.BaselineRevision);

                //load revisions
                foreach (XmlNode node in baseElement.SelectNodes("revision"))
                {
					descElementNode = node.SelectSingleNode(xmlTagRuleDescription);
					descStr = "";
					if (descElementNode != null)
					{
						descStr = descElementNode.InnerText;
					}

                    var rev = this.CreateAndAddRevision(descStr);

					this.LoadRulebaseObjectsFromDOM(node, rev);
                }
			}
			else
			{
                //load rulebase *without* revisions
                this.LoadRulebaseObjectsFromDOM(baseElement, this.BaselineRevision);
			}            
        }

		/// <summary>
		/// Variables are recorded before rules, so the revision lists vardec operations ahead of
		/// the rule operations from the same container.
		/// </summary>
		internal void LoadRulebaseObjectsFromDOM(XmlNode containerElement, Revision<Rulebase> revision)
		{
			this.LoadVariablesFromDOM(containerElement, revision);
			this.LoadRules(containerElement, revision);
		}

		/// <summary>
		/// The union path picks up rule, function, value and ruledef elements in document order.
		/// Each object is only wrapped in an AddOrReplaceRuleObject operation here, not added to
		/// the caches, and it gets its Rulebase back-reference before the operation is stored.
		/// </summary>
		internal void LoadRules(XmlNode rulebaseElement, Revision<Rulebase> revision)
		{
			foreach (XmlNode ruleNode in rulebaseElement.SelectNodes("rule|function|value|ruledef"))
			{
				var ruleObject = this.LoadRuleFromDOM(ruleNode);
				ruleObject.Rulebase = this;
				revision.AddRevisionObject(new AddOrReplaceRuleObject(ruleObject));
			}
		}

		/// <summary>
		/// Set by the loader, ConvertTo and the constructor. _AddRule copies it onto each
		/// FunctionalObject as it is added.
		/// </summary>
		public GALDALOR.BRIX.Rules.CodeGen.ExpressionType RulebaseExpressionSyntax
		{
			get;
			internal set;
		}

        public RulebaseState RulebaseState
        {
            get { return this._state; }
            internal set { this._state = value; }
        }

        public string Filename
        {
            get { return this._filename; }
            // Even a change of file name counts as a modification, so it marks the rulebase dirty
            // once initialized.
            set { this._filename = value; this.Touch(); }
        }

		public XmlDocument RulebaseXml
		{
			get { return this._rulebaseXml; }
        }

    #endregion

        #region Variable methods

        public ICollection<Vardec> Variables
        {
            // A live view of the dictionary values. It changes as variables are added or removed,
            // and enumerating it while doing so throws.
            get { return this._variables.Values; }
        }

		public bool HasVariable(string varName)
		{
			return this._variables.ContainsKey(varName);
		}

		#endregion

		#region Properties


		public string ClassName
		{
			get { return this._className; }
			set
			{
				// The value is made into a legal token first, so reading ClassName back can give a
				// different string.
				this._className = BRIXToken.MakeLegalToken(value);
				this.Touch();
			}
		}

		public string Id
		{
			get { return this._rulebaseId; }
			// Null or empty ids are rejected with an exception before anything changes. _guid is
			// not updated from the new value.
			internal set
			{
				if (!string.IsNullOrEmpty(value))
				{
					this._rulebaseId = value;
				}
				else
				{
					throw new ApplicationException(string.Format("Unable to assign rulebase id {0} to rulebase {1}. The id is illegal", value, this.DisplayName));
				}

				this.Touch();
			}
		}

		public Guid Clsid
		{
			get
			{
				return this._guid;
			}
		}

		public string Description
		{
			get { return this._description; }
			set
			{
				this._description = value;
				this.Touch();
			}
		}

		public IScope Scope
		{
			get { return this._scope; }
        }

        #endregion

		#region RuleObject and Rule functions

        /// <summary>
        /// This interface exposes the mangled names of rules
        ///  used for indexing the rulebase.
        /// </summary>
        public ICollection<string> MangledPredicateNames
        {
            // These keys are the consequent names after mangling, one per distinct consequent
            // across all functional objects.
            get { return this._predicateMap.Keys; }
		}

		/// <summary>
		/// Returns the NamedConsequent that corresponds to the mangled name passed in.
		/// Note: This assumes that the all named consequents in a rule are ALWAYS the same.
		/// This means that it returns the first named consequent (without name) of 
		/// the first rule with the mangled name.
		/// </summary>
		public NamedConsequent GetNamedConsequent(string mangledName)
		{
			// The indexer throws KeyNotFoundException for an unknown name. Position 0 is the
			// highest-priority object for that name, because _AddRule keeps each list ordered by
			// descending priority.
			List<int> ruleIndices = this._predicateMap[mangledName];

			var rule = (FunctionalObject)this._ruleVec[ruleIndices[0]];
			var enumerator = rule.Consequents.GetEnumerator();

			// The first consequent is read without checking MoveNext's result.
			enumerator.MoveNext();
			NamedConsequent namedConsequent = enumerator.Current;

			return namedConsequent;
		}

		/// <summary>
		/// In some cases we need all of the named consequents so that we can
		/// tell, for instance, what the arguments are for a given named consequent.
		/// This method returns all of the rule's named consequent.
		/// </summary>
		/// <returns>List of NamedConsequent</returns>
		public List<NamedConsequent> GetAllNamedConsequents()
		{
			// One entry per Rule, in _ruleVec order, so rules that share a consequent name
			// contribute repeated names. Objects that are not Rule are skipped by the Rules
			// property.
			List<NamedConsequent> consequents = new List<NamedConsequent>();

			foreach (Rule rule in this.Rules)
			{
				NamedConsequent consequent = rule.Consequent;
				consequents.Add(consequent);
			}

			return consequents;
		}

		/// <summary>
		/// Renames the consequents with the mangled name mangledName to consequentName
		/// </summary>
		public void RenameConsequents(string mangledName, string consequentName)
		{
			// The index list is moved rather than rebuilt: the old key is removed, every indexed
			// object is renamed, and the same list (same priority order) is stored under the
			// mangled name of the first renamed object. If that new mangled name is already a key,
			// Dictionary.Add throws. Named predicates in premises are renamed even when the old
			// name was not in the map.
			if (this._predicateMap.ContainsKey(mangledName))
			{
				var ruleIndices = this._predicateMap[mangledName];
				this._predicateMap.Remove(mangledName);

				if (ruleIndices.Count > 0)
				{
					//first change the consequents
					foreach (var i in ruleIndices)
					{
						var fn = this._ruleVec[i] as FunctionalObject;

						if (fn != null)
						{
							fn.Consequent.Name = consequentName;
							fn.Touch();
						}
					}

					//now reset the predicate map
					var fo = this._ruleVec[ruleIndices[0]] as FunctionalObject;

					if (fo != null)
					{
						string mangledName2 = fo.Consequent.MangledName;

						// Reuses the old list object, so position order and priority order are
						// preserved. For example, positions [2, 5] under the old key become [2, 5]
						// under the new key.
						this._predicateMap.Add(mangledName2, ruleIndices); //reset dictionary with new consequent name
					}
				}
			}
			this.RenameNamedPredicate(mangledName, consequentName);
		}

		/// <summary>
		/// The delegate renames only NamedPredicate nodes whose mangled name equals the old one.
		/// The new name arrives through the value argument. Every Rule with an editable premise is
		/// touched, whether or not anything in it matched.
		/// </summary>
		void RenameNamedPredicate(string oldMangledName, string newConsequentName)
		{
			Edit<IPredicate> editFn = delegate(IPredicate targetPredicate, object value)
			{
				if (targetPredicate is NamedPredicate)
				{
					NamedPredicate oldPredicate = targetPredicate as NamedPredicate;

					if (oldPredicate.MangledName == oldMangledName)
					{
						var name = value.ToString();

						oldPredicate.Name = name;
					}
				}
			};

			// Only the Rule objects in _ruleVec are visited. Other rule objects are skipped.
			foreach (var rule in this._ruleVec.OfType<Rule>())
			{
				if (rule.Premise is IObjectEdit<IPredicate>)
				{
					IObjectEdit<IPredicate> objEdit = rule.Premise as IObjectEdit<IPredicate>;

					objEdit.EditObject(editFn, newConsequentName);
					rule.Touch();
				}
			}
		}

		/// <summary>
		/// The dictionary is keyed by name, so the variable is removed, renamed and re-added rather
		/// than edited in place. AddVariable also records an AddOrReplaceVardec in the revision.
		/// Expressions in every Rule are then rewritten. Nothing happens if varName is not a
		/// rulebase variable.
		/// </summary>
		public void RenameRulebaseVariable(string varName, string newVarName)
		{
			if (this.HasVariable(varName))
			{
				Vardec variable = this._variables[varName];
				this.RemoveVariableDeclaration(varName);
				variable.VarName = newVarName;
				this.AddVariable(variable);

				foreach (var rule in this._ruleVec.OfType<Rule>())
				{
					rule.RenameVariableInRuleExpressions(varName, newVarName);
				}
			}
		}

		/// <summary>
		/// Returns the rules within the rulepack that have the actual names that
		/// correspond to the mangled predicate name passed in, ordered by priority.
		/// </summary>
		/// <returns>List of rules</returns>
		public List<Rule> GetAllRules(string mangledName)
		{
			List<Rule> ruleList;
			// Positions are visited in stored order, so the result is in descending priority. An
			// unknown name gives an empty list, not an exception.
			if (this._predicateMap.ContainsKey(mangledName))
			{
				var indexes = this._predicateMap[mangledName];
				ruleList = new List<Rule>(indexes.Count);
				foreach (var i in indexes)
				{
					if (this._ruleVec[i] is Rule)
					{
						ruleList.Add(this._ruleVec[i] as Rule);
					}
				}
			}
			else
			{
				ruleList = new List<Rule>();
			}

			return ruleList;
		}

		/// <summary>
		/// Tranverses the rule objects to make sure there is nothing illegal
		/// with the rule objects.  For instance, it checks that all variables
		/// found in expressions ar declared in the given rule, and that
		/// the argument variables are of the correct type
		/// </summary>
		public bool Validate(bool forceValidation)
		{
			// Results are cached. The validator runs only when forced or after Touch or
			// MustValidate has set _needsValidation; otherwise the last result is returned. For
			// example, one Touch followed by two Validate(false) calls runs the validator once.
			bool isValid = this._isValid;
			if (forceValidation || this._needsValidation)
			{
				isValid = RulebaseValidator.ValidateRulebase(this);
				this._isValid = isValid;
				this._needsValidation = false;
			}

			return isValid;
		}

		public bool IsDirty
		{
			get { return this._isDirty; }
		}

        public bool IsValid
        {
            get { return this._isValid; }
            internal set { this._isValid = value; }
        }

        public bool NeedsValidation
        {
            get { return this._needsValidation; }
        }

        public bool NeedsRebuild
        {
            get { return this._needsRebuild; }
        }

		public bool IsComEnabled
		{
			get { return this._isComEnabled; }
			set
			{
				// Only a real change acts. Enabling generates a new GUID and id. Disabling keeps
				// the current id.
				if (value != this._isComEnabled)
				{
					this._isComEnabled = value;
					
					//Recompute and update the guid and rulebase id
					if (this._isComEnabled)
					{
						this._guid = Guid.NewGuid();
						this._rulebaseId = this._NewId(this._guid);
					}

					this.Touch();
				}
			}
		}

		internal void MustValidate()
		{
			this._needsValidation = true;
		}

		internal void MustRebuild()
		{
			this._needsRebuild = true;
		}

		/// <summary>
		/// Throws if the rule is missing. The copy is not added to this rulebase; the caller must
		/// add it, and its new name must not clash, because _AddRule rejects duplicate names.
		/// </summary>
		public Rule CopyRule(string ruleName, string newRuleName)
		{
			Rule rule = this.GetRule(ruleName);

			if (rule == null)
			{
				var msg = string.Format("Rule {0} not found in rulebase {1}", ruleName, this.DisplayName);
				LogUtility.Error(msg, this, LogEventTypes.RulebaseEvent);
				throw new ApplicationException(msg);
			}

			//write out and reload the rule
			//this creates a deep copy of the rule.
			var xws = new XmlWriterSettings();
			// Serializing the rule to XML and parsing it back yields a deep copy that shares no
			// objects with the original.
			xws.OmitXmlDeclaration = true;
			var ms = new MemoryStream(2000);
			XmlWriter writer = XmlWriter.Create(ms, xws);
			rule.WriteXML(writer);
			writer.Close();
			var doc = new XmlDocument();
			// The writer leaves the stream at its end, so it is rewound before the document reads
			// it. The 2000-byte capacity is only an initial size and grows as needed.
			ms.Position = 0;
			doc.Load(ms);
			ms.Close();
			XmlElement element = doc.DocumentElement;
			// Null if the reloaded element is not a Rule. Only a successful copy gets the new name
			// and a new Guid id, so two copies never share an id.
			Rule newRule = RuleObject.LoadFromXML(this, element) as Rule;

			if (newRule != null)
			{
				newRule.RuleName = newRuleName;
				//new rule requires new id
				newRule.Id = System.Guid.NewGuid();
			}

			return newRule;
		}

		/// <summary>
		/// A missing rule is logged as a warning and ignored rather than thrown. The script is
		/// parsed and evaluated, and changes the rule only if it evaluates to a RuleDef. The script
		/// text is stored on the rule only after that edit succeeds, and parse or evaluation errors
		/// propagate.
		/// </summary>
		public void EditRule(string ruleName, string ruleDefScript)
		{
			var rule = this.GetRule(ruleName);
			if (rule == null)
			{
				var msg = string.Format("Rule {0} not found in rulebase {1}", ruleName, this.Description);
				LogUtility.Log(msg, TraceLevel.Warning, this, LogEventTypes.RulebaseEvent);
				return;
			}

			// Works on a copy so adding the scripting namespace does not change the rulebase's own
			// using list, which is also handled when it is still null.
			List<string> namespaces = this.UsingNamespaces == null ? new List<string>() : new List<string>(this.UsingNamespaces);

			if (!namespaces.Contains("GALDALOR.BRIX.Rules.Scripting"))
			{
				namespaces.Add("GALDALOR.BRIX.Rules.Scripting");
			}

			var expr = new JavaScriptExpression(namespaces);
			expr.Parse(ruleDefScript);

			var ctx = new JavaScriptExecutionContext();
			var ruleDef = expr.Evaluate(ctx) as RuleDef;

			if (ruleDef != null)
			{
				ruleDef.EditRule(rule);
				rule.RuleDefinition = ruleDefScript;
			}
		}

		/// <summary>
		/// Same flow as the instance overload, but the script sees only the scripting namespace,
		/// not the rulebase's using list. A null rule throws ArgumentException.
		/// </summary>
		public static void EditRule(Rule rule, string ruleDefScript)
		{
			if (rule == null)
			{
				throw new ArgumentException("Rule argument must be non-null");
			}

			var expr = new JavaScriptExpression(new string[] { "GALDALOR.BRIX.Rules.Scripting" });
			expr.Parse(ruleDefScript);

			var ctx = new JavaScriptExecutionContext();
			var ruleDef = expr.Evaluate(ctx) as RuleDef;

			if (ruleDef != null)
			{
				ruleDef.EditRule(rule);
				rule.RuleDefinition = ruleDefScript;
			}
		}

		/// <summary>
		/// Checks a definition script without applying it. If the result is not a RuleDef, nothing
		/// is checked and no error is reported, while parse and evaluation errors propagate.
		/// </summary>
		public static void ValidateRuleDef(string ruleDefScript)
		{
			var expr = new JavaScriptExpression(new string[] { "GALDALOR.BRIX.Rules.Scripting" });
			expr.Parse(ruleDefScript);

			var ctx = new JavaScriptExecutionContext();
			var ruleDef = expr.Evaluate(ctx) as RuleDef;

			if (ruleDef != null)
			{
				ruleDef.Validate();
			}
		}

        /// <summary>
        /// Null until the first AddUsingNamespace call or a loaded using element, which is why
        /// callers test for null.
        /// </summary>
        public List<string> UsingNamespaces
		{
			get
			{
				return this._usingNamespaces;
			}
        }

		public List<string> BaseTypes
		{
			get
			{
				return this._baseTypes;
			}
		}

		/// <summary>
		/// Joins with ", " and adds no separator before the first item, so ["A", "B"] gives "A, B"
		/// and an empty list gives "".
		/// </summary>
		public string BaseTypesString
		{
			get
			{
				var strBaseTypes = string.Empty;
				foreach (var s in this._baseTypes)
				{
					if (strBaseTypes.Length > 0)
					{
						strBaseTypes += ", ";
					}
					strBaseTypes += s;
				}
				return strBaseTypes;
			}
		}

		/// <summary>
		/// Duplicates are ignored, and Touch happens only when the list actually grows.
		/// </summary>
		public void AddBaseType(string baseType)
		{
			if (!this._baseTypes.Contains(baseType))
			{
				this._baseTypes.Add(baseType);
				this.Touch();
			}
		}

		public void RemoveBaseType(string baseType)
		{
			if (this._baseTypes != null && this._baseTypes.Contains(baseType))
			{
				this._baseTypes.Remove(baseType);
				this.Touch();
			}
		}

		/// <summary>
		/// Creates the list on first use and skips duplicates. Unlike base types, namespace changes
		/// do not call Touch and so do not mark the rulebase dirty.
		/// </summary>
		public void AddUsingNamespace(string usingNamespace)
		{
			if (this._usingNamespaces == null)
			{
				this._usingNamespaces = new List<string>();
			}

			if (!this._usingNamespaces.Contains(usingNamespace))
			{
				this._usingNamespaces.Add(usingNamespace);
			}
        }

		public void RemoveUsingNamespace(string usingNamespace)
		{
			if (this._usingNamespaces != null && this._usingNamespaces.Contains(usingNamespace))
			{
				this._usingNamespaces.Remove(usingNamespace);
			}
		}

		/// <summary>
		/// The varname and vartype elements are required, and a missing one throws. Only spaces are
		/// trimmed from them, not tabs or newlines. The mere presence of a public or readonly child
		/// element sets that flag, whatever its content.
		/// </summary>
		public static Vardec LoadVariableFromDOM(XmlNode vardecNode)
		{
			char[] trimChars = " ".ToCharArray();
			string varName;
			string varType;

			XmlElement varNameNode = vardecNode.SelectSingleNode(xmlTagVariableName) as XmlElement;
			if (varNameNode == null)
			{
				throw new ApplicationException("Variable declaration without variable name");
			}
			else
			{
				varName = varNameNode.InnerText.Trim(trimChars);
			}

			XmlElement varTypeNode = vardecNode.SelectSingleNode(xmlTagVariableType) as XmlElement;
			if (varTypeNode == null)
			{
				throw new ApplicationException("Variable declaration without variable type. Varname = " + varName);
			}
			else
			{
				varType = varTypeNode.InnerText.Trim(trimChars);
			}

			XmlElement commentNode = vardecNode.SelectSingleNode(xmlTagComment) as XmlElement;
			var comment = string.Empty;
			if (commentNode != null)
			{
				comment = commentNode.InnerText;
            }

			XmlElement arrayBoundsNode = vardecNode.SelectSingleNode("arrayBounds") as XmlElement;
			XmlElement dimensionNode = vardecNode.SelectSingleNode("dimension") as XmlElement;

			Vardec variable = null;

			if (arrayBoundsNode != null)
			{
				if (dimensionNode != null)
				{
					var nDimStr = dimensionNode.InnerText;
					var nDim = Convert.ToInt32(nDimStr);
				}

				// Bounds are a comma-separated list, so "3,4" gives bounds {3, 4}. Convert.ToInt32
				// throws FormatException on an entry that is not an integer.
				var boundsStr = arrayBoundsNode.InnerText;

				string[] strBounds = boundsStr.Split(',');
				var nBounds = strBounds.GetLength(0);

				var bounds = new int[nBounds];
				for (int i = 0; i < nBounds; i++)
				{
					bounds[i] = Convert.ToInt32(strBounds[i]);
				}

				variable = new Vardec(varName, varType, bounds) ;
			}
			else
			{
				variable = new Vardec(varName, varType);
			}

			XmlNode publicNode = vardecNode.SelectSingleNode("public");

			if (publicNode != null)
			{
				variable.IsPublic = true;
			}

			XmlNode readonlyNode = vardecNode.SelectSingleNode("readonly");

			if (readonlyNode != null)
			{
				variable.IsReadOnly = true;
			}
            
			variable.Comment = comment;
			return variable;
		}

		protected internal void Touch()
		{
			this.Touch(false);
		}

		/// <summary>
		/// Marks dirty and raises the validation and rebuild flags only in the Initialized state. A
		/// silent touch sets the same flags but fires no RulebaseModified event.
		/// </summary>
		protected internal void Touch(bool silentTouch)
		{
			if (this._state == RulebaseState.Initialized)
			{
				if (!this._isDirty)
				{
					this._isDirty = true;
				}

				this.MustValidate();
				this.MustRebuild();

				if (!silentTouch)
				{
					this.Fire_RulebaseModifiedEvent(RulebaseEventTypes.RulebaseModified);
				}
			}
		}

		/// <summary>
		/// Clears the rulebase's own flag and each rule object's, so after a save nothing in the
		/// cache reports as modified.
		/// </summary>
		void _ClearDirtyFlag()
		{
			this._isDirty = false;

			foreach (var ro in this._ruleVec)
			{
				ro.Untouch();
			}
		}

		#endregion


		#region Load Members

		/// <summary>
		/// Adds and deletes go into the revision as operations rather than into _variables.
		/// Deletions come from name attributes on delete.vardec elements and are recorded after all
		/// adds in the same container.
		/// </summary>
		internal void LoadVariablesFromDOM(XmlNode rulebaseNode, Revision<Rulebase> revision)
		{
			foreach (XmlNode varNode in rulebaseNode.SelectNodes(xmlTagVariable))
			{
				var variable = LoadVariableFromDOM(varNode);
				revision.AddRevisionObject(new AddOrReplaceVardec(variable));
			}

            //find and load delete operators
			foreach (XmlNode deleteNode in rulebaseNode.SelectNodes("delete.vardec/@name"))
			{
				var name = deleteNode.Value;
				revision.AddRevisionObject(new DeleteVardec(name));
			}
		}

		RuleObject LoadRuleFromDOM(XmlNode ruleNode)
		{
			var ruleObject = RuleObject.LoadFromXML(this, ruleNode as XmlElement);

			return ruleObject;
		}

		/// <summary>
		/// The premise is the first predicate child in document order, and a missing or unloadable
		/// one throws. Pre, true and false actions are then loaded in that order. Action elements
		/// with empty text are skipped. Actions are parsed with the rulebase syntax, while the
		/// premise uses the rule's own syntax.
		/// </summary>
		internal void LoadPremiseFromDOM(FunctionalObject rule, XmlNode premiseNode)
		{
			var strComment = string.Empty;
			XmlNode commentNode = premiseNode.SelectSingleNode(xmlTagComment);
			if (commentNode != null)
			{
				strComment = commentNode.InnerText;
			}

			// load antecedents of the rule
			XmlNode antecedentNode = premiseNode.SelectSingleNode(xmlTagAtomicPredicate + "|" + xmlTagAndPredicate +
				"|" + xmlTagOrPredicate + "|" + xmlTagNotPredicate + "|" + xmlTagNamedPredicate + "|" +
				xmlTagExistsPredicate + "|" + xmlTagForallPredicate);
			if (antecedentNode != null)
			{
				IPredicate predicate = LoadPredicateFromDOM(rule, antecedentNode);
				if (predicate != null)
				{
					rule.Premise = predicate;
					if (strComment.Length > 0)
					{
						rule.Premise.Comment = strComment;
					}
				}
				else
				{
					throw new ApplicationException("Rule " + rule.Name + ": No premise");
				}
			}
			else
			{
				throw new ApplicationException("Rule " + rule.Name + ": No premise");
			}

			// load pre actions
			foreach (XmlNode actionNode in premiseNode.SelectNodes(xmlTagPreAction + "/" + xmlTagAction))
			{
				var strAction = actionNode.InnerText;
				if (!string.IsNullOrEmpty(strAction))
				{
					Action action = LoadActionFromDOM(actionNode, this.RulebaseExpressionSyntax);
					commentNode = actionNode.Attributes[xmlTagCommentAttribute];
					if (commentNode != null)
					{
						action.Comment = commentNode.InnerText;
					}
					rule.AddPreAction(action);
				}
			}

			// load true actions
			foreach (XmlNode actionNode in premiseNode.SelectNodes(xmlTagTrueAction + "/" + xmlTagAction))
			{
				var strAction = actionNode.InnerText;
				if (!string.IsNullOrEmpty(strAction))
				{
					Action action = LoadActionFromDOM(actionNode, this.RulebaseExpressionSyntax);
					commentNode = actionNode.Attributes[xmlTagCommentAttribute];
					if (commentNode != null)
					{
						action.Comment = commentNode.InnerText;
					}
					rule.AddTrueAction(action);
				}
			}

			// load false actions
			foreach (XmlNode actionNode in premiseNode.SelectNodes(xmlTagFalseAction + "/" + xmlTagAction))
			{
				var strAction = actionNode.InnerText;
				if (!string.IsNullOrEmpty(strAction))
				{
					Action action = LoadActionFromDOM(actionNode, this.RulebaseExpressionSyntax);
					commentNode = actionNode.Attributes[xmlTagCommentAttribute];
					if (commentNode != null)
					{
						action.Comment = commentNode.InnerText;
					}
					rule.AddFalseAction(action);
				}
			}
		}

		/// <summary>
		/// Each entry goes through AddBaseType, so duplicates collapse. Its Touch has no effect
		/// while the state is Loading.
		/// </summary>
		void _LoadBaseTypesFromDOM(XmlElement baseTypesNode)
		{
			var baseTypeNodes = baseTypesNode.SelectNodes(xmlTagBaseType);
			foreach (XmlNode baseTypeNode in baseTypeNodes)
			{
				var baseType = baseTypeNode.InnerText;
				this.AddBaseType(baseType);
			}
		}

		/// <summary>
		/// Each entry goes through AddUsingNamespace, so duplicates collapse and a null list is
		/// created on first use.
		/// </summary>
		void _LoadUsedNamespacesFromDOM(XmlElement usingNode)
		{
			var namespaceNodes = usingNode.SelectNodes(xmlTagNamespace);
			foreach (XmlNode namespaceNode in namespaceNodes)
			{
				var usedNamespace = namespaceNode.InnerText;
				this.AddUsingNamespace(usedNamespace);
			}
		}

		/// <summary>
		/// A new parser is made for the given syntax, and parse errors propagate to the caller. The
		/// comment comes from an attribute named exactly "comment".
		/// </summary>
		public static Action LoadActionFromDOM(XmlNode actionNode, ExpressionType expressionSyntax)
        {
            var expression = actionNode.InnerText;
			var expressionParser = ExpressionParserFactory.NewParser(expressionSyntax);
			expressionParser.Parse(expression);

			Action action = new Action(expressionParser);
			var commentAttribute = actionNode.Attributes.GetNamedItem(xmlTagComment);
			if (commentAttribute != null)
			{
				action.Comment = commentAttribute.InnerText; 
			}
            return action;
        }

		/// <summary>
		/// Uses the rule's own expression syntax. The rule is also kept for error messages.
		/// </summary>
		public static IPredicate LoadPredicateFromDOM(FunctionalObject rule, XmlNode predicateNode)
		{
			return LoadPredicateFromDOM(rule, predicateNode, rule.RuleExpressionSyntax);
        }

		/// <summary>
		/// With no rule, error messages refer to the predicate name instead.
		/// </summary>
		public static IPredicate LoadPredicateFromDOM(XmlNode predicateNode, ExpressionType expressionSyntax)
        {
			return LoadPredicateFromDOM(null, predicateNode, expressionSyntax);
        }

		/// <summary>
		/// Dispatches on the element name and recurses into child predicates. An element with any
		/// other name returns null, which is why and/or children that are text, comments or other
		/// elements are skipped. The rule argument is used only to word error messages.
		/// </summary>
		static IPredicate LoadPredicateFromDOM(FunctionalObject rule, XmlNode predicateNode, ExpressionType expressionSyntax)
		{
			var predicateTest = xmlTagAtomicPredicate + "|" + xmlTagAndPredicate + "|" + xmlTagOrPredicate + "|" +
				xmlTagNotPredicate + "|" + xmlTagNamedPredicate + "|" + xmlTagExistsPredicate + "|" + xmlTagForallPredicate;

			IPredicate predicate = null;

			var pName = predicateNode.Name;
			var predicateName = pName;

			if (pName == xmlTagAtomicPredicate)
			// e.g. <atomic annotation="Test">?x < 1</atomic>
			{
				var strPredicate = predicateNode.InnerText; // ?x < 1

				var ap = new AtomicPredicate(strPredicate, expressionSyntax);
				predicate = ap;
			}
			else if (pName == xmlTagAndPredicate)
			{
				var and = new AndPredicate(expressionSyntax);
				foreach (XmlNode node in predicateNode.ChildNodes)
				{
					var andChild = LoadPredicateFromDOM(rule, node, expressionSyntax);
					if (andChild != null)
					{
						and.AddPredicate(andChild);
					}
				}

				predicate = and;
			}
			else if (pName == xmlTagOrPredicate)
			{
				var or = new OrPredicate(expressionSyntax);

				foreach (XmlNode node in predicateNode.ChildNodes)
				{
					var orChild = LoadPredicateFromDOM(rule, node, expressionSyntax);

					if (orChild != null)
					{
						or.AddPredicate(orChild);
					}
				}

				predicate = or;
			}
			else if (pName == xmlTagNotPredicate)
			{
				// Only the first predicate child is wrapped. Any further children are ignored.
				var notNode = predicateNode.SelectSingleNode(predicateTest);
				var notChild = LoadPredicateFromDOM(rule, notNode, expressionSyntax);

				var not = new NotPredicate(notChild,expressionSyntax);

				predicate = not;
			}
			else if (pName == xmlTagNamedPredicate)
			{
				var nameNode = predicateNode.SelectSingleNode(xmlTagPredicateName);
				var name = nameNode.InnerText;

				NamedPredicate np = new NamedPredicate(name,expressionSyntax);

				// Argument and return elements are read in document order. Input arguments may be
				// any expression, while return arguments must be a bare variable:
				// <return>?y</return> is accepted, but <return>?y + 1</return> throws.
				foreach (XmlNode argNode in predicateNode.SelectNodes(xmlTagInputArgument + "|" + xmlTagReturnArgument))
				{
					var strArg = argNode.InnerText;
					ParameterAttributes attributes = ParameterAttributes.Out;

					if (argNode.Name == xmlTagInputArgument)
					{
						attributes = ParameterAttributes.In;
						Argument inputArgument = new Argument(strArg, attributes, expressionSyntax);
						np.AddInArgument(inputArgument);
					}
					else
					{
						attributes = ParameterAttributes.Out;
						Argument outArgument = new Argument(strArg, attributes, expressionSyntax);
						if (outArgument.Expression.IsVariable)
						{
							np.AddOutArgument(outArgument);
						}
						else
						{
							if (rule != null)
							{
								throw new ApplicationException("Named predicate in rule " + rule.Name +
									" has an illegal out-argument " + strArg +
									". The argument must be a singular variable expression of type ?varName");
							}
							else
							{
								throw new ApplicationException(string.Format("Named predicate {0} has an illegal out-argument {1}. THe argument must be a singular variable expression of type ?varName", predicateName, strArg));
							}
						}
					}
				}

				predicate = np;
			}
			else if (pName == xmlTagExistsPredicate)
			{
				// Exists and forall share this shape: a varname element for the loop variable, an
				// in element for the collection expression, and the first predicate child as the
				// body.
				var varNameNode = predicateNode.SelectSingleNode(xmlTagCollectionVar);
				var varName = varNameNode.InnerText;

				var collectionNode = predicateNode.SelectSingleNode(xmlTagCollection);
				var collection = collectionNode.InnerText;

				var innerPredNode = predicateNode.SelectSingleNode(predicateTest);
				var innerPred = LoadPredicateFromDOM(rule, innerPredNode, expressionSyntax);

				var existsPred = new ExistsPredicate(varName, collection, innerPred, expressionSyntax);

				predicate = existsPred;
			}
			else if (pName == xmlTagForallPredicate)
			{
				var varNameNode = predicateNode.SelectSingleNode(xmlTagCollectionVar);
				var varName = varNameNode.InnerText;

				var collectionNode = predicateNode.SelectSingleNode(xmlTagCollection);
				var collection = collectionNode.InnerText;

				var innerPredNode = predicateNode.SelectSingleNode(predicateTest);
				var innerPred = LoadPredicateFromDOM(rule, innerPredNode, expressionSyntax);

				var forallPred = new ForAllPredicate(varName, collection, innerPred, expressionSyntax);

				predicate = forallPred;
			}

			return predicate;
		}

		/// <summary>
		/// A missing name element throws. The consequent is public when a sibling public element
		/// sits under the same parent. Arguments are resolved to declarations through
		/// GetVarDeclaration and added to both the consequent and the rule. Empty arguments are
		/// logged, not thrown.
		/// </summary>
		internal static NamedConsequent LoadNamedConsequentFromDOM(FunctionalObject rule, XmlNode consequentNode)
		{
			XmlNode nameNode = consequentNode.SelectSingleNode(xmlTagName);
			if (nameNode == null)
			{
				throw new ApplicationException("Named consequent: No name");
			}

			var name = nameNode.InnerText;
			NamedConsequent consequent = new NamedConsequent(name);

			//check to see if the consequent is public - it's surrounded
			// with a <public> tag
			XmlNode publicNode = consequentNode.SelectSingleNode("../public");
			if (publicNode != null)
			{
				consequent.IsPublic = true;
			}
			else
			{
				consequent.IsPublic = false;
			}

			//check to see if the rule has any vardec - we will need it
			// when getting the vardec for the consequent arguments
			XmlNode ruleNode = consequentNode.SelectSingleNode("../..");

			foreach (XmlNode argNode in consequentNode.SelectNodes(xmlTagInputArgument + "|" + xmlTagReturnArgument))
			{
				Vardec varDec = GetVarDeclaration(argNode, name, ruleNode);
				if (varDec != null)
				{
					consequent.AddArg(varDec);
					rule.AddVariable(varDec);
				}
				else if (rule.Rulebase != null)
				{
					LogUtility.Error(string.Format("Empty argument found when loading consequent {0} of rule {1} in rulebase {2}", consequent.Name, rule.Name, rule.Rulebase.DisplayName), rule, LogEventTypes.RuleEvent);
				}
				else
				{
					LogUtility.Error(string.Format("Empty argument found when loading consequent {0} of rule {1}", consequent.Name, rule.Name), rule, LogEventTypes.RuleEvent);
				}
			}

			// This will relate to the <vardec> for any <evaluate> nodes
			foreach (XmlNode vardecNode in consequentNode.SelectNodes("../../vardec"))
			{
				Vardec variable = LoadVariableFromDOM(vardecNode);
				// Make sure this was not an argument for the named consequent
				// if it is, we have already added it
				if (!consequent.HasArg(variable.VarName))
				{
					rule.AddVariable(variable);
				}
			}

			return consequent;
		}

		// using the <argument> or <return> node to load a vardec - it MUST exist in
		// the rulebase
		internal static Vardec GetVarDeclaration(XmlNode argNode, string name, XmlNode ruleNode)
		{
			Vardec varDec;
			ParameterAttributes attr;

			if (argNode.Name == xmlTagInputArgument)
			{
				attr = ParameterAttributes.In;
			}
			else
			{
				attr = ParameterAttributes.Out;
			}

			var varName = argNode.InnerText;

			if (varName.Length == 0)
			{
				return null;
			}

			string searchStr;

			if (varName[0] == '?')
			{
				searchStr = varName.Substring(1);
			}
			else
			{
				searchStr = varName;
			}

			//Search the rule first
			var xpath = "vardec[varname=\"" + searchStr + "\"]";
			var varNode = ruleNode.SelectSingleNode(xpath);

			if (varNode == null)
			{
				// else search the entire rulebase
				xpath = "/rulebase/vardec[varname=\"" + searchStr + "\"]";
				varNode = ruleNode.SelectSingleNode(xpath);
			}

			if (varNode != null)
			{
				varDec = LoadVariableFromDOM(varNode);
			}
			else
			{
				throw new ApplicationException("Missing variable declaration for argument "
					+ searchStr + " used in named consequent");
			}

			varDec.Attributes = attr;
			return varDec;
		}

		/// <summary>
		/// The new object takes the next position (the count before adding), and a duplicate name
		/// throws before anything changes. Each consequent's list is kept in descending priority:
		/// the new position goes before the first entry whose priority is less than or equal to its
		/// own. So with priorities [10, 5, 5], a new 5 lands second, ahead of the older fives, and
		/// a new 1 is appended.
		/// </summary>
		bool _AddRule(RuleObject ruleObject)
		{
			var ruleAdded = false;
			int ruleIndex = this._ruleVec.Count;
			var ruleName = ruleObject.Name;

			if (this._ruleMap.ContainsKey(ruleName))
			{
				throw new ApplicationException(string.Format("Unable to add rule {0}: Duplicate rule name", ruleName));
			}

			this._ruleMap.Add(ruleName, ruleIndex);
			this._ruleVec.Add(ruleObject);

			if (ruleObject is FunctionalObject)
			{
				var fn = ruleObject as FunctionalObject;

				//map our mangled predicate name to this rule index
				foreach (NamedConsequent nc in fn.Consequents)
				{
					string mangledName = nc.MangledName;
					if (this._predicateMap.ContainsKey(mangledName))
					{
						var insertRule = false;
						var rIndex = 0;
						var v = this._predicateMap[mangledName];

						//Insert the rule ordered by priority (largest -> smallest)
						for (int i = 0; i < v.Count; i++)
						{
							rIndex = v[i];
							// Every index in the list points at a FunctionalObject, since only
							// those are indexed here.
							var r = this._ruleVec[rIndex] as FunctionalObject;
							var salience = r.Priority;

							//We we find the first one that has salience <= ours,
							//we insert our rule there, before it.
							if (salience <= fn.Priority)
							{
								v.Insert(i, ruleIndex);

								//make sure we don't insert it again at the end of the
								//list.
								insertRule = true;
								break;
							}
						}

						//if we didn't insert the rule in the appropriate place,
						//insert it at the end.
						if (!insertRule)
						{
							v.Add(ruleIndex);
						}
					}
					else
					{
						var v = new List<int>();
						v.Add(ruleIndex);
						this._predicateMap.Add(mangledName, v);
					}
				}

				// Functional objects always take the rulebase syntax when added, whatever they
				// were created with.
				fn.RuleExpressionSyntax = this.RulebaseExpressionSyntax;
			}

			ruleObject.Rulebase = this;
			this.Touch();

			ruleAdded = true;
			return ruleAdded;
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate name, so the public callers check first. The scope
		/// gets a matching field, keeping name lookups and the scope in step.
		/// </summary>
		void _AddRulebaseVariable(Vardec variable)
		{
			this._variables.Add(variable.VarName, variable);
			this._scope.AddField(variable.VarName, variable.VarTypeName);
			this.Touch();
		}
		#endregion

		#region Methods

		/// <summary>
		/// These three lookups return null both for an unknown name and for an object of a
		/// different type.
		/// </summary>
		public RuleObject GetRuleObject(string name)
		{
			RuleObject ruleObject = null;

			if (this._ruleMap.ContainsKey(name))
			{
				ruleObject = this._ruleVec[this._ruleMap[name]];
			}

			return ruleObject;
		}

		public Rule GetRule(string rulename)
		{
			Rule r = null;

			if (this._ruleMap.ContainsKey(rulename))
			{
				r = this._ruleVec[this._ruleMap[rulename]] as Rule;
			}

			return r;
		}

		public Function GetFunction(string funcName)
		{
			Function function = null;

			if (this._ruleMap.ContainsKey(funcName))
			{
				function = this._ruleVec[this._ruleMap[funcName]] as Function;
			}

			return function;
		}

		#endregion

		#region IRuleset Members

		public string Name
		{
			get { return this.ClassName; }
		}

		/// <summary>
		/// Iterates a snapshot made by Rules when enumeration starts, so later changes are not seen
		/// by a running enumeration.
		/// </summary>
		IEnumerable<IRule> IRuleset.Rules
		{
			get
			{
				foreach (Rule r in this.Rules)
					yield return r;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Get all of the rules (including functions)
		/// </summary>
        public List<Rule> Rules
        {
            // Builds a new list on every call, in _ruleVec order. Changing the returned list does
            // not change the rulebase.
            get
            {
				List<Rule> ruleList = new List<Rule>();

				foreach (var ruleObject in this._ruleVec)
				{
					if (ruleObject is Rule)
					{
						ruleList.Add(ruleObject as Rule);
					}
				}

				return ruleList;
			}
        }

		/// <summary>
		/// Get all the Functions (including INTERNAL ruleobjects)
		/// </summary>
        public List<Function> Functions
        {
            get
            {
				List<Function> funcList = new List<Function>();

				foreach (var ruleObject in this._ruleVec)
				{
					if (ruleObject is Function)
					{
						funcList.Add(ruleObject as Function);
					}
				}

				return funcList;
            }
        }

        /// <summary>
        /// Returns the internal list itself. Adding or removing through it bypasses _ruleMap and
        /// _predicateMap and leaves their positions wrong.
        /// </summary>
        public List<RuleObject> RuleObjects
        {
			get { return this._ruleVec; }
        }

        #endregion

		#region Modifiers

		public void AddRuleObject(RuleObject ruleObject)
		{
			// The operation goes into the current revision, or the baseline when there is none,
			// and is then applied at once so the caches reflect it. If neither revision exists,
			// nothing happens.
			var revision = this.CurrentRevision as Revision<Rulebase>;
			if (revision == null)
			{
				revision = this.BaselineRevision;
			}

			if (revision != null)
			{
				var op = new AddOrReplaceRuleObject(ruleObject);
				revision.AddRevisionObject(op);

				op.Apply(this);
			}
		}

		/// <summary>
		/// Same record-then-apply flow as AddRuleObject.
		/// </summary>
		public void AddRule(GALDALOR.BRIX.Rules.Rule rule)
		{
			var revision = this.CurrentRevision as Revision<Rulebase>;
			if (revision == null)
			{
				revision = this.BaselineRevision;
			}

			if (revision != null)
			{
				var op = new AddOrReplaceRuleObject(rule);
				revision.AddRevisionObject(op);

				op.Apply(this);
			}
		}

		/// <summary>
		/// Same record-then-apply flow as AddRuleObject.
		/// </summary>
		public void AddFunction(Function f)
		{
            var revision = this.CurrentRevision as Revision<Rulebase>;
            if (revision == null)
            {
                revision = this.BaselineRevision;
            }

			if (revision != null)
			{
				var op = new AddOrReplaceRuleObject(f);
				revision.AddRevisionObject(op);

				op.Apply(this);
			}
		}

		/// <summary>
		/// The factories build standalone objects that are not added to any rulebase. Author and
		/// author date come from the environment user name and the current local date.
		/// </summary>
		public static Rule CreateRule(string rulename, string consequentName, string description, bool isPublic)
		{
			NamedConsequent consequent = new NamedConsequent(consequentName);

			Rule r = CreateRule(rulename, consequent, description, isPublic);

			return r;
		}

		public static Rule CreateRule(string rulename, NamedConsequent consequent, string description, bool isPublic)
		{
			Rule r = new Rule(rulename);
			r.Description = description;
			consequent.IsPublic = isPublic;

			r.AddNamedConsequent(consequent);
			r.Author = Environment.UserName;
			r.AuthorDate = DateTime.Now.ToLongDateString();

			r.Touch();
			return r;
		}

        public static Function CreateFunction(string name, string consequentName, string returnType, string description, bool isPublic)
		{
			NamedConsequent consequent = new NamedConsequent(consequentName);
			consequent.Type = returnType;

			Function f = CreateFunction(name, consequent, description, isPublic);

			return f;
		}

		public static Function CreateFunction(string name, NamedConsequent consequent, string description, bool isPublic)
		{
			Function f = new Function(name);
			f.Description = description;
			consequent.IsPublic = isPublic;

			f.AddNamedConsequent(consequent);
			// A function's premise is the constant true predicate, so its consequent is always
			// reached.
			f.Premise = new AtomicPredicate("true");

			f.Author = Environment.UserName;
			f.AuthorDate = DateTime.Now.ToLongDateString();

			f.Touch();
			return f;
		}

		public bool Save(string filename, out string msg)
		{
			// Any exception, including I/O errors, is caught and returned through msg with false,
			// and the dirty flag then stays set. The file is created or overwritten through
			// XmlWriter.Create.
			try
			{
				msg = string.Empty;
				var xws = new XmlWriterSettings();
				xws.Indent = true;
				xws.IndentChars = "    ";

				using (XmlWriter writer = XmlWriter.Create(filename, xws))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement(xmlTagRuleBase);
					writer.WriteAttributeString("version", RulesVersionId);
					writer.WriteAttributeString("oeresolver", "BRIX");
					writer.WriteAttributeString("id", this._rulebaseId);
					writer.WriteAttributeString("displayname", this.ClassName);
					writer.WriteAttributeString(xmlTagRuleDescription, this._description);
					// Mirrors the loader: the attribute is written only for JavaScript, and its
					// absence reloads as RuleExpression.
					if (this.RulebaseExpressionSyntax == ExpressionType.JavaScript)
					{
						writer.WriteAttributeString("expressionsyntax", xmlConstExpressionSyntaxJs);
					}

					// Base types and namespaces are written only when non-empty, and the loader
					// treats a missing element as an empty list.
					if (this.BaseTypes.Count > 0)
					{
						writer.WriteStartElement(xmlTagBaseTypes);
						foreach (var baseType in this.BaseTypes)
						{
							writer.WriteStartElement(xmlTagBaseType);
							writer.WriteString(baseType);
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}

					if (this.UsingNamespaces != null && this.UsingNamespaces.Count > 0)
					{
						writer.WriteStartElement(xmlTagUsing);
						foreach (var usedNamespace in this.UsingNamespaces)
						{
							writer.WriteStartElement(xmlTagNamespace);
							writer.WriteString(usedNamespace);
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}

                    this._WriteRevisions(writer);

					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Flush();
				}
			}
			catch (Exception ex)
			{
				msg = ex.Message;
				return false;
			}

			// Reached only after the writer is disposed without error, so a failed save leaves the
			// rulebase marked dirty.
			this._ClearDirtyFlag();
			this.Fire_RulebaseModifiedEvent(RulebaseEventTypes.RulebaseSaved);

			return true;
		}

		/// <summary>
		/// Writes the baseline inside a baseline element, then every other revision inside a
		/// revision element in Revisions order. This is the layout the loader expects, and it
		/// rebuilds revisions in that same document order.
		/// </summary>
		private void _WriteRevisions(XmlWriter writer)
		{
            writer.WriteStartElement("baseline");
            this._WriteRevision(this.BaselineRevision, writer);
            writer.WriteEndElement();

			foreach (var r in this.Revisions)
            {
                if (r != this.BaselineRevision)
                {
                    writer.WriteStartElement("revision");
                    writer.WriteAttributeString("revno", r.Id.ToString());
                    this._WriteRevision(r, writer);
                    writer.WriteEndElement();
                }
            }
        }

		/// <summary>
		/// Writes the description element first, then each recorded operation in order, so
		/// replaying them reproduces the revision.
		/// </summary>
		private void _WriteRevision(IRevision<Rulebase> rev, XmlWriter writer)
        {
            writer.WriteElementString(xmlTagRuleDescription, rev.Description);

            foreach (RevisionObject<Rulebase> revisionObject in rev.RevisionObjects)
            {
                revisionObject.WriteXML(writer);
            }
        }

		/// <summary>
		/// Saves using the filename defined already in the rulebase
		/// if the filename is not defined, returns false
		/// </summary>
		public bool Save(out string msg)
		{
			// msg starts out holding the missing-filename error and is overwritten by the other
			// overload when a filename exists.
			msg = "Filename is not defined for rulebase " + this.ClassName;
			if (string.IsNullOrEmpty(this.Filename))
			{
				return false;
			}
			return this.Save(Filename, out msg);
		}

		/// <summary>
		/// Returns null and changes nothing when the name is unknown. Consequents are removed from
		/// the predicate map first, while the object's position is still valid for IndexOf. Then it
		/// is removed from the list, later positions are shifted, and the name map is rebuilt. The
		/// event argument is the functional object, or null for other objects.
		/// </summary>
		internal RuleObject DeleteRuleObjectFromRuleObjectCache(string name)
		{
			RuleObject ruleObject = this.GetRuleObject(name);

			if (ruleObject == null)
			{
				return null;
			}

			var fn = ruleObject as FunctionalObject;

			if (fn != null)
			{
				this._DeleteConsequentsFromPredicateMap(fn);
			}

			this._RemoveRuleObject(ruleObject);
			this._RebuildRuleMap();

			this.Touch();

			this.Fire_RuleModifiedEvent(fn, new RuleEventArgs(fn, RuleEventTypes.RuleDeleted));

			return ruleObject;
		}

		/// <summary>
		/// Later entries move down by one, so every stored position above the removed one is
		/// decremented. Removing position 2 turns a list [4, 1, 3] into [3, 1, 2].
		/// </summary>
		void _RemoveRuleObject(RuleObject ruleObject)
		{
			var removedIndex = this._ruleVec.IndexOf(ruleObject);
			this._ruleVec.Remove(ruleObject);
			this._ruleMap.Remove(ruleObject.Name);

			foreach (var indices in this._predicateMap.Values)
			{
				for (int i = 0; i < indices.Count; i++)
				{
					if (indices[i] > removedIndex)
					{
						indices[i]--;
					}
				}
			}
		}

		/// <summary>
		/// If the current revision (or the baseline) still holds the add operation for this object,
		/// that operation is dropped, so the add and the delete cancel out. Otherwise a
		/// DeleteRuleObject is recorded. The method returns true whether or not the rule existed.
		/// </summary>
		public bool DeleteRule(string ruleName)
		{
			var ruleObject = this.DeleteRuleObjectFromRuleObjectCache(ruleName);

			if (ruleObject != null)
			{
				//See if we already have a revobject in this revision
				//that contains this ruleObject
                
				var revision = this.CurrentRevision as Revision<Rulebase>;
				if (revision == null)
				{
					revision = this.BaselineRevision;
				}

                var toRemove = revision.RevisionObjects.Where(ro => (ro is AddOrReplaceRuleObject) &&
					(ro as AddOrReplaceRuleObject).RuleObject != null &&
					(ro as AddOrReplaceRuleObject).RuleObject == ruleObject);

				if (toRemove.Count() > 0)
				{
                    //If so, then remove it from the revision rather than
                    //logging a delete operation for it
					revision.RemoveRevisionObjects(toRemove);
				}
				else
				{
					//Otherwise, this delete needs to be logged in the revision
					//that we can later serialize to disk and replay back
					revision.AddRevisionObject(new DeleteRuleObject(ruleName));
				}
			}

			return true;
		}

		/// <summary>
		/// Removes this object's position from each of its consequents' lists, and drops any key
		/// whose list becomes empty so HasRuleWithMangledName no longer reports it.
		/// </summary>
		void _DeleteConsequentsFromPredicateMap(FunctionalObject rule)
		{
			var ruleIndex = this._ruleVec.IndexOf(rule);
			foreach (NamedConsequent nc in rule.Consequents)
			{
				// remove the consequent from our named predicate map
				var mangledName = nc.MangledName;
				if (this._predicateMap.ContainsKey(mangledName))
				{
					var indices = this._predicateMap[mangledName];
					indices.Remove(ruleIndex);
					if (indices.Count == 0)
					{
						this._predicateMap.Remove(mangledName);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilt from scratch so every name maps to its current position after a removal.
		/// </summary>
		void _RebuildRuleMap()
		{
			this._ruleMap.Clear();
			for (int i = 0; i < this._ruleVec.Count; i++)
			{
				this._ruleMap.Add(this._ruleVec[i].Name, i);
			}
		}
		
		public string DisplayName
		{
			get
			{
				return this.ClassName;
			}
		}

		/// <summary>
		/// Clears variables and scope without recording a revision operation or calling Touch.
		/// </summary>
		public void ClearVariableDeclarations()
		{
			this._variables.Clear();
			this._scope = new Scope(TypeBindingScheme.None);
		}

		/// <summary>
		/// New declarations are public. The variable goes into the caches directly and an
		/// AddOrReplaceVardec is recorded without being applied again. A duplicate name throws from
		/// _AddRulebaseVariable.
		/// </summary>
		public Vardec AddVariableDeclaration(string varName, string varType)
		{
			Vardec variable = new Vardec(varName, varType);

			variable.IsPublic = true;
			this._AddRulebaseVariable(variable);

			var revision = this.CurrentRevision as Revision<Rulebase>;
			if (revision == null)
			{
				revision = this.BaselineRevision;
			}

			if (revision != null)
			{
				var op = new AddOrReplaceVardec(variable);
				revision.AddRevisionObject(op);
			}
			
			this.Touch();

			return variable;
		}

		/// <summary>
		/// Unlike AddVariableDeclaration, a duplicate name is silently ignored and nothing is
		/// recorded.
		/// </summary>
		public void AddVariable(Vardec variable)
		{
			if (!this._variables.ContainsKey(variable.VarName))
			{
				this._AddRulebaseVariable(variable);
				
				var revision = this.CurrentRevision as Revision<Rulebase>;
				if (revision == null)
				{
					revision = this.BaselineRevision;
				}

				if (revision != null)
				{
					var op = new AddOrReplaceVardec(variable);
					revision.AddRevisionObject(op);
				}
				
				this.Touch();
			}
		}

        /// <summary>
        /// Adds to the caches without recording a revision operation, for callers that already hold
        /// the operation.
        /// </summary>
        internal void AddRulebaseVariable(Vardec variable)
        {
            if (!this._variables.ContainsKey(variable.VarName))
            {
                this._AddRulebaseVariable(variable);
            }
        }

        /// <summary>
        /// For an existing variable, each null argument leaves that field unchanged. For an unknown
        /// oldName, a new public declaration named newName is created and recorded, and usage and
        /// comment are assigned even when null.
        /// </summary>
        public void UpdateVariableDeclaration(string oldName, string newName, string varType, string usage, bool? isPublic, string comment)
		{
			if (this._variables.ContainsKey(oldName))
			{
				Vardec vd = this._variables[oldName];
				if (newName != null)
				{
					vd.VarName = newName;
				}

				if (varType != null)
				{
					vd.VarTypeName = varType;
				}

				if (usage != null)
				{
					vd.Usage = usage;
				}

				if (isPublic != null)
				{
					vd.IsPublic = isPublic.Value;
				}

				if (comment != null)
				{
					vd.Comment = comment;
				}
			}
			else
			{
				Vardec vd = this.AddVariableDeclaration(newName, varType);
				vd.Usage = usage;

				if (isPublic != null)
				{
					vd.IsPublic = isPublic.Value;
				}

				vd.Comment = comment;
			}

			this.Touch();
		}

		/// <summary>
		/// Removes from both the dictionary and the scope, and records no revision operation.
		/// </summary>
		public void RemoveVariableDeclaration(string varName)
		{
			if (this._variables.ContainsKey(varName))
			{
				this._variables.Remove(varName);
				this._scope.RemoveVar(varName);
				this.Touch();
			}
		}

		#region Accessors

		internal List<FunctionalObject> GetRules(string mangledName)
		{
			List<FunctionalObject> ruleList = new List<FunctionalObject>();

			// The dictionary indexer throws KeyNotFoundException for an unknown name. Entries are
			// returned in priority order.
			var v = this._predicateMap[mangledName];
			if (v == null)
			{
				throw new ApplicationException("No rules found that correspond to the mangled predicate name " + mangledName);
			}

			foreach (int i in v)
			{
				var ro = this._ruleVec[i];

				if (ro is FunctionalObject)
				{
					var fn = ro as FunctionalObject;
					ruleList.Add(fn);
				}
			}

			return ruleList;
		}

		/// <summary>
		/// Appends to the caller's list rather than replacing it, so repeated calls accumulate. An
		/// unknown name leaves the list unchanged.
		/// </summary>
		public void FindRulesByManagledName(List<Rule> ruleList, string mangledName)
		{
			if (this._predicateMap.ContainsKey(mangledName))
			{
				var v = this._predicateMap[mangledName];

				foreach (int i in v)
				{
					var ro = this._ruleVec[i];

					if (ro is Rule)
					{
						ruleList.Add(ro as Rule);
					}
				}
			}
		}

		/// <summary>
		/// Same as the Rule overload but keeps every FunctionalObject, functions included.
		/// </summary>
		public void FindRulesByManagledName(List<FunctionalObject> ruleList, string mangledName)
		{
			if (this._predicateMap.ContainsKey(mangledName))
			{
				var v = this._predicateMap[mangledName];

				foreach (int i in v)
				{
					var ro = this._ruleVec[i];

					if (ro is FunctionalObject)
					{
						ruleList.Add(ro as FunctionalObject);
					}
				}
			}
		}

		public bool HasRuleWithMangledName(string mangledName)
		{
			var hasMangledName = false;

			// Also checks the count, although removal drops empty lists.
			if (this._predicateMap.ContainsKey(mangledName) &&
				this._predicateMap[mangledName].Count > 0)
			{
				hasMangledName = true;
			}

			return hasMangledName;
		}

		/// <summary>
		/// Does nothing for an unknown rule or an unchanged name, and only logs an error if the new
		/// name is taken. The rule keeps its position, so only the name map key changes. The
		/// predicate map is keyed by consequent names and is not touched.
		/// </summary>
		public void RenameRule(string ruleName, string newRuleName)
		{
			var rule = this.GetRule(ruleName);

			if (rule == null || ruleName == newRuleName)
			{
				return;
			}

			if (_ruleMap.ContainsKey(newRuleName))
			{
				LogUtility.Error(string.Format("Unable to rename rule {0} to {1}. Rule {1} already exists. Please choose another name", ruleName, newRuleName), rule, LogEventTypes.RuleEvent);
				return;
			}

			rule.RenameRule(newRuleName);
			int ruleIndex = this._ruleMap[ruleName];
			this._ruleMap.Remove(ruleName);
			this._ruleMap.Add(newRuleName, ruleIndex);
			this.Touch();
		}

		#endregion

        /// <summary>
        /// Every rule object is converted before the rulebase syntax changes, so objects added
        /// afterwards by _AddRule get the new syntax too.
        /// </summary>
        public void ConvertTo(ExpressionType newSyntax)
        {
            if (this.RulebaseExpressionSyntax != newSyntax)
            {
                foreach (RuleObject ruleObject in this.RuleObjects)
                {
                    ruleObject.ConvertTo(newSyntax);
                }
                this.RulebaseExpressionSyntax = newSyntax;
                this.Touch();
            }
            else
            {
                return;
            }
        }

		/// <summary>
		/// Cleared only here, and set again by the next Touch or MustRebuild.
		/// </summary>
		internal void BuildCompleted()
		{
			this._needsRebuild = false;
		}

		/// <summary>
		/// Fires only when events are enabled and someone has subscribed.
		/// </summary>
		internal void Fire_RulebaseModifiedEvent(RulebaseEventTypes eventType)
		{
			if (this._triggerEvents && this.RulebaseModifiedEvent != null)
			{
				var eventInfo = new RulebaseEventArgs(this, eventType);
				this.RulebaseModifiedEvent(this, eventInfo);
			}
		}

		internal void Fire_RuleModifiedEvent(RuleObject rule, RuleEventArgs eventInfo)
		{
			if (this.RuleModifiedEvent != null)
			{
				this.RuleModifiedEvent(rule, eventInfo);
			}
		}

		/// <summary>
		/// A known name keeps its position, and the new object takes the old one's slot. A new name
		/// goes through _AddRule, which indexes its consequents and calls Touch.
		/// </summary>
		internal void AddOrReplace(RuleObject ruleObject)
		{
			if (this._ruleMap.ContainsKey(ruleObject.Name))
			{
				var indx = this._ruleMap[ruleObject.Name];
				this._ruleVec[indx] = ruleObject;
			}
			else
			{
				this._AddRule(ruleObject);
			}
		}

		/// <summary>
		/// Gives the rulebase and every rule object new random ids, such as for a copy that must
		/// not share ids with its source. It does not call Touch.
		/// </summary>
		internal void RecreateIds()
		{
			var guid = Guid.NewGuid();
			this._rulebaseId = this._NewId(guid);
			foreach (RuleObject ruleObject in this.RuleObjects)
			{
				ruleObject.Id = Guid.NewGuid();
			}
		}

        #endregion

    }
}
