/*
 * Parses SES source text with a LALR parser built from a compiled grammar table embedded in the
 * assembly. The parser raises events as it reads terminals and reduces rules. Each time a function
 * prototype is reduced, FunctionInterpreter turns the node into a Function and appends it to
 * Functions, in source order. Param reductions store their value subtree on the node so
 * FunctionInterpreter can later read the text. Token and parse errors are turned into
 * FormatException. Functions is never cleared, so repeated Parse calls keep adding to it.
 */
using System;
using System.Collections.Generic;
using com.calitha.goldparser;
using System.IO;
using System.Reflection;

namespace GALDALOR.Sesam.Converters.Ses {
    [Serializable]
    public class SymbolException : Exception {
        public SymbolException(string message) : base(message) { }
        public SymbolException(string message, Exception inner) : base(message, inner) { }
    }

    [Serializable]
    public class RuleException : Exception {
        public RuleException(string message) : base(message) { }
        public RuleException(string message, Exception inner) : base(message, inner) { }
    }

    public class SesParser {
        /// <summary>
        /// Filled in by reductions while Parse runs, in the order function prototypes finish
        /// reducing.
        /// </summary>
        public List<Function> Functions { get; set; }

        private LALRParser parser;

        public SesParser() {
            this.Functions = new List<Function>();

            var _assembly = Assembly.GetExecutingAssembly();
            var resources = _assembly.GetManifestResourceNames();
            // The grammar table must be embedded under this exact resource name. The stream is
            // only needed while the reader builds the parser.
            using (Stream stream = _assembly.GetManifestResourceStream("GALDALOR.Sesam.Converters.Ses.Resources.ses.cgt")) {
                Init(stream);
            }
        }

        private void Init(Stream stream) {
            CGTReader cGTReader = new CGTReader(stream);

            this.parser = cGTReader.CreateNewParser();
            // Keeps reductions that have a single child as their own nodes. The rule switch and
            // the fixed child positions in FunctionInterpreter depend on seeing each rule.
            this.parser.TrimReductions = false;
            this.parser.StoreTokens = LALRParser.StoreTokensMode.NoUserObject;
            // Handlers must be attached before Parse. Reduce does the real work, and token and
            // parse errors stop the run with an exception.
            parser.OnReduce += new LALRParser.ReduceHandler(this.ReduceEvent);
            parser.OnTokenRead += new LALRParser.TokenReadHandler(this.TokenReadEvent);
            parser.OnAccept += new LALRParser.AcceptHandler(this.AcceptEvent);
            parser.OnTokenError += new LALRParser.TokenErrorHandler(this.TokenErrorEvent);
            parser.OnParseError += new LALRParser.ParseErrorHandler(this.ParseErrorEvent);
        }

        /// <summary>
        /// Runs synchronously and fires the handlers below as it goes. Any Function built is in
        /// Functions when the call returns.
        /// </summary>
        public void Parse(string source) {
            this.parser.Parse(source);
        }

        /// <summary>
        /// An unknown symbol makes CreateObject throw SymbolException. The handler catches it and
        /// sets Continue to false, which halts parsing instead of letting the exception pass
        /// through.
        /// </summary>
        private void TokenReadEvent(LALRParser parser, TokenReadEventArgs args) {
            try {
                args.Token.UserObject = this.CreateObject(args.Token);
            } catch (Exception) {
                args.Continue = false;
            }
        }

        /// <summary>
        /// Every known terminal and nonterminal symbol gets a null UserObject, and only ids outside
        /// the known set throw. Literal text is not copied here; it is read later from the token.
        /// </summary>
        private object? CreateObject(TerminalToken token) {
            switch (token.Symbol.Id) {
                case (int)SymbolConstants.SYMBOL_EOF: // (EOF)
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_ERROR: // (Error)
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_COMMENT: // Comment
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_NEWLINE: // NewLine
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_WHITESPACE: // Whitespace
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_DOLLARNUM: // '$num'
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_LPAREN: // '('
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_RPAREN: // ')'
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_COMMA: // ','
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_DIVDIVAT: // '//@'
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_AT: // '@'
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_CHARLITERAL: // CharLiteral
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_DECLITERAL: // DecLiteral
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_FLOATLITERAL: // FloatLiteral
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_HEXLITERAL: // HexLiteral
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_ID: // Id
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_OCTLITERAL: // OctLiteral
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_STRINGLITERAL: // StringLiteral
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_DECL: // <decl>
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_DECLS: // <decls>
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_FUNCID: // <FuncId>
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_FUNCPROTO: // <FuncProto>
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_PARAM: // <param>
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_PARAMS: // <Params>
                    {
                        return null;
                    }
                case (int)SymbolConstants.SYMBOL_VALUE: // <Value>
                    {
                        return null;
                    }
                default:
                    throw new SymbolException("Unknown symbol");
            }
        }

        /// <summary>
        /// The value returned by the rule switch becomes the reduced node's UserObject, which
        /// parent reductions can read.
        /// </summary>
        private void ReduceEvent(LALRParser parser, ReduceEventArgs args) {
            args.Token.UserObject = this.CreateObject(args.Token);
        }

