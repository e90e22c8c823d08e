/*
 * Turns macro text into a dependency-ordered list of definitions and then hands them to derived
 * classes to build geometry. Parse drives the whole run: it resolves the frame table, splits Text
 * into Lines of semicolon-separated statements, and runs a quick pass that reads FRAMES and GMTP
 * settings. It then parses the remaining statements, re-sorts Definitions by dependency level, and
 * calls the abstract initialize and build steps in that order. The keyword table built in the
 * constructor, the Lines and Definitions lists, the frame table and the spline type are instance
 * state shared by all these steps. The frame-number helpers read positions from that frame table
 * and divide them by 1000.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    /// <summary>
    /// Base for macro parsers; a subclass supplies geometry creation through the abstract members
    /// at the end, while this class owns tokenising, definition lookup and frame-table access.
    /// </summary>
    public abstract class MacroParserBase
    {
        /// <summary>
        /// The keyword table must exist before any statement is parsed, because IsCommandType only
        /// searches CommandTypes.
        /// </summary>
        protected MacroParserBase()
        {
            this.Init();
        }

        /// <summary>
        /// Fills CommandTypes with keyword-to-command mappings; IsCommandType returns the first
        /// entry that matches, so the order of the Add calls decides which entry wins if two could
        /// match one token.
        /// </summary>
        private void Init()
        {
            // Both flags start false on every new parser; nothing in this class sets them to true.
            this.IsUsingFrameTable = false;
            this.UseAcis = false;
            CommandType cmdTypeIndicator = new CommandType();
            // Entries with IsDefinitionCommand set to true (Curve, Surface, TGF, POINT, PLANE,
            // FRAMES and others below) mark keywords that open a named definition, while the rest
            // act inside a statement.
            cmdTypeIndicator.Name = "Curve";
            cmdTypeIndicator.Type = EnumCommandType.Curve;
            cmdTypeIndicator.IsDefinitionCommand = true;

            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "Surface";
            cmdTypeIndicator.Type = EnumCommandType.Surface;
            cmdTypeIndicator.IsDefinitionCommand = true;

            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "Through";
            cmdTypeIndicator.Type = EnumCommandType.Through;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "From";
            cmdTypeIndicator.Type = EnumCommandType.From;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "X";
            cmdTypeIndicator.Type = EnumCommandType.X;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "Y";
            cmdTypeIndicator.Type = EnumCommandType.Y;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "Z";
            cmdTypeIndicator.Type = EnumCommandType.Z;
            this.CommandTypes.Add(cmdTypeIndicator);

            // The signed axis names share the enum value of their unsigned form, so the sign is
            // kept only in the entry's Name and callers must read it from there.
            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "-X";
            cmdTypeIndicator.Type = EnumCommandType.X;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "-Y";
            cmdTypeIndicator.Type = EnumCommandType.Y;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "-Z";
            cmdTypeIndicator.Type = EnumCommandType.Z;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "XY";
            cmdTypeIndicator.Type = EnumCommandType.XY;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "XYZ";
            cmdTypeIndicator.Type = EnumCommandType.XYZ;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "XZ";
            cmdTypeIndicator.Type = EnumCommandType.XZ;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "YX";
            cmdTypeIndicator.Type = EnumCommandType.YX;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "YZ";
            cmdTypeIndicator.Type = EnumCommandType.YZ;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "ZX";
            cmdTypeIndicator.Type = EnumCommandType.ZX;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "ZY";
            cmdTypeIndicator.Type = EnumCommandType.ZY;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "SC";
            cmdTypeIndicator.Type = EnumCommandType.SideCondition;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "TGF";
            cmdTypeIndicator.Type = EnumCommandType.TangentFunction;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            // Each tangent keyword names one axis and maps to the plane made by the other two: XT
            // to the YZ plane, YT to XZ and ZT to XY.
            cmdTypeIndicator.Name = "XT";
            cmdTypeIndicator.Type = EnumCommandType.TangentPlaneYZ;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "YT";
            cmdTypeIndicator.Type = EnumCommandType.TangentPlaneXZ;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "ZT";
            cmdTypeIndicator.Type = EnumCommandType.TangentPlaneXY;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "POINT";
            cmdTypeIndicator.Type = EnumCommandType.Point;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "ROUND";
            cmdTypeIndicator.Type = EnumCommandType.Round;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "C";
            cmdTypeIndicator.Type = EnumCommandType.CArc;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "RN";
            cmdTypeIndicator.Type = EnumCommandType.Rn;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "RP";
            cmdTypeIndicator.Type = EnumCommandType.Rp;
            this.CommandTypes.Add(cmdTypeIndicator);



            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "DP";
            cmdTypeIndicator.Type = EnumCommandType.Dp;
            this.CommandTypes.Add(cmdTypeIndicator);



            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "GENERATE";
            cmdTypeIndicator.Type = EnumCommandType.Generate;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "PLANE";
            cmdTypeIndicator.Type = EnumCommandType.Plane;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "FRAMES";
            cmdTypeIndicator.Type = EnumCommandType.Frames;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "CYLINDER";
            cmdTypeIndicator.Type = EnumCommandType.Cylinder;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "DOUBLECYLINDER";
            cmdTypeIndicator.Type = EnumCommandType.DoubleCylinder;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "AXIS";
            cmdTypeIndicator.Type = EnumCommandType.Axis;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "FORM";
            cmdTypeIndicator.Type = EnumCommandType.Form;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "CLOSE";
            cmdTypeIndicator.Type = EnumCommandType.Close;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);


            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "BASE";
            cmdTypeIndicator.Type = EnumCommandType.Base;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "GMTP";
            cmdTypeIndicator.Type = EnumCommandType.GMTP;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "AS";
            cmdTypeIndicator.Type = EnumCommandType.As;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "SO";
            cmdTypeIndicator.Type = EnumCommandType.SurfaceObject;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "LIMITS";
            cmdTypeIndicator.Type = EnumCommandType.Limits;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "IN";
            cmdTypeIndicator.Type = EnumCommandType.In;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "COMBINE";
            cmdTypeIndicator.Type = EnumCommandType.Combine;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "FCS";
            cmdTypeIndicator.Type = EnumCommandType.FacetSurface;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "FAC";
            cmdTypeIndicator.Type = EnumCommandType.FacetSurfaceRow;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "CNS";
            cmdTypeIndicator.Type = EnumCommandType.CNS;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "ROOM";
            cmdTypeIndicator.Type = EnumCommandType.Room;
            cmdTypeIndicator.IsDefinitionCommand = true;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "REDUCT";
            cmdTypeIndicator.Type = EnumCommandType.Reduct;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "ADD";
            cmdTypeIndicator.Type = EnumCommandType.Add;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "SYM";
            cmdTypeIndicator.Type = EnumCommandType.Symmetric;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "REFLECT";
            cmdTypeIndicator.Type = EnumCommandType.Reflect;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

            cmdTypeIndicator = new CommandType();
            cmdTypeIndicator.Name = "OUT";
            cmdTypeIndicator.Type = EnumCommandType.Out;
            cmdTypeIndicator.IsDefinitionCommand = false;
            this.CommandTypes.Add(cmdTypeIndicator);

        }

    /// <summary>
    /// Initialize FrameTable with the FrameTable instance in the active workspace.
    /// </summary>
    private void InitFrameTable()
    {
      // Find actice frame table from PluginWorkspace.
      try
      {
          // The null-conditional chain yields null when the container, the service or the
          // workspace is missing; SingleOrDefault also gives null when the workspace has no
          // FrameTable child, and throws when it has more than one.
          this._frameTable = ServiceContainer.Current?.Resolve<IWorkspaceService>()?.CurrentWorkspace?
            .Children.OfType<FrameTable>().SingleOrDefault() as FrameTable;

        // A fallback table is created so that _frameTable is set whenever this method returns
        // normally; the lookup helpers below depend on that.
        if (this._frameTable == null)
        {
          // Can't find, need to create one if needed. 
          // However, creating a new frame table has its side-effect, 
          // it will override all the data coming from Soldemex/TGF.
          // So, we should create the new one only if needed.
          this._frameTable = new FrameTable();
        }
      }
      catch
      {
        // Every exception raised in the try block ends up here and is rethrown with this single
        // message, whatever its first cause was.
        throw new System.Exception("Two instances of frame table are defined. The model needs to be cleaned up.");
      }

    }

    /// <summary>
    /// Get the absolute x-position of the given frame number
    /// </summary>
    /// <param name="frameNumber">The input frame number</param>
    /// <returns>The absolute x-position of the give frame number</returns>
    public double GetPosOfFrameNo(double frameNumber)
    {
      // Fractional frame numbers are interpolated linearly between the two whole frames around
      // them. For 12.25 with frame 12 at 6.0 and frame 13 at 6.8, the result is 6.0 + (6.8 - 6.0)
      // * 0.25 = 6.2. Floor rounds down, so -2.5 uses frames -3 and -2 with a fraction of 0.5.
      double intPart = Math.Floor(frameNumber);
      double decPart = frameNumber - intPart;
      // The invariant culture keeps the frame text free of locale-specific separators; a
      // whole-number double such as 12 prints as "12".
      double posOfFrameNo = GetPosOfFrameNo(intPart.ToString(CultureInfo.InvariantCulture));
      // A whole frame number, or one within Tolerance.Default of it, skips the second lookup and
      // returns the exact table position.
      if (Math.Abs(decPart) > Tolerance.Default)
      {
        var posOfNextFrameNo = GetPosOfFrameNo((intPart + 1).ToString(CultureInfo.InvariantCulture));
        posOfFrameNo += (posOfNextFrameNo - posOfFrameNo) * decPart;
      }

      return posOfFrameNo;
    }

    /// <summary>
    /// Get the absolute x-position of the given frame number
    /// </summary>
    /// <param name="frame">The input frame number</param>
    /// <returns>The absolute x-position of the give frame number</returns>
    public double GetPosOfFrameNo(string frame)
    {
      double posOfFrameNo;
      string unit = null;
      this._frameTable.GetPosOfFrameNo(frame, out posOfFrameNo, out unit);
      // The table value is divided by 1000 whatever unit the table reports, so 6200 becomes 6.2.
      // Unlike the overload below, this one does not read the lookup's bool result and does not
      // check _frameTable for null.
      return posOfFrameNo / 1000;
    }

    /// <summary>
    /// Get the absolute x-position of the given frame number.
    /// If the frame is not in the FrameTable, returns false.
    /// </summary>
    /// <param name="frame">The input frame number</param>
    /// <param name="xPos">The absolute x-position of the give frame number</param>
    /// <returns>true if the frame is in FrameTable</returns>
    public bool GetPosOfFrameNo(string frame, out double xPos)
    {
      // If no table is set, callers get false and -1.
      xPos = -1;
      if (this._frameTable == null)
      {
        return false;
      }

      string unit;
      // When the lookup fails, xPos still holds whatever the table wrote, divided by 1000, so
      // callers must check the returned bool before using it.
      bool isSucceed = this._frameTable.GetPosOfFrameNo(frame, out xPos, out unit);
      xPos = xPos / 1000;

      return isSucceed;
    }

    /// <summary>
    /// Get the frame number at the given x-position
    /// </summary>
    /// <param name="xPos">The test x-position</param>
    /// <returns>The frame number at the given x-position</returns>
    public int GetFrameNoAtPos(double xPos)
    {
      int retval;
      var frame = default(string);
      string unit = null;
      // The frame is returned as text and must be converted to an int here.
      this._frameTable.GetFrameNoAtPos(xPos, out frame, out unit);
      // If the frame text is null or is not a whole number (for example "12.5"), TryParse fails
      // and retval is 0, so a 0 result does not always mean frame 0.
      Int32.TryParse(frame, NumberStyles.Any, CultureInfo.InvariantCulture, out retval);
      return retval;
    }

    /// <summary>
    /// This and the Find methods that follow wrap FindDefinition with a fixed definition type and
    /// discard the Definition it finds. They return false with a null token when nothing matches.
    /// </summary>
    public bool FindCurve(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.Curve, out retToken, out x);
    }

    public bool FindPoint(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.Point, out retToken, out x);
    }

    public bool FindPlane(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.Plane, out retToken, out x);
    }

    public bool FindSurface(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.Surface, out retToken, out x);
    }

    public bool FindCylinder(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.Cylinder, out retToken, out x);
    }

    /// <summary>
    /// Searches the macro for a surfaceObject with the given name
    /// </summary>
    /// <param name="name"></param>
    /// <param name="retToken"></param>
    /// <returns>The surfaceObject with the given name if one exists, otherwise null.</returns>
    public bool FindSurfaceObject(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.SurfaceObject, out retToken, out x);
    }

    public bool FindFacetSurface(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.FacetSurface, out retToken, out x);
    }

    public bool FindConnectionSurface(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.ConnectionSurface, out retToken, out x);
    }

    public bool FindRoom(string name, out Token retToken)
    {
      Definition x;
      return FindDefinition(name, EnumDefinitionType.Room, out retToken, out x);
    }


    /// <summary>
    /// Definitions is in insertion order until SortDefinitions rewrites it as the concatenation of
    /// the dependency levels; ClearAndInit does not empty it.
    /// </summary>
    public readonly List<Definition> Definitions = new List<Definition>();
    public bool AddStatementToDefinition = false;
    public bool AddStatementToFunctionCommand = false;
    /// <summary>
    /// Rebuilt by SortDefinitions on every run; each inner list is one dependency level, in the
    /// order the sort extension returns.
    /// </summary>
    protected readonly List<List<Definition>> LevelledDefinitionList = new List<List<Definition>>();

    public readonly List<FunctionCommand> FunctionCommands = new List<FunctionCommand>();

    /// <summary>
    /// One Line per logical text line (after parenthesis joining); each holds that line's
    /// semicolon-separated statements.
    /// </summary>
    public readonly List<Line> Lines = new List<Line>();
    public readonly List<CommandType> CommandTypes = new List<CommandType>();

    /// <summary>
    /// Set during the quick pass from the last GMTP statement that has a second token: "spline"
    /// selects Cubic and any other word selects Hermite.
    /// </summary>
    protected EnumSplineType _curveSplineType;


    public string Text { get; set; }

    /// <summary>
    /// Points at the most recent definition passed to AddDefinition.
    /// </summary>
    public Definition LastAddedDefinition { get; set; }

    public const EnumNextStatementRule NextStatementRule = EnumNextStatementRule.SplitAtNewLine;
    public const string AppendLineCharacters = ",";
    /// <summary>
    /// Only true while ParseDefinitions runs its scan of all lines.
    /// </summary>
    public bool DoQuickParse = false;

    private FrameTable _frameTable;

    /// <summary>
    /// Searches the macro for the definition with the given name
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <param name="retToken"></param>
    /// <param name="outDef"></param>
    /// <returns></returns>
    public bool FindDefinition(string name, EnumDefinitionType type, out Token retToken, out Definition outDef)
    {
      // This is a linear scan where the first definition with the same type and a name that
      // matches ignoring case wins. Once SortDefinitions has run, that means duplicates in earlier
      // dependency levels hide later ones. A definition with the right name but a different type
      // is not a match.
      outDef = null;
      foreach (Definition dn in Definitions)
        if (dn.DefinitionType == type && string.Equals(name, dn.Token.Value, StringComparison.OrdinalIgnoreCase))
        {
          retToken = dn.Token;
          outDef = dn;
          return true;
        }

      retToken = null;
      return false;
    }

    public bool UseAcis { get; set; }

    public bool IsUsingFrameTable { get; set; }

    public void Parse()
    {
      // Whatever InitializationScope does is undone when the using block ends, including the early
      // return for null Text.
      using (new InitializationScope(false, false))
      {
        // A null Text leaves Lines, Definitions and the frame table exactly as the previous run
        // left them.
        if (this.Text == null)
        {
          return;
        }

        // Build all definitions & functioncommands from macro.
        // Semantic Parsing is done here along with the Parse-steps.
        this.BuildDefinitionsFromMacro();

        // The next Geometry Create steps will not create any concepts, will only initialize, so this flag is false 
        this.InitializeObjectsFromDefinitions(true);

        // Initialize and Create all Geometry, create the StiffenedSurface
        this.BuildGeometryFromDefinitions();
      }
    }

    /// <summary>
    /// Clear for new parsing. Initialize the Framework.
    /// </summary>
    private void ClearAndInit()
    {
      // The frame table is resolved again on every parse, so a table the workspace gained since
      // the last run is picked up.
      this.InitFrameTable();
      this.Lines.Clear();

      // Statement splitting works on the logical lines from TextSplitLines, where parenthesised
      // continuations have already been joined.
      List<string> lines = this.TextSplitLines();

      int iLine = 0;
      Line mLine = null;

      for (int line = 0; line < lines.Count; ++line)
      {
        var s = lines[line];
        // A trailing newline in Text leaves one empty last entry, and it is dropped here. Empty
        // lines elsewhere still produce a Line holding one empty statement.
        if (line == lines.Count - 1 && s.Length == 0)
        {
          break;
        }

        // Splitting on ';' keeps empty pieces, so "A;B;" gives the statements "A", "B" and "".
        string[] stmts = s.TrimEnd("\r".ToCharArray()).Split(";".ToCharArray());

        for (int i = 0; i < stmts.Length; ++i)
        {
          var stmt = stmts[i];
          // Statement index 0 makes AddLine start a new Line; higher indices append to it.
          this.AddLine(ref mLine, iLine, i, stmt);
        }

        // iLine counts logical lines, so when TextSplitLines has joined several physical lines,
        // LineIndex no longer matches the physical line number.
        iLine++;
      }
    }

    /// <summary>
    /// Build all definitions & functioncommands from macro.
    /// Semantic Parsing is done here along with the Parse-steps.
    /// </summary>
    private void BuildDefinitionsFromMacro()
    {
      // Lines must exist before the quick pass, and that pass must finish before the full parse:
      // it may replace the frame-table content that frame numbers in later statements resolve
      // against.
      this.ClearAndInit();
      this.ParseDefinitions();
      if (this._frameTable == null)
      {
        throw new Exception("ParseFrameNumber: Frame table needed, but not defined");
      }

      this.ParseStatements();
      // Sorting comes last so that the abstract build steps see definitions in dependency order.
      this.SortDefinitions();
    }

    /// <summary>
    /// Add a new line
    /// </summary>
    /// <param name="mLine"></param>
    /// <param name="iLine">Index of line</param>
    /// <param name="iStatement">Index of statement</param>
    /// <param name="statement">Statement</param>
    private void AddLine(ref Line mLine, int iLine, int iStatement, string statement)
    {
      // The first statement of a line creates the Line; mLine is carried by ref so later
      // statements of the same line append to it. The first call must use index 0, or mLine is
      // still null.
      if (iStatement <= 0)
      {
        mLine = new Line();
        this.Lines.Add(mLine);
      }
      mLine.Statements.Add(statement);
      // Every statement of one line writes the same iLine, so overwriting it is harmless.
      mLine.LineIndex = iLine;
    }

    private List<string> TextSplitLines()
    {
      List<string> mLine = new List<string>();
      // Text is split first on '\n' and then on '\r', so "\r\n", "\n" and a lone "\r" all end a
      // line.
      foreach (var s0 in this.Text.Split('\n'))
      {
        foreach (var s in s0.TrimEnd('\r').Split('\r'))
        {
          var s2 = s.TrimEnd('\r');
          mLine.Add(s2);
        }
      }

      var mLineX = new List<string>();
      var buffer = new StringBuilder();

      foreach (var m in mLine)
      {
        buffer.Append(m);

        // depth is reset for each physical line, so a line continues into the next only if it
        // opens more parentheses than it closes. For the lines "A (1," and "2)", the first has
        // depth 1 and is buffered; the second has depth -1 and flushes "A (1, 2)".
        int depth = 0;
        foreach (var c in m)
        {
          if (c == '(')
          {
            depth++;
          }
          if (c == ')')
          {
            depth--;
          }
        }
        if (depth <= 0)
        {
          mLineX.Add(buffer.ToString());
          buffer.Clear();
        }
        else
        {
          // The space keeps the last token of one physical line from running into the first token
          // of the next.
          buffer.Append(" ");
        }
      }

      return mLineX;
    }

    public bool IsCommandType(string token, out CommandType command)
    {
      // Search order follows the order of the Add calls in Init, and the first CommandType whose
      // IsCommandType accepts the token is returned.
      foreach (CommandType c in this.CommandTypes)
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

    public void AddDefinition(Definition def)
    {
      // Definitions keep insertion order here; dependency order is applied later by
      // SortDefinitions.
      this.Definitions.Add(def);
      this.LastAddedDefinition = def;
    }

    private void ParseDefinitions()
    {
      bool foundFrameTable = false;
      this.DoQuickParse = true;

      // fake first to make syntax checking easier
      string frameString = " ";
      for (int iLine = 0; iLine < this.Lines.Count; iLine++)
      {
        var mLine = this.Lines[iLine];
        for (int iStatement = 0; iStatement < mLine.Statements.Count; ++iStatement)
        {
          var statement = new Statement(this, null) { StatementIndex = iStatement, StartLine = mLine };

          // The value Parse returns becomes the outer line index, which the for loop then advances
          // by one, so Parse decides where the scan resumes.
          iLine = statement.Parse();

          if (statement.Tokens.Count == 0)
          {
            continue;
          }

          var firstToken = statement.Tokens[0];

          if (firstToken.CommandType == null)
          {
            continue;
          }

          //Find FrameTable in the macro
          if (!foundFrameTable && firstToken.CommandType.Type == EnumCommandType.Frames && statement.Tokens.Count > 2)
          {
            foundFrameTable = true;

            foreach (Token t in statement.Tokens)
            {
              if (t != firstToken)
              {
                frameString = frameString + t.Value + " ";
              }
            }
          }
          else if (firstToken.CommandType.Type == EnumCommandType.GMTP && statement.Tokens.Count > 1)
          {
            // ToLower makes the check ignore case, so "SPLINE" and "Spline" also select Cubic.
            if (statement.Tokens[1].Value.ToLower() == "spline")
            {
              this._curveSplineType = EnumSplineType.Cubic;
            }
            else
            {
              this._curveSplineType = EnumSplineType.Hermite;
            }
          }
        }
      }

      // Update frame table to parse
      if (foundFrameTable)
      {
        // The frame table is overwritten only when the macro defines frames; if ParseFrames
        // reports failure, the whole parse stops with an exception.
        if (this._frameTable.ParseFrames(frameString.Trim()))
        {
          Console.WriteLine("Frame table successfully change according to macro definition.");
        }
        else
        {
          throw new Exception("Error SOLDEMEX import: Failed to import frame table.");
        }
      }

      this.DoQuickParse = false;
    }

    private void SortDefinitions()
    {
      // The extension returns groups of definitions, and Definitions is rebuilt by concatenating
      // those groups in the order given.
      var list = this.Definitions.ToLeveledListSortedByDependency();
      this.LevelledDefinitionList.Clear();
      this.LevelledDefinitionList.AddRange(list);

      this.Definitions.Clear();
      foreach (var l in this.LevelledDefinitionList)
      {
        this.Definitions.AddRange(l);
      }
    }

    private void ParseStatements()
    {
      foreach (Definition def in this.Definitions)
      {
        foreach (Statement statement in def.Statements)
        {
          // The first statement of each definition is skipped here, except for Point definitions,
          // whose first statement is parsed as well.
          if (statement == def.Statements[0] && def.DefinitionType != EnumDefinitionType.Point)
          {
            continue;
          }

          statement.Parse();

          if (statement.Tokens.Count < 1) { continue; }

          for (int i = 0; i < statement.Tokens.Count; i++)
          {
            Token t = statement.Tokens[i];
            // Applies only inside Room definitions, and only to statements that begin with LIMITS,
            // REDUCT or ADD.
            if (def.Token != null && def.Token.TokenType == EnumTokenType.Room && statement.Tokens[0].TokenType == EnumTokenType.Command)
            {
              var cmdType = statement.Tokens[0].CommandType.Type;
              if (cmdType == EnumCommandType.Limits || cmdType == EnumCommandType.Reduct ||
                cmdType == EnumCommandType.Add)
              {
                // A "-" token takes the value and type of the geometry object at index 4, or
                // failing that at index 3 when that object's value itself starts with "-". For
                // example, in LIMITS X 1 - S1 2 (six tokens), the "-" at index 3 becomes S1. A
                // replaced token no longer reads "-", so it is not replaced twice.
                if (t.Value == "-")
                {
                  if (statement.Tokens.Count > 5 && i != 4 && TokenTypeClass.TokenIsGeometryObject(statement.Tokens[4]))
                  {
                    t.Value = statement.Tokens[4].Value;
                    t.TokenType = statement.Tokens[4].TokenType;
                  }
                  else if (statement.Tokens.Count > 4 && i != 3 && TokenTypeClass.TokenIsGeometryObject(statement.Tokens[3]) && statement.Tokens[3].Value.StartsWith("-"))
                  {
                    t.Value = statement.Tokens[3].Value;
                    t.TokenType = statement.Tokens[3].TokenType;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Context is a TGF macro.
    /// Sometimes there are so many statements that the statement loop must be
    /// maintained manually.
    /// Usually you will want to skip processing of a token that defines the current line 
    /// or surface (AS, LS, TGF, CYLINDER etc.).
    /// </summary>
    /// <param name="def"></param>
    /// <param name="current">The current statement to return the next one for</param>
    /// <returns>The statement following context.</returns>
    protected Statement GetNextStatement(Definition def, Statement current)
    {
      // Statements are walked in list order; a null current starts at the first statement even if
      // it has no tokens.
      List<Statement> statements = def.Statements;
      if (statements.Count == 0)
      {
        return null;
      }

      if (current == null)
      {
        return statements.First();
      }

      if (statements.Last() == current)
      {
        return null;
      }

      // IndexOf compares by reference through List<T>; current is expected to be an element of
      // def.Statements.
      int index = statements.IndexOf(current);
      Statement next = statements[index + 1];

      if (next.Tokens.Count == 0)
      {
        // The method recurses past statements with no tokens, so it returns the next non-empty
        // statement, or null when only empty ones remain.
        return this.GetNextStatement(def, next);
      }

      return next;
    }

    protected abstract void PrepareForParsing();
    /// <summary>
    /// Parse calls InitializeObjectsFromDefinitions before this method, after definitions are
    /// sorted, so implementations can rely on dependency order.
    /// </summary>
    protected abstract void BuildGeometryFromDefinitions();
    /// <summary>
    /// Parse passes true for doCreateConcepts.
    /// </summary>
    protected abstract void InitializeObjectsFromDefinitions(bool doCreateConcepts);
  }
}
