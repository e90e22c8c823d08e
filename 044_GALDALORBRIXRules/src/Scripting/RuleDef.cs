using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Scripting
{
    /// <summary>
    /// A RuleDef structure defines a rule which can be transified to a Rule object.
    /// </summary>
    /// 
    public class RuleDef : IBlockExecution
    {
        /// <summary>
        /// Standard ctor
        /// </summary>
        /// 
        public RuleDef()
        {
            // Name starts empty rather than null, so the error messages below that format it never
            // print a null name before a definition has been evaluated.
            Name = string.Empty;
            IsPublic = false;
            _ruleVariables = new List<Vardec>();
            Priority = RulePriority.Normal;
            // Setting ReturnType through the property also sets ReturnTypeName, so the next line
            // overwrites "Boolean" with the script keyword "bool".
            ReturnType = typeof(bool);
            ReturnTypeName = "bool";
        }

        /// <summary>
        /// Flag marking if rule is public.
        /// </summary>
        /// 
        public bool IsPublic { get; set; }

        /// <summary>
        /// Name of rule definition.
        /// </summary>
        /// 
        public string Name { get; set; }

        /// <summary>
        /// Rule description
        /// </summary>
        /// 
        public string Description { get; set; }

        /// <summary>
        /// Priority of rule {-1, 0, 1} = [Low, Medium, High]
        /// </summary>
        /// 
        public int Priority { get; set; }

        /// <summary>
        /// Place-holder property for source string property. This is part of
        /// the transient state of the rule definition.
        /// </summary>
        /// 
        public string Source { get; set; }

        private Type _returnType;

        /// <summary>
        /// General return type for rule. Derived from the single return type declaration
        /// associated with a rule function. The returned type of functions are used to
        /// declare the conclusion in the associated forward-chaining rule.
        /// </summary>
        /// 
        public Type ReturnType
        {
            // Assigning null throws on the next line's _returnType.Name, so ReturnType must always
            // be given a real type.
            get { return _returnType;}
            set
            {
                _returnType = value;
                // ReturnTypeName follows the CLR short name, for example typeof(int) gives
                // "Int32", not the script keyword.
                ReturnTypeName = _returnType.Name;
            }
        }

        /// <summary>
        /// Return type name
        /// </summary>
        /// 
        public string ReturnTypeName { get; private set; }

        private string _consequentName;

        /// <summary>
        /// The conclusion name.
        /// </summary>
        /// 
        public string ConsequentName
        {
            get { return _consequentName; }
            internal set { _consequentName = value; }
        }

        /// <summary>
        /// Function arguments (FunctionArgument)
        /// </summary>
        /// 
        public IList<FunctionArgument> Arguments
        {
            get
            {
                // Arguments is null until EvaluateBlock has found a function declaration.
                if (_function == null) return null;
                return _function.FunctionArguments;
            }
        }

        /// <summary>
        /// Rule variables. Declared variables in a rule.
        /// </summary>
        /// 
        public IList<Vardec> Variables
        {
            get
            {
                return _ruleVariables;
            }
        }

        //
        // All of the below are transient properties that do NOT get loaded from
        // the rule definition
        //

        private Element _preActions;
        private Element _trueActions;
        private Element _falseActions;
        private Element _premise;
        private IFunctionExpression _function;
        private List<Vardec> _ruleVariables;

        /// <summary>
        /// Create an actual instance of a rule using the information in the rule definition.
        /// </summary>
        /// 
        /// <returns>A new rule instance.</returns>
        /// 
        public FunctionalObject CreateRule()
        {
            // Without a function there is no consequent name or argument list, so no rule can be
            // built; the error is logged before it is thrown.
            if (_function == null)
            {
                string msgErr = string.Format("Rule definition {0} has no executable part. Unable to create rule", Name);
                LogUtility.Error(msgErr, this, LogEventTypes.RuleEvent);
                throw new ApplicationException(msgErr);
            }

            NamedConsequent conc = new NamedConsequent(_consequentName);
            foreach(FunctionArgument f in _function.FunctionArguments)
            {
                // args can be variables or numbers
                conc.AddArg(new Vardec(f.Name, f.TypeName, f.Attributes));
            }

            FunctionalObject r;

            // A bool return type gives a plain rule; any other return type gives a function whose
            // conclusion carries that type name.
            if (ReturnType.Equals(typeof(bool)))
            {
                r = Rulebase.CreateRule(Name, conc, Description, IsPublic);
            }
            else
            {
                // Conclusion is a function call fCall(return-type, args)
                conc.Type = ReturnTypeName;
                r = Rulebase.CreateFunction(Name, conc, Description, IsPublic);
            }

            // Variables include both those declared inside the function and the context's local
            // variables collected in EvaluateBlock.
            foreach(Vardec v in _ruleVariables)
            {
                r.AddVariable(v);
            }

            // ==========================================================================================
            // Determine premise and actions parts
            // ==========================================================================================

            // Check if premise exists.
            if (_premise != null)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_premise);
                IPredicate pred = new AtomicPredicate(exp);
                r.SetPremise(pred);
            }
            
            // Check if there are any "pre-actions..."
            if (_preActions !=null && string.IsNullOrEmpty(_preActions.Expression)==false)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_preActions);
                Action a = new Action(exp);
                r.AddPreAction(a);
            }

            // Check if there are any "true-actions..."
            if (_trueActions != null)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_trueActions);
                Action a = new Action(exp);
                r.AddTrueAction(a);
            }

            // Check if there are any "false-actions..."
            if (_falseActions != null)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_falseActions);
                Action a = new Action(exp);
                r.AddFalseAction(a);
            }

            r.Priority = Priority;
            r.Source = Source;
            return r;
        }

        /// <summary>
        /// Create a ProductionRule object from a rule definition
        /// </summary>
        /// <returns>A ProductionRule object</returns>
        /// 
        public ProductionRule CreateProductionRule()
        {
            // A production rule is split into two functional objects: the premise rule and the
            // action rule, with the consequents named by pr.PremiseId and pr.ActionId.
            ProductionRule pr = new ProductionRule { Name = this.Name };

            if (_function == null)
            {
                string msgErr = string.Format("Rule definition {0} has no executable part. Unable to create rule", Name);
                LogUtility.Error(msgErr, this, LogEventTypes.RuleEvent);
                throw new ApplicationException(msgErr);
            }

            // Only a single-argument function can become a production rule; any other count
            // returns null instead of throwing, so callers must check for null.
            if (this._function.FunctionArguments.Count() != 1)
            {
                return null;
            }

            
            // ==========================================================================================
            // Create full rule:
            // ==========================================================================================

            string premiseFunctionId = pr.PremiseId;
            string actionFunctionId = pr.ActionId;
            FunctionalObject ruleObj;

            // An action rule returns the right side of a production rule
            // <premiseOut> --> <actionOut>
            NamedConsequent conc = new NamedConsequent(premiseFunctionId);

            // for a production rule, there should ONLY be one argument in
            foreach(FunctionArgument f in _function.FunctionArguments)
            {
                // args can be variables or numbers
                conc.AddArg(new Vardec(f.Name, f.TypeName, f.Attributes));
            }

            if (ReturnType.Equals(typeof(bool)))
            {
                ruleObj = Rulebase.CreateRule(Name, conc, Description, IsPublic);
            }
            else
            {
                // Conclusion is a function call fCall(return-type, args)
                conc.Type = ReturnTypeName;
                ruleObj = Rulebase.CreateFunction(Name, conc, Description, IsPublic);
            }

            foreach(Vardec v in _ruleVariables)
            {
                ruleObj.AddVariable(v);
            }

            // ==========================================================================================
            // Determine premise and actions parts
            // ==========================================================================================

            // Check if premise exists.
            if (_premise != null)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_premise);
                IPredicate pred = new AtomicPredicate(exp);
                ruleObj.SetPremise(pred);
            }

            // Check if there are any "pre-actions..."
            if (_preActions != null && !string.IsNullOrEmpty(_preActions.Expression))
            {
                JavaScriptExpression exp = new JavaScriptExpression(_preActions);
                Action a = new Action(exp);
                ruleObj.AddPreAction(a);
            }

            // The premise rule gets the premise and pre-actions only; true actions go to the
            // separate action rule built below.
            ruleObj.Priority = Priority;

            // place in ProductionRule object
            pr.PremiseRule = ruleObj;

           // handle action portion...
            // all "true actions" being copied into a the premise of an action 
            // function

            conc = new NamedConsequent(actionFunctionId);

            // for a production rule, there should ONLY be one argument in
            foreach(FunctionArgument f in _function.FunctionArguments)
            {
                // args can be variables or numbers
                conc.AddArg(new Vardec(f.Name, f.TypeName, f.Attributes));
            }

            // The action rule reuses the same name, description and return type, but carries no
            // variables, premise, pre-actions or false actions.
            if (ReturnType.Equals(typeof(bool)))
            {
                ruleObj = Rulebase.CreateRule(Name, conc, Description, IsPublic);
            }
            else
            {
                // Conclusion is a function call fCall(return-type, args)
                conc.Type = ReturnTypeName;
                ruleObj = Rulebase.CreateFunction(Name, conc, Description, IsPublic);
            }

            if (_trueActions != null)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_trueActions);
                Action a = new Action(exp);
                ruleObj.AddTrueAction(a);
            }

            ruleObj.Priority = Priority;

            // Place in production rule object
            pr.ActionRule = ruleObj;

            return pr;
        }

        /// <summary>
        /// Edit an existing rule using the attributes of this rule definition structure.
        /// </summary>
        /// <param name="rule">The rule to edit</param>
        /// 
        public void EditRule(FunctionalObject rule)
        {
            if (_function == null)
            {
                string msgErr = string.Format("Rule definition {0} has no executable part. Unable to create rule", Name);
                LogUtility.Error(msgErr, this, LogEventTypes.RuleEvent);
                throw new ApplicationException(msgErr);
            }

            // Events are held while the rule is stripped and rebuilt, so listeners do not see the
            // half-edited states; ResumeEvents at the end must always be reached, and an exception
            // thrown between the two leaves events held.
            rule.HoldEvents();
            // remove named consequent
            rule.RemoveAllNamedConsequents();

            // remove all variable declarations
            rule.RemoveAllVariableDeclarations();

            // remove all pre-actions...
            rule.RemoveAllPreActions();

            // remove all true-actions...
            rule.RemoveAllTrueActions();

            // remove false actions...
            rule.RemoveAllFalseActions();

            // Edit rule to reflect changes in rule definition:
            // Update name of named conclusion
            NamedConsequent conc = new NamedConsequent(_consequentName);
            foreach(FunctionArgument f in _function.FunctionArguments)
            {
                // args can be variables or numbers
                conc.AddArg(new Vardec(f.Name, f.TypeName, f.Attributes));
            }
            conc.IsPublic = IsPublic;

            rule.Name = Name;
            rule.Description = Description;

            // add the named conclusion
            rule.AddNamedConsequent(conc);

            // Type is set after the consequent has already been added, so this relies on the rule
            // holding the same object rather than a copy.
            if (ReturnType.Equals(typeof(bool)) == false)
            {
                conc.Type = ReturnTypeName;
            }


            // add all rule variables:
            foreach (Vardec v in _ruleVariables)
            {
                rule.AddVariable(v);
            }

            // ==========================================================================================
            // Determine premise and actions parts
            // ==========================================================================================

            // Check if premise exists.
            if (_premise != null)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_premise);
                IPredicate pred = new AtomicPredicate(exp);
                rule.SetPremise(pred);
            }

            // Check if there are any "pre-actions..."
            if (_preActions != null && string.IsNullOrEmpty(_preActions.Expression)==false)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_preActions);
                Action a = new Action(exp);
                rule.AddPreAction(a);
            }

            // Check if there are any "true-actions..."
            if (_trueActions != null)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_trueActions);
                Action a = new Action(exp);
                rule.AddTrueAction(a);
            }

            // Check if there are any "false-actions..."
            if (_falseActions != null)
            {
                JavaScriptExpression exp = new JavaScriptExpression(_falseActions);
                Action a = new Action(exp);
                rule.AddFalseAction(a);
            }

            rule.Priority = Priority;
            rule.Source = Source;
            rule.ResumeEvents();
        }

        /// <summary>
        /// This rule expects to be fed a rule style statement.
        /// </summary>
        /// <param name="block"></param>
        /// <param name="context"></param>
        /// 
        /// <returns>Result of evaluating the block</returns>
        /// 
        public object EvaluateBlock(Element block, IContext context)
        {
            object r = null;

            // The block is evaluated first so that its declarations are in the context before the
            // variables are collected at the end.
            r = block.Evaluate(context, this);

            List<Element> decls = new List<Element>();
            // Only the first function declaration in the block is used; any further ones are
            // ignored.
            block.FindChildElements(decls, 
                delegate(Element e) { return e is FunctionDeclaration; }, false);

            if (decls.Count > 0)
            {
                FunctionDeclaration fdecl = decls[0] as FunctionDeclaration;
                _function = fdecl.Function;
                _consequentName = _function.Name;
                // The whole function body is kept as the pre-actions, and the first if statement
                // then supplies the premise and the true and false branches.
                _preActions = fdecl.FunctionBody;

                List<Element> ifstmts = new List<Element>();
                fdecl.FindChildElements(ifstmts,
                    delegate(Element e) { return e is IfStatement; }, false);

                if (ifstmts.Count > 0)
                {
                    IfStatement istmt = ifstmts[0] as IfStatement;
                    // The if statement is marked to be skipped, so evaluating the body as
                    // pre-actions does not run the premise and branches a second time.
                    istmt.SkipEvaluation = true;
                    // found the rule premise
                    _premise = istmt.Condition;
                    _trueActions = istmt.Then;
                    _falseActions = istmt.Else;
                }

                // look for variable declarations appearing in the rule
                List<Element> vardecls = new List<Element>();
                // The last argument here is true, unlike the two searches above, so variable
                // declarations are collected throughout the function.
                fdecl.FindChildElements(vardecls, 
                    delegate(Element e) { return (e is VariableDeclarationElement); }, true);

                if (vardecls.Count > 0)
                {
                    foreach(VariableDeclarationElement vd in vardecls)
                    {
                        Vardec rulevar = new Vardec(vd.VariableName, vd.VariableType);
                        _ruleVariables.Add(rulevar);
                    }
                }
            }
            else
            {
                // A missing function is only logged here; the failure surfaces later when
                // CreateRule, CreateProductionRule or EditRule throws.
                string msgErr = string.Format("Rule definition with no executable part of. Line #{0}", block.LineNo);
                LogUtility.Error(msgErr, this, LogEventTypes.RuleEvent);
            }

            // Extract all local variables for reuse in this rule
            if (context is IDeclaredVariableContext)
            {
                IDeclaredVariableContext c = context as IDeclaredVariableContext;
                // Variables are appended without a duplicate check, so a name found both in the
                // function and in the context is added twice, and calling EvaluateBlock again
                // keeps adding to the same list.
                foreach(Vardec v in c.VariableDeclarations.Values)
                {
                    _ruleVariables.Add(v);
                }
            }

            return r;
        }

        /// <summary>
        /// Validation rebuilds a throwaway rule; any failure comes out as an exception, and
        /// otherwise the result is always true.
        /// </summary>
        public bool Validate()
        {
            Rule r = new Rule("");
            EditRule(r);
            return true;
        }
    }
}
