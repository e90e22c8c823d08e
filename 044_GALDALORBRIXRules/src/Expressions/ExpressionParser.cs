/*
 * Turns rule-language text into a tree of Element objects and exposes that tree for evaluation,
 * type checking, compilation and code generation. Parse loads the compiled grammar from an
 * embedded resource and runs a GOLD LALR parser. Its event handlers attach an element to every
 * terminal as it is read and to every nonterminal as it is reduced, so by the time a production is
 * reduced its children already carry their elements. The other public members all delegate to the
 * root element in ParseTree.UserObject and do nothing, or return null or an empty list, until a
 * parse succeeds. RenameVariable edits the source text and parses it again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Productions of the rule-language grammar named by the conditional and iteration elements.
    /// </summary>
    internal enum GrammarConstants : int
    {
        /// <summary>
        /// Each member reuses a RuleConstants value, so casting token.Rule.Id to this enum compares
        /// against the same numbers the parser reports.
        /// </summary>
        RULE_MATH_COND_QUEST = RuleConstants.RULE_IFTHENSTATEMENT_IF_LPARAN_RPARAN,
        RULE_MATH_COND_QUEST_COLON = RuleConstants.RULE_IFTHENELSESTATEMENT_IF_LPARAN_RPARAN_ELSE,
        RULE_MATH_COND_IF_THEN_ELSE = RuleConstants.RULE_IFTHENELSESTATEMENTNOSHORTIF_IF_LPARAN_RPARAN_ELSE,
        RULE_ITERATION_COND = RuleConstants.RULE_FOREACHBLOCK_LPARAN_IN_RPARAN_LBRACE_RBRACE2,
    }

    /// <summary>
    /// Holds one member that reuses a RuleConstants value, so it matches the same rule id the
    /// parser reports.
    /// </summary>
    internal enum ExpressionParserRule : int
    {
        _select_filter_into_lpar_rpar = RuleConstants.RULE_SELECTION_SELECT_LPARAN_FROM_INTO_RPARAN,
    }

    /// <summary>An error found while building or checking rules.</summary>
    public class RuleException : ApplicationException
    {
        /// <summary>
        /// Both constructors pass straight to ApplicationException; the second keeps the underlying
        /// exception as InnerException.
        /// </summary>
        public RuleException(string message) : base(message) { }
        public RuleException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A logical operator terminal: the rule text keeps its spelling (AND, or, &amp;&amp;), generated code gets the target language's operator.</summary>
    internal class LogicalOperatorElement : Element
    {
        /// <summary>
        /// Chosen by CreateTerminalElement from the terminal's symbol and read only when code is
        /// built.
        /// </summary>
        private readonly OperatorChoice _operator;
        internal LogicalOperatorElement(Token token, OperatorChoice op) : base(token) { _operator = op; }
        /// <summary>
        /// The operator is padded with a space on each side so it cannot run into the neighbouring
        /// operands in the generated text.
        /// </summary>
        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            codeBuilder.Append(" " + emitter.CodeGenerator.Operator(_operator) + " ");
        }
    }

    /// <summary>
    /// Parses rule-language expressions and rulebase text with the embedded rule grammar
    /// (Rules.grammar) and builds the element tree of the Expressions namespace.
    /// </summary>
    public class ExpressionParser : IExpressionParser, ICodeExpression
    {
        /// <summary>
        /// Must match the manifest resource name exactly, including its namespace prefix; otherwise
        /// Parse throws a ScriptException before it reads any input.
        /// </summary>
        private const string GrammarResource = "GALDALOR.BRIX.Rules.Expressions.Rules.grammar";
        /// <summary>
        /// Starts empty rather than null, so Expression never returns null, even before the first
        /// parse.
        /// </summary>
        private string _source = string.Empty;
        /// <summary>
        /// Holds the message from the most recent token or syntax error of the current parse, and
        /// is used only when the parse returns no tree.
        /// </summary>
        private string _error;

        public ExpressionParser()
        {
            // Every new parser starts as a rule expression; only the obsolete Parse overload
            // changes this afterwards.
            ExpressionType = CodeGen.ExpressionType.RuleExpression;
        }

        /// <summary>The root token of the last successful parse; its UserObject is the root element.</summary>
        public NonterminalToken ParseTree { get; private set; }
        /// <summary>
        /// Null before any parse and after a failed one, because Parse clears ParseTree first.
        /// After a successful parse the root reduction always carries an Element, since
        /// CreateElement never returns anything else.
        /// </summary>
        public Element ExpressionTree { get { return ParseTree == null ? null : ParseTree.UserObject as Element; } }
        public string Expression { get { return _source; } }
        /// <summary>
        /// False when there is no tree, so callers need not check ExpressionTree first.
        /// </summary>
        public bool IsVariable { get { return ExpressionTree != null && ExpressionTree.IsVariable; } }
        public ExpressionType ExpressionType { get; private set; }
        public bool UseDispatcher { get; set; }

        public IList<string> Variables
        {
            get
            {
                // A new list is built on every read, so callers may change it freely. It is empty
                // when nothing has been parsed.
                var list = new List<string>();
                if (ExpressionTree != null) ExpressionTree.CollectVariables(list);
                return list;
            }
        }

        public void Parse(string source)
        {
            // The text is stored before parsing, so Expression and RenameVariable see this text
            // even if the parse then throws.
            _source = source ?? string.Empty;
            // Clearing the old tree and error first makes sure a failed parse cannot leave the
            // previous result in place.
            ParseTree = null;
            _error = null;
            Stream stream = typeof(ExpressionParser).Assembly.GetManifestResourceStream(GrammarResource);
            if (stream == null)
            {
                throw new ScriptException("The rule-language grammar " + GrammarResource + " is not embedded in this assembly");
            }
            // The grammar stream is read and a fresh parser is built on every call, so no parser
            // state is carried from one parse to the next.
            LALRParser parser = new CGTReader(stream).CreateNewParser();
            // With trimming off, reductions of single-symbol productions are kept, so
            // CreateElement is called for every production in its switch instead of only for those
            // with several children.
            parser.TrimReductions = false;
            // Terminal elements must exist before reduction, because CreateElement reads
            // children's UserObject, for example the LiteralElement of a string literal.
            parser.OnTokenRead += (p, args) => args.Token.UserObject = CreateTerminalElement(args.Token);
            parser.OnReduce += (p, args) => args.Token.UserObject = CreateElement(args.Token);
            parser.OnTokenError += (p, args) => _error = string.Format("Unexpected character '{0}'. Line {1}, column {2}",
                args.Token.Text, args.Token.Location.LineNr + 1, args.Token.Location.ColumnNr + 1);
            parser.OnParseError += (p, args) => _error = string.Format("Syntax error at '{0}'. Line {1}, column {2}",
                args.UnexpectedToken.Text, args.UnexpectedToken.Location.LineNr + 1, args.UnexpectedToken.Location.ColumnNr + 1);
            ParseTree = parser.Parse(_source);
            // A null result means the parse failed. The last recorded error becomes the exception
            // message, and "Syntax error" is used when no handler fired.
            if (ParseTree == null)
            {
                throw new ScriptException(_error ?? "Syntax error");
            }
        }

        /// <summary>
        /// ExpressionType is set only after Parse returns, so a parse that throws leaves the
        /// previous type unchanged.
        /// </summary>
        [Obsolete(@"Use the Parse(string) method instead")]
        public void Parse(string source, ExpressionType expressionType)
        {
            Parse(source);
            ExpressionType = expressionType;
        }

        private static Element CreateTerminalElement(TerminalToken token)
        {
            switch ((SymbolConstants)token.Symbol.Id)
            {
                // Drops the first and last characters, which are the delimiters, so a literal
                // written with its delimiters around abc becomes abc. Escape sequences inside are
                // kept as written, whereas character literals are unescaped in CreateElement.
                case SymbolConstants.SYMBOL_STRINGLITERAL:
                    return new LiteralElement(token, token.Text.Substring(1, token.Text.Length - 2));
                case SymbolConstants.SYMBOL_ANDOPERATOR:
                    return new LogicalOperatorElement(token, OperatorChoice.LogicalAnd);
                case SymbolConstants.SYMBOL_OROPERATOR:
                    return new LogicalOperatorElement(token, OperatorChoice.LogicalOr);
                // Any other terminal gets a plain Element that holds only its token.
                default:
                    return new Element(token);
            }
        }

        /// <summary>
        /// Returns the child's element Expression when the child carries an Element, and otherwise
        /// falls back to the raw token's ToString.
        /// </summary>
        private static string Text(NonterminalToken token, int index)
        {
            var element = token.Tokens[index].UserObject as Element;
            return element == null ? token.Tokens[index].ToString() : element.Expression;
        }

        /// <summary>A name declared as a variable (parameter, loop or selection variable) is held as a VarElement.</summary>
        private static void DeclareVariable(NonterminalToken token, int index)
        {
            // Runs inside the reduce handler before the parent element is constructed, so the
            // parent sees a VarElement at this child position instead of the element created when
            // the name was read.
            Token name = token.Tokens[index];
            name.UserObject = new VarElement(name, name.ToString());
        }

        /// <summary>The element class that handles each production of the rule grammar.</summary>
        private static Element CreateElement(NonterminalToken token)
        {
            // The full text of the reduction, used by the cases where the whole production is one
            // name or literal.
            string text = token.ToString();
            switch ((RuleConstants)token.Rule.Id)
            {
                case RuleConstants.RULE_RULEBASEDECLARATION:
                case RuleConstants.RULE_RULEBASEDECLARATION3:
                    return new RulebaseElement(token, null);
                case RuleConstants.RULE_RULEBASEDECLARATION2:
                    // In this form the header is the first child; in RULE_RULEBASEDECLARATION4 it
                    // is the second. A child that is not a RulebaseHeader gives null.
                    return new RulebaseElement(token, token.Tokens[0].UserObject as RulebaseHeader);
                case RuleConstants.RULE_RULEBASEDECLARATION4:
                    return new RulebaseElement(token, token.Tokens[1].UserObject as RulebaseHeader);
                case RuleConstants.RULE_USINGSTATEMENT_USINGKEYWORD_SEMI:
                    return new UsingStatementElement(token, Text(token, 1));
                case RuleConstants.RULE_RULEBASEHEADER_RULEBASE:
                case RuleConstants.RULE_RULEBASEHEADER_RULEBASE_COLON:
                    return new RulebaseHeader(token, Text(token, 1), null);
                case RuleConstants.RULE_RULEBASEHEADER_RULEBASE2:
                case RuleConstants.RULE_RULEBASEHEADER_RULEBASE_COLON2:
                    // Searches the first child non-exhaustively and uses only the first
                    // AttributeList found; with none, the header gets null attributes. The name is
                    // then the third child, not the second.
                    var attributes = new List<Element>();
                    ((Element)token.Tokens[0].UserObject).FindElements(attributes, e => e is AttributeList, false);
                    return new RulebaseHeader(token, Text(token, 2), attributes.Count > 0 ? (AttributeList)attributes[0] : null);
                case RuleConstants.RULE_BASETYPES:
                    return new BaseTypeList(token);
                case RuleConstants.RULE_TYPELIST:
                case RuleConstants.RULE_TYPELIST_COMMA:
                    return new TypelistElement(token);
                case RuleConstants.RULE_ATTRIBUTELIST:
                case RuleConstants.RULE_ATTRIBUTELIST_COMMA:
                    return new AttributeList(token);
                case RuleConstants.RULE_ATTRIBUTE_IDENTIFIER_EQ_STRINGLITERAL:
                    // Relies on CreateTerminalElement having turned the string-literal terminal at
                    // child index 2 into a LiteralElement, so the value arrives without its
                    // delimiters.
                    return new RulebaseAttribute(token, Text(token, 0), (string)((LiteralElement)token.Tokens[2].UserObject).Literal);
                case RuleConstants.RULE_ATTRIBUTE_IDENTIFIER:
                    return new RulebaseAttribute(token, Text(token, 0), null);
                case RuleConstants.RULE_RULEBASEBODYDECLARATIONS:
                case RuleConstants.RULE_RULEBASEBODYDECLARATIONS2:
                    return new RulebaseBodyElement(token);
                case RuleConstants.RULE_RULEDECLARATIONS:
                case RuleConstants.RULE_RULEDECLARATIONS2:
                    return new RuleDeclarationsElement(token);
                case RuleConstants.RULE_RULEDECLARATION_GOESTOOPERATOR:
                case RuleConstants.RULE_RULEDECLARATION_GOESTOOPERATOR2:
                    return new RuleElement(token);
                case RuleConstants.RULE_RULEHEADER:
                case RuleConstants.RULE_RULEHEADER3:
                    // Any spelling of public, such as Public or PUBLIC, marks the rule public.
                    // Every other first word gives false.
                    return new RuleHeaderElement(token, string.Equals(Text(token, 0), "public", StringComparison.OrdinalIgnoreCase));
                case RuleConstants.RULE_RULEHEADER2:
                    return new RuleHeaderElement(token, false);
                case RuleConstants.RULE_RULELHS:
                case RuleConstants.RULE_RULELHS2:
                    return new RuleLhsElement(token);
                case RuleConstants.RULE_RULERHS_QUESTION:
                case RuleConstants.RULE_RULERHS:
                case RuleConstants.RULE_RULERHS_QUESTION_COLON:
                case RuleConstants.RULE_RULERHS_QUESTION2:
                    return new RuleRhsElement(token);
                case RuleConstants.RULE_RULESTATEMENTS_LBRACE_RBRACE:
                case RuleConstants.RULE_RULESTATEMENTS_LBRACE_RBRACE2:
                case RuleConstants.RULE_RULESTATEMENTS:
                    return new RuleActionsElement(token);
                case RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN:
                case RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN2:
                    return new FunctionDeclarationElement(token);
                case RuleConstants.RULE_STATEMENTS2:
                    return new StatementsElement(token);
                case RuleConstants.RULE_STATEMENT_SEMI:
                case RuleConstants.RULE_STATEMENT_SEMI2:
                case RuleConstants.RULE_STATEMENT:
                case RuleConstants.RULE_STATEMENT2:
                case RuleConstants.RULE_STATEMENT3:
                case RuleConstants.RULE_STATEMENT4:
                case RuleConstants.RULE_STATEMENT5:
                    return new StatementElement(token);
                case RuleConstants.RULE_FOREACHBLOCK_LPARAN_IN_RPARAN_LBRACE_RBRACE:
                case RuleConstants.RULE_FOREACHBLOCK_LPARAN_IN_RPARAN_LBRACE_RBRACE2:
                    // Index 3 is the child position of the loop variable in both foreach
                    // productions, so that name is registered as a VarElement before
                    // ForeachElement is created.
                    DeclareVariable(token, 3);
                    return new ForeachElement(token);
                case RuleConstants.RULE_IFTHENSTATEMENT_IF_LPARAN_RPARAN:
                case RuleConstants.RULE_IFTHENELSESTATEMENT_IF_LPARAN_RPARAN_ELSE:
                case RuleConstants.RULE_IFTHENELSESTATEMENTNOSHORTIF_IF_LPARAN_RPARAN_ELSE:
                    return new ConditionalElement(token);
                case RuleConstants.RULE_FILTER_WHERE:
                    return new FilterElement(token);
                case RuleConstants.RULE_SELECTION_SELECT_LPARAN_FROM_RPARAN:
                case RuleConstants.RULE_SELECTION_SELECT_LPARAN_FROM_INTO_RPARAN:
                    // Both selection forms hold the selection variable at child index 3.
                    DeclareVariable(token, 3);
                    return new SelectionElement(token);
                case RuleConstants.RULE_VARDECLARATION:
                    // The declared name is at index 1 in this production and at index 2 in
                    // RULE_VARDECLARATION2.
                    DeclareVariable(token, 1);
                    return new VarDeclarationElement(token);
                case RuleConstants.RULE_VARDECLARATION2:
                    DeclareVariable(token, 2);
                    return new VarDeclarationElement(token);
                case RuleConstants.RULE_TYPEREF:
                case RuleConstants.RULE_TYPEREF2:
                    return new TypeRefElement(token);
                case RuleConstants.RULE_ASSIGNMENTEXPRESSION_ASSIGNMENTOPERATOR:
                    return new AssignmentElement(token, AssignmentType.Equals);
                case RuleConstants.RULE_VALUEUNIT2:
                    return new ArrayElement(token);
                case RuleConstants.RULE_VALUEUNIT_DOT:
                    return new MethodInvocationElement(token, InvocationType.InstanceMethod);
                case RuleConstants.RULE_VALUEUNIT_NEWOPERATOR:
                    return new NewInstanceElement(token);
                case RuleConstants.RULE_VALUEUNIT_DOT_IDENTIFIER:
                case RuleConstants.RULE_VALUEUNIT_DOT2:
                case RuleConstants.RULE_SYMBOLICVALUE_DOT:
                    return new MethodInvocationElement(token, InvocationType.InstanceProperty);
                case RuleConstants.RULE_FUNCTIONCALL_IDENTIFIER_LPARAN_RPARAN:
                case RuleConstants.RULE_FUNCTIONCALL_IDENTIFIER_LPARAN_RPARAN2:
                    return new MethodInvocationElement(token, InvocationType.GlobalMethod);
                case RuleConstants.RULE_ARGUMENTLIST:
                case RuleConstants.RULE_ARGUMENTLIST_COMMA:
                case RuleConstants.RULE_ARGUMENTLIST_OUTPARAM:
                case RuleConstants.RULE_ARGUMENTLIST_COMMA_OUTPARAM:
                    return new ArglistElement(token);
                case RuleConstants.RULE_VARIABLE_QUESTION:
                    // Uses the second child's text, so the leading symbol of this production is
                    // not part of the variable name.
                    return new VarElement(token, Text(token, 1));
                case RuleConstants.RULE_VALUEUNIT:
                    return new VarElement(token, text);
                case RuleConstants.RULE_SIMPLENAME_IDENTIFIER:
                    return new NameElement(token, text);
                case RuleConstants.RULE_LITERALVALUE_NULLLITERAL:
                    return new LiteralElement(token, null);
                case RuleConstants.RULE_LITERALVALUE_BOOLEANLITERAL:
                    // Compared without regard to case, so TRUE and True give true and every other
                    // spelling gives false.
                    return new LiteralElement(token, string.Equals(text, "true", StringComparison.OrdinalIgnoreCase));
                case RuleConstants.RULE_LITERALVALUE_INDIRECTCHARLITERAL:
                    // Strips the delimiters, resolves escape sequences, then keeps only the first
                    // resulting character, so a literal written as backslash-n yields a newline
                    // character.
                    return new LiteralElement(token, EscapeSequenceHelper.Unescape(text.Substring(1, text.Length - 2))[0]);
                case RuleConstants.RULE_LITERALVALUE_NULLCHARLITERAL:
                    return new LiteralElement(token, '\0');
                case RuleConstants.RULE_FLOATLITERALVALUE_FLOATINGPOINTLITERAL:
                case RuleConstants.RULE_FLOATLITERALVALUE_FLOATINGPOINTLITERALEXPONENT:
                    // The invariant culture makes 1.5 parse as one and a half whatever the current
                    // culture's decimal separator is; exponent forms such as 2e3 give 2000.0.
                    return new LiteralElement(token, double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
                case RuleConstants.RULE_INTEGRALLITERALVALUE_DECIMALNUMBER:
                    // Parsed as an int with the invariant culture, so a decimal literal above
                    // int.MaxValue throws OverflowException out of the reduce handler.
                    return new LiteralElement(token, int.Parse(text, CultureInfo.InvariantCulture));
                case RuleConstants.RULE_CONDITIONALOREXPRESSION_OROPERATOR:
                    return new BinaryOperatorElement(token, BinaryOperator.Or);
                case RuleConstants.RULE_CONDITIONALANDEXPRESSION_ANDOPERATOR:
                    return new BinaryOperatorElement(token, BinaryOperator.And);
                case RuleConstants.RULE_UNARYBOOLEANEXPRESSION_NOTOPERATOR:
                    return new UnaryOperatorElement(token, UnaryOperator.Not);
                case RuleConstants.RULE_EQUALITYEXPRESSION_EQOPERATOR:
                    return new BinaryOperatorElement(token, BinaryOperator.Eq);
                case RuleConstants.RULE_EQUALITYEXPRESSION_NEQOPERATOR:
                    return new BinaryOperatorElement(token, BinaryOperator.NEq);
                case RuleConstants.RULE_RELATIONALEXPRESSION_LT:
                    return new BinaryOperatorElement(token, BinaryOperator.LT);
                case RuleConstants.RULE_RELATIONALEXPRESSION_GT:
                    return new BinaryOperatorElement(token, BinaryOperator.GT);
                case RuleConstants.RULE_RELATIONALEXPRESSION_LTEQ:
                    return new BinaryOperatorElement(token, BinaryOperator.LE);
                case RuleConstants.RULE_RELATIONALEXPRESSION_GTEQ:
                    return new BinaryOperatorElement(token, BinaryOperator.GE);
                case RuleConstants.RULE_SIMILARITYEXPRESSION_LIKEOPERATOR_STRINGLITERAL:
                    return new BinaryOperatorElement(token, BinaryOperator.Like);
                case RuleConstants.RULE_ADDITIVEEXPRESSION_PLUS:
                    return new BinaryOperatorElement(token, BinaryOperator.Plus);
                case RuleConstants.RULE_ADDITIVEEXPRESSION_MINUS:
                    return new BinaryOperatorElement(token, BinaryOperator.Minus);
                case RuleConstants.RULE_MULTIPLICATIVEEXPRESSION_TIMES:
                    return new BinaryOperatorElement(token, BinaryOperator.Times);
                case RuleConstants.RULE_MULTIPLICATIVEEXPRESSION_DIV:
                    return new BinaryOperatorElement(token, BinaryOperator.Division);
                case RuleConstants.RULE_MULTIPLICATIVEEXPRESSION_PERCENT:
                    return new BinaryOperatorElement(token, BinaryOperator.Mod);
                case RuleConstants.RULE_POWEREXPRESSION_POWEROPERATOR:
                // Both power productions map to the same operator.
                case RuleConstants.RULE_POWEREXPRESSION_POWEROPERATOR2:
                    return new BinaryOperatorElement(token, BinaryOperator.Power);
                case RuleConstants.RULE_SIGNEDPRIMITIVEVALUEEXPRESSION_MINUS:
                case RuleConstants.RULE_UNARYVALUEEXPRESSION_MINUS:
                    return new UnaryNegationElement(token);
                default:
                    // Productions not listed get a plain Element that holds only the token.
                    return new Element(token);
            }
        }

        public object Evaluate(IContext context)
        {
            // Returns null when nothing has been parsed; otherwise the root is evaluated with a
            // null second argument.
            return ExpressionTree == null ? null : ExpressionTree.Evaluate(context, null);
        }

        public Type ComputeType(IScope scope)
        {
            // Null when there is no tree, the same convention Evaluate uses.
            return ExpressionTree == null ? null : ExpressionTree.ComputeType(scope, null);
        }

        public void Compile(IScope scope, IEmitter emitter)
        {
            // Does nothing when there is no tree, and BuildCode below behaves the same way.
            if (ExpressionTree != null) ExpressionTree.Compile(scope, emitter);
        }

        public void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            if (ExpressionTree != null) ExpressionTree.BuildCode(scope, emitter, codeBuilder);
        }

        public List<Element> FindElements(Predicate<Element> predicate, bool exhaustiveSearch)
        {
            var list = new List<Element>();
            // Fills a new list for each call, so the result is empty when nothing has been parsed.
            // With exhaustiveSearch true, RenameVariable gets every matching element.
            if (ExpressionTree != null) ExpressionTree.FindElements(list, predicate, exhaustiveSearch);
            return list;
        }

        /// <summary>Renames a variable by rewriting each name that refers to it and parsing the text again.</summary>
        public void RenameVariable(string varName, string newVarName)
        {
            // Edits a copy of the stored source text, so the tree being searched is not touched
            // while positions are read from it.
            var sb = new StringBuilder(_source);
            var found = FindElements(e => e is VarElement && ((VarElement)e).VarName == varName, true);
            // Works from the last match to the first so that, with matches in source order, each
            // replacement happens after all earlier positions have been used. Renaming a to abc in
            // "a + a" replaces position 4 first, giving "a + abc", then position 0, giving "abc +
            // abc".
            for (int i = found.Count - 1; i >= 0; i--)
            {
                int pos = found[i].ElementLocation.Position;
                // Removes exactly varName.Length characters at the element's position and inserts
                // the new name there.
                sb.Remove(pos, varName.Length).Insert(pos, newVarName);
            }
            // Parsing the edited text again rebuilds the tree, so later calls see the new name. If
            // the new text does not parse, Parse throws and the parser is left with no tree.
            Parse(sb.ToString());
        }
    }
}
