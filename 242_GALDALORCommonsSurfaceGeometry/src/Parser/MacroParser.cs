/*
 * Turns the macro text of CurrentGeometry into parsed statements, dependency-sorted definitions
 * and geometry objects built on CurrentGeometry. Parse runs the steps in order. First it splits
 * the text into Line objects, each holding the ';'-separated statements of one text line. A quick
 * pass then hands the first FRAMES statement to the frame table and reads the GMTP spline setting.
 * Next, the statements of each definition are fully parsed to record which definitions depend on
 * which, and Definitions is reordered by those links; BuildCommands then creates curves, surfaces,
 * planes, points, cylinders, facet surfaces, surface objects, rooms and generated curves. The
 * parser passes itself to every Statement and Definition it creates, and Lines, Statements,
 * Definitions, FunctionCommands, the frame table and DoQuickParse are shared between the steps, so
 * they must run in the order Parse calls them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Commons.DataFlowLibrary;

namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    /// <summary>
    /// Holds the state for one macro: the command table built in Init, the Lines and Statements
    /// taken from the text, the definition lists and the frame table. Parse resets Variables,
    /// Statements, Lines and the geometry but keeps the command table, so the same instance can
    /// parse CurrentGeometry again after its text changes.
    /// </summary>
    public class MacroParser
    {
        #region ParserVariables

        public EnumNextStatementRule NextStatementRule;

        public string SplitStatmentCharacters;

        public string AppendLineCharacters = ",";

        #endregion

        #region Properties


        /// <summary>
        /// Reads through to CurrentGeometry on every access, so CurrentGeometry must be set before
        /// Parse or TextSplitLines reads the text; nothing is cached, so each read sees the current
        /// text.
        /// </summary>
        private string Text
        {
            get { return CurrentGeometry.Text; }
        }
        public GeometryPart CurrentGeometry { get; set; }

        /// <summary>
        /// Frame table that turns frame numbers into positions; InitFrameTable sets it at the start
        /// of each Parse, and ParseDefinitions gives it the FRAMES values of the macro.
        /// </summary>
        private FrameTableModel _frametable;
        /// <summary>
        /// Walks from the service container to the plugin workspace, its frame table item and that
        /// item's model facade. Each step uses an 'as' cast, so a missing service, item or facade
        /// becomes a null reference that throws on the next member access. The catch then falls
        /// back to an empty FrameTableModel, so parsing can go on with only the frame values the
        /// macro itself defines.
        /// </summary>
        private void InitFrameTable()
        {
            try
            {
                PluginService _pluginService = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
                PluginWorkspace workspace = _pluginService.Workspace as PluginWorkspace;
                FrameTableWorkspaceItem item = workspace.GetItemByType(typeof(FrameTableWorkspaceItem)) as FrameTableWorkspaceItem;
                FrameTableModelFacade facade = item.ModelFacade as FrameTableModelFacade;
                _frametable = facade.FrameTable;
            }
            catch
            {
                _frametable = new FrameTableModel();
            }
        }

        /// <summary>
        /// Accepts fractional frame numbers by interpolating linearly between the two whole frames
        /// around them. For 12.25 the code takes frame 12 and the fraction 0.25; if frame 12 sits
        /// at 6.0 and frame 13 at 6.6, the result is 6.0 + (6.6 - 6.0) * 0.25 = 6.15. Whole numbers
        /// skip the second lookup. Because Math.Floor rounds down, -1.5 interpolates halfway from
        /// frame -2 toward frame -1.
        /// </summary>
        public double GetPosOfFrameNo(double frameNumber)
        {
            double no = Math.Floor(frameNumber);
            double fraction = frameNumber - no;
            double pos = GetPosOfFrameNo(no.ToString());
            if (fraction != 0.0)
            {
                double next = GetPosOfFrameNo((no + 1.0).ToString());
                pos = pos + ((next - pos) * fraction);
            }
            return pos;
        }

        /// <summary>
        /// Asks the frame table for the position of a frame given as text and divides it by 1000,
        /// so a table value of 6150 comes back as 6.15. The second out value of the table lookup is
        /// discarded.
        /// </summary>
        public double GetPosOfFrameNo(string frame)
        {
            double pos = 0.0;
            string restOfMethod = null;
            _frametable.GetPosOfFrameNo(frame, out pos, out restOfMethod);
            return pos / 1000;
        }

        /// <summary>
        /// Maps a position to a frame label through the frame table and converts that label to an
        /// integer with invariant culture. If the label is null or not an integer value, TryParse
        /// fails and the method returns 0, which cannot be told apart from a real frame 0.
        /// </summary>
        public int GetFrameNoAtPos(double xPos)
        {
            int frameNo = 0;
            string strNo = null;
            string rest = null;
            _frametable.GetFrameNoAtPos(xPos, out strNo, out rest);
            Int32.TryParse(strNo, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out frameNo);            
            return frameNo;
        }

        public MacroFlowDocument XmlDocument
        {
            get { return _xmlDocument; }
            set { _xmlDocument = value; }
        }

        /// <summary>
        /// Contains all variables defined explicit or missing (at compile time)
        /// </summary>
        public List<Token> Variables = new List<Token>();

        /// <summary>
        /// All defintions
        /// </summary>
        public readonly List<Definition> Definitions = new List<Definition>();

        /// <summary>
        /// List of definitions that are used but not defined in macro - like the Surface command in the UCL files
        /// </summary>
        private readonly List<Definition> DefinitionReferences = new List<Definition>();


        /// <summary>
        /// List of all function commands in macro
        /// </summary>
        public readonly List<FunctionCommand> FunctionCommands = new List<FunctionCommand>();

        /// <summary>
        /// Collects every statement that ParseStatements fully parses, from definitions and
        /// function commands alike; emptied at the start of Parse.
        /// </summary>
        public List<Statement> Statements = new List<Statement>();
        /// <summary>
        /// One entry per text line, each holding the raw ';'-separated statement strings; AddLine
        /// fills it and ParseDefinitions reads it.
        /// </summary>
        public List<Line> Lines = new List<Line>();
        /// <summary>
        /// Keyword table that Init fills once; IsCommandType searches it in insertion order.
        /// </summary>
        public List<CommandType> CommandTypes = new List<CommandType>();

        public bool IsCreatingFlowDoc = false;

        private MacroFlowDocument _xmlDocument = null;

        /// <summary>
        /// Default preparation options, replaced by the constructor that takes options;
        /// BuildSurface passes their FindEmptyPatches flag to Surface.Prepare.
        /// </summary>
        private SurfacePrepareOptions PrepareOptions = new SurfacePrepareOptions(true, 16, 16);

        #endregion

        #region Methods

        #region Lookup

        /// <summary>
        /// Linear search with an ordinal, case-sensitive comparison on Token.Value; the first token
        /// with the name wins, and retToken is null when there is no match.
        /// </summary>
        public bool FindVariable(string name, out Token retToken)
        {
            foreach (Token token in Variables)
            {
                if (token.Value == name)
                {
                    retToken = token;
                    return true;
                }
            }
            retToken = null;
            return false;
        }

        /// <summary>
        /// Like the other typed finders below, this forwards to FindDefinition with a fixed
        /// definition type and drops the Definition it finds. A lookup therefore ignores
        /// definitions of other types that share the name.
        /// </summary>
        public bool FindCurve(string name, out Token retToken)
        {
            Definition def = null;
            return FindDefinition(name, EnumDefinitionType.Curve, out retToken, out def);
        }

        public bool FindPoint(string name, out Token retToken)
        {
            Definition def = null;
            return FindDefinition(name, EnumDefinitionType.Point, out retToken, out def);
        }

        public bool FindPlane(string name, out Token retToken)
        {
            Definition def = null;
            return FindDefinition(name, EnumDefinitionType.Plane, out retToken, out def);
        }

        public bool FindSurface(string name, out Token retToken)
        {
            Definition def = null;
            return FindDefinition(name, EnumDefinitionType.Surface, out retToken, out def);
        }

        public bool FindCylinder(string name, out Token retToken)
        {
            Definition def = null;
            return FindDefinition(name, EnumDefinitionType.Cylinder, out retToken, out def);
        }

        public bool FindSurfaceObject(string name, out Token retToken)
        {
            Definition def = null;
            return FindDefinition(name, EnumDefinitionType.SurfaceObject, out retToken, out def);
        }

        public bool FindFacetSurface(string name, out Token retToken)
        {
            Definition def = null;
            return FindDefinition(name, EnumDefinitionType.FacetSurface, out retToken, out def);
        }

        public bool FindRoom(string name, out Token retToken)
        {
            Definition def = null;
            return FindDefinition(name, EnumDefinitionType.Room, out retToken, out def);
        }

        /// <summary>
        /// Searches Definitions for the first entry whose token value and type both match. Only
        /// when Surface is asked for and nothing matched does it fall back to DefinitionReferences,
        /// the surfaces of referenced geometry parts, which are matched by Name instead of token
        /// value. Both out values are null when nothing matches, and the return value tells which
        /// case happened.
        /// </summary>
        public bool FindDefinition(string name, EnumDefinitionType type, out Token retToken, out Definition outDef)
        {
            outDef = null;
            foreach (Definition def in Definitions)
            {
                if (def.Token.Value == name && def.DefinitionType == type)
                {
                    retToken = def.Token;
                    outDef = def;
                    return true;
                }
            }
            if (type == EnumDefinitionType.Surface)
            {
                foreach (Definition refDef in DefinitionReferences)
                {
                    if (refDef.Name == name)
                    {
                        retToken = refDef.Token;
                        outDef = refDef;
                        return true;
                    }
                }
            }
            retToken = null;
            return false;
        }

        /// <summary>
        /// Registers one Surface definition for each surface of each referenced geometry part, so
        /// statements can name surfaces from other parts. These are created already sorted at level
        /// 0, so they count as satisfied parents during sorting. They are kept in
        /// DefinitionReferences, not in Definitions.
        /// </summary>
        private void SetDefinitionReferences()
        {
            foreach (GeometryPart part in CurrentGeometry.GeometryPartReferences)
            {
                foreach (Surface surface in part.Surfaces)
                {
                    Definition def = new Definition(this, EnumDefinitionType.Surface, surface.Name) { IsSorted = true, DependencyLevel = 0 };
                    DefinitionReferences.Add(def);
                }
            }
        }

        #endregion

        #region Init

        public MacroParser() 
        {
            Init();
        }

        /// <summary>
        /// Init runs before the options are stored, so both constructors build the same command
        /// table.
        /// </summary>
        public MacroParser(SurfacePrepareOptions prepOptions)
        {
            Init();
            PrepareOptions = prepOptions;
        }

        /// <summary>
        /// Builds the keyword table that IsCommandType matches tokens against. IsDefinitionCommand
        /// marks the twelve keywords that open a definition: Curve, Surface, TGF, POINT, PLANE,
        /// FRAMES, CYLINDER, DOUBLECYLINDER, GMTP, SO, FCS and ROOM. IsFunctionCommand marks
        /// GENERATE and PREP, which BuildCommands handles after all definitions. IsCommandType
        /// returns the first entry that accepts a token, so the order here decides which type wins
        /// if more than one accepts it.
        /// </summary>
        private void Init()
        {
            CommandType command;
            command = new CommandType();
            command.Name = "Curve";
            command.Type = EnumCommandType.Curve;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "Surface";
            command.Type = EnumCommandType.Surface;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            command = new CommandType();
            // THROUGH is the sub-statement that lists the curves of a surface or the points of a
            // plane.
            command.Name = "Through";
            command.Type = EnumCommandType.Through;
            CommandTypes.Add(command);
            // The axis and projection keywords from X to ZY are read by CommandType.GetProjection
            // in BuildCurve and BuildCylinder, and X, Y and Z also name plane axes.
            command = new CommandType();
            command.Name = "X";
            command.Type = EnumCommandType.X;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "Y";
            command.Type = EnumCommandType.Y;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "Z";
            command.Type = EnumCommandType.Z;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "XY";
            command.Type = EnumCommandType.XY;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "XYZ";
            command.Type = EnumCommandType.XYZ;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "XZ";
            command.Type = EnumCommandType.XZ;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "YX";
            command.Type = EnumCommandType.YX;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "YZ";
            command.Type = EnumCommandType.YZ;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "ZX";
            command.Type = EnumCommandType.ZX;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "ZY";
            command.Type = EnumCommandType.ZY;
            CommandTypes.Add(command);
            // SC statements carry a curve's side condition, and BuildCurve reads them right after
            // the curve-point statement.
            command = new CommandType();
            command.Name = "SC";
            command.Type = EnumCommandType.SC;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "TGF";
            command.Type = EnumCommandType.TGF;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "XT";
            command.Type = EnumCommandType.XT;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "YT";
            command.Type = EnumCommandType.YT;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "ZT";
            command.Type = EnumCommandType.ZT;            
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "POINT";
            command.Type = EnumCommandType.Point;
            command.IsDefinitionCommand = true;     
            CommandTypes.Add(command);
            // ROUND and RN become rounding codes in UpdateSPointCommand, while RP and DP select
            // reference points on curves in the intersection handling.
            command = new CommandType();
            command.Name = "ROUND";
            command.Type = EnumCommandType.Round;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "RN";
            command.Type = EnumCommandType.RN;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "RP";
            command.Type = EnumCommandType.RP;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "DP";
            command.Type = EnumCommandType.DP;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "GENERATE";
            command.Type = EnumCommandType.Generate;
            command.IsFunctionCommand = true;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "PREP";
            command.Type = EnumCommandType.Prepare;
            command.IsFunctionCommand = true;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "PLANE";
            command.Type = EnumCommandType.Plane;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            // FRAMES opens a definition, but BuildCommands builds nothing for it; its values reach
            // the frame table only through ParseDefinitions.
            command = new CommandType();
            command.Name = "FRAMES";
            command.Type = EnumCommandType.Frames;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "CYLINDER";
            command.Type = EnumCommandType.Cylinder;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "DOUBLECYLINDER";
            command.Type = EnumCommandType.DoubleCylinder;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            // BASE names an existing curve as the base of a cylinder in BuildCylinder.
            command = new CommandType();
            command.Name = "BASE";
            command.Type = EnumCommandType.Base;            
            CommandTypes.Add(command);
            // The keyword text GMTP maps to EnumCommandType.GTMP, which ParseDefinitions checks to
            // pick the default spline type.
            command = new CommandType();
            command.Name = "GMTP";
            command.Type = EnumCommandType.GTMP;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            // AS makes a curve copy the curve points of another curve in
            // ParseProjectionOrCurvePoints.
            command = new CommandType();
            command.Name = "AS";
            command.Type = EnumCommandType.AS;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "SO";
            command.Type = EnumCommandType.SO;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            // LIMITS, IN and COMBINE are sub-statements that BuildRoom, BuildSurfaceObject and
            // BuildSurface read.
            command = new CommandType();
            command.Name = "LIMITS";
            command.Type = EnumCommandType.Limits;
            command.IsDefinitionCommand = false;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "IN";
            command.Type = EnumCommandType.In;
            command.IsDefinitionCommand = false;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "COMBINE";
            command.Type = EnumCommandType.Combine;
            command.IsDefinitionCommand = false;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "FCS";
            command.Type = EnumCommandType.FCS;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            // FAC rows make up a facet surface; BuildCommands skips FAC itself because
            // BuildFacetSurface consumes those rows.
            command = new CommandType();
            command.Name = "FAC";
            command.Type = EnumCommandType.FAC;
            command.IsDefinitionCommand = false;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "ROOM";
            command.Type = EnumCommandType.Room;
            command.IsDefinitionCommand = true;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "REDUCT";
            command.Type = EnumCommandType.REDUCT;
            command.IsDefinitionCommand = false;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "ADD";
            command.Type = EnumCommandType.ADD;
            command.IsDefinitionCommand = false;
            CommandTypes.Add(command);
            command = new CommandType();
            command.Name = "SYM";
            command.Type = EnumCommandType.SYM;
            command.IsDefinitionCommand = false;
            CommandTypes.Add(command);
            
            command = new CommandType();
            command.Name = "REFLECT";
            command.Type = EnumCommandType.REFLECT;
            command.IsDefinitionCommand = false;
            CommandTypes.Add(command);            
        }

        #endregion

        #region Parse

        /// <summary>
        /// Do the entire parsing process except preparing the surface geometry
        /// </summary>
        public void Parse()
        {
            // Referenced surfaces and the frame table are set up first, because the statement
            // parsing below resolves names and frame numbers against them. The frame table is
            // fetched again on every call.
            SetDefinitionReferences();
            InitFrameTable();
            // These lists are rebuilt from the text on each call.
            Variables.Clear();
            Statements.Clear();
            Lines.Clear();
            if (CurrentGeometry != null)
                CurrentGeometry.ClearAll();
            // With no text there is nothing to split, and the lists and the geometry stay empty.
            if (Text == null)
                return;
            List<string> textLines = TextSplitLines(Text);            
            int iLine = 0;
            Line curLine = null;
            for (int jl = 0; jl < textLines.Count; jl++)
            {
                string line = textLines[jl];
                // Only an empty last line is skipped, so text ending in a line break does not add
                // a trailing empty Line. Empty lines elsewhere still become a Line with one empty
                // statement, which keeps LineIndex equal to the text line number.
                if (jl == textLines.Count - 1)
                {
                    if (line.Length == 0)
                        continue;
                }
                string strLine = line.TrimEnd("\r".ToCharArray());
                // Splits a text line into statements at each ';'. For "A;B", AddLine gets index 0
                // for A, which starts a new Line, and index 1 for B, which joins it; a trailing
                // ';' adds an empty statement.
                string[] lineToken = strLine.Split(";".ToCharArray());
                for (int i = 0; i < lineToken.Length; i++)
                {
                    string statement = lineToken[i];
                    AddLine(ref curLine, iLine, i, statement);
                }
                iLine += 1;
            }
            //Parse definitions and frame numbers first must be added to the frametable before parsing rest of statements
            ParseDefinitions();
            // This check comes after the quick pass, which may already have called the frame
            // table. InitFrameTable leaves the field null only if the facade returns a null frame
            // table.
            if (_frametable == null)
                throw new Exception("ParseFrameNumber: Frame table needed, but not defined");
            // Full parsing records the dependencies, sorting turns them into a build order, and
            // only then are objects built, so that parents are built before their children.
            ParseStatements();
            SortDefinitions();            
            BuildCommands();
        }

        /// <summary>
        /// Splits at LF first and then at CR, so CR LF, LF and a lone CR each start a new line: "a
        /// CR LF b CR c" gives a, b and c. Empty lines are kept as empty strings.
        /// </summary>
        private List<string> TextSplitLines(string text)
        {
            List<string> lines = new List<string>();
            string[] crlftext = Text.Split('\n');
            foreach (string cr in crlftext)
            {
                // The CR that comes before LF is removed before splitting at CR, so a CR LF ending
                // does not leave an extra empty line behind.
                string cr_trim = cr.TrimEnd('\r');
                string[] crtext = cr_trim.Split('\r');
                foreach (string l in crtext)
                {
                    string l_trim = l.TrimEnd('\r');
                    lines.Add(l_trim);
                }
            }
            return lines;
        }

        /// <summary>
        /// Second, full pass over the statements, grouped by definition. Each parsed statement goes
        /// into Statements, and its tokens are scanned for references to other objects, which
        /// SetDefinitionDependency turns into parent links. A definition left with no parents
        /// becomes a sorting root at level 0. Function commands are parsed the same way but gain
        /// parents only from Surface tokens, without duplicates, and take no part in sorting.
        /// </summary>
        private void ParseStatements()
        {
            foreach (Definition def in Definitions)
            {
                def.SetTangenFunctionDependency(this);
                foreach (Statement stmt in def.Statements)
                {
                    // The header statement, which holds the keyword and the name, is not parsed
                    // again here. Point definitions are the exception, since ParsePoint reads the
                    // point from tokens[2] of the header, so its references have to be found
                    // there.
                    if (stmt == def.Statements[0] && def.DefinitionType != EnumDefinitionType.Point)
                        continue;
                    stmt.Parse();
                    Statements.Add(stmt);
                    if (stmt.Tokens.Count < 1)
                        continue;
                    for (int i = 0; i < stmt.Tokens.Count; i++)
                    {
                        Token ctoken = stmt.Tokens[i];
                        // A token naming another object makes this definition its child.
                        // Intersection tokens can name two curves and limit tokens one surface,
                        // and each named object is linked.
                        if (TokenTypeClass.TokenIsGeometryObject(ctoken))
                        {
                            def.SetDefinitionDependency(ctoken, this);
                        }
                        else if (ctoken.TokenType == EnumTokenType.Intersection)
                        {
                            if (ctoken.RefToken != null)
                                def.SetDefinitionDependency(ctoken.RefToken, this);
                            if (ctoken.RefToken2 != null)
                                def.SetDefinitionDependency(ctoken.RefToken2, this);
                        }
                        else if (ctoken.TokenType == EnumTokenType.Limit)
                        {
                            if (ctoken.RefToken != null)
                                def.SetDefinitionDependency(ctoken.RefToken, this);
                        }
                        else if (ctoken.TokenType == EnumTokenType.AngleInOut)
                        {
                            CheckTangentFunctionDependency(ctoken, i, stmt, def);
                        }
                    }
                }
                // Definitions without parents seed SortDefinitions, which starts from the entries
                // already marked sorted.
                if (def.Parents.Count == 0)
                {
                    def.DependencyLevel = 0;
                    def.IsSorted = true;
                }
            }
            foreach (FunctionCommand fCmd in FunctionCommands)
            {
                foreach (Statement stmt in fCmd.Statements)
                {
                    stmt.Parse();
                    Statements.Add(stmt);
                    foreach (Token ctoken in stmt.Tokens)
                    {
                        if (ctoken.TokenType == EnumTokenType.Surface)
                        {
                            Token token = null;
                            Definition outDef = null;
                            // Only surfaces found as definitions, including those of referenced
                            // parts, become parents; unknown names are ignored.
                            if (FindDefinition(ctoken.Value, Definition.TokenToDefinitonType(ctoken.TokenType), out token, out outDef))
                            {
                                if (!fCmd.Parents.Contains(outDef))
                                    fCmd.Parents.Add(outDef);
                            }
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Links a definition to a curve used as a tangent function next to an angle token with
        /// code AngleC. An in-angle of AngleC looks at the token after it, and an out-angle at the
        /// token before it. For tokens [A, angle with in-code C, K1], with K1 a curve, K1 becomes a
        /// TangentFunction dependency.
        /// </summary>
        private void CheckTangentFunctionDependency(Token token, int i, Statement mStatement, Definition def)
        {
            if(mStatement.Tokens.Count < 1)
                return;
            int Count = mStatement.Tokens.Count;
            if (token.TokenType == EnumTokenType.AngleInOut && token.AngleInCode == EnumAngleCode.AngleC && i < Count - 1)
            {
                Token nTok = mStatement.Tokens[i + 1];
                if (nTok.TokenType == EnumTokenType.Curve)
                {
                    def.SetDefinitionDependency(nTok, EnumTokenType.TangentFunction, this);
                    return;
                }
            }
            else if (token.TokenType == EnumTokenType.AngleInOut && token.AngleOutCode == EnumAngleCode.AngleC && i > 0)
            {
                Token nTok = mStatement.Tokens[i - 1];
                if (nTok.TokenType == EnumTokenType.Curve)
                {
                    def.SetDefinitionDependency(nTok, EnumTokenType.TangentFunction, this);
                    return;
                }
            }
        }
             

        /// <summary>
        /// Parses all definition commands
        /// Must be done before the rest of the statements
        /// That is to get the ParseFrameNumber working before ParseStatements is called
        /// The definitions will only be created here, all dependencies will be resolved in the ParseStatements method
        /// </summary>
        private void ParseDefinitions()
        {
            // Quick first pass over the raw Lines. Each statement string is parsed through a new
            // Statement while DoQuickParse is true, and Statement.Parse returns a line index that
            // replaces iLine, so the outer loop continues from the line it reports. Only two
            // keywords act here: the first FRAMES statement with more than two tokens collects
            // values for the frame table, and GMTP sets the default spline type. DoQuickParse is
            // cleared at the end, so later statement parsing runs in full mode.
            bool bDoFrameTableParse = false;
            DoQuickParse = true;
            // Starts with a space and is trimmed before use, so values can be appended each with a
            // trailing space: FRAMES with values a and b yields "a b".
            string ftableLine = " ";
            for (int iLine = 0; iLine < Lines.Count(); iLine++)
            {
                Line line = Lines[iLine];
                for (int iStatement = 0; iStatement < line.Statements.Count; iStatement++)
                {
                    Statement stmt = new Statement(this);
                    stmt.StatementIndex = iStatement;
                    stmt.StartLine = line;
                    iLine = stmt.Parse();
                    if (stmt.Tokens.Count != 0)
                    {
                        Token firstToken = stmt.Tokens[0];
                        // A statement whose first token is not a keyword gives this pass nothing
                        // to act on.
                        if (firstToken.CommandType == null) continue;
                        // Only the first qualifying FRAMES statement counts; later ones are passed
                        // over because the flag is already set.
                        if(!bDoFrameTableParse && firstToken.CommandType.Type == EnumCommandType.Frames && stmt.Tokens.Count > 2)
                        {
                            bDoFrameTableParse = true;
                            foreach (Token t in stmt.Tokens)
                            {
                                if (t == firstToken)
                                    continue;
                                ftableLine += t.Value + " ";

                            }
                        }
                        else if (firstToken.CommandType.Type == EnumCommandType.GTMP && stmt.Tokens.Count > 1)
                        {
                            // The second token is compared case-insensitively: "Spline" or
                            // "SPLINE" selects Cubic, and any other word selects Hermit.
                            if (stmt.Tokens[1].Value.ToLower() == "spline")
                                CurrentGeometry.DefaultSplineType = EnumSplineType.Cubic;
                            else
                                CurrentGeometry.DefaultSplineType = EnumSplineType.Hermit;
                        }
                        
                    }
                }                
            }
            if(bDoFrameTableParse)
            {
                // The frame values go to the frame table once, after the whole text has been read,
                // so frame positions exist before ParseStatements needs them.
                _frametable.ParseFrames(ftableLine.Trim());
            }
            DoQuickParse = false;
        }

        /// <summary>
        /// Sorts the defintions by their dependencies
        /// </summary>
        private void SortDefinitions()
        {
            //Clear definition but don't break refs.
            List<Definition> defs = new List<Definition>();
            // Sorts level by level. Definitions keeps its list object, so it is emptied and
            // refilled in the new order: first the definitions already marked sorted, in their old
            // order, then, in each round, children whose parents are all sorted, with
            // DependencyLevel set to the round number plus one. IsSorted is set as soon as a child
            // is added, so a later sibling can pass in the same round. With root A, A.Children =
            // [B, C] and C also depending on B, both get level 1, while [C, B] gives C level 2.
            // Either way each definition comes after its parents.
            defs.AddRange(Definitions);
            Definitions.Clear();
            List<Definition> defsLastSorted = new List<Definition>();
            foreach (Definition def in defs)
            {
                if (def.IsSorted)
                {
                    defsLastSorted.Add(def);
                    Definitions.Add(def);
                }
            }
            List<Definition> defsCurrentSorted = new List<Definition>();
            int i = 0;
            // Stops once every definition is back in the list. A round that adds nothing means
            // some parent never gets sorted, and DependencyCheck throws; the 2000-round limit is a
            // second stop.
            while (Definitions.Count < defs.Count)
            {
                if (i > 2000)
                    throw new Exception("Unable to sort defintions");
                defsCurrentSorted.Clear();
                bool newChildren; 
                // Only children of the definitions sorted in the previous round are examined,
                // because a child can only become ready after one of its parents has been sorted.
                foreach (Definition parentDef in defsLastSorted)
                {
                    foreach (Definition childDef in parentDef.Children)
                    {
                        if (childDef.IsSorted)
                            continue;
                        newChildren = true;
                        foreach (Definition parentChildDef in childDef.Parents)
                        {
                            if (!parentChildDef.IsSorted)
                            {
                                newChildren = false;
                                break;
                            }
                        }
                        if (newChildren)
                        {
                            childDef.IsSorted = true;
                            childDef.DependencyLevel = i + 1;
                            defsCurrentSorted.Add(childDef);
                            Definitions.Add(childDef);
                        }
                    }
                }
                if (defsCurrentSorted.Count == 0)
                {
                    DependencyCheck(defsLastSorted);                    
                }
                defsLastSorted.Clear();
                defsLastSorted.AddRange(defsCurrentSorted);                
                i++;
            }
        }

        /// <summary>
        /// Builds the error for a sort that has stalled. For each child of the last sorted round,
        /// it records the parents that are still unsorted in ProblematicDependencies, then reports
        /// the child with the fewest of them along with its first blocking parent. Both branches
        /// throw; when there are no children to examine, the message carries no name.
        /// </summary>
        private void DependencyCheck(List<Definition> defsLastSorted)
        {
            Definition errordef = null;
            int dnmin = Definitions.Count;
            foreach (Definition parentDef in defsLastSorted)
            {
                foreach (Definition childDef in parentDef.Children)
                {
                    foreach (Definition parentChildDef in childDef.Parents)
                    {
                        if (!parentChildDef.IsSorted)
                        {
                            childDef.ProblematicDependencies.Add(parentChildDef);
                        }
                    }
                    if (childDef.ProblematicDependencies.Count < dnmin)
                    {
                        dnmin = childDef.ProblematicDependencies.Count;
                        errordef = childDef;
                    }                    
                }
            }
            if (errordef != null)
            {
                throw new Exception("Sorting failed for " + errordef.Name + " due to dependency of " + errordef.ProblematicDependencies[0].Name);
            }
            else
                throw new Exception("Sorting failed");
        }
                      
        /// <summary>
        /// Starts a new Line when the statement index is 0 and otherwise appends to the current
        /// one. This relies on Parse passing index 0 first for every text line. mLine is passed by
        /// reference so Parse keeps the same Line across the statements of one text line. LineIndex
        /// is the zero-based text line and is set again for each statement.
        /// </summary>
        private void AddLine(ref Line mLine, int iLine, int iStatement, string statement)
        {
            //Create new line as this is the first statement
            if (iStatement <= 0)
            {
                mLine = new Line();
                Lines.Add(mLine);
            }
            //Add statement to current line
            mLine.Statements.Add(statement);
            mLine.LineIndex = iLine;
        }

        /// <summary>
        /// Returns the first registered command type whose own IsCommandType accepts the token, or
        /// null and false when none does.
        /// </summary>
        public bool IsCommandType(string token, out CommandType command)
        {
            foreach (CommandType c in CommandTypes)
            {
                if (c.IsCommandType(token))
                {
                    command = c;
                    return true;
                }
            }
            command = null;
            return false;
        }

        #endregion

        #region BuildCommands

        /// <summary>
        /// Builds geometry in the sorted order of Definitions, so objects a definition refers to by
        /// name already exist. Each Build method returns the last statement it consumed, and the
        /// loop continues after it, so projection, curve-point, SC, LIMITS and FAC statements are
        /// not treated as new commands. A statement left unconsumed comes back here and falls to a
        /// no-op case. Function commands run last, since GENERATE intersects surfaces that must
        /// already exist.
        /// </summary>
        private void BuildCommands()
        {
            for (int i = 0; i < Definitions.Count; i++)
            {
                for (Statement nextStatement = GetNextStatement(Definitions[i], null); nextStatement != null; nextStatement = GetNextStatement(Definitions[i], nextStatement))
                {
                    if (nextStatement.Tokens.Count == 0)
                        continue;
                    Token token = nextStatement.Tokens[0];

                    if (token.CommandType == null)
                        continue;
                    switch (token.CommandType.Type)
                    {
                        case EnumCommandType.Curve:
                            nextStatement = BuildCurve(Definitions[i], nextStatement, false);
                            break;
                        case EnumCommandType.TGF:
                            nextStatement = BuildCurve(Definitions[i], nextStatement, true);
                            break;
                        case EnumCommandType.Surface:
                            nextStatement = BuildSurface(Definitions[i], nextStatement);
                            break;
                        case EnumCommandType.Plane:
                            nextStatement = BuildPlane(Definitions[i], nextStatement);
                            break;
                        // FRAMES was consumed by ParseDefinitions and builds nothing.
                        case EnumCommandType.Frames:
                            break;
                        case EnumCommandType.Cylinder:
                            nextStatement = BuildCylinder(Definitions[i], nextStatement);
                            break;                        
                        case EnumCommandType.FCS:
                            nextStatement = BuildFacetSurface(Definitions[i], nextStatement);
                            break;
                        case EnumCommandType.SO:
                            nextStatement = BuildSurfaceObject(Definitions[i], nextStatement);
                            break;                        
                        case EnumCommandType.Point:
                            nextStatement = BuildPoint(Definitions[i], nextStatement);
                            break;
                        case EnumCommandType.Room:
                            nextStatement = BuildRoom(Definitions[i], nextStatement);
                            break;
                        case EnumCommandType.FAC:
                            break;
                        default:
                            break;
                    }
                }
            }
            foreach (FunctionCommand fcmd in FunctionCommands)
            {
                for (Statement nextStatement = GetNextStatement(fcmd, null); nextStatement != null; nextStatement = GetNextStatement(fcmd, nextStatement))
                {
                    if (nextStatement.Tokens.Count == 0)
                        continue;
                    Token token = nextStatement.Tokens[0];
                    if (token.CommandType == null)
                        continue;
                    switch (token.CommandType.Type)
                    {
                        case EnumCommandType.Generate:
                            nextStatement = BuildGenerated(nextStatement);
                            break;
                        case EnumCommandType.Prepare:
                            nextStatement = BuildPrepared(nextStatement);
                            break;
                        default:
                            break;
                    }                    
                }
            }
        }

        /// <summary>
        /// Creates a curve, or a tangent function for TGF, from these statements: a header with the
        /// name, a projection statement, a curve-point statement and an optional SC statement. The
        /// projection keyword gives the projection plane; with FromFrame, the same statement also
        /// serves as the curve-point statement. Segments are created only when the curve has at
        /// least two curve points. The return value is the last statement used, which tells
        /// BuildCommands where to go on.
        /// </summary>
        private Statement BuildCurve(Definition def, Statement first, bool bIsTangentFunction)
        {
            Statement ret = first;
            if (first.Tokens.Count <= 1)
                return ret;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string scurve_name = first.Tokens[1].Value;
            Curve scurve = null;
            TangentFunction tf = null;
            if (bIsTangentFunction)
            {
                // The tangent function is linked both ways with an existing curve of the same name
                // if CurrentGeometry already holds one; otherwise it stays unattached.
                Console.WriteLine("TFG " + def.Name + " will be ignored - Tangent functions not supported in this version.");
                tf = new TangentFunction();
                scurve = tf;
                scurve.Name = scurve_name;
                Curve c = null;
                CurrentGeometry.FindCurve(scurve_name, out c);
                if (c != null)
                {
                    c.TangentFunction = tf;
                    tf.ParentCurve = c;
                }
                
            }
            else
            {
                scurve = CurrentGeometry.CreateCurve(scurve_name);
            }
            // A spline type set on the definition takes precedence over the geometry default
            // chosen by the GMTP statement.
            if (def.SplineType != EnumSplineType.Undefined)
                scurve.SplineType = def.SplineType;
            else
                scurve.SplineType = CurrentGeometry.DefaultSplineType;
            Statement next = GetNextStatement(def, first);
                      
            if (next == null)
                return ret;
            // If the next statement does not start with a command, or its command is not a
            // projection, the build ends after the header: the curve exists but has no points.
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return ret;
            EnumProjection projection = CommandType.GetProjection(next.Tokens[0].CommandType.Type);
            if (projection == EnumProjection.None)
                return ret;
            scurve.ProjectionPlane = projection;
            // For a tangent function, the projection keyword names its curve plane instead, and
            // its points go straight in as curve points. A parent curve with a LocalTangent
            // projection makes it read a three-point plane instead. Only the header is returned,
            // so BuildCommands reaches the point statement and finds no case for it.
            if (bIsTangentFunction)
            {
                scurve.ProjectionPlane = EnumProjection.None;
                scurve.CurvePlane = projection;
                if (tf.ParentCurve != null && tf.ParentCurve.ProjectionPlane == EnumProjection.LocalTangent)
                {
                    ParseProjectionPlane(tf, next);
                }
                else
                {
                    ParseProjectionOrCurvePoints(tf, next, false);
                }
                scurve.CreateCurveSegments();
                return ret;
            }

            //Projection not from frame and no 3 point plane, - parse that and leave the projection curve
            if (projection != EnumProjection.FromFrame)
            {
                //Build projection plane from command
                if (scurve.ProjectionPlane == EnumProjection.LocalTangent)
                {
                    // Three-point planes apply only to LocalTangent projections. Any other
                    // projection plane collects projection points, which CreateProjectionSegments
                    // turns into the projection curve once the next statement is known to exist.
                    ParseProjectionPlane(scurve, next);
                }
                else
                {
                    ParseProjectionOrCurvePoints(scurve, next, false);
                }
                ret = next;
                next = GetNextStatement(def, next);
                // If nothing follows the projection statement, the curve keeps its projection
                // points but no projection segments are created.
                if (next == null)
                    return ret;
                
                //Projection points done setup - resolve projection
                scurve.CreateProjectionSegments();                
            }            
            
            // With a FromFrame projection, next is still the projection statement, so the same
            // keyword also becomes the curve plane and its points become curve points.
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return ret;

            EnumProjection projection1 = CommandType.GetProjection(next.Tokens[0].CommandType.Type);
            if (projection1 == EnumProjection.None)
                return ret;
            scurve.CurvePlane = projection1;
            ParseProjectionOrCurvePoints(scurve, next, true);
            ret = next;
            // A single point cannot form a segment, so a curve with fewer than two points gets no
            // segments and the optional SC statement is not read.
            if (scurve.CurvePoints.Count < 2)
            {
                return ret;
            }
            scurve.CreateCurveSegments();
            
            next = GetNextStatement(def, next);
            if (next == null)
                return ret;
            
            // Only an SC statement is consumed here; any other statement stays for BuildCommands
            // to handle on its own.
            if (next.Tokens[0].TokenType != EnumTokenType.Command || next.Tokens[0].CommandType.Type != EnumCommandType.SC)
                return ret;
            if (next.Tokens.Count >= 2)
                SetSideCondition(scurve, next.Tokens[1]);
            ret = next;
            return ret;
        }

        /// <summary>
        /// Builds a named point from the header alone: its tokens are POINT, the name and a point
        /// spec, and ParsePoint does the work. Only the header is consumed, and a literal or
        /// intersection spec that cannot be resolved leaves no point to name.
        /// </summary>
        private Statement BuildPoint(Definition def, Statement first)
        {
            Statement fLast = first;
            if (first.Tokens.Count <= 1)
                return fLast;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string scurve_name = first.Tokens[1].Value;
            PointObject point = null;
            ParsePoint(first.Tokens, out point);
            if(point != null)
                point.Name = scurve_name;
            return fLast;
        }

        /// <summary>
        /// Builds a named plane. The statement after the header either starts with THROUGH, for a
        /// plane set by points, an offset or a closed curve, or holds an axis keyword and a value,
        /// for a principal plane. The plane is created before the follow-up statement is checked,
        /// so a header alone still leaves a plane in the geometry, without calling Mesh.
        /// </summary>
        private Statement BuildPlane(Definition def, Statement first)
        {
            Statement fLast = first;
            if (first.Tokens.Count <= 1)
                return fLast;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string plane_name = first.Tokens[1].Value;
            PlaneObject plane = CurrentGeometry.CreatePlane(plane_name);
            Statement next = GetNextStatement(def, first);
            if (next == null)
                return fLast;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return fLast;
            if (next.Tokens[0].CommandType.Type == EnumCommandType.Through)
            {
                ParsePlaneThrough(plane, next);
            }
            else
            {
                ParsePrincipalPlane(plane, next);
            }            
            plane.Mesh();
            fLast = next;
            return fLast;
        }

        /// <summary>
        /// Accepts exactly two tokens, an axis keyword and a value: "X 12.5" gives an orthogonal
        /// plane on axis X at 12.5. Any other token count leaves the plane unchanged. For a keyword
        /// other than X, Y or Z, the type is still set to Orthogonal but the axis is left as it
        /// was.
        /// </summary>
        private void ParsePrincipalPlane(PlaneObject plane, Statement next)
        {
            Token token = next.Tokens[0];
            if (token.TokenType != EnumTokenType.Command)
                return;
            if (next.Tokens.Count != 2)
                return;
            plane.PlaneType = EnumPlaneType.Orthogonal;
            if(token.CommandType.Type == EnumCommandType.X || token.CommandType.Type == EnumCommandType.Y || token.CommandType.Type == EnumCommandType.Z)
                plane.Axis = token.CommandType.Type.ToEnumIntersection();
            token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.DoubleValue)
                plane.Value = token.DoubleList[0];
        }

        /// <summary>
        /// Reads a THROUGH statement into the plane. An axis keyword right after THROUGH makes an
        /// offset-orthogonal plane and shifts the point slots: for THROUGH X p1 p2 p3, tokens 2, 3
        /// and 4 go to slots 0, 1 and 2, while without the keyword slot = token index - 1. Literal
        /// and named points fill slots, and a plain number switches the plane to Offset with that
        /// value.
        /// </summary>
        private void ParsePlaneThrough(PlaneObject plane, Statement next)
        {
            int skip = 1;
            int index = 1;            
            Token token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.Command)
            {                
                if (token.CommandType.Type == EnumCommandType.X || token.CommandType.Type == EnumCommandType.Y ||
                    token.CommandType.Type == EnumCommandType.Z)
                {
                    plane.PlaneType = EnumPlaneType.OffsetOrthogonal;
                    index = 2;
                    skip = 2;
                    plane.Axis = token.CommandType.Type.ToEnumIntersection();
                }
            }
            else if (token.Value[0] != '*' && token.TokenType == EnumTokenType.Curve)
            {
                // A curve token whose name does not start with '*' is handled on its own and ends
                // the parse. If the curve exists, it is hidden from graphics, and if its first and
                // last points lie within snap distance, the plane lies on that closed curve. An
                // open curve leaves the plane untouched.
                Curve bCurve;
                bool rCurve = CurrentGeometry.FindCurve(token.Value, out bCurve);
                if (rCurve)
                {
                    bCurve.IncludeInGraphics = false;
                    // Squared lengths are compared with Tolerance.SnapSquared, which avoids taking
                    // a square root.
                    if ((bCurve.CurvePoints[0].Point3D - bCurve.CurvePoints[bCurve.CurvePoints.Count - 1].Point3D).LengthSquared < Tolerance.SnapSquared)
                    {
                        plane.PlaneType = EnumPlaneType.OnCurve;
                        plane.BoundaryCurve = bCurve;
                        plane.SetPoint3DFromCurve(bCurve);
                    }
                }
                return;
            }
            for (int i = skip; i < next.Tokens.Count; i++)
            {
                token = next.Tokens[i];
                // Point slots follow token positions, so a token of another type between points
                // leaves a gap in the slot numbering.
                if (token.TokenType == EnumTokenType.Point3D || token.TokenType == EnumTokenType.Point2D)
                {
                    PointObject point = plane.ConvertToPoint(token.DoubleList);
                    plane.SetPoint3D(i - index, point);
                }
                else if (token.TokenType == EnumTokenType.RefPoint)
                {
                    // A named point that is not found leaves its slot unset.
                    PointObject point;
                    bool res = CurrentGeometry.FindPoint(token.Value, out point);
                    if(res)
                        plane.SetPoint3D(i - index, point);
                }
                else if (token.TokenType == EnumTokenType.DoubleValue)
                {
                    plane.PlaneType = EnumPlaneType.Offset;
                    plane.Value = token.DoubleList[0];
                }
            }
        }

        /// <summary>
        /// Builds a surface from the statement after the header. THROUGH lists curves for a
        /// Surface, which is prepared at once with the FindEmptyPatches option. COMBINE lists
        /// surfaces for a SurfaceCombined, whose geometry is created right away. Any other keyword
        /// returns the header and creates nothing, leaving the follow-up statement to
        /// BuildCommands.
        /// </summary>
        private Statement BuildSurface(Definition def, Statement first)
        {
            Statement ret = first;
            if (first.Tokens.Count <= 1)
                return ret;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string surf_name = first.Tokens[1].Value;
            Statement next = GetNextStatement(def, first);
            if (next == null)
                return ret;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return ret;
            if (next.Tokens[0].CommandType.Type == EnumCommandType.Through)
            {
                Surface surf = CurrentGeometry.CreateSurface(surf_name);
                ParseSurfaceCurves(surf, next);
                surf.Prepare(PrepareOptions.FindEmptyPatches);
            }
            else if (next.Tokens[0].CommandType.Type == EnumCommandType.Combine)
            {
                SurfaceCombined surf = CurrentGeometry.CreateCombinedSurface(surf_name);                
                ParseSurfaceSurfaces(surf, next);
                surf.CreateGeometry();
            }
            else
            {
                return ret;
            }
            ret = next;
            return ret;
            
        }

        /// <summary>
        /// Builds a cylinder from a base curve and an optional GENERATE statement. The base is
        /// either BASE followed by an existing curve, or the next two statements used as the
        /// projection and curve-point statements of a helper curve definition named after the
        /// cylinder: cylinder C1 builds curve "C1_BaseCurve" through BuildCurve. The cylinder is
        /// created first, so it stays in the geometry even when no base curve is found.
        /// </summary>
        private Statement BuildCylinder(Definition def, Statement first)
        {
            Statement ret = first;
            if (first.Tokens.Count <= 1)
                return ret;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string cyl_name = first.Tokens[1].Value;
            CylinderSurface cyl = CurrentGeometry.CreateCylinder(cyl_name);            
            Statement next = GetNextStatement(def, first);
            if (next == null)
                return ret;
            Token token = next.Tokens[0];
            Curve baseCurve = null;
            if (token.CommandType.Type == EnumCommandType.Base)
            {
                token = next.Tokens[1];
                if (token.TokenType == EnumTokenType.Curve)
                {
                    if (!CurrentGeometry.FindCurve(token.Value, out baseCurve))
                        return ret;
                }

            }
            else
            {
                Definition baseCurveDef = new Definition(this, EnumDefinitionType.Curve, cyl_name + "_BaseCurve");
                baseCurveDef.Statements.Add(next);
                next = GetNextStatement(def, next);
                baseCurveDef.Statements.Add(next);
                BuildCurve(baseCurveDef, baseCurveDef.Statements[0], false);
                if (!CurrentGeometry.FindCurve(cyl_name + "_BaseCurve", out baseCurve))
                    return ret;
            }
            if (baseCurve == null)
                return ret;
            // The statement before GENERATE is returned, so BuildCommands still sees the GENERATE
            // statement, where it falls to the no-op default case.
            ret = next;
            next = GetNextStatement(def,next);
            cyl.SetBaseCurve(baseCurve);
            if (next == null)
                return ret;
            if (next.Tokens.Count <= 2 || next.Tokens[0].CommandType.Type != EnumCommandType.Generate)
                return ret;
            // GENERATE must name the same projection plane as the base curve, and that plane's
            // axis becomes the cylinder axis. A mismatch leaves the cylinder with only its base
            // curve.
            if (CommandType.GetProjection(next.Tokens[1].CommandType.Type) != baseCurve.ProjectionPlane)
                return ret;
            cyl.Axis = baseCurve.ProjectionPlane.ToEnumIntersection();
            
            // Three tokens give only an upper bound: GENERATE X 5 sets MaxValue to 5 and clears
            // MinValue. Four tokens give both: GENERATE X 1 5 sets MinValue to 1 and MaxValue to
            // 5. Other counts keep the current bounds.
            if(next.Tokens.Count == 3)
            {
                cyl.MaxValue = next.Tokens[2].DoubleList[0];
                cyl.MinValue = null;
            }
            else if(next.Tokens.Count == 4)
            {
                cyl.MinValue = next.Tokens[2].DoubleList[0];
                cyl.MaxValue = next.Tokens[3].DoubleList[0];
            }
            cyl.GenerateCurves();
            cyl.Prepare(false);            
            return ret;
        }

        /// <summary>
        /// Builds a facet surface from consecutive FAC statements after the header, one row of
        /// points each. A statement with two tokens or fewer, or a row with fewer than two points,
        /// ends the build without creating anything, as does finishing with fewer than two rows. At
        /// most 50 rows are read.
        /// </summary>
        private Statement BuildFacetSurface(Definition def, Statement first)
        {
            Statement ret = first;
            if (first.Tokens.Count <= 1)
                return ret;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string surf_name = first.Tokens[1].Value;                       
            Statement next = GetNextStatement(def, first);
            if (next == null)
                return ret;
            
            List<List<PointObject>> pointRows = new List<List<PointObject>>();
            bool validrow = true;
            int iter = 0;
            while (validrow && iter < 50)  
            {
                iter++;
                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                        validrow = false;
                if (next.Tokens[0].CommandType.Type != EnumCommandType.FAC)
                        validrow = false;
                if(next.Tokens.Count <= 2)
                    return ret;
                List<PointObject> row = new List<PointObject>();
                ParseFacetSurfacePointRow(row, next);
                if (row.Count < 2)
                    return ret;
                pointRows.Add(row);
                Statement n = next;
                next = GetNextStatement(def, next);
                // At the end of the definition, next is set back to the last row read, so the
                // return value marks that row as consumed.
                if(next == null)
                {
                    validrow = false;
                    next = n;
                }
            }
            if (pointRows.Count < 2)
                return ret;
            // The facet surface is only created once enough rows exist, so a failed definition
            // leaves no partial object behind.
            FacetSurface fcs = CurrentGeometry.CreateFacetSurface(surf_name);
            foreach (List<PointObject> row in pointRows)
            {
                fcs.AddDefinitionPointList(row);
            }
                        
            ret = next;
            //Do a temp curve generate - so it can be refereced by surface and room commands
            fcs.GenerateCurves();
            fcs.Prepare(false);

            return ret;
        }

        /// <summary>
        /// Builds a room. The header tokens after the name form its description, and an optional
        /// LIMITS statement lists bounding surfaces and X positions. The room is created before
        /// LIMITS is checked, so it remains, without limits, when that statement is missing or
        /// malformed; only a room with at least one limit consumes the LIMITS statement.
        /// </summary>
        private Statement BuildRoom(Definition def, Statement first)
        {
            Statement ret = first;
            if (first.Tokens.Count <= 1)
                return ret;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string room_name = first.Tokens[1].Value;
            string descr = "";
            if(first.Tokens.Count > 2)
            {
                // Description tokens are joined by their original text, with nothing inserted
                // between them.
                for (int i = 2; i < first.Tokens.Count; i++)
			    {
			        descr += first.Tokens[i].OrginalText;
			    }
            }
            Room room = CurrentGeometry.CreateRoom(room_name);
            room.Description = descr;
            Statement next = GetNextStatement(def, first);
            if (next == null)
                return ret;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return ret;
            if(next.Tokens[0].CommandType.Type != EnumCommandType.Limits)
                return ret;
            if(next.Tokens.Count <= 1)
                return ret;
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token t = next.Tokens[i];
                // Any geometry object other than a room is looked up as a surface, and a single
                // number adds a plane limit on X: LIMITS HULL 10.0 adds surface HULL and the plane
                // X = 10.0.
                if (TokenTypeClass.TokenIsGeometryObject(t) && t.TokenType != EnumTokenType.Room)
                {
                    Surface surf = null;
                    bool res = CurrentGeometry.FindSurface(next.Tokens[i].Value, out surf);
                    if (res)
                        room.AddSurfaceLimit(surf);
                }                    
                else if (t.TokenType == EnumTokenType.DoubleValue && t.DoubleList.Count == 1)
                {
                    room.AddSurfaceLimit(EnumIntersectPlane.X, t.DoubleList[0]);
                }
            }
            if(room.Limits.Count <= 0)
                return ret;
            ret = next;

            return ret;
        }

        /// <summary>
        /// Builds a surface object. IN with exactly one surface name picks the base surface, and a
        /// LIMITS statement bounds it. Plain surface names become limits of type Greater on Z,
        /// while limit tokens bring their own sign and axis and refer either to a surface or to a
        /// fixed value. The object is created as soon as IN resolves, so it stays even with no
        /// limits; only with limits is its geometry created and are the IN and LIMITS statements
        /// consumed.
        /// </summary>
        private Statement BuildSurfaceObject(Definition def, Statement first)
        {
            Statement ret = first;
            if (first.Tokens.Count <= 1)
                return ret;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string so_name = first.Tokens[1].Value;
            Statement next = GetNextStatement(def, first);
            if (next == null)
                return ret;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return ret;
            if (next.Tokens[0].CommandType.Type != EnumCommandType.In)
                return ret;
            if (next.Tokens.Count != 2)
                return ret;
            Surface surf = null;
            if (!CurrentGeometry.FindSurface(next.Tokens[1].Value, out surf))
                return ret;
            SurfaceObject so = CurrentGeometry.CreateSurfaceObject(so_name, surf);
            next = GetNextStatement(def, next);
            if (next == null)
                return ret;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return ret;
            if (next.Tokens[0].CommandType.Type != EnumCommandType.Limits)
                return ret;
            if (next.Tokens.Count <= 1)
                return ret;
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token t = next.Tokens[i];
                if (t.TokenType == EnumTokenType.Surface)
                {
                    Surface surfLimit = null;
                    bool res = CurrentGeometry.FindSurface(next.Tokens[i].Value, out surfLimit);
                    if (res)
                        so.AddSurfaceLimit(new SurfaceLimit(surfLimit, EnumLimitAsign.Greater, EnumIntersectPlane.Z));
                }
                else if (t.TokenType == EnumTokenType.Limit)
                {
                    // A limit that names an unknown surface adds nothing and does not fall back to
                    // a fixed value.
                    if(t.RefToken != null)
                    {
                        Surface surfLimit = null;
                        bool res = CurrentGeometry.FindSurface(next.Tokens[i].RefToken.Value, out surfLimit);
                        if (res)
                            so.AddSurfaceLimit(new SurfaceLimit(surfLimit, t.LimitAsign, t.LimitAxis));
                    }
                    else if(t.LimitValue.HasValue)
                    {
                        so.AddSurfaceLimit(new SurfaceLimit(t.LimitAxis, t.LimitValue.Value, t.LimitAsign));
                    }
                }
            }
            if (so.LimitSurfaces.Count <= 0)
                return ret;                

            //Do a temp curve generate - so it can be refereced by room commands
            so.CreateGeometry();
            ret = next;
            return ret;
        }

        /// <summary>
        /// Runs a GENERATE function command, GENERATE name intersection, which creates a curve from
        /// a surface intersection. Both point-sorting flags are turned off before the intersection
        /// adds points. With Curve2, the surface is cut by a named plane; otherwise an orthogonal
        /// plane is built from the token's axis, sign and value. The curve and its segments are
        /// created even when the surface or the plane is not found. Only the header is consumed.
        /// </summary>
        private Statement BuildGenerated(Statement first)
        {
            Statement ret = first;
            if (first.Tokens.Count <= 1)
                return ret;
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string cname = first.Tokens[1].Value;
            if (first.Tokens.Count <= 2)
                return ret;
            Token intersectToken = first.Tokens[2];
            if (intersectToken.TokenType == EnumTokenType.Intersection)
            {                
                Curve curve = null;
                curve = CurrentGeometry.CreateCurve(cname);
                curve.DoSortCurvePoints = false;
                curve.DoSortProjectionPoints = false;
                Surface surface = null;                
                bool rs = false;
                if (intersectToken.RefToken != null)
                    rs = CurrentGeometry.FindSurface(intersectToken.RefToken.Value, out surface);                
                if (rs)
                {
                    if (intersectToken.IntersectPlane == EnumIntersectPlane.Curve2)
                    {
                        if(intersectToken.RefToken2 != null)
                        {
                            PlaneObject plane = null;
                            rs = CurrentGeometry.FindPlane(intersectToken.RefToken2.Value, out plane);
                            if (rs)
                                surface.IntersectPlane(curve, plane, 16);
                        }
                    }
                    else
                    {
                        // This branch sets the projection to ByVector; the Curve2 branch keeps the
                        // projection the curve was created with.
                        curve.ProjectionPlane = EnumProjection.ByVector;
                        PlaneObject plane = new PlaneObject()
                        {
                            PlaneType = EnumPlaneType.Orthogonal,
                            Axis = intersectToken.IntersectPlane,
                            IntersectAsign = intersectToken.IntersectAsign,
                            Value = intersectToken.IntersectValue
                        };
                        surface.IntersectPlane(curve, plane, 16);                        
                    }
                    
                }                
                curve.CreateProjectionSegments();
                curve.CreateCurveSegments();
            }
            return ret;
        }

        /// <summary>
        /// A PREP command only has its name token retyped here; it builds nothing and consumes only
        /// its header.
        /// </summary>
        private Statement BuildPrepared(Statement first)
        {            
            Statement ret = first;
            if (first.Tokens.Count <= 1)
                return ret;
            first.Tokens[1].TokenType = EnumTokenType.Variable;

            return ret;
        }


        #region Helpers

        #region Geometry building

        /// <summary>
        /// Copies the side-condition token of an SC statement onto the curve. A side tangent also
        /// copies its value and axis, and any other token type leaves the side code unchanged.
        /// </summary>
        private void SetSideCondition(Curve scurve, Token token)
        {
            switch (token.TokenType)
            {                
                case EnumTokenType.SideCodeMainFrame:
                    scurve.SideCode = EnumSideCode.MainFrame;
                    break;
                case EnumTokenType.SideCodePlane:
                    scurve.SideCode = EnumSideCode.SymmetryPlane;
                    break;
                case EnumTokenType.KnuckleLine:
                    scurve.SideCode = EnumSideCode.KnuckledLine;
                    break;
                case EnumTokenType.KnuckleLineFreeIn:
                    scurve.SideCode = EnumSideCode.KnuckledLineFreeIn;
                    break;
                case EnumTokenType.SideCodeTangent:
                    scurve.SideCode = EnumSideCode.SideTangent;
                    scurve.SideTangentValue = token.TangentValue;
                    scurve.SideTangentAxis = token.TangentAxis;
                    break;                
                case EnumTokenType.Undefined:
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a three-point projection plane for a LocalTangent curve. Slots are numbered as in
        /// ParsePlaneThrough, with an optional axis keyword shifting them by one. Besides literal
        /// points, an intersection token yields a point on a referenced curve whose coordinates
        /// fill the slot. A plane token replaces the whole plane object with a named plane,
        /// dropping any slots set before it. The result is wrapped in a ProjectionPlane and stored
        /// on the curve.
        /// </summary>
        private void ParseProjectionPlane(Curve scurve, Statement next)
        {
            PlaneObject plane = new PlaneObject();
            int skip = 1;
            int index = 1;
            Token token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.Command)
            {
                if (token.CommandType.Type == EnumCommandType.X || token.CommandType.Type == EnumCommandType.Y ||
                    token.CommandType.Type == EnumCommandType.Z)
                {
                    plane.PlaneType = EnumPlaneType.OffsetOrthogonal;
                    index = 2;
                    skip = 2;
                    plane.Axis = token.CommandType.Type.ToEnumIntersection();
                }                
            }
            for (int i = skip; i < next.Tokens.Count; i++)
            {
                token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.Point3D || token.TokenType == EnumTokenType.Point2D)
                {
                    plane.SetPoint3D(i - index, token.DoubleList);
                }
                else if (token.TokenType == EnumTokenType.DoubleValue)
                {
                    plane.PlaneType = EnumPlaneType.Offset;
                    plane.Value = token.DoubleList[0];
                }
                else if (token.TokenType == EnumTokenType.Intersection)
                {
                    // The intersection cases are tried in this order: a reference point picked by
                    // RP, the crossing of a curve with this curve's projection, the crossing of
                    // two curves or an IntersectionRef, and finally the crossing of the curve with
                    // a plane given by axis, sign and value. If the first curve is not found, the
                    // token is skipped.
                    CurvePoint spoint = null;
                    Curve curve = null;
                    Curve curve2 = null;
                    bool r = false;
                    if(token.RefToken != null)
                        r = CurrentGeometry.FindCurve(token.RefToken.Value, out curve);
                    if (!r)                        
                        continue;
                    if (token.CommandTypeIn == EnumCommandType.RP)
                    {
                        spoint = curve.CreateReferencePoint(token.CommandTypeIn, (int)token.CommandValue);
                    }
                    else if (token.IntersectPlane == EnumIntersectPlane.Curve)
                    {
                        spoint = curve.IntersectProjection(scurve);
                    }
                    else if (token.IntersectPlane == EnumIntersectPlane.Curve2 || token.CommandType.Type == EnumCommandType.IntersectionRef)
                    {
                        if (token.RefToken2 != null)
                        {
                            r = CurrentGeometry.FindCurve(token.RefToken2.Value, out curve2);
                            if (token.CommandType.Type == EnumCommandType.IntersectionRef)
                            {
                                spoint = curve.CreatePointAtIntersectionRef(curve2, token.IntersectPlane, token.IntersectAsign, token.IntersectValue);
                            }
                            else
                            {
                                spoint = curve.IntersectCurveCurve(curve2);
                            }
                        }
                    }
                    else
                    {
                        spoint = curve.Intersect(curve.Segments, token.IntersectPlane, token.IntersectAsign, token.IntersectValue, scurve, true, EnumProjectToPlane.Projection);
                    }
                    if (spoint != null)
                    {
                        if (token.RefToken != null)
                        {
                            if (token.RefToken2 != null)
                                spoint.Expression = token.RefToken.Value + "/" + token.RefToken2.Value;
                            else
                                spoint.Expression = token.RefToken.Value;
                        }
                        spoint.Name = token.Value;                            
                        List<double> l = new List<double>();
                        l.Add(spoint.Point3D.X);
                        l.Add(spoint.Point3D.Y);
                        l.Add(spoint.Point3D.Z);
                        plane.SetPoint3D(i - index, l);                        
                    }
                }
                else if(token.TokenType == EnumTokenType.Plane)
                {                    
                    PlaneObject namedPlane = null;
                    if(token.RefToken != null && CurrentGeometry.FindPlane(token.RefToken.Value, out namedPlane))
                        plane = namedPlane;
                }
            }
            plane.plane = new ProjectionPlane(plane.GetPlane());
            scurve.ProjectionPlane3Point = plane;
        }

        /// <summary>
        /// Adds the named curves in token order. Names that do not resolve are skipped, so a
        /// surface can end up with fewer curves than listed.
        /// </summary>
        private void ParseSurfaceCurves(Surface surface, Statement next)
        {
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.Curve)
                {
                    Curve scurve;
                    bool r = CurrentGeometry.FindCurve(token.Value, out scurve);
                    if (r)
                    {
                        surface.AddCurve(scurve);
                    }
                }
            }
        }

        /// <summary>
        /// Adds each surface, cylinder or surface-object token as a TransformedSurface. A
        /// Transformation token right after a surface supplies its axis, vector and type; otherwise
        /// the defaults (no axis, no modification, a new Vector3D) stay. For COMBINE S1 T S2, S1
        /// gets transform T and S2 none, and the T token is then visited on its own and skipped.
        /// </summary>
        private void ParseSurfaceSurfaces(SurfaceCombined combSurf, Statement next)
        {
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.Surface || token.TokenType == EnumTokenType.Cylinder || token.TokenType == EnumTokenType.SurfaceObject)
                {
                    Surface surface;
                    bool r = CurrentGeometry.FindSurface(token.Value, out surface);
                    if (r)
                    {
                        //Add new transformed surface
                        TransformedSurface transSurf = new TransformedSurface()
                        {
                            Surface = surface,
                            Axis = EnumProjection.None,
                            Modification = EnumSurfaceTransformationType.None,                                                                   
                            TransformationVector = new Vector3D()
                        };                        
                        //Set transformation if defined - otherwise leave to "None"
                        if (i < (next.Tokens.Count - 1))
                        {
                            Token transToken = next.Tokens[i+1];                                                        
                            if (transToken.TokenType == EnumTokenType.Transformation)
                            {                                
                                transSurf.Axis = transToken.TransformationData.Axis;
                                transSurf.TransformationVector = transToken.TransformationData.TransformationVector;
                                transSurf.Modification = transToken.TransformationData.Type;
                            }                                
                        }
                        combSurf.AddSurface(transSurf);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one point statement into the curve: curve points when bAddToCurvePoints is true,
        /// otherwise projection points, or curve points for a tangent function. Points come from
        /// numbers, intersections, named curves and named points. Angle and command tokens are kept
        /// pending and applied to the next point as its in-values; they also set the out-values of
        /// the point just made. A KnucklePoints token gives every later point AngleF on both sides.
        /// </summary>
        private void ParseProjectionOrCurvePoints(Curve scurve, Statement next, bool bAddToCurvePoints)
        {
            Token angleToken = null;
            Token commandToken = null;
            CurvePoint spoint = null;
            bool bKnuckleAllPoints = false;
            // TangentFunction is a Curve subclass; this flag routes its points to the curve-point
            // list and makes the loop skip intersection tokens.
            bool bTangentFunction = scurve as TangentFunction != null;

            //Copy the points of another curve
            if(next.Tokens[1].TokenType == EnumTokenType.Command 
                && next.Tokens[1].CommandType.Type == EnumCommandType.AS)
            {
                // With AS, the curve copies the curve points of the named curve, and each copy is
                // projected onto this curve's projection before it is stored. Copying happens only
                // for curve points; for the projection statement, or when the named curve is
                // missing, nothing is added.
                Curve rCurve = null;
                bool r = CurrentGeometry.FindCurve(next.Tokens[2].Value, out rCurve);                            
                //No points to copy from a missing curve
                if (!r)
                    return;
                if (!bAddToCurvePoints)
                    return;
                foreach (CurvePoint p in rCurve.CurvePoints)
                {
                    CurvePoint np = new CurvePoint(p);
                    scurve.CurvePoints.Add(np);
                    Point3D pos = np.Point3D;
                    scurve.ProjectPoint(ref pos, false);
                    np.Point3D = pos;
                    scurve.UpdateVertexReference(np);
                }
                return;
            }
            
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                // SkipSorting turns off sorting only for the list this statement fills.
                if (token.TokenType == EnumTokenType.SkipSorting)
                {
                    if (bAddToCurvePoints)
                        scurve.DoSortCurvePoints = false;
                    else
                        scurve.DoSortProjectionPoints = false;
                    continue;
                }
                else if (token.TokenType == EnumTokenType.KnucklePoints)
                {
                    // The flag stays set for the rest of the statement, so only points after the
                    // KnucklePoints token are affected.
                    bKnuckleAllPoints = true;
                    continue;
                }
                else if (token.DoubleList != null)
                {
                    // Literal coordinates. Here the knuckle flag is applied before a pending angle
                    // token, so that angle's in-code replaces AngleF on this point; the other
                    // branches apply the knuckle flag last.
                    if (bAddToCurvePoints)
                    {
                        spoint = scurve.CreateCurvePoint(token.DoubleList);
                        scurve.UpdateVertexReference(spoint);
                    }
                    else
                    {
                        //This is for tangent functions - don't do on the projection curve
                        if (bTangentFunction)
                            spoint = scurve.CreateCurvePoint(token.DoubleList);
                        else
                            spoint = scurve.CreateProjectionPoint(token.DoubleList);
                    }
                    if (spoint != null)
                    {
                        spoint.Expression = token.Value;
                        if (bKnuckleAllPoints)
                        {
                            spoint.AngleInCode = EnumAngleCode.AngleF;
                            spoint.AngleOutCode = EnumAngleCode.AngleF;
                        }
                        if (commandToken != null)
                        {
                            UpdateSPointCommand(spoint, commandToken, true);
                            commandToken = null;
                        }
                        if (angleToken != null)
                        {
                            spoint.AngleIn = angleToken.AngleIn;
                            spoint.AngleInCode = angleToken.AngleInCode;
                            angleToken = null;
                        }       
                    }
                }
                else if (token.TokenType == EnumTokenType.Intersection && !bTangentFunction)
                {
                    // Intersection tokens are resolved against the referenced curve as in
                    // ParseProjectionPlane, with DP accepted beside RP, and a named point is used
                    // when the second reference is not a curve. The expression records both names,
                    // as in "K1/K2".
                    Curve curve = null;
                    Curve curve2 = null;
                    bool r = false;
                    if (token.RefToken != null)
                        r = CurrentGeometry.FindCurve(token.RefToken.Value, out curve);
                    if (!r)                        
                        continue;
                    else if (token.CommandTypeIn == EnumCommandType.RP || token.CommandTypeIn == EnumCommandType.DP)
                    {
                        spoint = curve.CreateReferencePoint(token.CommandTypeIn, (int)token.CommandValue);
                    }
                    else if (token.IntersectPlane == EnumIntersectPlane.Curve)
                    {
                        spoint = curve.IntersectProjection(scurve);
                    }
                    else if (token.IntersectPlane == EnumIntersectPlane.Curve2 || token.CommandType.Type == EnumCommandType.IntersectionRef)
                    {
                        if (token.RefToken2 != null)
                        {
                            r = CurrentGeometry.FindCurve(token.RefToken2.Value, out curve2);
                            if(r)
                            {
                                if (token.CommandType.Type == EnumCommandType.IntersectionRef)
                                {
                                    spoint = curve.CreatePointAtIntersectionRef(curve2, token.IntersectPlane, token.IntersectAsign, token.IntersectValue);
                                }                              
                                else
                                {
                                    spoint = curve.IntersectCurveCurve(curve2);
                                }
                            }
                            else 
                            {
                                PointObject point = null;
                                r = CurrentGeometry.FindPoint(token.RefToken2.Value, out point);
                                if (r)
                                    spoint = curve.IntersectCurvePoint(point,scurve);
                            }
                        }
                    }
                    else
                    {
                        spoint = curve.Intersect(curve.Segments, token.IntersectPlane, token.IntersectAsign, token.IntersectValue, scurve, true, EnumProjectToPlane.Projection);
                    }
                    if (spoint != null)
                    {
                        if (token.RefToken != null)
                        {
                            if(token.RefToken2 != null)
                                spoint.Expression = token.RefToken.Value + "/" + token.RefToken2.Value;
                            else
                                spoint.Expression = token.RefToken.Value;                            
                        }
                        if (commandToken != null)
                        {
                            UpdateSPointCommand(spoint, commandToken, true);
                            commandToken = null;
                        }
                        if (angleToken != null)
                        {
                            spoint.AngleIn = angleToken.AngleIn;
                            spoint.AngleInCode = angleToken.AngleInCode;
                            angleToken = null;
                        }
                        if (bKnuckleAllPoints)
                        {
                            spoint.AngleInCode = EnumAngleCode.AngleF;
                            spoint.AngleOutCode = EnumAngleCode.AngleF;
                        }
                        spoint.Name = token.Value;
                        // A curve point found by intersection is also registered as a vertex on
                        // each curve it was taken from, and those curves are listed in
                        // IntersectionCurves; projection points get no such links.
                        if (bAddToCurvePoints)
                        {
                            scurve.AddCurvePoint(spoint);
                            scurve.UpdateVertexReference(spoint);
                            //Store reference in curve intersected
                            if(curve != null)
                            {
                                curve.UpdateVertexReference(new CurvePoint(spoint.Point3D));
                                spoint.IntersectionCurves.Add(curve);
                            }
                            if (curve2 != null)
                            {
                                curve2.UpdateVertexReference(new CurvePoint(spoint.Point3D));
                                spoint.IntersectionCurves.Add(curve2);
                            }
                        }
                        else
                            scurve.AddProjectionPoint(spoint);                            
                    }
                }
                else if (token.TokenType == EnumTokenType.Curve)
                {
                    // A plain curve name gives the point where that curve crosses this curve's
                    // projection, or for a tangent function the point taken from that curve. A
                    // tangent function on the referenced curve is carried over to the point.
                    Curve refCurve;
                    bool r = CurrentGeometry.FindCurve(token.Value, out refCurve);
                    if (r)
                    {
                        if (bTangentFunction)
                        {
                            spoint = ((TangentFunction)scurve).CurvePointFromCurve(refCurve);                            
                        }
                        else
                        {
                            spoint = refCurve.IntersectProjection(scurve);
                        }
                        if (spoint != null)
                        {
                            if (refCurve.TangentFunction != null)
                                spoint.TangentFunction = refCurve.TangentFunction;
                            if(token.RefToken != null)
                            {                                
                                if (token.RefToken2 != null)
                                    spoint.Expression = token.RefToken.Value + "/" + token.RefToken2.Value;
                                else
                                    spoint.Expression = token.RefToken.Value;                                
                            }
                            else
                                spoint.Expression = token.Value;
                            if (commandToken != null)
                            {
                                UpdateSPointCommand(spoint, commandToken, true);
                                commandToken = null;
                            }
                            if (angleToken != null)
                            {
                                spoint.AngleIn = angleToken.AngleIn;
                                spoint.AngleInCode = angleToken.AngleInCode;
                                angleToken = null;
                            }
                            if (bKnuckleAllPoints)
                            {
                                spoint.AngleInCode = EnumAngleCode.AngleF;
                                spoint.AngleOutCode = EnumAngleCode.AngleF;
                            }
                            spoint.Name = token.Value;
                            if (bAddToCurvePoints)
                            {
                                scurve.AddCurvePoint(spoint);
                                scurve.UpdateVertexReference(spoint);
                                //Store reference in curve intersected
                                if (refCurve != null)
                                {
                                    refCurve.UpdateVertexReference(new CurvePoint(spoint.Point3D));
                                    spoint.IntersectionCurves.Add(refCurve);
                                }
                            }
                            else if (bTangentFunction)
                                scurve.AddCurvePoint(spoint);
                            else
                                scurve.AddProjectionPoint(spoint);
                        }
                    }
                }
                else if (token.TokenType == EnumTokenType.RefPoint)
                {
                    // A named point becomes a new CurvePoint built from it. An unknown name adds
                    // nothing and leaves pending angle and command tokens for the next point.
                    PointObject refPoint = null;
                    bool r = CurrentGeometry.FindPoint(token.Value, out refPoint);
                    if (r)
                    {
                        spoint = new CurvePoint(refPoint);                        
                    }
                    if (r && spoint != null)
                    {
                        if (commandToken != null)
                        {
                            UpdateSPointCommand(spoint, commandToken, true);
                            commandToken = null;
                        }
                        if (angleToken != null)
                        {
                            spoint.AngleIn = angleToken.AngleIn;
                            spoint.AngleInCode = angleToken.AngleInCode;
                            angleToken = null;
                        }
                        if (bKnuckleAllPoints)
                        {
                            spoint.AngleInCode = EnumAngleCode.AngleF;
                            spoint.AngleOutCode = EnumAngleCode.AngleF;
                        }
                        spoint.Name = token.Value;
                        if (bAddToCurvePoints)
                        {
                            scurve.AddCurvePoint(spoint);
                            scurve.UpdateVertexReference(spoint);
                        }
                        else
                            scurve.AddProjectionPoint(spoint);
                    }
                }
                else if (token.TokenType == EnumTokenType.AngleInOut)
                {
                    // An angle token after a point gives that point its out-angle and clears
                    // spoint, so a second angle token cannot overwrite it. The same token stays
                    // pending as the in-angle of the next point: in [P1, angle, P2], the angle is
                    // P1's out-angle and P2's in-angle.
                    angleToken = token;
                    if (spoint != null)
                    {
                        spoint.AngleOut = token.AngleOut;
                        spoint.AngleOutCode = token.AngleOutCode;
                        spoint = null;
                    }
                }
                else if (token.TokenType == EnumTokenType.Command)
                {
                    // A command token is applied at once as the out-rounding of the last point and
                    // kept pending as the next point's in-rounding. Unlike an angle token, it does
                    // not clear spoint.
                    commandToken = token;
                    if (spoint != null)
                        UpdateSPointCommand(spoint, commandToken, false);
                }
            }
        }

        /// <summary>
        /// Builds one row of a facet surface from the tokens after FAC. Literal tokens need at
        /// least three numbers, intersections give points on curves, named points are copied, and
        /// relative points start from a named point and apply per-axis offsets. Tokens that yield
        /// no point are dropped, so a row can be shorter than its statement.
        /// </summary>
        private void ParseFacetSurfacePointRow(List<PointObject> points, Statement next)
        {
            PointObject fpoint = null;
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                fpoint = null;
                // Tokens with fewer than three numbers give no point here.
                if (token.DoubleList != null)
                {
                    if(token.DoubleList.Count >= 3)
                    {
                        fpoint = new PointObject();
                        fpoint.X = token.DoubleList[0];
                        fpoint.Y = token.DoubleList[1];
                        fpoint.Z = token.DoubleList[2];
                    }
                }
                else if (token.TokenType == EnumTokenType.Intersection)
                {
                    Curve curve = null;
                    Curve curve2 = null;
                    bool r = false;
                    if (token.RefToken != null)
                        r = CurrentGeometry.FindCurve(token.RefToken.Value, out curve);
                    if (r)
                    {
                        if (token.IntersectPlane == EnumIntersectPlane.Curve2)
                        {
                            if (token.RefToken2 != null)
                            {
                                r = CurrentGeometry.FindCurve(token.RefToken2.Value, out curve2);
                                fpoint = curve.IntersectCurveCurve(curve2);
                            }
                        }
                        else
                        {
                            fpoint = curve.Intersect(curve.Segments, token.IntersectPlane, token.IntersectAsign, token.IntersectValue, null, true, EnumProjectToPlane.Projection);
                        }
                    }
                    if (fpoint != null)
                    {
                        fpoint.Name = token.Value;
                    }
                }
                else if (token.TokenType == EnumTokenType.RefPoint)
                {
                    PointObject refPoint = null;
                    bool r = CurrentGeometry.FindPoint(token.Value, out refPoint);
                    if (r)
                    {
                        fpoint = new PointObject(refPoint);
                        fpoint.Name = token.Value;
                    }
                }
                else if (token.TokenType == EnumTokenType.RelativePoint_Fac)
                {
                    // A relative point such as P1(X+0.5, Z-1) is split at parentheses, commas and
                    // spaces into P1, X+0.5 and Z-1; the copy starts at P1, and UpdatePoint moves
                    // X and Z. The point is created even if P1 is not found and is then added with
                    // its initial coordinates. Once resolved, the token is retyped as Point3D.
                    fpoint = CurrentGeometry.CreatePoint();
                    fpoint.Expression = token.Value;
                    string[] refs = token.Value.Split("(), ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (refs.Length > 0)
                    {
                        string refname = refs[0];
                        PointObject refP = null;
                        CurrentGeometry.FindPoint(refname, out refP);
                        if (refP != null)
                        {
                            fpoint.X = refP.X;
                            fpoint.Y = refP.Y;
                            fpoint.Z = refP.Z;

                            for (int x = 1; x < refs.Length; x++)
                            {                                
                               UpdatePoint(fpoint, refP, refs[x]);
                            }
                            token.TokenType = EnumTokenType.Point3D;
                        }
                    }
                }
                // fpoint is reset for each token, so a token that yields no point adds nothing.
                if (fpoint != null)
                {
                    points.Add(fpoint);
                }
            }
        }

        /// <summary>
        /// Passes a rounding command on to a curve point. bIn selects the token's in- or
        /// out-command, and Round, RN and RPN map to codes P, N and PN; other commands set no code.
        /// A command value fixes the radius whichever side is chosen, so the same token applied to
        /// both sides sets the same radius twice.
        /// </summary>
        private static void UpdateSPointCommand(CurvePoint scurvepoint, Token token, bool bIn)
        {
            if (bIn)
            {
                if (token.CommandTypeIn == EnumCommandType.Round)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.P;
                }
                else if (token.CommandTypeIn == EnumCommandType.RN)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.N;
                }
                else if (token.CommandTypeIn == EnumCommandType.RPN)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.PN;
                }
            }
            else
            {
                if (token.CommandTypeOut == EnumCommandType.Round)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.P;
                }
                else if (token.CommandTypeOut == EnumCommandType.RN)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.N;
                }
                else if (token.CommandTypeOut == EnumCommandType.RPN)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.PN;
                }
            }
            if (token.HasCommandValue)
            {
                scurvepoint.RadusFixed = true;
                scurvepoint.RoundRadius = token.CommandValue;
            }
        }

        /// <summary>
        /// Resolves the point spec in header token 2 of a POINT definition. Three or more numbers
        /// give a point with those coordinates. An intersection gives a point on a curve, which is
        /// added to CurrentGeometry.Points and registered as a vertex on the curves used. A
        /// relative spec works as in ParseFacetSurfacePointRow. With fewer than three tokens, or a
        /// literal or intersection spec that does not resolve, scurvepoint stays null.
        /// </summary>
        private void ParsePoint(List<Token> tokens, out PointObject scurvepoint)
        {
            scurvepoint = null;
            if (tokens.Count <= 2)
                return;
            Token ptoken = tokens[2];
            if (ptoken.DoubleList != null)
            {
                if (ptoken.DoubleList.Count >= 3)
                {
                    scurvepoint = CurrentGeometry.CreatePoint();
                    scurvepoint.Expression = ptoken.Value;
                    scurvepoint.X = ptoken.DoubleList[0];
                    scurvepoint.Y = ptoken.DoubleList[1];
                    scurvepoint.Z = ptoken.DoubleList[2];
                }
            }            
            else if (ptoken.TokenType == EnumTokenType.Intersection)
            {
                Curve curve = null;
                Curve curve2 = null;
                bool r = false;
                if (ptoken.RefToken != null)
                    r = CurrentGeometry.FindCurve(ptoken.RefToken.Value, out curve);
                if (r)
                {
                    if (ptoken.CommandTypeIn == EnumCommandType.RP)
                    {
                        scurvepoint = curve.CreateReferencePoint(ptoken.CommandTypeIn, (int)ptoken.CommandValue);
                    }
                    else if (ptoken.IntersectPlane == EnumIntersectPlane.Curve2 || ptoken.CommandType.Type == EnumCommandType.IntersectionRef)
                    {
                        if (ptoken.RefToken2 != null)
                        {
                            r = CurrentGeometry.FindCurve(ptoken.RefToken2.Value, out curve2);
                            if (ptoken.CommandType.Type == EnumCommandType.IntersectionRef)
                            {
                                scurvepoint = curve.CreatePointAtIntersectionRef(curve2, ptoken.IntersectPlane, ptoken.IntersectAsign, ptoken.IntersectValue);
                            }
                            else
                            {
                                scurvepoint = curve.IntersectCurveCurve(curve2);
                            }
                        }
                    }
                    else
                    {
                        scurvepoint = curve.Intersect(curve.Segments, ptoken.IntersectPlane, ptoken.IntersectAsign, ptoken.IntersectValue, null, true, EnumProjectToPlane.Projection);
                    }
                }
                if (scurvepoint != null)
                {
                    scurvepoint.Name = ptoken.Value;
                    // Intersection points are added to the point list here, while literal and
                    // relative points come from CreatePoint.
                    CurrentGeometry.Points.Add(scurvepoint);
                    //Store reference in curve intersected
                    if (curve != null)
                        curve.UpdateVertexReference(new CurvePoint(scurvepoint.Point3D));
                    if (curve2 != null)
                        curve2.UpdateVertexReference(new CurvePoint(scurvepoint.Point3D));
                }
            }
            else if (ptoken.TokenType == EnumTokenType.RelativePoint_Fac)
            {
                scurvepoint = CurrentGeometry.CreatePoint();

                scurvepoint.Expression = ptoken.Value;
                string[] refs = ptoken.Value.Split("(), ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (refs.Length > 0)
                {
                    string refname = refs[0];
                    PointObject refP = null;
                    CurrentGeometry.FindPoint(refname, out refP);
                    if (refP != null)
                    {
                        scurvepoint.X = refP.X;
                        scurvepoint.Y = refP.Y;
                        scurvepoint.Z = refP.Z;

                        for (int x = 1; x < refs.Length; x++)
                        {
                            UpdatePoint(scurvepoint, refP, refs[x]);
                        }
                        ptoken.TokenType = EnumTokenType.Point3D;
                    }
                }
            }
            
        }

        /// <summary>
        /// Applies one offset such as x+0.5 or z-1, always measured from the reference point, so
        /// several offsets on one axis do not add up and the last one wins. The first character
        /// picks the axis; any other letter does nothing. A '+' is looked for first: the substring
        /// keeps the sign, so +0.5 parses to 0.5 and is added. If that part does not parse, the
        /// method returns without trying '-'.
        /// </summary>
        private void UpdatePoint(PointObject scurvepoint, PointObject refPointObj, string updateString)
        {
            
            string uStr = updateString.ToLower();
            if(uStr.Contains('+'))
            {
                string sub = uStr.Substring(uStr.IndexOf('+'));
                double addValue = 0.0;
                bool r = Double.TryParse(sub, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out addValue);                
                if(r)
                {
                    char axis = uStr[0];
                    switch (axis)
                    {
                        case 'x':
                            scurvepoint.X = refPointObj.X + addValue;
                            return;
                        case 'y':
                            scurvepoint.Y = refPointObj.Y + addValue;
                            return;
                        case 'z':
                            scurvepoint.Z = refPointObj.Z + addValue;
                            return;
                        default:
                            return;
                    }
                }
                return;
            }
            
            if (uStr.Contains('-'))
            {
                // For '-', the text after the sign is parsed and subtracted: z-1 sets Z to the
                // reference point's Z minus 1.
                string sub = uStr.Substring(uStr.IndexOf('-') + 1);
                double addValue = 0.0;
                bool r = Double.TryParse(sub, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out addValue);
                if (r)
                {
                    char axis = uStr[0];
                    switch (axis)
                    {
                        case 'x':
                            scurvepoint.X = refPointObj.X - addValue;
                            return;
                        case 'y':
                            scurvepoint.Y = refPointObj.Y - addValue;
                            return;
                        case 'z':
                            scurvepoint.Z = refPointObj.Z - addValue;
                            return;
                        default:
                            return;
                    }
                }
            }
            
        }

        #endregion

        #region Utilities and misc.

        /// <summary>
        /// gets next statement from Definition def
        /// </summary>
        /// <param name="def"></param>
        /// <param name="current">null == first</param>
        /// <returns></returns>
        private Statement GetNextStatement(Definition def, Statement current)
        {            
            // Walks a definition's statements. A null current gives the first statement, even if
            // it has no tokens; the last statement gives null; otherwise the next statement is
            // returned, skipping those without tokens by recursion. With [H, E, P] and E empty,
            // the statement after H is P; with [H, E] it is null. The current statement is found
            // with IndexOf, so it must belong to def.
            List<Statement> statements = def.Statements;
            if (statements.Count == 0)
                return null;
            if (current == null)
                return statements.First();
            Statement last = statements.Last();
            if (last == current)
                return null;
            int ni = statements.IndexOf(current);
            Statement tmp = statements[ni + 1];
            if (tmp.Tokens.Count == 0)
                return GetNextStatement(def, tmp);
            return tmp;
        }

        /// <summary>
        /// gets next statement from FunctionCommand fcmd
        /// </summary>
        /// <param name="fcmd"></param>
        /// <param name="current">null == first</param>
        /// <returns></returns>
        private Statement GetNextStatement(FunctionCommand fcmd, Statement current)
        {
            // Same walk over the statements of a function command.
            List<Statement> statements = fcmd.Statements;
            if (statements.Count == 0)
                return null;
            if (current == null)
                return statements.First();
            Statement last = statements.Last();
            if (last == current)
                return null;
            int ni = statements.IndexOf(current);
            Statement tmp = statements[ni + 1];
            if (tmp.Tokens.Count == 0)
                return GetNextStatement(fcmd, tmp);
            return tmp;
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Utilities

        public bool AddStatementToDefinition = false;

        public bool AddStatementToFunctionCommand = false;

        /// <summary>
        /// Set to true at the start of ParseDefinitions and back to false at its end, and false at
        /// all other times in this class.
        /// </summary>
        public bool DoQuickParse = false;


        #endregion


    }
}
