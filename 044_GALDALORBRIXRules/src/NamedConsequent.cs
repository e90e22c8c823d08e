/*
 * Describes a rule consequent as a name plus ordered in and out arguments, optionally with a
 * return type that makes it a function definition. Instances are usually built from declaration
 * text: the text is parsed with the JavaScript or the rule-expression parser, and each parsed
 * argument is passed to AddArg. AddArg sorts the argument into the in or out list and registers it
 * as a parameter in the consequent's scope. The in and out counts make up the mangled name, of the
 * form name_in_out, which is the same key NamedPredicate computes when it looks for matching
 * rules. The object can be rendered back to text in either syntax, validated against a rule's
 * declared variables, and written as XML.
 */
namespace GALDALOR.BRIX.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    using GALDALOR.BRIX.Rules.CodeGen;
    using GALDALOR.BRIX.Rules.Expressions;
    using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
    using GALDALOR.BRIX.Rules.Runtime;

    /// <summary>
    /// A named consequent. When compiled to a method the method name is the same as the name
    /// of its functional counterpart, i.e. the mangled name.
    /// </summary>
    public class NamedConsequent
    {
        /// <summary>
        /// Cached result of MangleName. It is refreshed only by the Name setter and by the first
        /// read of MangledName.
        /// </summary>
        private string _mangledName; // Argument-based unique name
        private string _name; // Simple name
        private string _comment;
        private List<Vardec> _args; // Consequent arguments
        private List<Vardec> _inArgs; // Consequent in arguments
        private List<Vardec> _outArgs; // Consequent out arguments
        /// <summary>
        /// Becomes true on the first read of MangledName, after which the cached value is returned.
        /// All arguments therefore have to be added before that read if the counts in the name are
        /// to match the argument lists.
        /// </summary>
        private bool _nameMangled; // Did we mangle this consequent name yet?
        private bool _isPublic;
        /// <summary>
        /// Parameter scope filled by AddArg, one parameter per argument, and exposed internally
        /// through Scope.
        /// </summary>
        private Scope _scope;
        private bool _isFunctionDef; // Is this a function definition?
        /// <summary>
        /// Holds an empty string once Type has been set to null, empty or "void".
        /// </summary>
        private string _functionType; // If so: The return type of the function
        /// <summary>
        /// Chooses the text form NormalizedConsequent produces. Only the JavaScript factory sets
        /// it, so other instances keep the enum's default value.
        /// </summary>
        private ExpressionType _expressionSyntax;
        
        /// <summary>
        /// Construct a named consequent
        /// </summary>
        public NamedConsequent(string name)
        {
            _args = new List<Vardec>();
            _inArgs = new List<Vardec>();
            _outArgs = new List<Vardec>();
            _name = name;

            // Starts with no parameters; each AddArg call adds one.
            _scope = new Scope(TypeBindingScheme.None, null, null);
        }

        /// <summary>
        /// The syntax that was used in this consequent.
        /// </summary>
        public ExpressionType DefaultExpressionSyntax
        {
            get { return _expressionSyntax; }
            set { _expressionSyntax = value; }
        }

        /// <summary>
        /// Simple name. Note - when you set the name the consequent is re-mangled
        /// </summary>
        public string Name
        {
            get { return _name; }

            set 
            {
                // The mangled name is recomputed from the current argument counts, e.g. renaming
                // to "check" with one in and one out argument gives "check_1_1".
                _name = value;
                _mangledName = MangleName(_name, _inArgs,_outArgs);
            }
        }

        /// <summary>
        /// Is this consequent a function definition?
        /// </summary>
        public bool IsFunctionDef
        {
            get { return _isFunctionDef; }
        }

        /// <summary>
        /// Get type of function - empty string if this is not a function def
        /// </summary>
        public string Type
        {
            get 
            { 
                return _functionType;
            }

            set
            {
                // Null, empty and "void" all mean no return value: the consequent stops being a
                // function definition and Type reads back as an empty string. Any other text, e.g.
                // "bool", is stored and marks the consequent as a function definition.
                if (String.IsNullOrEmpty(value) || value == "void")
                {
                    _isFunctionDef = false;
                    _functionType = "";
                }
                else
                {
                    _functionType = value;
                    _isFunctionDef = true;
                }
            }
        }

        /// <summary>
        /// Arbitrary comment - for future use
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Unique name
        /// </summary>
        public string MangledName
        {
            get
            {
                // Computed lazily on the first read and cached. Later reads return the cached
                // value, changing only when Name is set again.
                if (!_nameMangled)
                {
                    _mangledName = MangleName(_name, _inArgs, _outArgs);
                    _nameMangled = true;
                }
                return _mangledName;
            }
        }

        /// <summary>
        /// Add an argument to the consequent
        /// </summary>
        public void AddArg(Vardec arg)
        {
            // Only an exact ParameterAttributes.In counts as an in argument. Every other value,
            // including None or In combined with Out, is filed and registered as Out.
            ParameterAttributes direction;
            if (arg.Attributes == ParameterAttributes.In)
            {
                _inArgs.Add(arg);
                direction = ParameterAttributes.In;
            }
            else
            {
                _outArgs.Add(arg);
                direction = ParameterAttributes.Out;
            }

            // _args keeps the declaration order across both directions, and the normalized text
            // and XML output follow that order.
            _args.Add(arg);
            // The scope parameter gets the same direction as the list the argument went into.
            _scope.AddParameter(arg.VarName, arg.VarTypeName, direction);
        }

        /// <summary>
        /// Remove an argument
        /// </summary>
        public void RemoveArg(Vardec arg)
        {
            // Removes the argument from whichever of the three lists hold it; an argument not
            // present in a list is ignored there. List.Contains and Remove match by the element
            // type's equality, not by variable name.
            if (_inArgs.Contains(arg))
            {
                _inArgs.Remove(arg);
            }
            if (_outArgs.Contains(arg))
            {
                _outArgs.Remove(arg);
            }
            if (_args.Contains(arg))
            {
                _args.Remove(arg);
            }
        }

        internal IScope Scope
        {
            get { return _scope; }
        }

        public List<Vardec> InArgs
        {
            get 
            { 
                return _inArgs;
            }
        }

        public List<Vardec> OutArgs
        {
            get { return _outArgs; }
        }

        public List<Vardec> Arguments
        {
            get { return _args; }
        }

        public bool HasArg(string argName)
        {
            // Case-sensitive ordinal match on VarName across both in and out arguments. Returns
            // false for a consequent with no arguments.
            bool retVal = false;
            foreach (Vardec vardec in _args)
            {
                if (vardec.VarName == argName)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        public bool IsPublic
        {
            get { return _isPublic; }
            set { _isPublic = value; }
        }

        #region Name mangling

        /// <summary>
        /// Mangle consequent name (Along the lines of <predicateName>_InArgCount_OutArgCount)
        /// </summary>
        public static string MangleName(string predicateName, List<Vardec> inArgs, List<Vardec> outArgs)
        {
            string mangled;

            // Only the counts are used, so argument names and types do not change the result:
            // "isnull" with one in argument and no out arguments becomes "isnull_1_0", whatever
            // that argument's type.
            int nIn = inArgs.Count;
            int nOut = outArgs.Count;

            mangled = string.Format("{0}_{1}_{2}", predicateName, nIn, nOut);

            return mangled;
        }

        /// <summary>
        /// Mangle consequent name (Along the lines of <predicateName>_InArgCount_OutArgCount) 
        /// </summary>
        public static string MangleName(string predicateName, int nInArgs, int nOutArgs)
        {
            // Same format as the list overload, so a caller that has only counts, such as
            // NamedPredicate.Validate, produces the same key a consequent does.
            string mangled = string.Format("{0}_{1}_{2}", predicateName, nInArgs, nOutArgs);

            return mangled;
        }
        #endregion

        /// <summary>
        /// Get a normalized consequent
        /// </summary>
        public string NormalizedConsequent
        {
            get
            {
                // Renders in DefaultExpressionSyntax, the syntax set when the consequent was
                // created.
                return GetNormalizedConsequent(_expressionSyntax);
            }
        }

        public string GetNormalizedConsequent(ExpressionType expressionSyntax)
        {
            string normalized = "";

            // Syntaxes other than JavaScript, RuleExpression and CompactRulebaseSyntax match no
            // case and yield an empty string.
            switch (expressionSyntax)
            {
                case ExpressionType.JavaScript:
                    StringBuilder consequentBuilder = new StringBuilder();

                    if (_isFunctionDef)
                    {
                        // JavaScript puts the return type after the name: name "Check" with type
                        // "bool" starts as "Check:bool".
                        consequentBuilder.AppendFormat("{1}:{0}", _functionType, Name);
                    }
                    else
                    {
                        consequentBuilder.Append(Name);
                    }

                    consequentBuilder.Append("(");

                    int nArgs = Arguments.Count;
                    int n = 0;

                    foreach (Vardec arg in Arguments)
                    {
                        n++;

                        // Only an exact Out attribute gets the "out" marker. Every other argument
                        // gets an empty marker, so in arguments begin with a space: in int a and
                        // out string b after Check:bool give "Check:bool( a:int, out b:string)".
                        string flowIndicator = (arg.Attributes == System.Reflection.ParameterAttributes.Out) ? "out" : "";
                        string argText = string.Format("{0} {2}:{1}", flowIndicator, arg.VarTypeName, arg.VarName);
                        consequentBuilder.Append(argText);

                        // n counts the arguments already written, so the separator goes only
                        // between arguments: with two arguments it is appended after the first one
                        // only.
                        if (n < nArgs)
                        {
                            consequentBuilder.Append(", ");
                        }
                    }

                    consequentBuilder.Append(")");
                    normalized = consequentBuilder.ToString();
                    break;

                case ExpressionType.RuleExpression:
                case ExpressionType.CompactRulebaseSyntax:
                    StringBuilder builder = new StringBuilder();

                    if (_isFunctionDef)
                    {
                        // Rule syntax puts the return type before the name, e.g. "bool Check".
                        builder.AppendFormat("{0} {1}", _functionType, Name);
                    }
                    else
                    {
                        builder.Append(Name);
                    }

                    builder.Append("(");

                    int count = Arguments.Count;
                    int i = 0;

                    foreach (Vardec arg in Arguments)
                    {
                        i++;

                        // Each argument renders as its Usage text, its type name and the variable
                        // name prefixed with "?".
                        var formatString = string.Format("{0} {1} ?{2}", arg.Usage, arg.VarTypeName, arg.VarName);
                        builder.Append(formatString);

                        if (i < count)
                        {
                            builder.Append(", ");
                        }
                    }

                    builder.Append(")");
                    normalized = builder.ToString();
                    break;
            }

            return normalized;
        }

        /// <summary>
        /// Create a named consequent from text that is written in the given expression syntax.
        /// </summary>
        /// <param name="consequentDeclaration"></param>
        /// <returns></returns>
        public static NamedConsequent CreateConsequent(string consequentDeclaration, ExpressionType expressionSyntax)
        {
            // Every syntax other than JavaScript, including CompactRulebaseSyntax, goes to the
            // rule-expression parser.
            if (expressionSyntax == ExpressionType.JavaScript)
            {
                return _CreateJavaScriptConsequent(consequentDeclaration);
            }

            return _CreateRuleExpressionConsequent(consequentDeclaration);
        }

        private static NamedConsequent _CreateJavaScriptConsequent(string consequentDeclaration)
        {
            NamedConsequent namedConsequent = null;
            JavaScriptExpression jsExpr = new JavaScriptExpression();
            
            try
            {
                // Wrapping the declaration as "function decl{}" with an empty body lets the
                // JavaScript parser read it as a function declaration. The doubled braces in the
                // format string produce literal braces.
                string jsText = string.Format("function {0}{{}}", consequentDeclaration);
                jsExpr.Parse(jsText);
            }
            catch (Exception e)
            {
                // Parser failures are rethrown with the declaration text and the parser's message,
                // and the original exception is kept as the inner exception.
                throw new ApplicationException(
                    string.Format("Illegal consequent declaration {0}. {1}", consequentDeclaration, e.Message),
                    e);
            }

            Element root = jsExpr.ExpressionTree;
            if (root != null)
            {
                List<Element> elements = new List<Element>();
                // Only the first FunctionDeclaration found is used. If none is found, the method
                // returns null instead of throwing.
                bool funcDef = root.FindElements(elements, (Element e) => (e is FunctionDeclaration), false);
                if (funcDef)
                {
                    FunctionDeclaration funcElement = elements[0] as FunctionDeclaration;
                    string name = funcElement.Name;
                    // Marking the result as JavaScript makes NormalizedConsequent render it in the
                    // syntax it was parsed from.
                    namedConsequent = new NamedConsequent(name) {DefaultExpressionSyntax = ExpressionType.JavaScript};

                    List<Element> arguments = new List<Element>();
                    funcElement.FindChildElements(arguments, (Element e) => (e is ArgumentListElement), true);

                    // Collected argument elements are added from last to first, so the
                    // consequent's argument order is the reverse of the order in which
                    // FindChildElements returned them.
                    for (int n = arguments.Count - 1; n >= 0; n--)
                    {
                        var argElement = arguments[n];
                        PrimaryExpression primExpr = ((ArgumentListElement) argElement).Parameter;
                        // The parsed parameter's attributes go into the Vardec, so AddArg files it
                        // as in or out according to the declaration.
                        namedConsequent.AddArg(new Vardec(primExpr.Variable.VarName, primExpr.TypeName, primExpr.Attributes));
                    }
                }
            }
            else
            {
                // An empty JavaScript parse tree is logged and raised as an ArgumentException,
                // whereas the rule-expression path returns null in that case.
                string message = string.Format("Illegal consequent declaration {0}", consequentDeclaration);
                LogUtility.Error(message, null, LogEventTypes.RuleEvent);
                throw new ArgumentException(message);
            }

            return namedConsequent;
        }

        private static NamedConsequent _CreateRuleExpressionConsequent(string consequentDeclaration)
        {
            NamedConsequent namedConsequent = null;
            ExpressionParser xp = new ExpressionParser();

            try
            {
                // extraneous bool added because we don't support procedure calls yet
                xp.Parse(string.Format("bool {0}", consequentDeclaration), ExpressionType.RuleExpression);
            }
            catch (Exception e)
            {
                throw new ApplicationException(
                    string.Format("Illegal consequent declaration {0}. {1}", consequentDeclaration, e.Message), e);
            }

            var nt = xp.ParseTree;
            // If the parse tree carries no Element, or no FunctionDeclarationElement is found in
            // it, the method returns null without logging.
            Element root = nt.UserObject as Element;

            if (root != null)
            {
                List<Element> elements = new List<Element>();
                bool funcDef = root.FindElements(elements, e => e is FunctionDeclarationElement, false);
                if (funcDef)
                {
                    var funcElement = elements[0] as FunctionDeclarationElement;
                    if (funcElement != null)
                    {
                        var name = funcElement.Name;
                        // Type is never set here, so the consequent is not a function definition
                        // even though the text was parsed with a "bool" prefix.
                        // DefaultExpressionSyntax also keeps its default value.
                        namedConsequent = new NamedConsequent(name);
                        foreach (var arg in funcElement.Arguments)
                        {
                            namedConsequent.AddArg(arg);
                        }
                    }
                }
            }

            return namedConsequent;
        }

        /// <summary>
        /// Create named consequent from a function argument list, which becomes an argument list for the consequent
        /// </summary>
        /// <param name="functionDefinition">Function name and argument list in format FunctionName(Arguments)</param>
        public static NamedConsequent CreateFunctionDef(string type, string functionDefinition)
        {
            NamedConsequent namedConsequent = null;
            ExpressionParser xp = new ExpressionParser();

            try
            {
                // The given type is prefixed so the parser reads the text as a typed function
                // declaration: type "int" with "Sum(...)" is parsed as "int Sum(...)".
                xp.Parse(string.Format("{0} {1}", type, functionDefinition), ExpressionType.RuleExpression);
            }
            catch (Exception e)
            {
                throw new ApplicationException(
                    string.Format("Illegal function definition {0}. {1}", functionDefinition, e.Message), e);
            }

            var nt = xp.ParseTree;
            Element root = nt.UserObject as Element;

            if (root != null)
            {
                List<Element> elements = new List<Element>();
                bool funcDef = root.FindElements(elements, e => e is FunctionDeclarationElement, false);
                if (funcDef)
                {
                    var funcElement = elements[0] as FunctionDeclarationElement;
                    if (funcElement != null)
                    {
                        var name = funcElement.Name;
                        namedConsequent = new NamedConsequent(name);
                        // Type is set before the arguments are added. It marks the consequent as a
                        // function definition unless the type is null, empty or "void".
                        namedConsequent.Type = type;

                        // Add any arguments for the function
                        foreach (var arg in funcElement.Arguments)
                        {
                            namedConsequent.AddArg(arg);
                        }

                    }
                }
            }

            // Returns null when the parse tree holds no function declaration element.
            return namedConsequent;
        }

        /// <summary>
        /// Validate named consequent
        /// </summary>
        public bool Validate(FunctionalObject rule)
        {
            // Every check runs even after a failure, so all problems are logged before false is
            // returned.
            bool success = true;

            if (!RulebaseValidator.IsValidToken(_name))
            {
                success = false;
                if (rule != null)
                {
                    LogUtility.Error(
                        string.Format("ERROR: Invalid consequent name {0} used in consequent {1} of rule {2}", _name, GetNormalizedConsequent(rule.RuleExpressionSyntax), rule.Name),
                        rule,
                        LogEventTypes.RuleEvent);
                }
                else
                {
                    // Without a rule, the message renders the consequent in JavaScript syntax and
                    // is logged as a non-rule event.
                    LogUtility.Error(
                        string.Format("ERROR: Invalid consequent name {0} used in consequent {1}", _name, GetNormalizedConsequent(ExpressionType.JavaScript)),
                        null,
                        LogEventTypes.OtherEvent);
                }
            }

            foreach (Vardec vardec in _args)
            {
                if (!RulebaseValidator.ValidateVariable(vardec))
                {
                    success = false;
                    // The consequent is rendered in the rule's syntax when a rule is given,
                    // otherwise in JavaScript.
                    ExpressionType syntax = rule != null? rule.RuleExpressionSyntax:ExpressionType.JavaScript;
                    var normalized = GetNormalizedConsequent(syntax);

                    if (rule != null)
                    {
                        LogUtility.Error(
                            string.Format("ERROR: Invalid consequent {0} of rule {1}: Invalid consequent argument {2}", normalized, rule.Name, vardec.VarName),
                            rule,
                            LogEventTypes.RuleEvent);
                    }
                    else
                    {
                        LogUtility.Error(
                            string.Format("ERROR: Invalid consequent {0}: Invalid consequent argument {1}", normalized, vardec.VarName),
                            rule,
                            LogEventTypes.RuleEvent);
                    }
                }

                // Each argument must also match, by exact name, a variable declared in the rule.
                // This check is skipped when no rule is given.
                if (rule != null)
                {
                    bool argIsVariable = false;
                    foreach (var variable in rule.Variables)
                    {
                        if (variable.VarName == vardec.VarName)
                        {
                            argIsVariable = true;
                            break;
                        }
                    }

                    if (!argIsVariable)
                    {
                        success = false;
                        LogUtility.Error(
                            string.Format("ERROR: Argument {0} of rule {1} is not declared as a rulebase variable", vardec.VarName, rule.Name),
                            rule,
                            LogEventTypes.RuleEvent);
                    }
                }
            }

            return success;
        }

        public void WriteXML(XmlWriter writer)
        {
            // Produces <consequent>, an optional empty <public/>, then <named> holding <name> and
            // one element per argument in declaration order.
            writer.WriteStartElement("consequent");

            if (IsPublic)
            {
                writer.WriteStartElement("public");
                writer.WriteEndElement();
            }

            writer.WriteStartElement("named");

            writer.WriteStartElement("name");
            writer.WriteString(Name);
            writer.WriteEndElement();

            foreach (Vardec vardec in _args)
            {
                // Anything but an exact In attribute is written as a return element, which matches
                // how AddArg classifies out arguments.
                string argType = "return";

                if (vardec.Attributes == ParameterAttributes.In)
                {
                    argType = "argument";
                }

                writer.WriteStartElement(argType);
                // Only the variable name is written; the type name is not part of the XML.
                writer.WriteString(vardec.VarName);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// The obsolete attribute has its error flag set to true, so any code that reads this
        /// property fails to compile.
        /// </summary>
        [Obsolete("Use the GetNormalizedConsequent method instead", true)]
        public string FullText
        {
            get
            {
                StringBuilder fullText = new StringBuilder();

                fullText.Append(_name);
                fullText.Append("(");

                int argNo = 0;
                foreach (Vardec vardec in _args)
                {
                    if (argNo != 0)
                    {
                        fullText.Append(", ");
                    }

                    var vardecName = vardec.VarName;
                    // A trailing semicolon on a variable name is dropped, so "x;" renders as "?x"
                    // after the usage and type.
                    if (vardecName.Length > 0 && vardecName[vardecName.Length - 1] == ';')
                    {
                        vardecName = vardecName.Substring(0, vardecName.Length - 1);
                    }

                    fullText.Append(vardec.Usage + " ");
                    fullText.Append(vardec.VarTypeName + " ");
                    fullText.Append("?");
                    fullText.Append(vardecName);

                    argNo++;
                }

                fullText.Append(")");

                return fullText.ToString();
            }
        }

    }
}
