// Stand-in for the GOLD parser engine (com.calitha.goldparser): tokens, symbols, rules and locations
// handed to the parser's callers. Written from the callers in this tree.
using System.Text;

namespace com.calitha.goldparser
{
    public enum SymbolType { Nonterminal, Terminal, Whitespace, End, CommentStart, CommentEnd, CommentLine, Error }

    public class Symbol
    {
        internal Symbol(int id, string name, SymbolType type) { Id = id; Name = name; Type = type; }
        public int Id { get; }
        public string Name { get; }
        public SymbolType Type { get; }
        public override string ToString() { return Type == SymbolType.Nonterminal ? "<" + Name + ">" : Name; }
    }

    public class Rule
    {
        internal Rule(int id, Symbol lhs, Symbol[] rhs) { Id = id; Lhs = lhs; Rhs = rhs; }
        public int Id { get; }
        public Symbol Lhs { get; }
        public Symbol[] Rhs { get; }
        public override string ToString()
        {
            var sb = new StringBuilder(Lhs + " ::=");
            foreach (Symbol s in Rhs) sb.Append(' ').Append(s);
            return sb.ToString();
        }
    }

    public class Location
    {
        public Location(int position, int lineNr, int columnNr) { Position = position; LineNr = lineNr; ColumnNr = columnNr; }
        /// <summary>Zero-based character offset, line and column.</summary>
        public int Position { get; }
        public int LineNr { get; }
        public int ColumnNr { get; }
        public override string ToString() { return "(" + LineNr + "," + ColumnNr + ")"; }
    }

    public abstract class Token
    {
        public object UserObject { get; set; }
    }

    public class TerminalToken : Token
    {
        public TerminalToken(Symbol symbol, string text, Location location) { Symbol = symbol; Text = text; Location = location; }
        public Symbol Symbol { get; }
        public string Text { get; }
        public Location Location { get; }
        public override string ToString() { return Text; }
    }

    public class NonterminalToken : Token
    {
        public NonterminalToken(Rule rule, Token[] tokens) { Rule = rule; Tokens = tokens; }
        public Rule Rule { get; }
        public Symbol Symbol { get { return Rule.Lhs; } }
        public Token[] Tokens { get; }
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (Token t in Tokens) { if (sb.Length > 0) sb.Append(' '); sb.Append(t); }
            return sb.ToString();
        }
    }

    public class TokenReadEventArgs : System.EventArgs
    {
        public TokenReadEventArgs(TerminalToken token) { Token = token; Continue = true; }
        public TerminalToken Token { get; }
        public bool Continue { get; set; }
    }

    public class ReduceEventArgs : System.EventArgs
    {
        public ReduceEventArgs(NonterminalToken token) { Token = token; Continue = true; }
        public NonterminalToken Token { get; }
        public bool Continue { get; set; }
    }

    public class AcceptEventArgs : System.EventArgs
    {
        public AcceptEventArgs(NonterminalToken token) { Token = token; }
        public NonterminalToken Token { get; }
    }

    public class TokenErrorEventArgs : System.EventArgs
    {
        public TokenErrorEventArgs(TerminalToken token) { Token = token; Continue = false; }
        public TerminalToken Token { get; }
        /// <summary>Set to true to skip the unreadable character and go on.</summary>
        public bool Continue { get; set; }
    }

    public class ParseErrorEventArgs : System.EventArgs
    {
        public ParseErrorEventArgs(TerminalToken unexpectedToken, Symbol[] expectedTokens) { UnexpectedToken = unexpectedToken; ExpectedTokens = expectedTokens; }
        public TerminalToken UnexpectedToken { get; }
        public Symbol[] ExpectedTokens { get; }
    }
}
