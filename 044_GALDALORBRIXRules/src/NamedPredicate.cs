/*
 * Represents a call to rules by name inside a premise: a name plus ordered arguments, each added
 * either as an in or as an out argument. The in and out counts give a mangled name of the same
 * name_in_out form NamedConsequent builds. Validate uses that name to warn when no loaded rule
 * carries it, and it also checks the name token and every argument. The text forms are built from
 * each argument's expression string with any trailing semicolon removed; FullText and
 * PredicateText both reuse the WriteNode rendering.
 */
namespace GALDALOR.BRIX.Rules
{
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Text;
    using System.Xml;

    using GALDALOR.BRIX.Rules.CodeGen;
    using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
    using GALDALOR.BRIX.Rules.Runtime;

    /// <summary>
    /// A non-native predicate, i.e. a predicate that is not defined by BRIX or the rule compiler.
    /// </summary>
    /// <example>
    /// Not(Value isnull) is the natively implemented "isnull" predicate
    /// isnull(Value) is a named predicate
    /// </example>
    public class NamedPredicate : Predicate 
    {
        /// <summary>
        /// All arguments in the order they were added. _inArgs and _outArgs hold the same objects,
        /// split by the method used to add them.
        /// </summary>
        private List<Argument> _args;
        private List<Argument> _inArgs;
        private List<Argument> _outArgs;
        private string _name = "";

        /// <summary>
        /// Construct a Named Predicate
        /// </summary>
        public NamedPredicate(string name)
        {
            // Uses Predicate's parameterless base constructor, so no syntax is passed to the base.
            _name = name;
            _args = new List<Argument>();
            _inArgs = new List<Argument>();
            _outArgs = new List<Argument>();
        }

        /// <summary>
        /// Construct a Named Predicate
        /// </summary>
        public NamedPredicate(string name, ExpressionType syntax) : base(syntax)
        {
            _name = name;
            _args = new List<Argument>();
            _inArgs = new List<Argument>();
            _outArgs = new List<Argument>();
        }

        /// <summary>
        /// Validate named predicate
        /// </summary>
        public override bool Validate(Rule rule)
        {
            bool success = true;

            if (!RulebaseValidator.IsValidToken(_name))
            {
                success = false;
                if (rule != null)
                {
                    LogUtility.Error(string.Format("ERROR: Rule {0} uses an illegal predicate name: {1}",rule.RuleName,_name), rule, LogEventTypes.RuleEvent);
                }
                else
                {
                    LogUtility.Error(string.Format("ERROR: Illegal predicate name: {0}",_name), rule, LogEventTypes.RuleEvent);
                }

            }

            // Check that we have at least rule by the named predicate if we can
            RuleEngine engine = Runtime.RuleServiceManager.Services.RuleEngine;
            // A missing rule only logs a warning and leaves success unchanged, since the rule may
            // be in a rulebase that is not loaded. With an engine, the lookup covers its
            // RulebaseManager; otherwise only the surrounding rule's rulebase is checked.
            if (engine != null)
            {
                RulebaseManager rbm = engine.RulebaseManager;
                // The counts come from the in and out lists: isnull(Value) with one in argument
                // looks for "isnull_1_0".
                string compiledName = NamedConsequent.MangleName(_name, _inArgs.Count, _outArgs.Count);
                if (!rbm.HasRuleWithMangledName(compiledName))
                {
                    string fullName = "";
                    FullText(ref fullName);
                    LogUtility.Log(string.Format("WARNING: Found no rules matching the named predicate {0} with mangled name {1}. Check the predicate name and the argument list. You should also check if the rule(s) may reside in a rulebase that is currently not loaded",fullName,compiledName), System.Diagnostics.TraceLevel.Warning,rule,LogEventTypes.RuleEvent);
                }
            }

            // If we don't have a rule engine, check the rulebase of our surrounding rule (If we have a surrounding rule)
            else
            {
                // With neither an engine nor a surrounding rule, or with a rule that has no
                // rulebase, no lookup happens.
                if (rule != null)
                {
                    Rulebase rb = rule.Rulebase;
                    string compiledName = NamedConsequent.MangleName(_name, _inArgs.Count, _outArgs.Count);
                    if (rb != null && !rb.HasRuleWithMangledName(compiledName))
                    {
                        string fullName = "";
                        FullText(ref fullName);
                        LogUtility.Log(string.Format("WARNING: Found no rules matching the named predicate {0} with mangled name {1}. Check the predicate name and the argument list. You should also check if the rule(s) may reside in a rulebase that is currently not loaded.", fullName, compiledName), System.Diagnostics.TraceLevel.Warning, rule, LogEventTypes.RuleEvent);
                    }
                }
            }

            foreach (Argument arg in _args)
            {
                // Each failing argument logs its own error naming the whole predicate text, and
                // validation continues with the next argument.
                if (!arg.Validate(rule))
                {
                    success = false;
                    string fullName = "";
                    FullText(ref fullName);

                    if (rule != null)
                    {
                        LogUtility.Error(string.Format("ERROR: Validation of named predicate {0} failed in the scope of rule {1}.",fullName, rule.RuleName),
                            rule, LogEventTypes.RuleEvent);
                    }
                    else
                    {
                        LogUtility.Error(string.Format("ERROR: Validation of named predicate {0} failed.", fullName), rule,
                            LogEventTypes.RuleEvent);
                    }
                }
            }

            return success;
        }

