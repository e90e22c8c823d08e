using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using GALDALOR.Brix.Rules.Production;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
		
	/// <summary>
	/// The FunctionalObject abstract class extends the RuleObject class and provided the foundation for Rule and Function Types
	/// </summary>
	/// <remarks>
	/// Defines common rule object members including body, type, predicate  and more. FunctionalObject is called clause in everyday English and
	/// is the major reasoning concept in the RuleEngine. 
	/// </remarks>
	public abstract class FunctionalObject : RuleObject, IRule
	{
        #region Constructor, variables, properties and destructor
		
		public const int DefaultPriority = 0;
        
		private string _comment;
        private int	_priority;
        private string	_author;
        private string _authorDate;
        private string _source;
        private IPredicate	_premise;
        private List<Action>	_trueActions;
        private List<Action>	_falseActions;
        private List<Action> _preActions; // action list to be executed before a rule is evaluated
        private Dictionary<string, Vardec>	_variables; // local variable table
        private Dictionary<string, NamedConsequent> _consequents;
        private Scope _scope;
        private string _ruleDef;

		protected FunctionalObject( string ruleName ) : this( ruleName, Guid.NewGuid() )
		{}
        
		protected FunctionalObject(string ruleName, Guid oid) : base(ruleName, oid)
		{
            // A new rule starts active, with a premise that is always true and no actions, so
            // executing an empty rule reaches the true branch.
            IsActive = true; _premise = new AtomicPredicate("true");
            _trueActions = new List<Action>(); _falseActions = new List<Action>(); _preActions = new List<Action>();
            _consequents = new Dictionary<string, NamedConsequent>(); _variables = new Dictionary<string, Vardec>();
            _scope = new Scope(TypeBindingScheme.None);
            _source = string.Empty; _comment = string.Empty;
            _InitializeScope();
            SerializeAsRuleDef = false;
		}
        /// <summary>
        /// Initializes the scope variables. These are variables that are refered to by all the rules
        /// </summary>
        private void _InitializeScope()
        {
            // These names are reserved in every rule's scope. They are added again whenever the
            // scope is rebuilt.
            _scope.AddVar("__result__", "bool" );
            _scope.AddVar("__traceIsOn__", "bool" );
            _scope.AddVar("__tmpResult__", "bool" );
        }

        /// <summary>
        /// Gets a value indicating whether [serialize as rule def]. 
        /// Determines if the serialization routine should inject the original source as part of the serialization
        /// payload or whether it should reconstruct the source using the underlying components of the rule.
        /// </summary>
        /// <value>
        /// <c>true</c> if [serialize as rule def]; otherwise, <c>false</c>.
        /// </value>
        public bool SerializeAsRuleDef { get; private set; }

        /// <summary>
        /// Gets or sets the rule definition. This corresponds with the original source used to
        /// serialize the rule.
        /// </summary>
        /// <value>
        /// The rule definition.
        /// </value>
        public string RuleDefinition { 
            get
            {
                // Unless a definition was set directly, the script is rebuilt each time. ToScript
                // throws when RuleExpressionSyntax is not JavaScript.
                if (!SerializeAsRuleDef)
                {
                    var builder = new ScriptBuilder();
                    ToScript(builder, ExpressionType.JavaScript);
                    return builder.ToString();
                }

                return _ruleDef;
                
            }
            internal set
            {
                // Storing a definition switches serialization to the stored text for good; no code
                // here switches it back.
                _ruleDef = value; SerializeAsRuleDef = true;
            }
        }

		public string Comment { get{ return _comment; } set { _comment = value; Touch(); } }
        public string Source { get{ return _source; } set { _source = value; Touch(); } }
        public string Author { get { return _author; } set { _author = value; Touch(); } }
        public string AuthorDate { get { return _authorDate; } set { _authorDate = value; Touch(); } }
        public int Priority { get { return _priority; } set { _priority = value; Touch(); } }

        /// <summary>
        /// Gets or sets the premise.
        /// </summary>
        /// <value>
        /// The premise.
        /// </value>
        public IPredicate Premise { get { return _premise; } set { _premise = value; Touch(); } }

        /// <summary>
        /// Gets the consequents.
        /// </summary>
        /// <value>
        /// The consequents.
        /// </value>
        public ICollection<NamedConsequent> Consequents { get { return _consequents.Values; } }

		/// <summary>
		/// Gets the type resolution scope.  
		/// </summary>
		/// <value>
		/// The type resolution scope.
		/// </value>
		public IScope Scope { get { return _scope; } }

        /// <summary>
        /// Gets the consequent display string.
        /// </summary>
        /// <value>
        /// The consequent display string.
        /// </value>
        public string ConsequentDisplayString
        {
			get
			{ 
				string retstr = string.Empty;
				foreach (NamedConsequent namedConsequent in _consequents.Values)
				{
					if(retstr.Length > 0)
					{
						retstr += ",";
					}
					retstr += namedConsequent.GetNormalizedConsequent(RuleExpressionSyntax);
				}
				return retstr;
            }
		}

		/// <summary>
		/// Adds the named consequent.
		/// </summary>
		/// <param name="consequent">The consequent.</param>
		public void AddNamedConsequent(NamedConsequent consequent)
		{
			var mangledName = consequent.MangledName;
			// Dictionary.Add throws when a consequent with the same mangled name is already
			// present.
			_consequents.Add(mangledName, consequent );

            foreach (var vardec in consequent.InArgs)
            {
				// Each argument becomes a local variable unless the rule already has one with that
				// name. A copy is made so that the consequent and the variable table do not share
				// one Vardec.
				if (!_variables.ContainsKey(vardec.VarName))
				{
					Vardec tmpVardec = new Vardec(vardec.VarName, vardec.VarTypeName);
                    tmpVardec.Usage = vardec.Usage;
                    tmpVardec.Comment = vardec.Comment;
					AddVariable(tmpVardec);
				}
			}
            foreach (var vardec in consequent.OutArgs)
            {
				if (!_variables.ContainsKey(vardec.VarName))
				{
					Vardec tmpVardec = new Vardec(vardec.VarName, vardec.VarTypeName);
                    tmpVardec.Usage = vardec.Usage;
                    tmpVardec.Comment = vardec.Comment;
					AddVariable(tmpVardec);
				}
            }
			Touch();
		}

		/// <summary>
		/// Removes the named consequent.
		/// </summary>
		/// <param name="mangledName">Name of the mangled.</param>
		public void RemoveNamedConsequent(string mangledName)
		{
			if (_consequents.ContainsKey(mangledName))
			{
				var nc = _consequents[mangledName];

				// Every argument of the consequent is also removed from the rule's variables. That
				// includes variables that other consequents or expressions may still use.
				foreach (Vardec v in nc.Arguments)
				{
					RemoveVariableDeclaration(v.VarName );
				}
				_consequents.Remove(mangledName);
			}
		}

        /// <summary>
        /// Removes all named consequents.
        /// </summary>
        public void RemoveAllNamedConsequents()
        {
            //remove all the named consequents
            if (_consequents != null)
            {
				// The values are copied first, because RemoveNamedConsequent changes the
				// dictionary and that would break the enumeration.
				List<NamedConsequent> tmp = new List<NamedConsequent>(_consequents.Values);
				foreach (NamedConsequent nc in tmp )
				{
					RemoveNamedConsequent(nc.MangledName);
				}
			}
		}

        /// <summary>
        /// Add the specified action to the list of true branch actions
        /// </summary>
        /// <param name="action">Actions.</param>
        public void AddTrueAction( Action action )
        {
            _trueActions.Add( action );
            Touch();
        }

        /// <summary>
        /// Remove the specified action from the true actions list
        /// </summary>
        /// <param name="action">Actions.</param>
        public void RemoveTrueAction( Action action )
        {
            if (_trueActions.Contains(action)) {
				_trueActions.Remove(action);
			}
			Touch();
		}

        /// <summary>
        /// Remove all the actions from the true actions list
        /// </summary>
        public void RemoveAllTrueActions()
        {
            _trueActions.Clear();
            Touch();
        }

        /// <summary>
        /// Add the specified action from the false actions list
        /// </summary>
        /// <param name="action">Actions.</param>
        public void AddFalseAction( Action action )
        {
            _falseActions.Add( action );
            Touch();
        }

        /// <summary>
        /// Remove the specified action from the false action lst
        /// </summary>
        /// <param name="action">Actions.</param>
        public void RemoveFalseAction( Action action )
        {
			if (_falseActions.Contains(action)) {
				_falseActions.Remove(action);
			}
			Touch();
		}

        /// <summary>
        /// Remove all the actions from the false action list
        /// </summary>
        public void RemoveAllFalseActions()
        {
            _falseActions.Clear();
            Touch();
        }

        /// <summary>
        /// Add an action to the pre actions list. Pre actions are evaluated before the rule condition is evaluated,
        /// and can therfore drive the nature of the condition.
        /// </summary>
        /// <param name="action">Action.</param>
        public void AddPreAction( Action action )
        {
            _preActions.Add( action );
            Touch();
        }

        /// <summary>
        /// Remove action from the pre actions list
        /// </summary>
        /// <param name="action">Action.</param>
        public void RemovePreAction( Action action )
        {
			if (_preActions.Contains(action)) {
				_preActions.Remove(action);
			}
			Touch();
		}

        /// <summary>
        /// Remove all pre actions
        /// </summary>
        public void RemoveAllPreActions()
        {
            _preActions.Clear();
            Touch();
        }

        /// <summary>
        /// Gets the true actions.
        /// </summary>
        /// <value>
        /// The true actions.
        /// </value>
        public List<Action> TrueActions { get { return _trueActions; } }

        /// <summary>
        /// Gets the false actions.
        /// </summary>
        /// <value>
        /// The false actions.
        /// </value>
        public List<Action> FalseActions { get { return _falseActions; } }

        /// <summary>
        /// Gets the pre actions.
        /// </summary>
        /// <value>
        /// The pre actions.
        /// </value>
        public List<Action> PreActions { get { return _preActions; } }

        /// <summary>
        /// Determines whether the specified rule is valid. Not implemented at this time.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the specified rule is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool Validate() 
        { 
            return true;
        }
      
        /// <summary>
        /// Get the first consequent in the consequent list
        /// </summary>
        /// <value>The consequent.</value>
        public NamedConsequent Consequent
        {
            get
            {
                // "First" means the first value in dictionary enumeration order, which is not
                // guaranteed to be the order of insertion. Returns null when there are no
                // consequents.
                var it = _consequents.Values.GetEnumerator();
                NamedConsequent result = null;
                if (it.MoveNext())
                {
                    result = it.Current as NamedConsequent;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the variable from the variable list.
        /// </summary>
        /// <param name="varName">Name of the variable.</param>
        /// <returns>The variable declaration, or <c>null</c> if not found.</returns>
        public Vardec GetVariable(string varName)
        {
            if (_variables.ContainsKey(varName))
            {
                return _variables[varName];
            }
            return null;
        }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>The variables.</value>
        public ICollection<Vardec> Variables { get { return _variables.Values; } }

        /// <summary>
        /// Determines whether this instance has the variable
        /// </summary>
        /// <param name="varName">Name of the variable.</param>
        /// <returns>
        /// 	<c>true</c> if a variable by the given name exists;
        /// otherwise, <c>false</c>.
        /// </returns>
        public bool HasVariable( string varName )
        {
            return _variables.ContainsKey( varName );
        }
		public void AddVariable( Vardec variable )
        {
            if (! _variables.ContainsKey(variable.VarName))
            {
                _variables.Add(variable.VarName, variable);
				// The variable is added to both the table and the type scope. A name that already
				// exists is ignored and the first declaration is kept.
				_scope.AddVar(variable);
				Touch();
            }
        }
        public void RemoveAllVariableDeclarations()
        {
            // The scope is rebuilt rather than cleared, so the built-in scope variables come back
            // and the variables the user declared are dropped.
            _variables = new Dictionary<string, Vardec>();
            _scope = new Scope(TypeBindingScheme.None);
            _InitializeScope();
            Touch();
        }

        /// <summary>
        /// Internal method used to load the xml content
        /// </summary>
        /// <param name="rulebase">The owning rulebase.</param>
        /// <param name="ruleElement">The rule element.</param>
        protected override void LoadXMLContent(Rulebase rulebase, XmlElement ruleElement)
        {
            string ruleName = Name;
            var priorityNode = ruleElement.SelectSingleNode("priority" );
			int priority = 0;
			// The syntax is taken from the rulebase before any actions or premise are parsed,
			// because they are parsed in this syntax.
			RuleExpressionSyntax = rulebase.RulebaseExpressionSyntax;
            if (priorityNode != null)
            {
                // Priority is read as an integer first and then as an en-US decimal, which is
                // rounded by Convert.ToInt32 with banker's rounding: "2.5" gives 2 and "3.5" gives
                // 4. Text that fails both parses leaves the priority at 0.
                bool success = int.TryParse(priorityNode.InnerText, out priority);
                if (!success)
                {
                    double result;
                    success = double.TryParse(priorityNode.InnerText, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat, out result);
                    if (success)
                    {
                        priority = Convert.ToInt32(result);
                    }
                }
            }
            Priority = priority;
            var authorNode = ruleElement.SelectSingleNode("author" );
            if (authorNode != null) Author = authorNode.InnerText;
            authorNode = ruleElement.SelectSingleNode("authordate");
            if (authorNode != null) AuthorDate = authorNode.InnerText;
            var sourceNode = ruleElement.SelectSingleNode("source" );
            if (sourceNode != null) Source = sourceNode.InnerText;
            var commentNode = ruleElement.SelectSingleNode("comment" );
            if (commentNode != null) Comment = commentNode.InnerText;
            var descNode = ruleElement.SelectSingleNode("description" );
            if (descNode != null) Description = descNode.InnerText;


			// Shares the rulebase's list of typed fields, so that expressions in this rule resolve
			// field types the same way the rulebase does.
			Scope.TypedFieldsList = rulebase.Scope.TypedFieldsList;

			//parse the xml consequents list and arguments
            try
            {
                foreach (XmlNode consequent in ruleElement.SelectNodes("consequent/named"))
                {
					// load and add the named consequent
					var nc = Rulebase.LoadNamedConsequentFromDOM(this, consequent);
					AddNamedConsequent(nc );
                }

            }
            catch (Exception e)
            {
				var strerr = "Failed to load the consequent of rule " + ruleName + " in rulebase " + rulebase.DisplayName + ". " + e.Message;
				throw new ApplicationException(strerr , e );
            }

            // now load the premise from the rule file and place in the premise var
            var premiseNode = ruleElement.SelectSingleNode("premise" );
            // A rule with no premise element is rejected. Consequents are loaded before this
            // check, so a failure here leaves a partly loaded rule.
            if ( premiseNode == null)
            {
                throw new ApplicationException("Rule " + ruleName + " in rulebase " + rulebase.DisplayName + ": Missing premise");
            }

            try
            {
                rulebase.LoadPremiseFromDOM( this, premiseNode );
            }
            catch (Exception e )
            {
				var strErr = "Failed to load the premise of rule " + ruleName + " in rulebase " + rulebase.DisplayName + ". " + e.Message;
				throw new ApplicationException(strErr, e );
            }
        }

        /// <summary>
        /// Sets the premise to the specified premise tree structure.
        /// </summary>
        /// <param name="predicate">Predicate tree.</param>
        /// <returns>
        /// <c>true</c> if the premise was set; otherwise, <c>false</c>.
        /// </returns>
        public bool SetPremise(IPredicate predicate)
        {
            try
            {
                // Setting the property only assigns the value and calls Touch. The result is false
                // only when Touch throws.
                Premise = predicate;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds an argument to the consequent. This always adds it to the last named consequent.
        /// </summary>
        /// <param name="varName">Name of the variable.</param>
        /// <param name="varType">Type of the variable.</param>
        /// <param name="argDirection">The arg direction.</param>
        public void AddConsequentArgument(string varName, string varType, ParameterAttributes argDirection)
        {
            Vardec dec = new Vardec(varName, varType, argDirection);

			string lastnamedconsequent = "";
            foreach (String key in _consequents.Keys)
            {
				lastnamedconsequent = key;
			}
			// Dictionary keys come back in no guaranteed order. "Last" here is whatever key the
			// enumeration visits last. With no consequents the lookup on an empty key throws
			// KeyNotFoundException.
			var namedConsequent = _consequents[lastnamedconsequent];

			// add the argument to the last consequent
			namedConsequent.AddArg(dec);
            // also add it as a visible variable
            AddVariable(dec );
        }

        /// <summary>
        /// Adds a variable declaration to the rule's local variable list.
        /// </summary>
        /// <param name="varName">Name of the variable.</param>
        /// <param name="varType">Type of the variable.</param>
        /// <returns>The new variable declaration.</returns>
        /// <seealso cref="UpdateVariableDeclaration"/>
        public Vardec AddVariableDeclaration(string varName, string varType)
        {
            Vardec dec = new Vardec(varName, varType);
            AddVariable(dec );
            return dec;
        }

        /// <summary>
        /// Updates the variable declaration.
        /// </summary>
        /// <param name="oldName">Old name. If not found then is added</param>
        /// <param name="newName">New name.</param>
        /// <param name="varType">Type of the var.</param>
        /// <param name="usage">The usage.</param>
        /// <param name="isPublic">if set to <c>true</c> [is public].</param>
        /// <param name="comment">The comment.</param>
		public void UpdateVariableDeclaration(string oldName, string newName, string varType, string usage, bool? isPublic, string comment)
        {
            if (_variables.ContainsKey(oldName))
            {
                if (oldName != newName)
                {
					// After a rename the declaration is looked up by newName. This throws if the
					// rename did not move the variable, for example when oldName is an argument of
					// a consequent other than the first.
					RenameRuleVariableOrArgument(oldName, newName);
                }
                Vardec dec = _variables[newName];
                if (varType != null)
                {
                    dec.VarTypeName = varType;
                }
                if (usage != null)
                {
                    dec.Usage = usage;
                }
                if (isPublic.HasValue)
                {
                    dec.IsPublic = isPublic.Value;
                }
                if (comment != null)
                {
                    dec.Comment = comment;
                }
			}
			else
			{
				// A missing oldName adds newName instead of failing. Here usage and comment are
				// set even when null, unlike in the update branch, where null means "keep the
				// current value".
				var decl = AddVariableDeclaration(newName, varType);
				decl.Usage = usage;
				if (isPublic.HasValue) decl.IsPublic = isPublic.Value;
				decl.Comment = comment;
			}
			Touch();
        }

        /// <summary>
        /// Removes the variable declaration from the rule variable list
        /// </summary>
        /// <param name="varName">Name of the variable.</param>
		public void RemoveVariableDeclaration(string varName)
        {
			if (_variables.ContainsKey(varName))
            {
                _variables.Remove(varName);
				// Removal also has to reach the scope, or the type binding would still resolve the
				// old name.
				_scope.RemoveVar(varName);
				Touch();
			}
        }

        /// <summary>
        /// Adds a pre rule  action which calculates a value for the rule
        /// </summary>
        /// <param name="actionStr">Action string.</param>
        public void AddPreAction( string actionStr)
        {
            var predA = new Action( actionStr, RuleExpressionSyntax );
            AddPreAction( predA );
        }

        /// <summary>
        /// Adds a true action.
        /// </summary>
        /// <param name="actionStr">Action string.</param>
        public void AddTrueAction( string actionStr)
        {
            var predA = new Action( actionStr, RuleExpressionSyntax );
            AddTrueAction( predA );
        }

        /// <summary>
        /// Add a false action to the rule
        /// </summary>
        /// <param name="actionStr">Action string.</param>
        public void AddFalseAction( string actionStr)
        {
            var action = new Action(actionStr, RuleExpressionSyntax);
			AddFalseAction(action);
        }

        /// <summary>
        /// Sets how Action parsing is done after the serialized rule is loaded.  If this property is set to <c>true</c> 
        /// then expression parsing will be preformed on all Action objects.  If set to <c>false</c> the expression parsing
        /// will will occur when the <see cref="ExpressionParserBase"/> is <see cref="ExpressionParserBase.DefaultParseMode"/> is set to 
        /// <see cref="ParseMode.OnDemand"/>.
        /// </summary>
        /// <value>
        /// <c>true</c> to parse Action's on parse; otherwise on demand.
        /// </value>
        public bool PerformExpressionParsingOnActions
		{
			set
			{
				// The name says preaction, but this loop walks the true actions. Turning parsing
				// on re-parses each action straight away in the rule's current syntax.
				foreach (Action preaction in this.TrueActions)
				{
					preaction.PerformExpressionParsing = value;
					if (value)
					{
                        preaction.ParseExpression(preaction.Expression, RuleExpressionSyntax);
					}
				}
				foreach (Action preaction in this.FalseActions)
				{
					preaction.PerformExpressionParsing = value;
					if (value)
					{
                        preaction.ParseExpression(preaction.Expression, RuleExpressionSyntax);
					}
				}
				foreach (Action preaction in this.PreActions)
				{
					preaction.PerformExpressionParsing = value;
					if (value)
					{
                        preaction.ParseExpression(preaction.Expression, RuleExpressionSyntax);
					}
				}

			}
		}
        
		public void RenameRuleVariableOrArgument( string varName, string newVarName)
        {
            // check if it is a variable or an argument so that we can implement the
            // proper logic.
            if ( Consequent != null && Consequent.HasArg(varName) )
            {
				RenameConsequentArgument(varName, newVarName);
            }
            else // it is a variable
            {
				RenameRuleVariable(varName, newVarName);
            }
        }

		
		public void RenameRuleVariable(string varName, string newVarName )
        {
			// rename it all referencing actions including premise, pre actions, true actions, false actions
            if (HasVariable(varName))
            {
                // find the variable in the variables list
				Vardec vardec = _variables[varName];
				// The variable is removed and added again, so that both the dictionary key and the
				// scope entry move to the new name. Changing only VarName would leave it stored
				// under the old key.
				RemoveVariableDeclaration(varName);
                vardec.VarName = newVarName;
				AddVariable(vardec);
                // find all the references in the remaining paramaters
				RenameVariableInRuleExpressions(varName, newVarName);

                Touch();
            }
        }

        public void RenameVariableInRuleExpressions( string varName, string newVarName )
		{
			// actions
			_RenameActions(varName, newVarName, this._preActions);
			_RenameActions(varName, newVarName, this._trueActions);
			_RenameActions(varName, newVarName, this._falseActions);

			//predicate
            IObjectEdit<IPredicate> editTarget = this._premise as IObjectEdit<IPredicate>;
			editTarget.EditObject( new Edit<IPredicate>(this._EditPremiseAction), new Change<string>( varName, newVarName ) );
		}


		/// <summary>
		/// This is the function that is passed to the premise object to perform the edit on 
		/// all the variable occurances in the premise. It is a recursive method.
		/// </summary>
		/// <param name="targetPredicate"></param>
		/// <param name="value"></param>
		private void _EditPremiseAction( IPredicate targetPredicate, object value )
		{
			
			Change<string> change = value as Change<string>;
			string oldName = change.OldValue;
			string newName = change.NewValue;

			if (targetPredicate is AtomicPredicate)
			{
				// base case of one predicate with 1 expression

				AtomicPredicate atomicPred = targetPredicate as AtomicPredicate;
                atomicPred.Expression.RenameVariable(oldName, newName);
                // Keeps the stored text in step with the edited expression tree, so that
                // serialization and PredicateText show the new name.
                atomicPred.ExpressionString = atomicPred.Expression.Expression;
			}
			else if (targetPredicate is NamedPredicate)
			{
			    NamedPredicate namedPred = targetPredicate as NamedPredicate;
			    foreach (Argument expr in namedPred.Arguments)
			    {
			        expr.RenameVariableInExpression(oldName, newName);
				}
			}
			else if (targetPredicate is QuantificationPredicate)
			{
				// complex case where we have to consider both conditional and scoped sub predicates
				QuantificationPredicate quantPredicate = targetPredicate as QuantificationPredicate;
				// Renames inside the quantifier's own expression and its bound variable name, then
				// recurses into the conditional sub-predicate. Sub-predicates that are not
				// editable are skipped.
				quantPredicate.RenameVariableInExpression( oldName, newName);
				if (quantPredicate.VarName == oldName)
				{
					quantPredicate.VarName = newName;
				}
				IObjectEdit<IPredicate> editTarget = quantPredicate.Conditional as IObjectEdit<IPredicate>;
				if (editTarget != null)
				{
					editTarget.EditObject(new Edit<IPredicate>(this._EditPremiseAction), value);
				}
			}
		}
        
		public void RenameConsequentArgument( string argName, string newArgName)
        {
            // this is the list of the first and main named consequent
            NamedConsequent nc = this.Consequent;

            if (nc != null)
            {
				foreach (Vardec arg in nc.Arguments)
				{
					if (arg.VarName == argName)
					{
						// The argument is renamed on the consequent first. RenameRuleVariable then
						// moves the matching local variable, if there is one, and rewrites every
						// expression that uses the old name.
						arg.VarName = newArgName;
						this.RenameRuleVariable(argName, newArgName );
						break;
					}
				}
            }
			Touch();
		}
		public virtual string ToScript(ScriptBuilder scriptBuilder, ExpressionType scriptSyntax )
		{
            // Only the rule's own syntax can be written out. Convert the rule with ConvertTo first
            // to get another syntax.
            if (RuleExpressionSyntax != scriptSyntax)
            {
                var notsupportmessage = string.Format("Unable to generate script with {0} syntax, because the rule is in {1}", scriptSyntax, RuleExpressionSyntax);
                LogUtility.Error( notsupportmessage, this, LogEventTypes.RuleEvent );
                throw new NotSupportedException(notsupportmessage);
            }
			// Construct the script for this rule
            scriptBuilder.AppendLine("RuleDef").AppendLine("{");
			scriptBuilder.CurrentIndentationLevel += 1;
		    // Throws NullReferenceException when the rule has no consequent, since the name,
		    // public flag and arguments all come from the first consequent.
		    scriptBuilder.AppendFormat("Name = \"{0}\";", this.Name).NewLine()
		        .AppendFormat( "IsPublic = {0};", this.Consequent.IsPublic ? "true" : "false").NewLine()
		        .AppendFormat( "Priority = {0};",this.Priority).NewLine().NewLine();

			var rulename = this.Consequent.Name;
            scriptBuilder.AppendFormat("function {0}( ", rulename);

			int count = 0;
			string typeString;

			foreach (var arg in Consequent.Arguments)
			{
				if (count > 0)
				{
                    scriptBuilder.Append(", ");
				}
				typeString = arg.VarTypeName;
				// check for [out] Entity Name1
				if (arg.Attributes == ParameterAttributes.Out)
				{
                    scriptBuilder.Append("out ");
				}
                scriptBuilder.AppendFormat("{0}:{1}", arg.VarName, typeString);

				count++;
			}
            
            scriptBuilder.Append(" )").NewLine();
			scriptBuilder.AppendLine("{");
			scriptBuilder.CurrentIndentationLevel += 1;
			

			scriptBuilder.AppendLine("// Local rule variables");
			foreach (var val in this._variables)
			{
				var varDecl = val.Value;
				// Only plain locals are declared here. Variables that carry parameter attributes
				// are consequent arguments and already appear in the signature.
				if (varDecl.Attributes == 0)
				{
                     scriptBuilder.AppendLine( string.Format("var {0}:{1};", varDecl.VarName, varDecl.VarTypeName));
				}
			}

            // render the pre actions
            scriptBuilder.AppendLine("// Pre actions");
            foreach( var action in PreActions ) {
                if (action.ActionExpression is JavaScriptExpression)
                {
                    ((JavaScriptExpression) action.ActionExpression).ToScript(scriptBuilder);
                }
                else
                {
                    scriptBuilder.AppendFormat("{0}", action.Expression);
                }
                // A semicolon is added only when the rendered text does not already end in one, so
                // the output never has ";;".
                if(scriptBuilder.LastChar != ';')
                    scriptBuilder.Append(";");
                scriptBuilder.NewLine();
            }
            scriptBuilder.NewLine();

            scriptBuilder.AppendLine("// Premise");
            scriptBuilder.Append("if( ");
            this.Premise.ToScript(scriptBuilder, scriptSyntax);
            scriptBuilder.Append(" )").NewLine();
			

			// An empty true branch still writes "{}", so the if statement stays valid. The else
			// part is written only when there are false actions.
			if (this.TrueActions.Count > 0)
			{
			    scriptBuilder.AppendLine("{");
			    scriptBuilder.CurrentIndentationLevel += 1;

			    scriptBuilder.AppendLine("// True actions");
				foreach (var action in this.TrueActions)
				{
                    if (action.ActionExpression is JavaScriptExpression)
                    {
                        ((JavaScriptExpression)action.ActionExpression).ToScript(scriptBuilder);
                    }
                    else
                    {
                        scriptBuilder.AppendFormat("{0}", action.Expression);
                    }
                    if (scriptBuilder.LastChar != ';')
                        scriptBuilder.Append(";");
                    scriptBuilder.NewLine();
				}
			    scriptBuilder.CurrentIndentationLevel -= 1;

			    scriptBuilder.AppendLine("}");
			}
			else
			{
			    scriptBuilder.AppendLine("{");
			    scriptBuilder.AppendLine("}");
			}

			if (this.FalseActions.Count > 0)
			{
		        scriptBuilder.AppendLine("else");
		        scriptBuilder.AppendLine("{");
                scriptBuilder.CurrentIndentationLevel += 1;
                scriptBuilder.AppendLine("// False actions");
				foreach (var action in this.FalseActions)
				{
                    if (action.ActionExpression is JavaScriptExpression)
                    {
                        ((JavaScriptExpression)action.ActionExpression).ToScript(scriptBuilder);
                    }
                    else
                    {
                        scriptBuilder.AppendFormat("{0}", action.Expression);
                    }
                    if (scriptBuilder.LastChar != ';')
                        scriptBuilder.Append(";");
                    scriptBuilder.NewLine();
				}
                scriptBuilder.CurrentIndentationLevel -= 1;
                scriptBuilder.AppendLine("}");
			}
            // The two closing levels undo the increments for the function body and the RuleDef
            // block. They must stay in step with the two "+= 1" steps above, and the true and
            // false blocks balance their own levels.
            scriptBuilder.CurrentIndentationLevel -= 1;
            scriptBuilder.AppendLine("};");
            scriptBuilder.CurrentIndentationLevel -= 1;
            scriptBuilder.AppendLine( "};");
			return scriptBuilder.ToString();
        }

        /// <summary>
        /// Converts the rule to the new syntax and rewrites the rule premise, consequent and actions based on the new
        /// syntax type.
        /// </summary>
        /// <param name="newSyntax">
        /// The new expression syntax type
        /// </param> 
        /// <exception cref="SerializationException">
        /// Thrown when there a problem encountered parsing the rule's content within the current syntax type.
        /// </exception>
        internal override void ConvertTo(ExpressionType newSyntax)
        {
            if (RuleExpressionSyntax == newSyntax)
                return;

            var expressionTranslator = ExpressionConverter.NewConverter(this.RuleExpressionSyntax, newSyntax);
            // Convert the premise
            if (Premise is IObjectEdit<IPredicate>)
            {
                var premiseEditor = this.Premise as IObjectEdit<IPredicate>;

                // Only a premise that supports editing is converted. The syntax is switched last,
                // so a converter that throws leaves the rule marked with its old syntax.
                premiseEditor.EditObject(new Edit<IPredicate>((p, o) => expressionTranslator.ConvertPredicate(p)), null);
            }

            // Convert the actions
            foreach (var action in PreActions)
            {
                expressionTranslator.ConvertAction(action);
            }
            foreach (var action in this.TrueActions)
            {
                expressionTranslator.ConvertAction(action);
            }
            foreach (var action in this.FalseActions)
            {
                expressionTranslator.ConvertAction(action);
            }

            RuleExpressionSyntax = newSyntax;
        }

        /// <summary>
        /// Gets the rule expression syntax type that is used to convert the rule expression content to and from the JavaScript representation.
        /// </summary>
        /// <value>
        /// The rule expression syntax type.
        /// </value>
        public ExpressionType RuleExpressionSyntax { get; internal set; }

        // Auxiliary convenience routine to simplify refactoring functions
        private void _RenameActions(string varName, string newVarName, List<Action> actions)
        {
			foreach (var action in actions)
			{
                action.ActionExpression.RenameVariable(varName, newVarName);
				action.PerformExpressionParsing = false;
                action.ParseExpression(action.ActionExpression.Expression, RuleExpressionSyntax);
				action.PerformExpressionParsing = true;
			}

        }

        /// <summary>
        /// Gets or sets the name of the method.
        /// </summary>
        /// <value>
        /// The name of the method.
        /// </value>
        internal string MethodName { get; set; }

        /// <summary>
        /// Gets or sets the compiled rule delegate.
        /// </summary>
        /// <value>
        /// The rule delegate.
        /// </value>
        internal Delegate RuleDelegate { get; set; }

        /// <summary>
        /// Binds the compiled rule to the rule.
        /// </summary>
        /// <param name="ruleEngine">The rule engine.</param>
        /// <param name="delegateType">The delegate type.</param>
        internal void BindRule(RuleEngine ruleEngine, Type delegateType)
        {
            // Binding runs only once. A rule that already has a delegate, or that never got a
            // compiled method name, is left alone, so calling this again after a recompile does
            // not rebind it.
            if (RuleDelegate != null || string.IsNullOrEmpty(MethodName))
                return;

            RuleDelegate = ruleEngine.BindConsequent(MethodName, delegateType);
            
        }
	#endregion  Constructor, variables, properties and destructor

        #region Methods
        #region IRule  Members

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive { get; set; }

        /// <summary>
        /// Executes the rule with the specified reference.
        /// </summary>
        /// <param name="o">The reference.</param>
        /// <returns>
        /// True if the rule produced a result
        /// </returns>
        public bool Execute(object o)
        {
            // A rule that has not been bound reports false, which is the same as a rule whose
            // condition did not hold.
            if (RuleDelegate == null)
                return false;

            bool result;

            try
            {
                var returnResult = RuleDelegate.DynamicInvoke(o);

                // A delegate that returns a non-bool value or void still counts as "produced a
                // result", because only a bool return can report false.
                if (returnResult is bool)
                {
                    result = (bool)returnResult;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                // Rethrowing with "throw e" resets the stack trace to this method, so the trace no
                // longer shows where inside the compiled rule the failure began.
                throw e;
            }

            return result;

        }

        public GALDALOR.Brix.Rules.Production.IDeclaration RulePremise
        {
            get { return new PremiseDeclaration(this); }
        }

        public IEnumerable<IDeclaration> Actions
        {
            get
            {
                // Only the true actions are given as declarations; pre and false actions are not
                // included.
                foreach (var action in _trueActions)
                {
                    yield return new ActionDeclaration(action);
                }
                
            }
        }

        private class PremiseDeclaration : GALDALOR.Brix.Rules.Production.IDeclaration
        {
            private FunctionalObject _rule;
            internal PremiseDeclaration(FunctionalObject rule)
            {
                _rule = rule;
            }

            #region IDeclaration Members


            public string Expression
            {
                get { return _rule.Premise.PredicateText; }
            }

            #endregion
        }

        private class ActionDeclaration : IDeclaration
        {
            private Action _action;
            internal ActionDeclaration(Action action)
            {
                _action = action;
            }
            #region IDeclaration Members


            public string Expression
            {
                get { return _action.Expression; }
            }

            #endregion
        }
        #endregion
        #endregion Methods
	}
}
