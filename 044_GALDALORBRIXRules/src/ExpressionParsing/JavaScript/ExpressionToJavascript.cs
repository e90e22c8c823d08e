/*
 * Converts rule-expression predicates and actions into JavaScript expressions. The
 * ExpressionConverter base walks a predicate or action and replaces each contained expression in
 * place with the result of ConvertExpression, and its NewConverter factory accepts only the
 * RuleExpression to JavaScript pair. ExpressionToJavascriptTranslator has the source
 * ExpressionParser emit text into a StringBuilder through an Emitter that wraps
 * ExpressionGeneratorJavascript, then parses that text as a new JavaScriptExpression.
 * ExpressionGeneratorJavascript supplies the target text pieces: literals, logical operators,
 * delimiters, blocks, global function calls and foreach loops.
 */
using System;
using System.Linq;
using System.Text;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Globalization;
using System.Reflection.Emit;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Base class for converters of predicates and actions. Converts
    /// expressions of one expression type to another.
    /// </summary>
    public abstract class ExpressionConverter : IExpressionConverter
    {
        /// <summary>
        /// Set once by the constructor; ConvertPredicate stamps it onto each Predicate it converts.
        /// </summary>
        public ExpressionType ExpressionSyntax { get; private set; }

        protected ExpressionConverter(ExpressionType expressionType)
        {
            this.ExpressionSyntax = expressionType;
        }

        /// <summary>
        /// Method to convert an expression from one type to another.
        /// </summary>
        /// <param name="source">Source expression</param>
        /// <returns>The expression after the conversion.</returns>
        public abstract IExpression ConvertExpression (IExpression source);

        /// <summary>
        /// Converts a predicate from one type to another.
        /// </summary>
        /// <param name="p">Source predicate</param>
        public void ConvertPredicate(IPredicate p)
        {
            // Only these three predicate kinds have their expressions rewritten. Any other
            // IPredicate passes through unchanged, apart from the syntax stamp below when it is a
            // Predicate.
            if (p is AtomicPredicate)
            {
                AtomicPredicate pred = p as AtomicPredicate;
                pred.Expression = this.ConvertExpression(pred.Expression);
            }
            else if (p is QuantificationPredicate)
            {
                QuantificationPredicate pred = p as QuantificationPredicate;
                pred.InCollectionExpression = this.ConvertExpression(pred.InCollectionExpression);
                // A leading question mark is dropped from the quantification variable, so "?item"
                // becomes "item"; names without one are left alone.
                if (pred.VarName.StartsWith("?"))
                {
                    pred.VarName = pred.VarName.Substring(1);
                }
            }
            else if (p is NamedPredicate)
            {
                NamedPredicate pred = p as NamedPredicate;
                foreach (Argument narg in pred.Arguments)
                {
                    narg.Expression = this.ConvertExpression(narg.Expression);
                }
            }
            // Runs after whichever branch matched, so every Predicate, whether or not its
            // expressions were converted, is marked with the converter's syntax.
            if (p is Predicate)
            {
                ((Predicate)p).PredicateExpressionType = this.ExpressionSyntax;
            }
        }

        /// <summary>
        /// Converts an action from one type to another
        /// </summary>
        /// <param name="action">Source action</param>
        public void ConvertAction(Action action)
        {
            // The action's expression is replaced in place; the action object itself is kept.
            action.ActionExpression = this.ConvertExpression(action.ActionExpression);
        }

        /// <summary>
        /// Returns a converter that converts expressions of the old syntax
        /// to expressions of the new syntax.
        /// </summary>
        /// <returns>Converter object</returns>
        /// <example>
        /// IExpressionConverter converter = ExpressionConverter.NewConverter (ExpressionType.RuleExpression, ExpressionType.JavaScript)
        /// </example>
        public static IExpressionConverter NewConverter(ExpressionType oldSyntax, ExpressionType newSyntax)
        {
            // Only the rule-expression (TALE) to JavaScript direction is supported. Every other pair throws.
            if (oldSyntax == ExpressionType.RuleExpression && newSyntax == ExpressionType.JavaScript)
            {
                return new ExpressionToJavascriptTranslator();
            }
            else
            {
                throw new ApplicationException("No converter available");
            }
        }
    }


    /// <summary>
    /// Class to translate expressions in old syntax to javascript
    /// </summary>
    public class ExpressionToJavascriptTranslator : ExpressionConverter
    {
        /// <summary>
        /// Passing JavaScript to the base means every predicate converted by this class is tagged
        /// with the JavaScript syntax.
        /// </summary>
        public ExpressionToJavascriptTranslator()
            : base(ExpressionType.JavaScript)
        {           
        }

        public JavaScriptExpression Translate(ExpressionParser source)
        {
            // Generates the script by a BuildCode walk of the source tree. The Emitter routes each
            // request for text to ExpressionGeneratorJavascript, and a fresh Scope built with
            // TypeBindingScheme.None is used.
            ICodeGenerator codeGenerator = new ExpressionGeneratorJavascript();
            IEmitter emitter = new Emitter(codeGenerator);
            Scope scope = new Scope(TypeBindingScheme.None, null, null);
            StringBuilder scriptBuilder = new StringBuilder();
            source.BuildCode(scope, emitter, scriptBuilder);
            string script = scriptBuilder.ToString();
            JavaScriptExpression res = new JavaScriptExpression();
            // The generated text is parsed into a new JavaScriptExpression. That object is what
            // replaces the source expression in ConvertPredicate and ConvertAction.
            res.Parse(script);
            return res;
        }

        public override IExpression ConvertExpression(IExpression source)
        {
            // Any other expression type, null included, fails this test and is rejected with an
            // ArgumentException.
            if (source is ExpressionParser)
            {
                return this.Translate(source as ExpressionParser);
            }
            else
            {
                throw new System.ArgumentException("An expression of type ExpressionParser is required");
            }
        }
    }

    /// <summary>
    /// A code generator targeting Javascript.
    /// </summary>
    class ExpressionGeneratorJavascript : ICodeGenerator
    {                
        /// <summary>
        /// Renders a literal value as JavaScript source text, choosing the format by the runtime
        /// type. For example, null gives the text null, and the string C:\x gives "C:\\x" with
        /// surrounding double quotes added.
        /// </summary>
        public string EmitLiteral(object literal)
        {
            string result;

            if (literal == null)
            {
                result = "null";
            }
            else if (literal is string)
            {
                // The string is wrapped in double quotes, with backslashes and double quotes
                // inside it escaped.
                result = "\"" + ((string)literal).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            }
            else if (literal is double)
            {
                // Doubles are formatted with G and the invariant culture so the decimal point is
                // always a dot, then made to look like floating-point numbers. 3 gives "3", which
                // becomes "3.0", and 1.5 stays "1.5". 1E+20 has no dot but has an exponent, so it
                // is split into "1" and "+20" and rejoined as "1.0E+20".
                result = (((double)literal).ToString("G", CultureInfo.InvariantCulture));
                if (!result.Contains("."))
                {
                    if (!(result.Contains("e") || result.Contains("E")))
                    {
                        result += ".0";
                    }
                    else
                    {
                        string[] ss = result.Split(new char[] { 'E', 'e' });
                        result = string.Format("{0}.0E{1}", ss[0], ss[1]);
                    }
                }
            }
            else if (literal is bool)
            {
                // Lower-case true and false are written explicitly because bool.ToString gives
                // True and False.
                if ((bool)literal)
                {
                    result = "true";
                }
                else
                {
                    result = "false";
                }
            }
            else if (literal is char)
            {
                char c = (char)literal;
                // The NUL character is written as the escape sequence '\0'; every other char is
                // placed between single quotes as it is.
                if (c == (char)0)
                {
                    result = "'\\0'";
                }
                else
                {
                    result = "'" + literal + "'";
                }
            }
            else
            {
                // Any other type, such as an integer, is written with its own ToString output.
                result = literal.ToString();
            }

            return result;
        }

        /// <summary>
        /// The appended text ends in "|| ", so the caller must follow it with the predicate's
        /// expression.
        /// </summary>
        public void BeginSimplePredicate(StringBuilder codeBuilder)
        {
            //Simple predicates are excuted against a specfic subject. If subject is unspecified,
            //the predicate checks against each subject, and disjunction is applied
            codeBuilder.Append("\tresult = result || ");
        }

        /// <summary>
        /// Ends a statement with a semicolon followed by the platform newline.
        /// </summary>
        public void EmitStatementDelimiter(StringBuilder codeBuilder)
        {
            codeBuilder.Append(";");
            codeBuilder.Append(Environment.NewLine);
        }
       
        /// <summary>
        /// Only the three logical operators are mapped; any other OperatorChoice throws an
        /// ApplicationException.
        /// </summary>
        public string Operator(OperatorChoice op)
        {
            string opToken = "";
            switch (op)
            {
                case OperatorChoice.LogicalNot:
                    opToken = "!";
                    break;
                case OperatorChoice.LogicalAnd:
                    opToken = "&&";
                    break;
                case OperatorChoice.LogicalOr:
                    opToken = "||";
                    break;
                default:
                    throw new ApplicationException("Unknown operator");
            }
            return opToken;
        }

        public string OutArgumentQualifier
        {
            get
            {
                //Javascript does not support declaring of out arguments inside expression.
                return "out";
            }
        }

        public string GetOutArgumentDeclaration(string typeName)
        {
            //out arguments cannot be declared inside javascript expression. Just return the type name
            return typeName;
        }

        /// <summary>
        /// Maps a rule-language function name to call text by an exact, case-sensitive match on
        /// methodName. Most names map to a call of the same name. The degree variants go to
        /// MathExt, so sind with argList 30 gives MathExt.SinD(30). Conversions go to
        /// System.DateTime and System.Convert, and the aggregates go to Calculate. Any unlisted
        /// name is emitted unchanged as methodName(argList).
        /// </summary>
        public string GetGlobalMethod(string methodName, string argList, Element argListElement)
        {
            string res = "";
            switch (methodName)
            {
                case "sin":
                    res = "sin(" + argList + ")";
                    break;
                case "cos":
                    res = "cos(" + argList + ")";
                    break;
                case "tan":
                    res = "tan(" + argList + ")";
                    break;
                case "cot":
                    res = "cot(" + argList + ")";
                    break;

                case "sind":
                    res = "MathExt.SinD(" + argList + ")";
                    break;
                case "cosd":
                    res = "MathExt.CosD(" + argList + ")";
                    break;
                case "tand":
                    res = "MathExt.TanD(" + argList + ")";
                    break;
                case "cotd":
                    res = "MathExt.CotD(" + argList + ")";
                    break;

                case "sqrt":
                    res = "sqrt(" + argList + ")";
                    break;

                case "abs":
                    res = "abs(" + argList + ")";
                    break;
                case "round":
                    res = "round(" + argList + ")";
                    break;
                case "exp":
                    res = "exp(" + argList + ")";
                    break;
                case "log":
                    res = "log(" + argList + ")";
                    break;
                case "log10":
                    res = "log10(" + argList + ")";
                    break;

                case "arcsin":
                    res = "arcsin(" + argList + ")";
                    break;
                case "arccos":
                    res = "arccos(" + argList + ")";
                    break;
                case "arctan":
                    res = "arctan(" + argList + ")";
                    break;

                //UI functions
                case "msgbox":
                    // msgbox and createobject throw NotImplementedException, so a source
                    // expression that calls them cannot be translated.
                    throw new NotImplementedException();
                                                             
                case "createobject":
                    throw new NotImplementedException();

                //Conversion functions
                case "time":
                    res = "System.DateTime.Parse(" + argList + ")";
                    break;
                case "currenttime":
                    // currenttime and currentdate ignore argList entirely.
                    res = "System.DateTime.Now";
                    break;
                case "currentdate":
                    res = "System.DateTime.Today";
                    break;
                case "int":
                    res = "System.Convert.ToInt32(" + argList + ")";
                    break;
                case "double":
                    res = "System.Convert.ToDouble(" + argList + ")";
                    break;
                case "string":
                    res = "System.Convert.ToString(" + argList + ")";
                    break;
                case "max":
                // Both casings of max and min map to the same call; every other name matches in
                // one casing only.
                case "Max":
                    res = "max(" + argList + ")";
                    break;
                case "min":
                case "Min":
                    res = "min(" + argList + ")";
                    break;

                //Special functions
                case "MaximumOf":
                    res = "Calculate.MaximumOf(" + argList + ")";
                    break;
                case "MinimumOf":
                    res = "Calculate.MinimumOf(" + argList + ")";
                    break;
                case "AverageOf":
                    res = "Calculate.AverageOf(" + argList + ")";
                    break;
                default:
                    res = methodName + "(" + argList + ")";
                    break;
            }

            return res;
        }

        /// <summary>
        /// Separates array dimensions with a comma followed by a space.
        /// </summary>
        public void EmitArrayDimensionDelimiter(StringBuilder codeBuilder)
        {
            codeBuilder.Append(", ");
        }

        /// <summary>
        /// Joins the two operand texts with a caret, so a and 2 give a^2.
        /// </summary>
        public void EmitPowerOperation(StringBuilder codeBuilder, string x, string y)
        {
            codeBuilder.Append(string.Format("{0}^{1}", x, y));
        }
        
        public void BeginBlock(StringBuilder codeBuilder)
        {
            codeBuilder.Append("{");
        }

        public void EndBlock(StringBuilder codeBuilder)
        {
            codeBuilder.Append("}");
        }

        /// <summary>
        /// Writes a for-in loop. With an empty indent, variable x of type int and no filter, the
        /// output is a newline, then for(var x:int in &lt;collection&gt;), then the opening brace,
        /// a tab with the statements and a semicolon, and the closing brace, each on its own line.
        /// With a filter, the statements are wrapped in if(&lt;filter&gt;){ ... } inside the loop's
        /// block.
        /// </summary>
        public void EmitForeachBlock(IScope scope, IEmitter emitter, StringBuilder codeBuilder, string iterationVariableType, string iterationVariableName, Element collectionElement, Element statementsElement, Element filter, 
            string indent)
        {
            codeBuilder.AppendLine();
            codeBuilder.AppendFormat ("{0}for(var {1}:{2} in ", indent, iterationVariableName, iterationVariableType);
            // Each sub-element writes its own code into the same builder at the point of its call,
            // so the call order fixes the output order.
            collectionElement.BuildCode(scope, emitter, codeBuilder);
            codeBuilder.Append(")");
            codeBuilder.AppendLine();
            codeBuilder.Append(indent);
            // The loop block's braces come from the emitter's CodeGenerator, not from this
            // instance, while the filter block's braces are written literally.
            emitter.CodeGenerator.BeginBlock(codeBuilder);
            codeBuilder.AppendLine();
            if (filter != null)
            {
                codeBuilder.Append(indent);
                codeBuilder.Append("if(");
                filter.BuildCode(scope, emitter, codeBuilder);
                codeBuilder.Append(")");
                codeBuilder.AppendLine();
                codeBuilder.Append(indent);
                codeBuilder.Append("{");
                codeBuilder.AppendLine();

                codeBuilder.Append(indent + "\t");
                statementsElement.BuildCode(scope, emitter, codeBuilder);
                codeBuilder.Append(";");

                codeBuilder.Append(indent);
                codeBuilder.Append("}");
                codeBuilder.AppendLine();
            }
            else
            {
                codeBuilder.Append(indent + "\t");
                statementsElement.BuildCode(scope, emitter, codeBuilder);
                codeBuilder.Append(";");
            }
            codeBuilder.AppendLine();
            codeBuilder.Append(indent);
            emitter.CodeGenerator.EndBlock(codeBuilder);
            codeBuilder.AppendLine();
        }
    }
}
