using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    /// <summary>
    /// One physical line of the macro after parenthesis joining: the statements it holds (split at ';') and its index.
    /// </summary>
    public class Line
    {
        public readonly List<string> Statements = new List<string>();
        public int LineIndex;
    }

    /// <summary>
    /// A part of an expression; tokens are the items a statement is built from.
    /// </summary>
    public abstract class ExpressionItem
    {
    }

    /// <summary>
    /// The text of one statement on one line, split into tokens at spaces and commas outside parentheses.
    /// </summary>
    public class Expression : ExpressionItem
    {
        private readonly MacroParserBase parser;
        private readonly Definition definition;
        private readonly List<Token> items = new List<Token>();

        public Expression(MacroParserBase parser, Definition definition)
        {
            this.parser = parser;
            this.definition = definition;
        }

        public string Text { get; set; }

        /// <summary>
        /// Splits the text into tokens and parses them; with first set, the leading token is read as a command only.
        /// </summary>
        public void Parse(bool first)
        {
            items.Clear();
            var buffer = new StringBuilder();
            int depth = 0;
            foreach (var c in Text ?? "")
            {
                if (c == '(') depth++;
                if (c == ')') depth--;
                if (depth <= 0 && (c == ' ' || c == ',' || c == '\t'))
                {
                    AddToken(buffer, first);
                    continue;
                }
                buffer.Append(c);
            }
            AddToken(buffer, first);
        }

        private void AddToken(StringBuilder buffer, bool first)
        {
            if (buffer.Length == 0)
                return;
            var text = buffer.ToString();
            buffer.Clear();
            var token = new Token(parser, definition) { Value = text, OrginalText = text };
            token.Parse(first && items.Count == 0);
            items.Add(token);
        }

        public void BuildTokenList(List<Token> tokens)
        {
            tokens.AddRange(items);
        }
    }

    /// <summary>
    /// A named object of the macro (curve, surface, point, plane, ...): its header tokens and the statements that
    /// follow it. Its sources are the definitions its statements name, so definitions sort by dependency.
    /// </summary>
    public class Definition : ISortableObject
    {
        private readonly MacroParserBase parser;

        public Definition(MacroParserBase parser, EnumDefinitionType definitionType, List<Token> tokens)
        {
            this.parser = parser;
            DefinitionType = definitionType;
            Tokens = new List<Token>(tokens);
            Token = Tokens.Count > 1 ? Tokens[1] : Tokens.FirstOrDefault();
            Name = Token?.Value;
        }

        /// <summary>
        /// A definition made by the parser itself (a cylinder's base curve), named but with no header tokens.
        /// </summary>
        public Definition(MacroParserBase parser, EnumDefinitionType definitionType, string name)
            : this(parser, definitionType, new List<Token>())
        {
            Name = name;
        }

        public EnumDefinitionType DefinitionType { get; }

        public List<Token> Tokens { get; }

        /// <summary>
        /// The token that names the definition.
        /// </summary>
        public Token Token { get; }

        public string Name { get; set; }

        public EnumSplineType SplineType { get; set; }

        public readonly List<Statement> Statements = new List<Statement>();

        public static EnumDefinitionType CommandToDefinitionType(EnumCommandType type)
        {
            switch (type)
            {
                case EnumCommandType.Curve: return EnumDefinitionType.Curve;
                case EnumCommandType.Surface: return EnumDefinitionType.Surface;
                case EnumCommandType.Point: return EnumDefinitionType.Point;
                case EnumCommandType.Plane: return EnumDefinitionType.Plane;
                case EnumCommandType.TangentFunction: return EnumDefinitionType.TangentFunction;
                case EnumCommandType.Cylinder: return EnumDefinitionType.Cylinder;
                case EnumCommandType.DoubleCylinder: return EnumDefinitionType.DoubleCylinder;
                case EnumCommandType.SurfaceObject: return EnumDefinitionType.SurfaceObject;
                case EnumCommandType.FacetSurface: return EnumDefinitionType.FacetSurface;
                case EnumCommandType.Room: return EnumDefinitionType.Room;
                case EnumCommandType.CNS: return EnumDefinitionType.ConnectionSurface;
                default: return EnumDefinitionType.Undefined;
            }
        }

        public static EnumDefinitionType TokenToDefinitionType(EnumTokenType type)
        {
            switch (type)
            {
                case EnumTokenType.Curve: return EnumDefinitionType.Curve;
                case EnumTokenType.Surface: return EnumDefinitionType.Surface;
                case EnumTokenType.RefPoint: return EnumDefinitionType.Point;
                case EnumTokenType.Plane: return EnumDefinitionType.Plane;
                case EnumTokenType.Cylinder: return EnumDefinitionType.Cylinder;
                case EnumTokenType.SurfaceObject: return EnumDefinitionType.SurfaceObject;
                case EnumTokenType.FacetSurface: return EnumDefinitionType.FacetSurface;
                case EnumTokenType.Room: return EnumDefinitionType.Room;
                case EnumTokenType.ConnectionSurface: return EnumDefinitionType.ConnectionSurface;
                default: return EnumDefinitionType.Undefined;
            }
        }

        /// <summary>
        /// The definitions named by the tokens of this definition's statements (objects, intersections, limits).
        /// </summary>
        public IEnumerable<ISortableObject> GetSources()
        {
            var sources = new List<ISortableObject>();
            foreach (var token in Statements.SelectMany(s => s.Tokens))
            {
                if (TokenTypeClass.TokenIsGeometryObject(token))
                    AddSource(sources, token.Value, TokenToDefinitionType(token.TokenType));
                if (token.RefToken != null)
                    AddSource(sources, token.RefToken);
                if (token.RefToken2 != null)
                    AddSource(sources, token.RefToken2);
            }
            return sources;
        }

        private void AddSource(List<ISortableObject> sources, Token refToken)
        {
            var source = parser.Definitions.FirstOrDefault(d => d.Token == refToken);
            if (source != null && source != this && !sources.Contains(source))
                sources.Add(source);
        }

        private void AddSource(List<ISortableObject> sources, string name, EnumDefinitionType type)
        {
            if (parser.FindDefinition(name, type, out _, out var source) && source != this && !sources.Contains(source))
                sources.Add(source);
        }

        public override string ToString()
        {
            return DefinitionType + " " + Name;
        }
    }

    /// <summary>
    /// A command that acts on definitions (generate, prepare) with its statements and the definitions it needs.
    /// </summary>
    public class FunctionCommand
    {
        public FunctionCommand(MacroParserBase parser, EnumFunctionCommandType type, List<Token> tokens)
        {
            Parser = parser;
            Type = type;
            Tokens = new List<Token>(tokens);
        }

        public MacroParserBase Parser { get; }

        public EnumFunctionCommandType Type { get; }

        public List<Token> Tokens { get; }

        public readonly List<Statement> Statements = new List<Statement>();

        public readonly List<Definition> Parents = new List<Definition>();

        public static EnumFunctionCommandType CommandToFunctionCommandType(EnumCommandType type)
        {
            switch (type)
            {
                case EnumCommandType.Generate: return EnumFunctionCommandType.Generate;
                case EnumCommandType.Prepare: return EnumFunctionCommandType.Prepare;
                default: return EnumFunctionCommandType.Undefined;
            }
        }
    }
}
