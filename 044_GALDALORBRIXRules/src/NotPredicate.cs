/*
 * Negates exactly one child predicate. Both constructors reject a null child and store it as the
 * only element of the child list. Validate checks that the list still holds one element and
 * validates that child in turn. Compile emits the child's code and then flips its 0 or 1 result
 * with an exclusive or against 1. ToScript and FullText wrap the child's text in a negation marker
 * and parentheses.
 */
namespace GALDALOR.BRIX.Rules
{
    using System.Collections.Generic;
    using System.Reflection.Emit;
    using System.Xml;

    using GALDALOR.BRIX.Rules.CodeGen;
    using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
    using GALDALOR.BRIX.Rules.Runtime;

    /// <summary>
    /// A Not Predicate
    /// </summary>
    public class NotPredicate : Predicate
    {
        private IPredicate _childPredicate; // child that we apply NOT to

        private List<IPredicate> _children; // We provide a list to conform with other predicates. There can only be one element in this list, however.

        /// <summary>
        /// Construct Not predicate
        /// </summary>
        public NotPredicate(IPredicate childPredicate)
        {
            // Disallow null childpredicates
            if (childPredicate == null)
            {
                throw new System.ApplicationException("ERROR: Unable to create Not predicate with a null child.");
            }

            // The child is kept both in a field and as the single element of _children. The
            // members shown read it through ChildPredicates only.
            _childPredicate = childPredicate;

            _children = new List<IPredicate>();
            _children.Add(_childPredicate);
        }

        /// <summary>
        /// Construct Not predicate
        /// </summary>
        public NotPredicate(IPredicate childPredicate, ExpressionType syntax) : base(syntax)
        {
            // Disallow null childpredicates
            if (childPredicate == null)
            {
                throw new System.ApplicationException("ERROR: Unable to create Not predicate with a null child.");
            }

            _childPredicate = childPredicate;

            _children = new List<IPredicate>();
            _children.Add(_childPredicate);
        }

        #region Properties

        /// <summary>
        /// Child predicates
        /// </summary>
        public override List<IPredicate> ChildPredicates
        {
            // Returns the stored list itself, so callers can change it; this is why Validate
            // checks the count again.
            get { return _children; }
        }

        public override bool Validate(Rule rule)
        {
            bool success = true;

            // We should only have one child predicate
            if (ChildPredicates.Count != 1)
            {
                // Any count other than one fails, e.g. an empty list or a second child added
                // through ChildPredicates.
                success = false;

                if (rule != null)
                {
                    LogUtility.Error(string.Format("ERROR: Illegal not predicate in rule {0}. Not predicates must have exactly one child",rule.RuleName), rule, LogEventTypes.RuleEvent);
                }
                else
                {
                    LogUtility.Error(string.Format("Not predicates must have exactly one child"), rule, LogEventTypes.RuleEvent);
                }
            }
            else
            {
                // Our child predicate should, of course, validate as well
                IPredicate childPredicate = ChildPredicates[0];

                if (childPredicate != null)
                {
                    if (!childPredicate.Validate(rule))
                    {
                        success = false;
                        string predicateText = "";
                        childPredicate.FullText(ref predicateText);

                        // An empty child text gets a separate message rather than a message with a
                        // blank predicate.
                        if (!string.IsNullOrEmpty(predicateText))
                        {
                            LogUtility.Error(string.Format(
                                    "ERROR: Validation of NOT predicate failed: Child predicate failed to validate: {0}.",
                                    predicateText), rule, LogEventTypes.RuleEvent);
                        }
                        else
                        {
                            LogUtility.Error(string.Format(
                                    "ERROR: Validation of NOT predicate failed: Empty child predicate"),
                                    rule, LogEventTypes.RuleEvent);
                        }
                    }
                }
            }

            return success;

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Compile operator to IL
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            // The child must also implement IPredicateCompiler. Otherwise the cast yields null and
            // compilation stops with an exception.
            IPredicateCompiler child = ChildPredicates[0] as IPredicateCompiler;

            if (child == null)
            {
                throw new System.ApplicationException("Uninitialized not predicate: The predicate does not have a child");
            }

            child.Compile(scope, emitter);

            // XOR with 1 turns the child's 1 into 0 and its 0 into 1. This requires the child to
            // leave a 0 or 1 int on the stack.
            emitter.ILGenerator.Emit(OpCodes.Ldc_I4_1);
            emitter.ILGenerator.Emit(OpCodes.Xor);
        }

        public override void ToScript(ScriptBuilder scriptBuilder, ExpressionType scriptSyntax)
        {
            // Uses " !(" for every syntax, while FullText switches to " NOT (" for the compact
            // rulebase syntax.
            scriptBuilder.Append(" !(");
            ChildPredicates[0].ToScript(scriptBuilder, scriptSyntax);
            scriptBuilder.Append(")");
        }

        public override void WriteXML(XmlWriter writer)
        {
            // The base predicate's XML is written before the <not> element, which wraps the
            // child's own XML.
            base.WriteXML(writer);

			writer.WriteStartElement("not");

			foreach (IPredicate pred in ChildPredicates)
			{
			    pred.WriteXML(writer);
			}

			writer.WriteEndElement();
            
        }

        public override void FullText(ref string premiseText)
        {
            // A null starting text is turned into an empty string before appending.
            if (premiseText == null || premiseText.Length == 0)
            {
                premiseText = string.Empty;
            }

            // A child whose text is "x > 1" gives " NOT (x > 1)" in the compact rulebase syntax
            // and " !(x > 1)" in any other syntax.
            string notText = this.PredicateExpressionType == ExpressionType.CompactRulebaseSyntax? " NOT (" : " !(";
            premiseText = premiseText + notText;
            foreach (IPredicate pred in ChildPredicates)
            {
                // Each child appends its own text directly to the running string, so the marker,
                // the child text and the closing parenthesis end up in order.
                pred.FullText(ref premiseText);
            }

            premiseText = premiseText + ")";
        }

        public override string WriteNode
        {
            // Returns the fixed word "not", not the child's text.
            get { return "not"; }
        }

        public override string PredicateText
        {
            get
            {
                string fullText = "";

                // Starts from an empty string, so the result is the negation text alone.
                this.FullText(ref fullText);

                return fullText;
            }
        }

        #endregion
    }
}
