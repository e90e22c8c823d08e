/*
 * Supplies the common base of every predicate node and the static factory that turns parsed
 * expression source into a predicate tree. CreatePredicate parses a declaration, or takes an
 * already parsed IExpressionParser, and CreatePredicateChildren then walks the element tree. And
 * and Or become compound nodes; comparisons, variables, symbols and literals become
 * AtomicPredicate leaves; Not wraps a single child; method calls go to two helpers that produce
 * named, quantified or atomic predicates. Each new node either becomes the root through a ref
 * parameter or is added to its parent's ChildPredicates list. The base class also gives default
 * compile, text and XML behaviour plus pre-order edit and inspection walks.
 */
namespace GALDALOR.BRIX.Rules
{
  using System.Collections.Generic;
  using System.Xml;
  using System;
    using Expressions;
    using System.Reflection;
    using GALDALOR.BRIX.Rules.CodeGen;
    using ExpressionParsing.JavaScript;

  public abstract class Predicate : IPredicate, IPredicateCompiler, IObjectEdit<IPredicate>, IObjectInspect<IPredicate>
    {
        protected Predicate()
        {
        }

        /// <summary>
        /// Only this constructor sets PredicateExpressionType; the parameterless one leaves it at
        /// the enum's default value.
        /// </summary>
        protected Predicate(ExpressionType syntax)
        {
            PredicateExpressionType = syntax;
        }

        public abstract List<IPredicate> ChildPredicates { get; }

        public abstract bool Validate(Rule rule);

        /// <summary>
        /// Empty unless overridden. AndPredicate returns "and", and AtomicPredicate returns its
        /// expression text.
        /// </summary>
        public virtual string WriteNode => string.Empty;

        public virtual void WriteXML(XmlWriter xmlWriter)
        {
        }

        public abstract string PredicateText { get; }

        /// <summary>
        /// The default replaces the accumulated text with an empty string. Subclasses override it
        /// to append their own text instead.
        /// </summary>
        public virtual void FullText(ref string premiseText)
        {
            premiseText = string.Empty;
        }

        /// <summary>
        /// Set from the syntax passed to the constructor. AndPredicate reads it to choose between
        /// the " AND " and " &amp;&amp; " conjunctions.
        /// </summary>
        internal ExpressionType PredicateExpressionType { get; set; }

        /// <summary>
        /// Compiles every child in list order and combines nothing, leaving one stack value per
        /// child. The foreach cast throws InvalidCastException for a child that is not an
        /// IPredicateCompiler.
        /// </summary>
        public virtual void Compile(IScope scope, IEmitter emitter)
        {
            foreach(IPredicateCompiler child in this.ChildPredicates)
            {
                child.Compile(scope, emitter);
            }
        }

        public abstract void ToScript(ExpressionParsing.JavaScript.ScriptBuilder scriptBuilder, ExpressionType scriptSyntax);

        private string _comment = string.Empty;      
        public string Comment
        {
            get 
            {
                return _comment;        
            }
            set 
            {
                _comment = value;
            }
        }

      public static IPredicate CreatePredicate(string predicateDeclaration)
      {
            // Uses RuleExpression syntax when none is given.
            return Predicate.CreatePredicate(predicateDeclaration, ExpressionType.RuleExpression);
      }

        /// <summary>
        /// Returns null when the parse yields no element tree or when the walk recognises no
        /// predicate element.
        /// </summary>
        public static IPredicate CreatePredicate(string predicateDeclaration, ExpressionType syntaxUsed)
      {
            IPredicate predicate = null;            

            IExpressionParser parser = ExpressionParserFactory.NewParser(syntaxUsed);

            try
            {
                parser.Parse(predicateDeclaration);
            }
            catch (Exception x)
            {
                // Any parse failure is rethrown as ApplicationException carrying the declaration
                // text and the original message, with the original exception kept as the inner
                // one.
                throw new ApplicationException(string.Format("Illegal predicate declaration {0}. {1}", predicateDeclaration, x.Message), x);
            }

            Element root = parser.ExpressionTree;
            if (root != null)
            {
                CreatePredicateChildren(root, ref predicate, syntaxUsed);
            }

            return predicate;
      }

