/*
 * Gathers one statement of macro text, possibly continued over several lines, and turns it into
 * expressions and tokens. Parse runs four steps in a fixed order: collect the lines, split each
 * line's statement text on ';' into expressions, collect their tokens, and, in quick-parse mode,
 * file the statement under a definition or function command. That filing reads and sets mode flags
 * on the shared parser (AddStatementToDefinition, AddStatementToFunctionCommand), so a statement
 * that opens no new block joins the block an earlier statement opened. StartLine and
 * StatementIndex must be set before Parse.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    public class Statement
    {
        public readonly List<Line> Lines = new List<Line>();
        private readonly List<Expression> Expressions = new List<Expression>();
        public readonly List<Token> Tokens = new List<Token>();
        /// <summary>
        /// Index into each line's Statements list; the -1 default must be replaced before Parse,
        /// which indexes with it.
        /// </summary>
        public int StatementIndex = -1;
        private readonly MacroParserBase Parser;
        private Definition Definition { get; }
        public Line StartLine { get; set; }

        /// <summary>
        /// Run just before the statement is attached to a block, so an attached statement keeps no
        /// lines, expressions or tokens of its own.
        /// </summary>
        private void ClearStatement()
        {
            Lines.Clear();
            Expressions.Clear();
            Tokens.Clear();
        }

        public Statement(MacroParserBase parser, Definition definition)
        {
            Parser = parser;
            Definition = definition;
        }

        /// <summary>
        /// Returns the index of the last line the statement took up, which is the start line itself
        /// when there is no continuation.
        /// </summary>
        public int Parse()
        {
            var lines = ParseStatementsSplitOnNewLine();
            FindExpressions();
            BuildTokenList();
            if (Parser.DoQuickParse)
            {
                UpdateDefinitions();
                UpdateFunctionCommands();
            }
            return lines;
        }

        /// <summary>
        /// Decides from the first token which block this statement opens or joins. With no tokens,
        /// or a first token that isn't a command, nothing changes and the parser's mode flags keep
        /// their values for the next statement.
        /// </summary>
        private void UpdateDefinitions()
        {
            if (Tokens.Count < 1)
                return;

            var firstToken = Tokens[0];
            if (firstToken.TokenType != EnumTokenType.Command)
                return;

            // A definition command opens a new definition, which becomes the parser's last-added
            // one. Later statements whose command neither opens a definition nor is a function
            // command join it while AddStatementToDefinition stays set.
            if (firstToken.CommandType.IsDefinitionCommand &&
                firstToken.CommandType.Type != EnumCommandType.Frames &&
                firstToken.CommandType.Type != EnumCommandType.GMTP)
            {
                var definition = new Definition(
                    Parser,
                    Definition.CommandToDefinitionType(firstToken.CommandType.Type),
                    Tokens);
                // Point definitions are registered with this statement emptied first.
                if (definition.DefinitionType == EnumDefinitionType.Point)
                {
                    ClearStatement();
                }
                definition.Statements.Add(this);
                Parser.AddDefinition(definition);
                Parser.AddStatementToDefinition = true;
                Parser.AddStatementToFunctionCommand = false;
            }
            else if (firstToken.CommandType.IsDefinitionCommand &&
                      (firstToken.CommandType.Type == EnumCommandType.Frames ||
                        firstToken.CommandType.Type == EnumCommandType.GMTP))
            {
                // Frames and GMTP open no definition here; both modes are switched off, so
                // following statements attach to nothing until a new block starts.
                Parser.AddStatementToDefinition = false;
                Parser.AddStatementToFunctionCommand = false;
            }
            else if (firstToken.CommandType.IsFunctionCommand)
            {
                // Gen right after a cylinder or double-cylinder definition joins that definition
                // instead of starting a function command, and only while definition mode is still
                // on.
                if (firstToken.CommandType.Type == EnumCommandType.Gen &&
                    Parser.LastAddedDefinition != null &&
                    (Parser.LastAddedDefinition.DefinitionType == EnumDefinitionType.Cylinder ||
                     Parser.LastAddedDefinition.DefinitionType == EnumDefinitionType.DoubleCylinder))
                { 
                    if (Parser.AddStatementToDefinition &&
                        Parser.Definitions != null &&
                        Parser.Definitions.Count > 0 &&
                        Parser.LastAddedDefinition != null)
                    {
                        ClearStatement();
                        Parser.LastAddedDefinition.Statements.Add(this);
                    }
                }
                else
                {
                    // Any other function command starts a new function-command block and switches
                    // the parser to function-command mode.
                    var functionCommand = new FunctionCommand(
                        Parser,
                        FunctionCommand.CommandToFunctionCommandType(firstToken.CommandType.Type),
                        Tokens);

                    ClearStatement();
                   
                    functionCommand.Statements.Add(this);
                    Parser.FunctionCommands.Add(functionCommand);

                    Parser.AddStatementToFunctionCommand = true;
                    Parser.AddStatementToDefinition = false;
                }
            }
            else
            {
                // Remaining commands go to the open block, with definition mode checked first;
                // with neither flag set, the statement is attached nowhere.
                if (Parser.AddStatementToDefinition)
                {
                    if (Parser.Definitions != null &&
                        Parser.Definitions.Count > 0 &&
                        Parser.LastAddedDefinition != null)
                    {
                        ClearStatement();
                        Parser.LastAddedDefinition.Statements.Add(this);
                    }
                }
                else if (Parser.AddStatementToFunctionCommand)
                {
                    if (Parser.FunctionCommands != null &&
                        Parser.FunctionCommands.Count > 0)
                    {
                        ClearStatement();
                        Parser.FunctionCommands[Parser.FunctionCommands.Count - 1].Statements.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// Run after UpdateDefinitions. A Prepare command followed by at least one more token
        /// becomes a Prepare function command. Its Parents are the distinct surface definitions
        /// named by the remaining tokens; names that don't resolve to a surface are skipped.
        /// </summary>
        private void UpdateFunctionCommands()
        {
            if (Tokens.Count < 2)
                return;

            var firstToken = Tokens[0];
            if (firstToken.TokenType != EnumTokenType.Command)
                return;

            if (firstToken.CommandType.Type == EnumCommandType.Prepare)
            {
                var cylPrep = new FunctionCommand(Parser, EnumFunctionCommandType.Prepare, Tokens);
                cylPrep.Statements.Add(this);
                Parser.FunctionCommands.Add(cylPrep);
                foreach (var token in Tokens)
                {
                    // Reference comparison, so only the first token object itself is skipped.
                    if (token != Tokens[0])
                    {
                        Token definitionToken = null;
                        Definition parent;
                        if (Parser.FindDefinition(token.Value, EnumDefinitionType.Surface, out definitionToken, out parent))
                        {
                            if (!cylPrep.Parents.Contains(parent))
                            {
                                cylPrep.Parents.Add(parent);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first segment of the first line is parsed as the statement's opening segment.
        /// </summary>
        private void FindExpressions()
        {
            foreach (var line in Lines)
                FindExpressionsLine(line, line == Lines.First());
        }

        /// <summary>
        /// A line with no statement at StatementIndex contributes no expressions.
        /// </summary>
        private void FindExpressionsLine(Line line, bool first)
        {
            if (StatementIndex >= line.Statements.Count)
                return;
            var expressions = line.Statements[StatementIndex].Split(";".ToCharArray());
            foreach (var text in expressions)
            {
                var expression = new Expression(Parser, Definition) {Text = text};
                Expressions.Add(expression);
                expression.Parse(first && (text == expressions.First()));
            }
        }

        /// <summary>
        /// Trims trailing CR, LF and tab from the start line's statement text and writes it back.
        /// It then keeps adding following lines while the text, with trailing spaces removed, ends
        /// in a comma, judging each added line by its last statement. An added line with no
        /// statements gives empty text. For that text LastIndexOfAny returns -1, which equals
        /// Length - 1, so the loop goes on to the next line.
        /// </summary>
        private int ParseStatementsSplitOnNewLine()
        {
            var currentLine = StartLine;
            currentLine.Statements[StatementIndex] =
                currentLine.Statements[StatementIndex].TrimEnd("\r\n\t".ToCharArray());
            Lines.Add(currentLine);

            if (currentLine.Statements[StatementIndex].Length > 0)
            {
                var text = currentLine.Statements[StatementIndex].TrimEnd(" ".ToCharArray());
                while (text.LastIndexOfAny(",".ToCharArray()) == text.Length - 1)
                {
                    // Stop at the parser's last line so the lookup below stays in range.
                    if (currentLine.LineIndex >= Parser.Lines.Count - 1)
                        break;

                    currentLine = Parser.Lines[currentLine.LineIndex + 1];
                    if (currentLine.Statements.Count > 0)
                    {
                        text = currentLine.Statements[currentLine.Statements.Count - 1];
                        text = text.TrimEnd(' ');
                    }
                    else
                    {
                        text = "";
                    }
                    Lines.Add(currentLine);
                }
            }
            return currentLine.LineIndex;
        }

        /// <summary>
        /// Tokens is rebuilt from scratch, so a repeated call doesn't duplicate entries.
        /// </summary>
        private void BuildTokenList()
        {
            Tokens.Clear();
            foreach (var expression in Expressions)
                expression.BuildTokenList(Tokens);
        }
    }
}
