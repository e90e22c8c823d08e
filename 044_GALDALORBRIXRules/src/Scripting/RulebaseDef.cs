/*
 * Gathers a rulebase definition while a script's RULEBASE block runs and then builds a JavaScript
 * Rulebase from it. EvaluateBlock evaluates the block with this object as the block executor, then
 * collects the context's declared variables and its Extends and Implements values. CreateRulebase
 * reads whatever has been gathered so far: it adds the variables, turns each RuleDef into a rule
 * or function, and appends the base class and interfaces as base types.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Scripting
{
    public class RulebaseDef : IBlockExecution
    {
        List<RuleDef> _ruleDefs;
        List<Vardec> _rulebaseVariables;
        /// <summary>
        /// _baseClass and _interfaces stay null until EvaluateBlock finds Extends or Implements;
        /// CreateRulebase checks them for null.
        /// </summary>
        Type _baseClass;
        List<Type> _interfaces;
        public RulebaseDef()
        {
            _ruleDefs = new List<RuleDef>();
            _rulebaseVariables = new List<Vardec>();
        }

        /// <summary>
        /// Name of the rulebase
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the rulebase
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// List of Rule Definitions defined in the script
        /// </summary>
        public IList<RuleDef> RuleDefinitions { get { return _ruleDefs; } }

        /// <summary>
        /// Any variable declarations in the Rulebase level
        /// </summary>
        public IList<Vardec> Variables { get { return _rulebaseVariables; } }

        public void AddRule(RuleDef ruleDef)
        {
            _ruleDefs.Add(ruleDef);
        }

        public Rulebase CreateRulebase()
        {
            Rulebase rulebase = new Rulebase(Name);
            rulebase.RulebaseExpressionSyntax = ExpressionType.JavaScript;
            foreach (var vardec in _rulebaseVariables)
            {
                rulebase.AddVariable(vardec);
            }
            foreach (var def in _ruleDefs)
            {
                var rule = def.CreateRule();
                // CreateRule may yield a Rule or a Function, and each goes to its own collection.
                // In either case its expression syntax is then set to JavaScript.
                if (rule is Rule)
                    rulebase.AddRule((Rule)rule);
                else if (rule is Function)
                    rulebase.AddFunction((Function)rule);
                rule.RuleExpressionSyntax = ExpressionType.JavaScript;
            }

            if (_baseClass != null)
            {
                // The base class is added before the interfaces, each by its full type name.
                rulebase.AddBaseType(_baseClass.FullName);
            }
            if (_interfaces != null && _interfaces.Count > 0)
            {
                foreach (var i in _interfaces)
                {
                    rulebase.AddBaseType(i.FullName);
                }
            }

            return rulebase;
        }

        /// <summary>
        /// Method is called by Javascript Context to evaluate blocks that encompass new Rulebase definitions (RULEBASE Keyword)
        /// </summary>
        public object EvaluateBlock(GALDALOR.BRIX.Rules.Expressions.Element block, GALDALOR.BRIX.Rules.Expressions.IContext context)
        {       
            object result = null;
            // The block runs first, so its declarations and its Extends/Implements assignments
            // exist in the context before they are read below.
            result = block.Evaluate(context, this);
            if (context is IDeclaredVariableContext)
            {
                var declaredContext = context as IDeclaredVariableContext;
                // Declarations are appended every time EvaluateBlock runs. Contexts that do not
                // implement IDeclaredVariableContext contribute none.
                foreach (var vardec in declaredContext.VariableDeclarations.Values)
                {
                    _rulebaseVariables.Add(vardec);
                }
            }
            if (context.HasVariable("Extends"))
            {
                // Extends must hold a CLRType; any other value, including null, leaves the base
                // class unchanged.
                CLRType type = context.GetValue("Extends") as CLRType;
                if (type != null)
                {
                    _baseClass = type.Type;
                }
            }

            if (context.HasVariable("Implements"))
            {
                // Implements must be an enumerable of objects, such as an array of types. Entries
                // that are not CLRType are skipped, and the new list replaces any interfaces
                // gathered earlier.
                IEnumerable<object> types = context.GetValue("Implements") as IEnumerable<object>;
                if (types != null)
                {
                    _interfaces = new List<Type>();
                    foreach (object x in types)
                    {
                        if (x is CLRType)
                            _interfaces.Add(((CLRType)x).Type);
                    }
                }
            }

            // Returns the block's own evaluation result unchanged.
            return result;
        }
    }
}