        /// <summary>
        /// Most rules yield null. Only the prototype rule has a side effect, and only the two param
        /// rules return a child node.
        /// </summary>
        public object? CreateObject(NonterminalToken token) {
            switch (token.Rule.Id) {
                case (int)RuleConstants.RULE_VALUE_OCTLITERAL:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_VALUE_HEXLITERAL:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_VALUE_DECLITERAL:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_VALUE_STRINGLITERAL:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_VALUE_CHARLITERAL:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_VALUE_FLOATLITERAL:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_DECLS:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_DECLS2:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_DECL:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_PARAMS_COMMA:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_PARAMS_DIVDIVAT:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_PARAMS:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_FUNCPROTO_LPAREN_RPAREN:
                    {
                        // A new interpreter per function, so no partial argument text carries over
                        // from a previous prototype.
                        FunctionInterpreter interpreter = new FunctionInterpreter();
                        var func = interpreter.ParseFunction(token);
                        this.Functions.Add(func);
                        return null;
                    }
                case (int)RuleConstants.RULE_FUNCID_ID:
                    {
                        return null;
                    }
                case (int)RuleConstants.RULE_PARAM:
                    {
                        // Plain param: the value subtree is child 0. Setting UserObject here is
                        // the same value the reduce handler assigns from the return.
                        token.UserObject = token.Tokens[0];
                        return token.Tokens[0];
                    }
                case (int)RuleConstants.RULE_PARAM_AT:
                    {
                        // Param with '@': the value subtree is child 1, and child 0 is not used.
                        // GetParamName reads whichever child is stored here.
                        token.UserObject = token.Tokens[1];
                        var value = token.Tokens[0];
                        return token.Tokens[1];
                    }
                default:
                    throw new RuleException("Unknown rule");
            }
        }
        /// <summary>
        /// Nothing to do on accept, since Functions is already filled during reductions.
        /// </summary>
        private void AcceptEvent(LALRParser parser, AcceptEventArgs args) {
        }

        /// <summary>
        /// Raised when the tokenizer cannot match the input. The message includes the offending
        /// token text.
        /// </summary>
        private void TokenErrorEvent(LALRParser parser, TokenErrorEventArgs args) {
            var message = "Token error with input: '" + args.Token + "'";
            throw new FormatException(message);
        }

        /// <summary>
        /// Raised when a token does not fit the grammar at its position. The message names the
        /// unexpected token.
        /// </summary>
        private void ParseErrorEvent(LALRParser parser, ParseErrorEventArgs args) {
            var message = "Parse error caused by token: '" + args.UnexpectedToken + "'";
            throw new FormatException(message);
        }
    }

    /// <summary>
    /// Symbol ids compared in CreateObject against TerminalToken.Symbol.Id. They must agree with
    /// the ids in the loaded grammar table.
    /// </summary>
    enum SymbolConstants : int {
        SYMBOL_EOF = 0, // (EOF)
        SYMBOL_ERROR = 1, // (Error)
        SYMBOL_COMMENT = 2, // Comment
        SYMBOL_NEWLINE = 3, // NewLine
        SYMBOL_WHITESPACE = 4, // Whitespace
        SYMBOL_DOLLARNUM = 5, // '$num'
        SYMBOL_LPAREN = 6, // '('
        SYMBOL_RPAREN = 7, // ')'
        SYMBOL_COMMA = 8, // ','
        SYMBOL_DIVDIVAT = 9, // '//@'
        SYMBOL_AT = 10, // '@'
        SYMBOL_CHARLITERAL = 11, // CharLiteral
        SYMBOL_DECLITERAL = 12, // DecLiteral
        SYMBOL_FLOATLITERAL = 13, // FloatLiteral
        SYMBOL_HEXLITERAL = 14, // HexLiteral
        SYMBOL_ID = 15, // Id
        SYMBOL_OCTLITERAL = 16, // OctLiteral
        SYMBOL_STRINGLITERAL = 17, // StringLiteral
        SYMBOL_DECL = 18, // <decl>
        SYMBOL_DECLS = 19, // <decls>
        SYMBOL_FUNCID = 20, // <FuncId>
        SYMBOL_FUNCPROTO = 21, // <FuncProto>
        SYMBOL_PARAM = 22, // <param>
        SYMBOL_PARAMS = 23, // <Params>
        SYMBOL_VALUE = 24, // <Value>
    };

    /// <summary>
    /// Rule ids compared against NonterminalToken.Rule.Id here and in FunctionInterpreter. They
    /// must agree with the rule order in the loaded grammar table.
    /// </summary>
    enum RuleConstants : int {
        RULE_VALUE_OCTLITERAL = 0,
        RULE_VALUE_HEXLITERAL = 1,
        RULE_VALUE_DECLITERAL = 2,
        RULE_VALUE_STRINGLITERAL = 3,
        RULE_VALUE_CHARLITERAL = 4,
        RULE_VALUE_FLOATLITERAL = 5,
        RULE_DECLS = 6,
        RULE_DECLS2 = 7,
        RULE_DECL = 8,
        RULE_PARAMS_COMMA = 9,
        RULE_PARAMS_DIVDIVAT = 10,
        RULE_PARAMS = 11,
        RULE_FUNCPROTO_LPAREN_RPAREN = 12,
        RULE_FUNCID_ID = 13,
        RULE_PARAM = 14,
        RULE_PARAM_AT = 15,
    };
}
