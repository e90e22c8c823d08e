/*
 * Turns script text into an element tree with a LALR parser read from the embedded compiled
 * grammar, then evaluates, compiles, writes back or searches that tree. TryParse resets state,
 * builds a fresh parser and lets its events do the work: every terminal read gets an element in
 * its UserObject, and every reduction builds the element for its production from the elements of
 * its children, so the root token ends up holding the whole tree. Syntax errors are recorded by
 * the error events and come out as false from TryParse or a ScriptException from Parse. The scope,
 * global types and objects, script functions and options are handed to elements as they are built.
 * Callbacks registered through the Notify methods are copied into the context on each Evaluate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Scripting;
using GALDALOR.Brix.Scripting;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Parses a script with the embedded script grammar (JavaScript.grammar) and builds its element
    /// tree: every reduction gets the element class that handles its production, every terminal a
    /// plain element (literals a LiteralElement). The tree is then evaluated, compiled or written back.
    /// </summary>
    public class JavaScriptExpression : IExpressionParser, ICodeExpression, IExpressionEvents
    {
        /// <summary>
        /// Read by Unquote when a string literal token is read; text shorter than two characters is
        /// never changed.
        /// </summary>
        public enum StringUnquotingOptions
        {
            /// <summary>String literals keep their quotes.</summary>
            DoNoUnquoting,
            /// <summary>Only double-quoted literals are unquoted; single-quoted ones stay as written.</summary>
            DoubleQuoted,
            /// <summary>Both quote kinds are removed.</summary>
            PreserveQuoteType,
        }

        public class ScriptOptions
        {
            public ScriptOptions()
            {
                // The default removes the outer quote of either kind from every string literal.
                StringUnquotingOption = StringUnquotingOptions.PreserveQuoteType;
            }

            public bool AcceptJavaScriptMemberNameConventions { get; set; }
            public StringUnquotingOptions StringUnquotingOption { get; set; }
        }

        /// <summary>
        /// Must match the manifest name of the embedded grammar; for any other name
        /// GetManifestResourceStream returns null and no parser can be read.
        /// </summary>
        private const string GrammarResource = "GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.JavaScript.grammar";

        /// <summary>
        /// One scope is shared by the parser and every element built from it; it carries the using
        /// namespaces, global and known types, the quantity provider and the dispatcher flag.
        /// </summary>
        private readonly Scope _scope;
        private readonly List<Type> _globalCommandTypes = new List<Type>();
        /// <summary>
        /// Objects given to the constructor also have their runtime types added to
        /// _globalCommandTypes.
        /// </summary>
        private readonly List<object> _globalCommandObjects = new List<object>();
        /// <summary>
        /// Name to delegate, passed to every MemberExpression built; registering a name again
        /// replaces the earlier delegate.
        /// </summary>
        private readonly Dictionary<string, Delegate> _scriptFunctions = new Dictionary<string, Delegate>();
        private readonly Dictionary<string, Dictionary<Type, Delegate>> _extensionMethods = new Dictionary<string, Dictionary<Type, Delegate>>();
        /// <summary>
        /// Filled by the Notify methods and copied into an IContextCallback context on each
        /// Evaluate, but only once _hasCallbacks is set.
        /// </summary>
        private readonly Context.Callbacks _callbacks = new Context.Callbacks();
        /// <summary>
        /// The text last parsed; element positions refer to it, which RenameVariable and
        /// GetLatestMemberInfo rely on.
        /// </summary>
        private string _source = string.Empty;
        /// <summary>
        /// Set by SetError and read by Parse to build its ScriptException.
        /// </summary>
        private string _parseError;
        private int _errorLine;

        public JavaScriptExpression() : this(null, null, null, null) { }

        public JavaScriptExpression(IEnumerable<string> namespaces) : this(namespaces, null, null, null) { }

        public JavaScriptExpression(IEnumerable<Type> knownTypes) : this(null, null, null, knownTypes) { }

        public JavaScriptExpression(IEnumerable<Type> knownTypes, IEnumerable<object> globalObjects) : this(null, null, globalObjects, knownTypes) { }

        public JavaScriptExpression(IEnumerable<string> namespaces, IEnumerable<Type> globalTypes, IEnumerable<object> globalObjects)
            : this(namespaces, globalTypes, globalObjects, null) { }

        public JavaScriptExpression(IEnumerable<string> namespaces, IEnumerable<Type> globalTypes, IEnumerable<object> globalObjects, IEnumerable<Type> knownTypes)
        {
            // Null namespaces become an empty list, so the scope always has one.
            _scope = new Scope(TypeBindingScheme.CLR, null, new List<string>(namespaces ?? new string[0]));
            if (globalTypes != null) _globalCommandTypes.AddRange(globalTypes);
            if (globalObjects != null)
            {
                _globalCommandObjects.AddRange(globalObjects);
                // Each global object adds its runtime type; a type also passed in globalTypes then
                // appears twice.
                foreach (object o in globalObjects) _globalCommandTypes.Add(o.GetType());
            }
            // Global types go to the scope after the object types, in the order collected above.
            foreach (Type t in _globalCommandTypes) _scope.GlobalTypes.Add(t);
            if (knownTypes != null) foreach (Type t in knownTypes) _scope.KnownTypes.Add(t);
            Options = new ScriptOptions();
            ExpressionType = CodeGen.ExpressionType.JavaScript;
        }

        /// <summary>An expression over an element tree already parsed, such as a part of a rule definition.</summary>
        public JavaScriptExpression(Element expressionTree) : this(null, null, null, null)
        {
            // expressionTree must not be null; its text becomes the source, so position-based
            // methods work on it as on parsed text.
            ExpressionTree = expressionTree;
            _source = expressionTree.Expression;
        }

        #region Properties

        public ScriptOptions Options { get; set; }
        public Element ExpressionTree { get; private set; }
        /// <summary>The element of the last reduction made, also when the parse stopped at an error.</summary>
        public Element LatestReduction { get; private set; }
        public IScope Scope { get { return _scope; } }
        public IList<Type> KnownTypes { get { return _scope.KnownTypes; } }
        public IList<string> UsingNamespaces { get { return _scope.UsingNamespaces; } }
        public IList<Type> GlobalCommandTypes { get { return _globalCommandTypes; } }
        public IList<object> GlobalCommandObjects { get { return _globalCommandObjects; } }
        public IScriptableQuantityProvider QuantityProvider { get { return _scope.QuantityProvider; } set { _scope.QuantityProvider = value; } }
        public string Expression { get { return _source; } }
        public bool IsVariable { get { return ExpressionTree != null && ExpressionTree.IsVariable; } }
        public ExpressionType ExpressionType { get; private set; }
        public bool UseDispatcher { get { return _scope.UseDispatcher; } set { _scope.UseDispatcher = value; } }

        public IList<string> Variables
        {
            get
            {
                var list = new List<string>();
                // A new list on every read, filled by the tree; empty when nothing has been parsed
                // or the last parse failed.
                if (ExpressionTree != null) ExpressionTree.CollectVariables(list);
                return list;
            }
        }

        #endregion

        #region Parsing

        public void Parse(string source)
        {
            // The ScriptException carries the message and line from SetError; its column is always
            // 0.
            if (!TryParse(source))
            {
                throw new ScriptException(_parseError, _errorLine, 0);
            }
        }

        /// <summary>Parses the script held in the file.</summary>
        public void LoadScript(string path)
        {
            // File.ReadAllText throws for a missing or unreadable file before any parsing starts.
            Parse(File.ReadAllText(path));
        }

        /// <summary>The namespaces the script names in its "use namespace" statements.</summary>
        public List<string> GetNamespacesUsedByScript()
        {
            var namespaces = new List<string>();
            // Searches the whole tree; repeats are dropped while first-seen order is kept, and
            // with no tree the list is empty.
            foreach (NamespaceListElement e in FindElements(x => x is NamespaceListElement, true))
            {
                if (!namespaces.Contains(e.Namespace)) namespaces.Add(e.Namespace);
            }
            return namespaces;
        }

        [Obsolete(@"Use the Parse(string) method instead")]
        public void Parse(string source, ExpressionType expressionType)
        {
            Parse(source);
        }

        /// <summary>Parses without throwing; false when the script has a syntax error. LatestReduction is set either way.</summary>
        public bool TryParse(string source)
        {
            // State is cleared first, so a failed parse leaves ExpressionTree null and no tree or
            // message from an earlier parse survives.
            _source = source ?? string.Empty;
            _parseError = null;
            ExpressionTree = null;
            LatestReduction = null;
            // A fresh parser on every parse, with its handlers bound to this instance.
            LALRParser parser = CreateParser();
            NonterminalToken root;
            try
            {
                root = parser.Parse(_source);
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps a TargetInvocationException from the parse so the caller sees the inner
                // exception itself.
                throw ex.InnerException ?? ex;
            }
            // No root means the parse stopped; the error handlers have already set _parseError and
            // _errorLine.
            if (root == null)
            {
                return false;
            }
            // The last reduction put the root's element in UserObject; as gives null if it holds
            // anything else.
            ExpressionTree = root.UserObject as Element;
            return true;
        }

        private LALRParser CreateParser()
        {
            Stream stream = typeof(JavaScriptExpression).Assembly.GetManifestResourceStream(GrammarResource);
            LALRParser parser = new CGTReader(stream).CreateNewParser();
            // Keeps productions with a single child, so they still raise OnReduce and get the
            // element class CreateElement maps them to.
            parser.TrimReductions = false;
            // Each terminal's element is kept on its token, where the reduction of its parent
            // reads it among the child tokens.
            parser.OnTokenRead += (p, args) => args.Token.UserObject = CreateTerminalElement(args.Token);
            parser.OnReduce += (p, args) =>
            {
                Element element = CreateElement(args.Token);
                args.Token.UserObject = element;
                // Updated on every reduction, so after a failed parse it holds the last element
                // that was built.
                LatestReduction = element;
            };
            parser.OnTokenError += (p, args) => SetError("Unexpected character '" + args.Token.Text + "'", args.Token.Location);
            // An unexpected end-of-input token gets its own message; any other token is quoted in
            // the message.
            parser.OnParseError += (p, args) =>
                SetError(args.UnexpectedToken.Symbol.Type == SymbolType.End ? "Unexpected end of script" : "Unexpected '" + args.UnexpectedToken.Text + "'",
                         args.UnexpectedToken.Location);
            return parser;
        }

        private void SetError(string what, Location location)
        {
            _errorLine = location.LineNr + 1;
            _parseError = string.Format("Syntax error: {0}. Line {1}, column {2}", what, location.LineNr + 1, location.ColumnNr + 1);
        }

        private Element CreateTerminalElement(TerminalToken token)
        {
            switch ((SymbolConstants)token.Symbol.Id)
            {
                case SymbolConstants.SYMBOL_STRINGLITERAL:
                    // Literals are unquoted as they are read, so changing Options after a parse
                    // does not touch literals already built.
                    return new LiteralElement(token, Unquote(token.Text)) { Syntax = CodeGen.ExpressionType.JavaScript };
                default:
                    return new Element(token, CodeGen.ExpressionType.JavaScript);
            }
        }

        private string Unquote(string text)
        {
            // A lone character such as a single quote is returned unchanged; escape sequences
            // inside a literal are always kept as written.
            if (text.Length < 2) return text;
            switch (Options.StringUnquotingOption)
            {
                case StringUnquotingOptions.DoNoUnquoting:
                    return text;
                case StringUnquotingOptions.DoubleQuoted:
                    // Under DoubleQuoted, "ab" with its quotes becomes ab, while 'ab' keeps its
                    // quotes.
                    return text[0] == '"' ? text.Substring(1, text.Length - 2) : text;
                default:
                    return text.Substring(1, text.Length - 2);
            }
        }

        private static object ParseNumber(string text)
        {
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                // Digits after 0x are read as hexadecimal: 0x1F gives 31, and 0xFFFFFFFF, which
                // fills the int, gives -1; more digits than an int holds throw OverflowException.
                return int.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            // Whole numbers in int range, with an optional sign, become int: "-5" gives -5.
            if (int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int i))
            {
                return i;
            }
            // Everything else becomes double, including integers beyond int range: "3000000000"
            // gives 3E+09 and "1.5e3" gives 1500.0.
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>The element class that handles each production of the script grammar.</summary>
        private Element CreateElement(NonterminalToken token)
        {
            // Every element built here receives the same scope instance.
            IScope scope = _scope;
            Element e;
            switch ((RuleConstants)token.Rule.Id)
            {
                case RuleConstants.RULE_NULLLITERAL_NULL:
                    e = new LiteralElement(token, null); break;
                case RuleConstants.RULE_BOOLEANLITERAL_TRUE:
                    e = new LiteralElement(token, true); break;
                case RuleConstants.RULE_BOOLEANLITERAL_FALSE:
                    e = new LiteralElement(token, false); break;
                case RuleConstants.RULE_NUMERICLITERAL_DECIMALLITERAL:
                case RuleConstants.RULE_NUMERICLITERAL_HEXINTEGERLITERAL:
                case RuleConstants.RULE_SIGNEDDECIMALNUMBER_DECIMALLITERAL:
                case RuleConstants.RULE_SIGNEDDECIMALNUMBER_PLUS_DECIMALLITERAL:
                case RuleConstants.RULE_SIGNEDDECIMALNUMBER_MINUS_DECIMALLITERAL:
                    // Spaces are stripped from the reduction's text first, so a sign written apart
                    // from its digits, as in "- 5", reads as -5.
                    e = new LiteralElement(token, ParseNumber(token.ToString().Replace(" ", ""))); break;
                case RuleConstants.RULE_PRIMARYEXPRESSION_IDENTIFIER:
                case RuleConstants.RULE_VARIABLE_IDENTIFIER:
                case RuleConstants.RULE_VARIABLE_IDENTIFIER_COLON:
                    // Identifiers receive the options, so their treatment follows Options as set
                    // at parse time.
                    e = new PrimaryExpression(token, Options, scope); break;
                case RuleConstants.RULE_ARRAYLITERAL_LBRACKET_RBRACKET:
                case RuleConstants.RULE_ARRAYLITERAL_LBRACKET_RBRACKET2:
                    e = new ArrayLiteral(token); break;
                case RuleConstants.RULE_ELEMENTLIST_COMMA:
                case RuleConstants.RULE_ELEMENTLIST:
                case RuleConstants.RULE_ARGUMENTLIST:
                case RuleConstants.RULE_ARGUMENTLIST_COMMA:
                case RuleConstants.RULE_FORMALPARAMETERLIST:
                case RuleConstants.RULE_FORMALPARAMETERLIST2:
                case RuleConstants.RULE_FORMALPARAMETERLIST_COMMA:
                case RuleConstants.RULE_FORMALPARAMETERLIST_COMMA2:
                    e = new ArgumentListElement(token, scope); break;
                case RuleConstants.RULE_OBJECTLITERAL_LBRACE_RBRACE:
                    e = new ObjectLiteralElement(token); break;
                case RuleConstants.RULE_PROPERTYNAMEANDVALUELIST_COLON:
                case RuleConstants.RULE_PROPERTYNAMEANDVALUELIST_COMMA_COLON:
                    e = new NameValueListElement(token); break;
                case RuleConstants.RULE_PROPERTYNAME_IDENTIFIER:
                    e = new NameElement(token, token.ToString()); break;
                case RuleConstants.RULE_MEMBEREXPRESSION:
                case RuleConstants.RULE_MEMBEREXPRESSION_DOT_IDENTIFIER:
                case RuleConstants.RULE_CALLEXPRESSION_DOT_IDENTIFIER:
                    // Member expressions receive the global types and objects and the script
                    // functions collected so far.
                    e = new MemberExpression(token, scope, Options, _globalCommandTypes, _globalCommandObjects, _scriptFunctions); break;
                case RuleConstants.RULE_MEMBEREXPRESSION_LBRACKET_RBRACKET:
                case RuleConstants.RULE_CALLEXPRESSION_LBRACKET_RBRACKET:
                    e = new ArrayExpression(token); break;
                case RuleConstants.RULE_MEMBEREXPRESSION_NEW:
                case RuleConstants.RULE_NEWEXPRESSION_NEW:
                    e = new NewInstanceExpression(token, scope); break;
                case RuleConstants.RULE_CALLEXPRESSION:
                case RuleConstants.RULE_CALLEXPRESSION2:
                    e = new MethodCallExpression(token, Options, scope, _extensionMethods); break;
                case RuleConstants.RULE_ARGUMENTS_LPARAN_RPARAN:
                case RuleConstants.RULE_ARGUMENTS_LPARAN_RPARAN2:
                    e = new ArgumentsElement(token); break;
                case RuleConstants.RULE_LEFTHANDSIDEEXPRESSION2:
                case RuleConstants.RULE_LEFTHANDSIDEEXPRESSION4:
                case RuleConstants.RULE_WITHSTATEMENT_WITH_LPARAN_RPARAN_SEMI:
                    e = new ObjectBlockExpression(token); break;
                case RuleConstants.RULE_SIGNEDLEFTHANDSIDEEXPRESSION_MINUS:
                    e = new SignedExpression(token); break;
                case RuleConstants.RULE_POSTFIXEXPRESSION_PLUSPLUS:
                case RuleConstants.RULE_POSTFIXEXPRESSION_MINUSMINUS:
                case RuleConstants.RULE_UNARYEXPRESSION_PLUSPLUS:
                case RuleConstants.RULE_UNARYEXPRESSION_MINUSMINUS:
                    e = new IncrementDecrementElement(token); break;
                case RuleConstants.RULE_UNARYUNITEXPRESSION_IN:
                case RuleConstants.RULE_UNARYUNITEXPRESSION_IN_CARET:
                case RuleConstants.RULE_UNARYUNITEXPRESSION_IDENTIFIER:
                case RuleConstants.RULE_UNARYUNITEXPRESSION_IDENTIFIER_CARET:
                    e = new UnitConstantElement(token, scope); break;
                case RuleConstants.RULE_MULTIPLICATIVEUNITEXPRESSION_DECIMALLITERAL:
                case RuleConstants.RULE_MULTIPLICATIVEUNITEXPRESSION:
                case RuleConstants.RULE_MULTIPLICATIVEUNITEXPRESSION_TIMES:
                case RuleConstants.RULE_MULTIPLICATIVEUNITEXPRESSION_DIV:
                    e = new QuantityElement(token, scope); break;
                case RuleConstants.RULE_UNARYEXPRESSION_EXCLAM:
                    e = new UnaryOperatorElement(token, UnaryOperator.Not); break;
                case RuleConstants.RULE_UNARYEXPRESSION_CARET:
                    e = new BinaryOperatorElement(token, BinaryOperator.Power); break;
                case RuleConstants.RULE_MULTIPLICATIVEEXPRESSION_TIMES:
                    e = new BinaryOperatorElement(token, BinaryOperator.Times); break;
                case RuleConstants.RULE_MULTIPLICATIVEEXPRESSION_DIV:
                    e = new BinaryOperatorElement(token, BinaryOperator.Division); break;
                case RuleConstants.RULE_MULTIPLICATIVEEXPRESSION_PERCENT:
                    e = new BinaryOperatorElement(token, BinaryOperator.Mod); break;
                case RuleConstants.RULE_ADDITIVEEXPRESSION_PLUS:
                case RuleConstants.RULE_ADDITIVEEXPRESSION_PLUS2:
                    e = new BinaryOperatorElement(token, BinaryOperator.Plus); break;
                case RuleConstants.RULE_ADDITIVEEXPRESSION_MINUS:
                case RuleConstants.RULE_ADDITIVEEXPRESSION_MINUS2:
                    e = new BinaryOperatorElement(token, BinaryOperator.Minus); break;
                case RuleConstants.RULE_ADDITIVEEXPRESSION_MINUS3:
                case RuleConstants.RULE_ADDITIVEEXPRESSION_MINUS4:
                    e = new UnaryNegationElement(token); break;
                case RuleConstants.RULE_RELATIONALEXPRESSION_LT:
                    e = new BinaryOperatorElement(token, BinaryOperator.LT); break;
                case RuleConstants.RULE_RELATIONALEXPRESSION_GT:
                    e = new BinaryOperatorElement(token, BinaryOperator.GT); break;
                case RuleConstants.RULE_RELATIONALEXPRESSION_LTEQ:
                    e = new BinaryOperatorElement(token, BinaryOperator.LE); break;
                case RuleConstants.RULE_RELATIONALEXPRESSION_GTEQ:
                    e = new BinaryOperatorElement(token, BinaryOperator.GE); break;
                case RuleConstants.RULE_EQUALITYEXPRESSION_EQEQ:
                case RuleConstants.RULE_EQUALITYEXPRESSION_EQEQEQ:
                    e = new BinaryOperatorElement(token, BinaryOperator.Eq); break;
                case RuleConstants.RULE_EQUALITYEXPRESSION_EXCLAMEQ:
                case RuleConstants.RULE_EQUALITYEXPRESSION_EXCLAMEQEQ:
                    e = new BinaryOperatorElement(token, BinaryOperator.NEq); break;
                case RuleConstants.RULE_LOGICALANDEXPRESSION_AMPAMP:
                    e = new BinaryOperatorElement(token, BinaryOperator.And); break;
                case RuleConstants.RULE_LOGICALOREXPRESSION_PIPEPIPE:
                    e = new BinaryOperatorElement(token, BinaryOperator.Or); break;
                case RuleConstants.RULE_CONDITIONALEXPRESSION_QUESTION_COLON:
                    // In a ? b : c the operands sit at child positions 0, 2 and 4, with the ? and
                    // : tokens at 1 and 3.
                    e = new ConditionalElement(token, 0, 2, 4); break;
                case RuleConstants.RULE_CONDITIONALEXPRESSION_QUOTE_LPARAN_RPARAN:
                    e = new SymbolicExpression(token); break;
                case RuleConstants.RULE_ASSIGNMENTEXPRESSION2:
                    // The operator's own reduction has already run, so its element is on child 1;
                    // anything else there falls back to a plain assignment.
                    var op = token.Tokens[1].UserObject as AssignmentOperator;
                    e = new AssignmentElement(token, op != null ? op.AssignmentType : AssignmentType.Equals); break;
                case RuleConstants.RULE_ASSIGNMENTOPERATOR_EQ:
                    e = new AssignmentOperator(token, AssignmentType.Equals); break;
                case RuleConstants.RULE_ASSIGNMENTOPERATOR_TIMESEQ:
                    e = new AssignmentOperator(token, AssignmentType.Multiply_Equals); break;
                case RuleConstants.RULE_ASSIGNMENTOPERATOR_DIVEQ:
                    e = new AssignmentOperator(token, AssignmentType.Divide_Equals); break;
                case RuleConstants.RULE_ASSIGNMENTOPERATOR_PLUSEQ:
                    e = new AssignmentOperator(token, AssignmentType.Plus_Equals); break;
                case RuleConstants.RULE_ASSIGNMENTOPERATOR_MINUSEQ:
                    e = new AssignmentOperator(token, AssignmentType.Minus_Equals); break;
                case RuleConstants.RULE_EXPRESSION:
                case RuleConstants.RULE_EXPRESSION_COMMA:
                    e = new ExpressionList(token); break;
                case RuleConstants.RULE_STATEMENT:
                case RuleConstants.RULE_STATEMENT2:
                case RuleConstants.RULE_STATEMENT3:
                case RuleConstants.RULE_STATEMENT4:
                case RuleConstants.RULE_STATEMENT5:
                case RuleConstants.RULE_STATEMENT6:
                case RuleConstants.RULE_STATEMENT7:
                case RuleConstants.RULE_STATEMENT8:
                case RuleConstants.RULE_STATEMENT9:
                case RuleConstants.RULE_STATEMENT10:
                case RuleConstants.RULE_STATEMENT11:
                case RuleConstants.RULE_STATEMENT12:
                case RuleConstants.RULE_STATEMENT13:
                case RuleConstants.RULE_STATEMENT14:
                case RuleConstants.RULE_STATEMENT15:
                case RuleConstants.RULE_STATEMENT16:
                case RuleConstants.RULE_STATEMENT17:
                case RuleConstants.RULE_STATEMENT18:
                case RuleConstants.RULE_SOURCEELEMENT:
                case RuleConstants.RULE_SOURCEELEMENT2:
                    e = new ExecutableStatement(token); break;
                case RuleConstants.RULE_BLOCK_LBRACE_RBRACE:
                case RuleConstants.RULE_BLOCK_LBRACE_RBRACE2:
                    e = new BlockStatement(token); break;
                case RuleConstants.RULE_STATEMENTLIST2:
                case RuleConstants.RULE_SOURCEELEMENTS2:
                    e = new StatementList(token); break;
                case RuleConstants.RULE_VARIABLESTATEMENT_SEMI:
                    e = new VariableStatementElement(token, scope); break;
                case RuleConstants.RULE_VARIABLEDECLARATION:
                case RuleConstants.RULE_VARIABLEDECLARATION2:
                    e = new VariableDeclarationElement(token, scope); break;
                case RuleConstants.RULE_INITIALIZER_EQ:
                    e = new InitializerElement(token); break;
                case RuleConstants.RULE_EMPTYSTATEMENT_SEMI:
                    e = new EmptyStatement(token); break;
                case RuleConstants.RULE_NAMESPACELIST:
                case RuleConstants.RULE_NAMESPACELIST_COMMA:
                    e = new NamespaceListElement(token, scope); break;
                case RuleConstants.RULE_USENAMESPACESTATEMENT_USE_NAMESPACE_SEMI:
                    e = new UseNamespaceStatement(token, scope); break;
                case RuleConstants.RULE_IFSTATEMENT_IF_LPARAN_RPARAN:
                case RuleConstants.RULE_IFELSESTATEMENT_IF_LPARAN_RPARAN_ELSE:
                    e = new IfStatement(token); break;
                case RuleConstants.RULE_ITERATIONSTATEMENT_DO_WHILE_LPARAN_RPARAN_SEMI:
                case RuleConstants.RULE_ITERATIONSTATEMENT_WHILE_LPARAN_RPARAN:
                case RuleConstants.RULE_ITERATIONSTATEMENT_FOR_LPARAN_SEMI_SEMI_RPARAN:
                case RuleConstants.RULE_ITERATIONSTATEMENT_FOR_LPARAN_VAR_SEMI_SEMI_RPARAN:
                case RuleConstants.RULE_ITERATIONSTATEMENT_FOR_LPARAN_IN_RPARAN:
                case RuleConstants.RULE_ITERATIONSTATEMENT_FOR_LPARAN_VAR_IN_RPARAN:
                    e = new IterationStatement(token); break;
                case RuleConstants.RULE_RETURNSTATEMENT_RETURN_SEMI:
                case RuleConstants.RULE_RETURNSTATEMENT_RETURN_SEMI2:
                    e = new ReturnStatement(token); break;
                case RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN_LBRACE_RBRACE:
                case RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN_LBRACE_RBRACE2:
                case RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN_COLON_LBRACE_RBRACE:
                case RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN_COLON_LBRACE_RBRACE2:
                case RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_EQ:
                    e = new FunctionDeclaration(token, scope); break;
                case RuleConstants.RULE_FUNCTIONEXPRESSION_LPARAN_RPARAN_LBRACE_RBRACE:
                case RuleConstants.RULE_FUNCTIONEXPRESSION_LPARAN_RPARAN_LBRACE_RBRACE2:
                case RuleConstants.RULE_FUNCTIONEXPRESSION_LPARAN_RPARAN_COLON_LBRACE_RBRACE:
                case RuleConstants.RULE_FUNCTIONEXPRESSION_LPARAN_RPARAN_COLON_LBRACE_RBRACE2:
                    e = new FunctionExpression(token); break;
                case RuleConstants.RULE_CLASSDECLARATION_LBRACE_RBRACE:
                    e = new ClassDefElement(token, scope); break;
                case RuleConstants.RULE_CLASSINHERITANCE_EXTENDS:
                case RuleConstants.RULE_CLASSINHERITANCE_IMPLEMENTS:
                case RuleConstants.RULE_CLASSINHERITANCE_EXTENDS_IMPLEMENTS:
                    e = new InheritanceElement(token); break;
                default:
                    // Productions not listed get a plain element.
                    e = new Element(token, CodeGen.ExpressionType.JavaScript); break;
            }
            // Set on every element after the switch, so each one carries the script syntax
            // whatever its constructor chose.
            e.Syntax = CodeGen.ExpressionType.JavaScript;
            return e;
        }

        #endregion

        #region Evaluation and code generation

        public object Evaluate(IContext context)
        {
            // Returns null when no tree exists, either because nothing was parsed or because the
            // last parse failed.
            if (ExpressionTree == null) return null;
            var callbackContext = context as IContextCallback;
            // Callbacks are copied only to a context that takes them, and only after at least one
            // Notify call.
            if (callbackContext != null && _hasCallbacks)
            {
                callbackContext.OnNewInstanceCreated = _callbacks.OnNewInstanceCreated;
                callbackContext.BeforeArrayElementAssigned = _callbacks.BeforeArrayElementAssigned;
                callbackContext.OnArrayElementAssigned = _callbacks.OnArrayElementAssigned;
                callbackContext.BeforeVariableAssign = _callbacks.BeforeVariableAssign;
                callbackContext.OnVariableAssigned = _callbacks.OnVariableAssigned;
                callbackContext.BeforeInstancePropertyChanged = _callbacks.BeforeInstancePropertyChanged;
                callbackContext.OnInstancePropertyChanged = _callbacks.OnInstancePropertyChanged;
                callbackContext.BeforeStaticPropertyChanged = _callbacks.BeforeStaticPropertyChanged;
                callbackContext.OnStaticPropertyChanged = _callbacks.OnStaticPropertyChanged;
                callbackContext.BeforeInstanceMethodInvoke = _callbacks.BeforeInstanceMethodInvoke;
                callbackContext.OnInstanceMethodExecuted = _callbacks.OnInstanceMethodExecuted;
                callbackContext.BeforeStaticMethodInvoke = _callbacks.BeforeStaticMethodInvoke;
                callbackContext.OnStaticMethodExecuted = _callbacks.OnStaticMethodExecuted;
                callbackContext.BeforeStatementExecute = _callbacks.BeforeStatementExecute;
                callbackContext.OnStatementExecuted = _callbacks.OnStatementExecuted;
                // All fifteen slots are copied, including ones never registered, so any handler
                // set earlier on the context is replaced by this instance's value.
                callbackContext.CallbacksActivated = true;
            }
            // The tree is evaluated from its root, with null passed as the second argument.
            return ExpressionTree.Evaluate(context, null);
        }

        public Type ComputeType(IScope scope)
        {
            // Null when no tree exists; ComputeType, Compile, BuildCode and ToScript all do
            // nothing without a tree.
            return ExpressionTree == null ? null : ExpressionTree.ComputeType(scope, null);
        }

        public void Compile(IScope scope, IEmitter emitter)
        {
            if (ExpressionTree != null) ExpressionTree.Compile(scope, emitter);
        }

        public void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            if (ExpressionTree != null) ExpressionTree.BuildCode(scope, emitter, codeBuilder);
        }

        public void ToScript(ScriptBuilder scriptBuilder)
        {
            if (ExpressionTree != null) ExpressionTree.ToScript(scriptBuilder);
        }

        public List<Element> FindElements(Predicate<Element> predicate, bool exhaustiveSearch)
        {
            var list = new List<Element>();
            // The exhaustive flag is passed on to the tree; the list is new on each call and empty
            // without a tree.
            if (ExpressionTree != null) ExpressionTree.FindElements(list, predicate, exhaustiveSearch);
            return list;
        }

        /// <summary>Renames a variable by rewriting each identifier that names it and parsing the script again.</summary>
        public void RenameVariable(string varName, string newVarName)
        {
            var positions = new List<int>();
            // Collects the start of every identifier element whose variable is exactly varName;
            // other text containing the name is left alone.
            foreach (Element e in FindElements(x => x is PrimaryExpression && ((PrimaryExpression)x).Variable.Expression == varName, true))
            {
                positions.Add(e.ElementLocation.Position);
            }
            var sb = new StringBuilder(_source);
            // Replaces from the end backwards so earlier offsets stay valid when the lengths
            // differ: renaming x to total in "x=1;x+=2" (x at 0 and 4) gives "x=1;total+=2", then
            // "total=1;total+=2".
            foreach (int pos in positions.OrderByDescending(p => p))
            {
                sb.Remove(pos, varName.Length).Insert(pos, newVarName);
            }
            // The new text is parsed again, rebuilding the tree; a new name that breaks the syntax
            // throws ScriptException.
            Parse(sb.ToString());
        }

        public void RegisterScriptFunction(string name, Delegate function)
        {
            _scriptFunctions[name] = function;
        }

        /// <summary>
        /// For completion: the type and members named by the innermost call or new expression still
        /// open in the parsed text, and the index of the argument being written.
        /// </summary>
        public void GetLatestMemberInfo(IContext context, out Type type, out MemberInfo[] memberInfos, out int nextArg)
        {
            // All outputs start empty, so any early return leaves type and members null and
            // nextArg 0.
            type = null;
            memberInfos = null;
            nextArg = 0;
            string source = _source ?? string.Empty;
            int depth = 0, open = -1;
            // Scans back from the end for the first unmatched opening bracket, skipping closed
            // calls and counting top-level commas: in "Math.Max(a, f(b), " the commas give nextArg
            // 2 and the call bracket is the one after Max.
            for (int i = source.Length - 1; i >= 0 && open < 0; i--)
            {
                char c = source[i];
                if (c == ')') depth++;
                else if (c == '(' && depth-- == 0) open = i;
                else if (c == ',' && depth == 0) nextArg++;
            }
            // No open bracket means the caret is not inside a call, so the commas counted are
            // dropped.
            if (open < 0) { nextArg = 0; return; }
            int end = open;
            while (end > 0 && char.IsWhiteSpace(source[end - 1])) end--;
            int start = end;
            while (start > 0 && (char.IsLetterOrDigit(source[start - 1]) || source[start - 1] == '_' || source[start - 1] == '.')) start--;
            string name = source.Substring(start, end - start);
            // A bracket with no name before it, like the last one in "(a + (", gives no type or
            // members.
            if (name.Length == 0) return;
            // The whole name is tried first as a type, as after new, then as a variable whose
            // value supplies the type; a match yields that type's constructors.
            type = CodeGen.Scope.TryBindType(_scope, name) ?? TypeFromValue(context, name);
            if (type != null)
            {
                memberInfos = type.GetConstructors();
                return;
            }
            // Otherwise the part before the last dot is the target and the rest is the member, as
            // Math and Max in Math.Max.
            int dot = name.LastIndexOf('.');
            if (dot < 0) return;
            string target = name.Substring(0, dot), memberName = name.Substring(dot + 1);
            type = CodeGen.Scope.TryBindType(_scope, target) ?? TypeFromValue(context, target);
            if (type != null)
            {
                // Public instance and static members with that name; an overloaded method gives
                // one entry per overload.
                memberInfos = type.GetMember(memberName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            }
        }

        private static Type TypeFromValue(IContext context, string name)
        {
            // Only a plain variable name known to the context is looked up; a null context, a
            // dotted name or a null value gives null.
            if (context == null || name.Contains('.') || !context.HasVariable(name)) return null;
            object value = context.GetValue(name);
            return value == null ? null : value.GetType();
        }

        #endregion

        #region IExpressionEvents

        /// <summary>
        /// Set by every Notify method; nothing here clears it, so once one callback is registered
        /// every later Evaluate copies all slots.
        /// </summary>
        private bool _hasCallbacks;

        /// <summary>
        /// Each Notify method stores one callback, replacing any earlier one for the same event.
        /// </summary>
        public void NotifyOnNewInstanceOfType(NewInstanceCreated callback) { _callbacks.OnNewInstanceCreated = callback; _hasCallbacks = true; }
        public void NotifyBeforeArrayElementAssigned(BeforeArrayElementAssigned callback) { _callbacks.BeforeArrayElementAssigned = callback; _hasCallbacks = true; }
        public void NotifyOnArrayElementAssigned(OnArrayElementAssigned callback) { _callbacks.OnArrayElementAssigned = callback; _hasCallbacks = true; }
        public void NotifyBeforeVariableAssigned(BeforeVariableAssigned callback) { _callbacks.BeforeVariableAssign = callback; _hasCallbacks = true; }
        public void NotifyOnVariableAssigned(VariableAssigned callback) { _callbacks.OnVariableAssigned = callback; _hasCallbacks = true; }
        public void NotifyBeforePropertyChanged(BeforeInstancePropertyChanged callback) { _callbacks.BeforeInstancePropertyChanged = callback; _hasCallbacks = true; }
        public void NotifyOnPropertyChanged(InstancePropertyChanged callback) { _callbacks.OnInstancePropertyChanged = callback; _hasCallbacks = true; }
        public void NotifyBeforeStaticPropertyChanged(BeforeStaticPropertyChanged callback) { _callbacks.BeforeStaticPropertyChanged = callback; _hasCallbacks = true; }
        public void NotifyOnStaticPropertyChanged(StaticPropertyChanged callback) { _callbacks.OnStaticPropertyChanged = callback; _hasCallbacks = true; }
        public void NotifyBeforeMethodExecuted(BeforeInstanceMethodExecute callback) { _callbacks.BeforeInstanceMethodInvoke = callback; _hasCallbacks = true; }
        public void NotifyOnMethodExecuted(InstanceMethodExecuted callback) { _callbacks.OnInstanceMethodExecuted = callback; _hasCallbacks = true; }
        public void NotifyBeforeStaticMethodExecuted(BeforeStaticMethodExecute callback) { _callbacks.BeforeStaticMethodInvoke = callback; _hasCallbacks = true; }
        public void NotifyOnStaticMethodExecuted(StaticMethodExecuted callback) { _callbacks.OnStaticMethodExecuted = callback; _hasCallbacks = true; }
        public void NotifyBeforeStatementExecute(BeforeStatementExecute callback) { _callbacks.BeforeStatementExecute = callback; _hasCallbacks = true; }
        public void NotifyOnStatementExecuted(OnStatementExecuted callback) { _callbacks.OnStatementExecuted = callback; _hasCallbacks = true; }

        #endregion
    }
}
