/*
 * Represents a conjunction node in a rule premise's predicate tree: it keeps an ordered list of
 * child predicates and turns them into validation messages, IL, script text, XML and display text.
 * Children come in through AddPredicate or, from the tree builder in Predicate, through
 * ChildPredicates, which hands out the live list. Compile emits IL that can skip later children
 * and leaves a single Boolean on the evaluation stack. ToScript, WriteXML and FullText each visit
 * the children in list order and let each child render itself.
 */
namespace GALDALOR.BRIX.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Reflection.Emit;
    using Expressions;
    using GALDALOR.BRIX.Rules.CodeGen;
    using ExpressionParsing.JavaScript;
    using System.Xml;

    public class AndPredicate : Predicate
    {
        public AndPredicate()
        {
            _childPredicates = new List<IPredicate>();
        }

        /// <summary>
        /// The syntax passed here is stored as PredicateExpressionType, which FullText uses to
        /// choose between " AND " and " &amp;&amp; ". The parameterless constructor leaves it at
        /// its default value.
        /// </summary>
        public AndPredicate(ExpressionType syntax)
            : base(syntax)
        {
            _childPredicates = new List<IPredicate>();
        }


        /// <summary>
        /// The same list object is returned by ChildPredicates, so anything added there becomes
        /// part of this conjunction. List order is the evaluation and output order.
        /// </summary>
        private List<IPredicate> _childPredicates;

        public override List<IPredicate> ChildPredicates
        {
            get
            {
                return _childPredicates;
            }
        }

        /// <summary>
        /// Appends with no checks, so duplicates and null entries are stored as given.
        /// </summary>
        public void AddPredicate(IPredicate child)
        {
            _childPredicates.Add(child);
        }

        /// <summary>
        /// Returns false only for an empty conjunction or when some child fails its own Validate.
        /// Messages name the rule when one is supplied and fall back to generic text when rule is
        /// null.
        /// </summary>
        public override bool Validate(Rule rule)
        {
            bool fReturn = true;

            if (_childPredicates.Count == 0)
            {
                fReturn = false;
                if (rule != null)
                {
                    LogUtility.Error(string.Format("ERROR: An AND predicate in the premise of rule {0} has no children.", rule.RuleName), rule, Runtime.LogEventTypes.RuleEvent);
                }
                else
                {
                    LogUtility.Error(string.Format("ERROR: Empty AND predicate."), rule, Runtime.LogEventTypes.RuleEvent);
                }
            }
            else if (_childPredicates.Count == 1)
            {
                // With exactly one child, only a warning is logged. The child itself is not
                // validated on this path, and the result stays true.
                if (rule != null)
                {
                    LogUtility.Log(string.Format("WARNING: An AND predicate in the premise of rule {0} has only one child.", rule.RuleName), System.Diagnostics.TraceLevel.Warning, rule, Runtime.LogEventTypes.RuleEvent);
                }
                else
                {
                    LogUtility.Log(string.Format("WARNING: AND predicate with only one child."), System.Diagnostics.TraceLevel.Warning, rule, Runtime.LogEventTypes.RuleEvent);
                }
            }
            else
            {
                // Every child is validated even after one fails, so each failing child gets its
                // own error line. Null entries are skipped and count as valid.
                foreach (IPredicate pred in ChildPredicates)
                {
                    if (pred != null && !pred.Validate(rule))
                    {
                        fReturn = false;
                        string strPred = "";
                        // FullText appends to its ref argument, so starting from an empty string
                        // yields just this child's text for the message.
                        pred.FullText(ref strPred);
                        LogUtility.Error(string.Format("ERROR: Validation of predicate failed: {0}", strPred), rule, Runtime.LogEventTypes.RuleEvent);
                    }
                }
            }

            return fReturn;
        }

        /// <summary>
        /// Requires at least one child, and every child must implement IPredicateCompiler; the
        /// as-cast otherwise yields null and the Compile call throws. Each child's code must push
        /// one Boolean.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            Label recoverLabel = emitter.ILGenerator.DefineLabel();
            Label falseLabel = emitter.ILGenerator.DefineLabel();


            // We need to return a Boolean type at this point.
            IPredicateCompiler pred0 = this._childPredicates[0] as IPredicateCompiler;
            // The first child's Boolean becomes the left operand of the first And in the loop.
            // With a single child, it goes straight to the final test after the loop.
            pred0.Compile(scope, emitter);

            // Example with children [true, false, x]: the first two are compiled, And gives 0, and
            // Brfalse jumps to falseLabel, so the code for x is never reached. A false first child
            // does not jump by itself, because it is only tested after being combined with the
            // second.
            for(int iChild = 1; iChild < this._childPredicates.Count; ++iChild)
            {
                IPredicateCompiler pred = this._childPredicates[iChild] as IPredicateCompiler;
                pred.Compile(scope, emitter);

                // Expecting two boolean types on the stack right now.
                emitter.ILGenerator.Emit(OpCodes.And);
                // Brfalse pops the pairwise result, so the stack is empty when control arrives at
                // falseLabel from here, which matches the state after the final Brfalse.
                emitter.ILGenerator.Emit(OpCodes.Brfalse, falseLabel);
                // Not branching means the pairwise result was true; restore it for the next And.
                emitter.ILGenerator.Emit(OpCodes.Ldc_I4_1);
            }

            // Tests the running value: 1 after any loop pass, or the first child's own value when
            // there is only one child.
            emitter.ILGenerator.Emit(OpCodes.Brfalse, falseLabel);
            emitter.ILGenerator.Emit(OpCodes.Ldc_I4_1);
            // Local slot 2 carries the result on both paths. This method does not declare it, so
            // the method being emitted must already have a local at index 2 that can hold it.
            emitter.ILGenerator.Emit(OpCodes.Stloc_2);
            emitter.ILGenerator.Emit(OpCodes.Br, recoverLabel);

            emitter.ILGenerator.MarkLabel(falseLabel);
            // On the false path the 0 is stored in the same local, so both paths reach the
            // Ldloc_2 below with an empty stack.
            emitter.ILGenerator.Emit(OpCodes.Ldc_I4_0);
            emitter.ILGenerator.Emit(OpCodes.Stloc_2);

            emitter.ILGenerator.MarkLabel(recoverLabel);
            // Leaves exactly one value, the conjunction's result, on the stack for the enclosing
            // code.
            emitter.ILGenerator.Emit(OpCodes.Ldloc_2);

        }

        /// <summary>
        /// Joins the children with a line break and "&amp;&amp; " and adds no brackets. For
        /// children a and b, the output is a, then a new line starting "&amp;&amp; b". With no
        /// children, nothing is written.
        /// </summary>
        public override void ToScript(ScriptBuilder scriptBuilder, ExpressionType scriptSyntax)
        {
            int predCount = 0;
            foreach (IPredicate pred in this._childPredicates)
            {
                if (predCount > 0)
                {
                    scriptBuilder.NewLine().Append("&& ");
                }
                pred.ToScript(scriptBuilder, scriptSyntax);
                ++predCount;
            }
        }

        // Output the predicate in XML format suitable for Rulespeak, etc.
        public override void WriteXML(XmlWriter writer)
        {
            // Predicate.WriteXML writes nothing, so the output is the and element with each
            // child's XML nested inside it in list order.
            base.WriteXML(writer);

            writer.WriteStartElement("and");
            foreach (IPredicate child in this.ChildPredicates)
            {
                child.WriteXML(writer);
            }
            writer.WriteEndElement();
        }

        public override string WriteNode
        {
            get { return "and"; }
        }

        public override string PredicateText
        {
            get
            {
                string text = "";
                FullText(ref text);

                return text;
            }
        }

        /// <summary>
        /// Appends this conjunction to the text built so far. Example with children a and b under
        /// RuleExpression: from empty text the result is "a AND b"; from "x AND " it becomes "x AND
        /// ( a AND b) ".
        /// </summary>
        public override void FullText(ref string premiseText)
        {
            if (premiseText == null || premiseText.Length == 0)
            {
                premiseText = string.Empty;
            }

            string strConjuction = (this.PredicateExpressionType == ExpressionType.RuleExpression) ? " AND " : " && ";
            // Brackets are added only when text already precedes this node. A conjunction at the
            // very start of the text, including the top level reached through PredicateText, is
            // written without them.
            bool fFirstBracket = (premiseText.Length == 0);
            int count = 0;
            if(!fFirstBracket)
            {
                premiseText += "( ";
            }

            foreach (IPredicate pred in ChildPredicates)
            {
                count++;
                pred.FullText(ref premiseText);
                // The conjunction goes between children only, so none follows the last one.
                if (count < ChildPredicates.Count)
                {
                    premiseText = premiseText + strConjuction;
                }
            }

            if (!fFirstBracket)
            {
                premiseText += ") ";
            }
        }

    }
}