        /// <summary>
        /// Reuses the tree of an already parsed expression and its own syntax. Any IExpression that
        /// is not an IExpressionParser yields null.
        /// </summary>
        public static IPredicate CreatePredicate(IExpression predicateExpression)
        {
            IPredicate predicate = null;

            if (predicateExpression is IExpressionParser)
            {
                IExpressionParser parser = predicateExpression as IExpressionParser;
                Element root = parser.ExpressionTree;
                if (root != null)
                {
                    CreatePredicateChildren(root, ref predicate, parser.ExpressionType);
                }
            }
            return predicate;
        }

        /// <summary>
        /// Recursive walk. For each non-null child of element, it first looks for predicate
        /// elements; only if none are found does it look for variables, atomic symbols and
        /// literals, each of which becomes an atomic leaf. The first predicate created becomes
        /// parentPredicate through the ref parameter, and later ones are appended to its
        /// ChildPredicates.
        /// </summary>
        private static void CreatePredicateChildren(Element element, ref IPredicate parentPredicate, ExpressionType expressionSyntax)
        {
            List<Element> ruleNodes = new List<Element>();
            Predicate<Element> p = delegate(Element e) { return e != null; };

            // Each non-null child of element is treated as its own starting node for the searches
            // below.
            if (element.FindChildElements(ruleNodes, p, false))
            {
                foreach (Element ruleStart in ruleNodes)
                {
                    // find And and Or predicates
                    List<Element> found = new List<Element>();
                    p = delegate(Element e)
                    {
                        return (e is PredicateElement);
                    };

                    // Find the predicate elements
                    if (ruleStart.FindElements(found, p, false))
                    {
                        // Predicate elements are handled in the order FindElements returned them,
                        // which is also the order in which they are added to the parent.
                        foreach (Element e in found)
                        {
                            // Only Or, And and the six comparison operators create a node here.
                            // For any other binary operator compoundPred stays null, and nothing
                            // is attached at this level.
                            if (e is BinaryOperatorElement)
                            {
                                // It's a binary operator (and, or, =, <, > etc)
                                BinaryOperatorElement opNode = e as BinaryOperatorElement;
                                IPredicate compoundPred = null;

                                // Add it with any children
                                if (opNode.Operator == BinaryOperator.Or)
                                {
                                    compoundPred = new OrPredicate(expressionSyntax);
                                }
                                else if (opNode.Operator == BinaryOperator.And)
                                {
                                    compoundPred = new AndPredicate(expressionSyntax);
                                }
                                else if (opNode.Operator == BinaryOperator.Eq ||
                                        opNode.Operator == BinaryOperator.NEq ||
                                        opNode.Operator == BinaryOperator.LT ||
                                        opNode.Operator == BinaryOperator.LE ||
                                    opNode.Operator == BinaryOperator.GT ||
                                    opNode.Operator == BinaryOperator.GE)
                                {
                                    // It's an atomic predicate
                                    compoundPred = new AtomicPredicate(opNode.Expression, expressionSyntax);
                                }

                                // When there is no parent yet, this node becomes the root returned
                                // to the caller. Otherwise it is added to the parent's live child
                                // list.
                                if (compoundPred != null)
                                {
                                    if (parentPredicate == null)
                                    {
                                        parentPredicate = compoundPred;
                                    }
                                    else
                                    {
                                        parentPredicate.ChildPredicates.Add(compoundPred);
                                    }
                                }
                                // Recursing with compoundPred as the parent puts the operands
                                // under this And or Or node. For an atomic node, the additions are
                                // dropped because AtomicPredicate.ChildPredicates returns a new
                                // list each time.
                                CreatePredicateChildren(opNode, ref compoundPred, expressionSyntax);
                            }
                            else if (e is UnaryOperatorElement)
                            {
                                UnaryOperatorElement opNode = e as UnaryOperatorElement;

                                // It's a unary operator (not only)
                                if (opNode.Operator == UnaryOperator.Not)
                                {
                                    // Add it with any children
                                    // NOT Predicate always takes only one argument
                                    IPredicate compoundPred = new OrPredicate(expressionSyntax);
                                    // The OrPredicate serves only as a collector for the negated
                                    // operand, so the real operand can be taken out of it
                                    // afterwards.
                                    CreatePredicateChildren(opNode, ref compoundPred, expressionSyntax);
                                    // A Not must yield exactly one predicate. Zero or several trip
                                    // the assertion before the NotPredicate is built.
                                    Assertion.IsTrue(compoundPred.ChildPredicates.Count == 1);
                                    NotPredicate notPred = new NotPredicate(compoundPred.ChildPredicates[0], expressionSyntax);

                                    if (parentPredicate == null)
                                    {
                                        parentPredicate = notPred;
                                    }
                                    else
                                    {
                                        parentPredicate.ChildPredicates.Add(notPred);
                                    }
                                    // The collector is discarded; only the NotPredicate, holding
                                    // the collected child, stays in the tree.
                                    compoundPred = null;
                                }
                            }
                            else if (e is MethodInvocationElement)
                            {
                                MethodInvocationElement methodInvocationElement = e as MethodInvocationElement;
                                _ParseMethodInvocationElement(ref parentPredicate, methodInvocationElement, expressionSyntax);
                            }
                            else if (e is ExpressionParsing.JavaScript.MethodCallExpression)
                            {
                                ExpressionParsing.JavaScript.MethodCallExpression methodInvocationElement = e as ExpressionParsing.JavaScript.MethodCallExpression;
                                _ParseMethodCallExpression(ref parentPredicate, methodInvocationElement, expressionSyntax);
                            }
                        }
                        // Skips the variable, symbol and literal searches for this start node, so
                        // a node containing any predicate element never yields those extra atomic
                        // leaves.
                        continue;
                    }

                    // Find var node
                    found = new List<Element>();
                    p = delegate(Element e)
                    {
                        return (e is VarElement);
                    };

                    // Variables, atomic symbols and literals are searched one after another, so a
                    // single start node can produce several atomic leaves, grouped by kind rather
                    // than in source order.
                    if (ruleStart.FindElements(found, p, true))
                    {
                        foreach (Element e in found)
                        {
                            VarElement varElement = e as VarElement;
                            // Each leaf is built from the element's expression text, reparsed with
                            // the walk's syntax.
                            AtomicPredicate aPred = new AtomicPredicate(varElement.Expression, expressionSyntax);
                            if (parentPredicate == null)
                            {
                                parentPredicate = aPred;
                            }
                            else
                            {
                                parentPredicate.ChildPredicates.Add(aPred);
                            }
                        }
                    }

                    // Find atomic symbols
                    found = new List<Element>();
                    p = delegate(Element e)
                    {
                        return (e is AtomicSymbolElement);
                    };
                    if (ruleStart.FindElements(found, p, true))
                    {
                        foreach (Element e in found)
                        {
                            AtomicSymbolElement symElement = e as AtomicSymbolElement;
                            AtomicPredicate aPred = new AtomicPredicate(symElement.Expression, expressionSyntax);
                            if (parentPredicate == null)
                            {
                                parentPredicate = aPred;
                            }
                            else
                            {
                                parentPredicate.ChildPredicates.Add(aPred);
                            }
                        }
                    }

                    // Find literals
                    found = new List<Element>();
                    p = delegate(Element e)
                    {
                        return (e is LiteralElement);
                    };
                    if (ruleStart.FindElements(found, p, true))
                    {
                        foreach (Element e in found)
                        {
                            LiteralElement symElement = e as LiteralElement;
                            AtomicPredicate aPred = new AtomicPredicate(symElement.Expression, expressionSyntax);
                            if (parentPredicate == null)
                            {
                                parentPredicate = aPred;
                            }
                            else
                            {
                                parentPredicate.ChildPredicates.Add(aPred);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a JavaScript method call. A call with no target becomes a NamedPredicate named
        /// after the member, and a call on a target becomes an atomic predicate.
        /// </summary>
        private static void _ParseMethodCallExpression(ref IPredicate parentPredicate, ExpressionParsing.JavaScript.MethodCallExpression methodInvocationElement, ExpressionType expressionSyntax)
        {
            if (methodInvocationElement.Member.Target == null)
            {
                // The name comparison ignores case, so exists, Exists and FORALL all throw
                // NotImplementedException here.
                if (methodInvocationElement.Member.MemberName.ToUpper() == "EXISTS" ||
                    methodInvocationElement.Member.MemberName.ToUpper() == "FORALL")
                {
                    throw new NotImplementedException("Exists and Forall predicate parsing not implemented");
                }
            }

            if (methodInvocationElement.Member.Target == null)
            {
                // Should be a named predicate
                NamedPredicate np = new NamedPredicate(methodInvocationElement.Member.MemberName, ExpressionType.JavaScript);
                // The named predicate and its arguments always use JavaScript syntax, whatever
                // expressionSyntax was passed in.
                ArgumentListElement argList = methodInvocationElement.ArgumentList;
                List<Element> foundArgs = new List<Element>();
                argList.FindElements(foundArgs, e => e is ArgumentListElement, true);
                // Iterates from last to first, so AddInArgument receives the elements in the
                // reverse of the order FindElements returned. Every argument is added as In.
                for (int i = foundArgs.Count - 1; i >= 0; --i)
                {
                    ArgumentListElement argEl = foundArgs[i] as ArgumentListElement;
                    np.AddInArgument(new Argument(argEl.ArgumentElement.Expression, ParameterAttributes.In, ExpressionType.JavaScript));
                }

                if (parentPredicate == null)
                {
                    parentPredicate = np;
                }
                else
                {
                    parentPredicate.ChildPredicates.Add(np);
                }
            }
            else
            {
                // Should be an atomic predicate
                AtomicPredicate aPred = new AtomicPredicate(methodInvocationElement.Expression);
                // The atomic predicate is built from the call's expression object, so its syntax
                // is the one that expression carries.
                if (parentPredicate == null)
                {
                    parentPredicate = aPred;
                }
                else
                {
                    parentPredicate.ChildPredicates.Add(aPred);
                }
            }
        }

        /// <summary>
        /// Handles a rule-syntax method invocation. Exists and Forall become quantified predicates,
        /// global method calls become named predicates, and all other calls become atomic
        /// predicates.
        /// </summary>
        private static void _ParseMethodInvocationElement(ref IPredicate parentPredicate, MethodInvocationElement methodInvocationElement, ExpressionType expressionSyntax)
        {
            // Case-insensitive comparison on the method name, matching the check in
            // _ParseMethodCallExpression.
            if (methodInvocationElement.MethodName.ToUpper() == "EXISTS" ||
                            methodInvocationElement.MethodName.ToUpper() == "FORALL")
            {
                List<Element> foundArgs = new List<Element>();
                Predicate<Element> p = delegate(Element e)
                {
                    return (e is ArglistElement);
                };
                if (methodInvocationElement.FindElements(foundArgs, p, false))
                {
                    //  Exists(?x, "Mother",MotherRelation(?x)); 
                    ArglistElement argList = foundArgs[0] as ArglistElement;
                    List<Element> arguments = new List<Element>();
                    p = delegate(Element e) { return e != null; };
                    if (argList.FindChildElements(arguments, p, false))
                    {
                        // The quantifier's parts come from splitting the argument list's text on
                        // commas. For a text of ?x,C,P(?x), varName is x and concept is C. No
                        // trimming is done, so a space after a comma stays in concept.
                        string varName = argList.Expression.Split(',')[0];
                        if (varName.StartsWith("?"))
                            varName = varName.Substring(1);
                        string concept = argList.Expression.Split(',')[1];

                        IPredicate orPred = new OrPredicate(expressionSyntax);
                        // The quantified body is the third child of the argument list. It is
                        // collected under a temporary OrPredicate, and only the first collected
                        // predicate is kept.
                        CreatePredicateChildren(arguments[2], ref orPred, expressionSyntax);
                        IPredicate quantifiedPred = orPred.ChildPredicates[0];
                        orPred = null;
                        QuantificationPredicate qPred = null;

                        if (methodInvocationElement.MethodName.ToUpper() == "EXISTS")
                        {
                            qPred = new ExistsPredicate(varName, concept, quantifiedPred, expressionSyntax);
                        }
                        else
                        {
                            qPred = new ForAllPredicate(varName, concept, quantifiedPred, expressionSyntax);
                        }
                        if (parentPredicate == null)
                        {
                            parentPredicate = qPred;
                        }
                        else
                        {
                            parentPredicate.ChildPredicates.Add(qPred);
                        }
                    }
                }
            }
            else
            {
                if (methodInvocationElement.InvocationType == InvocationType.GlobalMethod)
                {
                    // It's a named predicate
                    NamedPredicate np = new NamedPredicate(methodInvocationElement.MethodName);

                    // Arguments are provided by Arglist()
                    List<Element> foundArgs = new List<Element>();
                    Predicate<Element> p = delegate(Element e)
                    {
                        return (e is ArglistElement);
                    };
                    if (methodInvocationElement.FindElements(foundArgs, p, false))
                    {
                        ArglistElement argList = foundArgs[0] as ArglistElement;
                        // Arguments already carry their direction. In goes to the input list, and
                        // every other direction goes to the output list.
                        foreach (Argument arg in argList.Arguments)
                        {
                            if (arg.ArgumentDirection == ParameterAttributes.In)
                            {
                                np.AddInArgument(arg);
                            }
                            else
                            {
                                np.AddOutArgument(arg);
                            }
                        }
                    }

                    if (parentPredicate == null)
                    {
                        parentPredicate = np;
                    }
                    else
                    {
                        parentPredicate.ChildPredicates.Add(np);
                    }
                }
                else
                {
                    // It's an atomic predicate
                    AtomicPredicate aPred = new AtomicPredicate(methodInvocationElement.Expression);
                    // Invocations that are not global methods stay whole as one atomic predicate,
                    // built from the invocation's expression object.
                    if (parentPredicate == null)
                    {
                        parentPredicate = aPred;
                    }
                    else
                    {
                        parentPredicate.ChildPredicates.Add(aPred);
                    }
                }
            }
        }

        /// <summary>
        /// Pre-order walk: the action is applied to this node before its children, and recursion
        /// goes only through children that implement IObjectEdit. Changes the action makes to
        /// ChildPredicates therefore affect which children are visited next.
        /// </summary>
        public virtual void EditObject(Edit<IPredicate> editAction, object value)
        {
            editAction(this, value);
            foreach (IPredicate pred in ChildPredicates)
            {
                if (pred is IObjectEdit<IPredicate>)
                {
                    IObjectEdit<IPredicate> edittableChild = pred as IObjectEdit<IPredicate>;
                    edittableChild.EditObject(editAction, value);
                }
            }
        }

        /// <summary>
        /// Visits this node, then every inspectable descendant. The result is true only if every
        /// visit returned true.
        /// </summary>
        public bool InspectObject(Inspect<IPredicate> inspectionAction)
        {
            bool final = inspectionAction(this);

            foreach (IPredicate pred in ChildPredicates)
            {
                if (pred is IObjectInspect<IPredicate>)
                {
                    IObjectInspect<IPredicate> inspectableChild = pred as IObjectInspect<IPredicate>;
                    // Uses &= rather than a short-circuit operator, so every child is still
                    // inspected after one returns false. Example: results true, false, true
                    // combine to false with all three nodes visited.
                    final &= inspectableChild.InspectObject(inspectionAction);
                }
            }
            return final;
        }

    }
}