        #region Properties and Methods

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        /// <summary>
        /// Get mangled name
        /// </summary>
        public string MangledName
        {
            get
            {
                int nIn = _inArgs.Count;
                int nOut = _outArgs.Count;

                // Same format as NamedConsequent.MangleName, so a predicate and a consequent agree
                // when their names and their in and out counts match.
                return _name + "_" + nIn.ToString() + "_" + nOut.ToString();
            }
        }

        /// <summary>
        /// Empty list - ChildPredicates are not used for Named Predicates
        /// </summary>
        public override List<IPredicate> ChildPredicates
        {
            // A new empty list is returned on each read, so anything added to it is discarded.
            get { return new List<IPredicate>(); }
        }

        /// <summary>
        /// Renders the same way for every script syntax, and no direction markers are written.
        /// </summary>
        public override void ToScript(ScriptBuilder scriptBuilder, ExpressionType scriptSyntax)
        {
            scriptBuilder.Append(_name);
            scriptBuilder.Append("(");

            int argNo = 0;
            foreach (Argument arg in _args)
            {
                if (argNo != 0)
                {
                    scriptBuilder.Append(", ");
                }

                var argText = arg.ExpressionString;
                // A trailing semicolon left on an argument's expression is removed, e.g. "a;"
                // becomes "a".
                if (argText.Length > 0 && argText[argText.Length - 1] == ';')
                {
                    argText = argText.Substring(0, argText.Length - 1);
                }

                scriptBuilder.Append(argText);

                argNo++;
            }

            scriptBuilder.Append(")");
        }

        public override void WriteXML(XmlWriter writer)
        {
            // The base predicate's XML is written first, followed by the <named> element with
            // <name> and one element per argument.
            base.WriteXML(writer);

            writer.WriteStartElement("named");

            writer.WriteStartElement("name");
            writer.WriteString(_name);
            writer.WriteEndElement();

            foreach (Argument arg in _args)
            {
                string argType = "return";

                // The element name comes from the argument's own direction, not from the list it
                // was added to. Anything but exactly In is written as return.
                if (arg.ArgumentDirection == ParameterAttributes.In)
                {
                    argType = "argument";
                }

                writer.WriteStartElement(argType);
                writer.WriteString(arg.ExpressionString);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public void AddInArgument(Argument arg)
        {
            // Both lists are appended, so _args keeps the overall order while the in list supplies
            // the count for the mangled name.
            _inArgs.Add(arg); 
            _args.Add(arg);
        }

        public void AddOutArgument(Argument arg)
        {
            // Out arguments count toward the second number of the mangled name.
            _outArgs.Add(arg);
            _args.Add(arg);
        }

        public List<Argument> Arguments
        {
            get { return _args; }
        }

        public List<Argument> InArguments
        {
            get { return _inArgs; }
        }

        public List<Argument> OutArguments
        {
            get { return _outArgs; }
        }

        public override string WriteNode
        {
            get
            {
                StringBuilder fullText = new StringBuilder();

                fullText.Append(_name);
                fullText.Append("(");

                int argNo = 0;
                foreach (Argument argument in _args)
                {
                    if (argNo != 0)
                    {
                        fullText.Append(", ");
                    }

                    var ruleText = argument.ExpressionString;
                    if (ruleText.Length > 0 && ruleText[ruleText.Length - 1] == ';')
                    {
                        ruleText = ruleText.Substring(0, ruleText.Length - 1);
                    }

                    // Out arguments get a " Return " prefix after the separator: "a" in and "b;"
                    // out under name f give "f(a,  Return b)", with two spaces after the comma.
                    if (argument.ArgumentDirection == ParameterAttributes.Out)
                    {
                        fullText.Append(" Return ");
                    }

                    fullText.Append(ruleText);

                    argNo++;
                }

                fullText.Append(")");
                return fullText.ToString();
            }
        }

        public override string PredicateText
        {
            get
            {
                string predText = "";
                FullText(ref predText);

                return predText;
            }
        }

        public override void FullText(ref string premiseText)
        {
            // A null starting text is treated as empty. The predicate text is appended to, not
            // substituted for, what the caller passed in.
            if (premiseText == null)
            {
                premiseText = string.Empty;
            }

            premiseText = premiseText + WriteNode;
        }

        #endregion
    }
}
