/*
 * Turns a start position (a Y or a Z length), a count, a millimetre spacing, a side symmetry and
 * an X position with a forward/aft direction into grid lines held by the parent YZGrid. It keeps
 * one referenced GridLine per step index in a port list and, for Y inputs, in a starboard list.
 * The public Set...AndUpdateGrid methods open an undo scope with a script-like command string,
 * change one property, and then call UpdatePositionsBasedOnCount, UpdatePositionsBasedOnSymmetry
 * or UpdateValues to add, remove or rewrite lines. A line can carry several X intervals: inputs
 * sharing a Name reuse the same line at the same index and add or remove only their own interval,
 * and a line leaves the grid when its last interval goes. CalculateExpression places each step at
 * the start plus spacing times the step, mirrored to negative Y on starboard;
 * GetGridLinesExtracted and CanCollapse split and compare single-step inputs.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    public class GridLineInput : WorkspaceObject
    {
        private string _name;
        private int _count = 1;
        private int _spacing;

        /// <summary>
        /// Tolerance in metres for comparing LengthParameter values and X positions;
        /// CanMakeSeveralGridLines also compares the integer Spacing against it, so any spacing of
        /// 1 or more passes.
        /// </summary>
        private const double _tolerance = 0.0001;

        private LengthParameter _y;
        private LengthParameter _z;

        private EnumSymmetry _symmetry=EnumSymmetry.PandS;

        private LengthParameter _xPos;

        private FwdAndAftDirections _fwdAndAft=FwdAndAftDirections.Aft;

        /// <summary>
        /// Entry i is the port line for step i; for PandS symmetry starboard entry i is created
        /// together with port entry i, and for S symmetry this list stays empty.
        /// </summary>
        private ReferentialList<GridLine> _gridLinesPort;

        /// <summary>
        /// Filled only for Y inputs whose symmetry is not P; indexed by step like the port list.
        /// </summary>
        private ReferentialList<GridLine> _gridLinesSB;

        /// <summary>
        /// Null when the parent is not a YZGrid; the create methods dereference it, so making new
        /// lines needs a YZGrid parent.
        /// </summary>
        private YZGrid ParentGrid => GetParent() as YZGrid;

        public ReferentialList<GridLine> GridLinesPort => _gridLinesPort ?? (_gridLinesPort = new ReferentialList<GridLine>(this, "GridLinesPort"));

        public ReferentialList<GridLine> GridLinesSB => _gridLinesSB ?? (_gridLinesSB = new ReferentialList<GridLine>(this, "GridLinesSB"));

        public string Name
        {
            get {  return _name; }
            set
            {
                if (value != _name)
                {
                    SetValue(ref _name, value, () => Name);

                }
            }
        }

        public int Count
        {
            get { return _count; }
            set
            {
                if (value != _count)
                {
                    SetValue(ref _count, value, () => Count);
                }
            }
        }

        public int Spacing
        {
            get { return _spacing; }
            set
            {
                if (value != _spacing)
                {
                    SetValue(ref _spacing, value, () => Spacing);
                }
            }
        }

        /// <summary>
        /// Y and Z are exclusive: a non-null Y that differs from the current one by more than the
        /// tolerance replaces it and clears Z in one undo scope, so both changes undo together.
        /// Null is ignored, so Y cannot be cleared here.
        /// </summary>
        public LengthParameter Y
        {
            get { return _y; }
            set
            {
                if (value != null)
                {
                    if (_y == null || Math.Abs(value.ValueInMeter - _y.ValueInMeter) > _tolerance)
                    {
                        using (var scope = BeginUndoScope())
                        {
                            SetValue(ref _y, value, () => Y);
                            if (_y != null)
                            {
                                SetValue(ref _z, null, () => Z);
                            }
                            scope.Complete();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// NaN marks an undefined Y; CanCollapse relies on it to choose between the Y and the Z
        /// comparison.
        /// </summary>
        private double GetYInMillimeter()
        {
            return _y?.ValueInMillimeter ?? Double.NaN;
        }

        private bool IsYDefined()
        {
            return _y != null;
        }

        /// <summary>
        /// Mirror of Y: a new Z clears Y in the same undo scope; null and changes within the
        /// tolerance are ignored.
        /// </summary>
        public LengthParameter Z
        {
            get { return _z; }
            set
            {
                if (value != null)
                {
                    if (_z == null || Math.Abs(value.ValueInMeter - _z.ValueInMeter) > _tolerance)
                    {
                        using (var scope = BeginUndoScope())
                        {
                            SetValue(ref _z, value, () => Z);
                            if (_z != null)
                            {
                                SetValue(ref _y, null, () => Y);
                            }
                            scope.Complete();
                        }
                    }
                }
            }
        }

        private double GetZInMilliMeter()
        {
            return _z?.ValueInMillimeter ?? Double.NaN;
        }

        private bool IsZDefined()
        {
            return _z != null;
        }

        public EnumSymmetry Symmetry
        {
            get { return _symmetry; }
            set
            {
                if (value != _symmetry)
                {
                    SetValue(ref _symmetry, value, () => Symmetry);
                }
            }
        }

        /// <summary>
        /// Created on first read; the setter copies only the Expression into the existing parameter
        /// with data flow suspended, so the parameter object itself is kept.
        /// </summary>
        public LengthParameter XPos
        {
            get
            {
                return _xPos ?? (_xPos = new RelationalProperty<LengthParameter>(this, "XPos", CreateParameterWithoutDataFlow<LengthParameter>));
            }
            set
            {
                using (new SuspendDataFlowServiceScope())
                {
                    XPos.Expression = value.Expression;
                }
            }
        }

        public FwdAndAftDirections FwdAndAft
        {
            get { return _fwdAndAft; }
            set
            {
                SetValue(ref _fwdAndAft, value, () => FwdAndAft);
            }
        }

        public GridLineInput()
        {

        }

        /// <summary>
        /// Assigns through the property setters; because Z is set after Y and clears it, passing
        /// both y and z leaves only Z.
        /// </summary>
        public GridLineInput(string name, int no, int spacing, string y, string z, EnumSymmetry sym, string x, FwdAndAftDirections fAndA)
        {
            Name = name;
            Count = no;
            Spacing = spacing;
            if (y != null) { Y = new LengthParameter(y); }
            if (z != null) { Z = new LengthParameter(z); }
            Symmetry = sym;
            XPos.Expression = x;
            FwdAndAft=fAndA;
        }

        /// <summary>
        /// Y and Z are rebuilt from the other input's expressions as new LengthParameters, while
        /// the grid-line references are appended, so both inputs then point at the same GridLine
        /// objects.
        /// </summary>
        public void CopyFrom(GridLineInput other)
        {
            using (new InitializationScope())
            {
                Name = other.Name;
                Spacing = other.Spacing;
                Count = other.Count;
                Symmetry = other.Symmetry;
                if (other.Y != null) { Y = new LengthParameter(other.Y.Expression); }
                if (other.Z != null) { Z = new LengthParameter(other.Z.Expression); }
                XPos.Expression = other.XPos.Expression;
                FwdAndAft = other.FwdAndAft;
                CopyPositionReferencesFrom(other);
            }
        }

        /// <summary>
        /// Resolves the other input's references before the casts, and appends to this input's
        /// lists without clearing entries already there.
        /// </summary>
        public void CopyPositionReferencesFrom(GridLineInput other)
        {
            other._gridLinesPort?.ResolveAll();
            other._gridLinesSB?.ResolveAll();
            foreach (Reference<GridLine> gridLine in other.GridLinesPort)
            {
                GridLinesPort.Add((GridLine)gridLine);
            }
            foreach (Reference<GridLine> gridLine in other.GridLinesSB)
            {
                GridLinesSB.Add((GridLine)gridLine);
            }
        }

        /// <summary>
        /// Splits a multi-step input into single-step inputs, one per port line, each starting at
        /// the expression that line holds at the current XPos and keeping the port line plus the
        /// starboard line at the same index. A Count of 1 yields a list holding this object.
        /// Without port lines, starboard lines are used only for S symmetry and Y inputs; otherwise
        /// the result is empty.
        /// </summary>
        public IEnumerable<GridLineInput> GetGridLinesExtracted()
        {
            if(Count == 1)
            {
                return new List<GridLineInput>{this};
            }

            List<GridLineInput> results = new List<GridLineInput>();
            if (GridLinesPort.Count > 0)
            {
                for(int i = 0; i < GridLinesPort.Count; i++)
                {
                    var gl = GridLinesPort[i];
                    // For Y inputs a trailing P is trimmed from the line name; Z line names are
                    // used unchanged.
                    var recommendedName = IsYDefined()
                            ? GetNameTrimmedForSymmetrySuffix(gl.Value.ScriptableName, false, out _)
                            : gl.Value.ScriptableName;
                    GridLineInput input = IsYDefined()
                        ? new GridLineInput(recommendedName,
                                            1,
                                            Spacing,
                                            gl.Value.GetExpression(XPos.ValueInMeter),
                                            null,
                                            Symmetry,
                                            XPos.Expression,
                                            FwdAndAft)
                        : new GridLineInput(gl.Value.ScriptableName,
                                            1,
                                            Spacing,
                                            null,
                                            gl.Value.GetExpression(XPos.ValueInMeter),
                                            Symmetry,
                                            XPos.Expression,
                                            FwdAndAft);
                    input.GridLinesPort.Add((GridLine)gl);
                    if (GridLinesSB.Count > i)
                    {
                        input.GridLinesSB.Add((GridLine)GridLinesSB[i]);
                    }
                    results.Add(input);
                }
            }
            else if(GridLinesSB.Count > 0 && Symmetry == EnumSymmetry.S)
            {
                for (int i = 0; i < GridLinesSB.Count; i++)
                {

                    var gl = GridLinesSB[i];
                    if (IsYDefined())
                    {
                        // Starboard names lose a trailing S or P, and Spacing is 0 here, whereas
                        // the port branch keeps this input's Spacing.
                        GridLineInput inputSB = new GridLineInput(GetNameTrimmedForSymmetrySuffix(gl.Value.ScriptableName, true,
                                     out _),
                            1,
                            0,
                            gl.Value.GetExpression(XPos.ValueInMeter),
                            null,
                            Symmetry,
                            XPos.Expression,
                            FwdAndAft);
                        inputSB.GridLinesSB.Add((GridLine)gl);
                        results.Add(inputSB);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Moves the number of step positions from oldCount to newCount: growing creates lines for
        /// each new index on the sides the symmetry allows, shrinking removes entries from the
        /// highest existing index down. An invalid input drops every position instead.
        /// </summary>
        private void UpdatePositionsBasedOnCount(int oldCount, int newCount)
        {
            if (!IsValid()) { ClearAllPositions(); return; }
            // With both lists empty nothing exists yet, so creation starts at index 0 whatever
            // oldCount the caller passed.
            if (GridLinesPort.Count <= 0 && GridLinesSB.Count <= 0) { oldCount = 0;            }
            // A Count of 1 or a Spacing below 1 mm allows one position only; e.g. Count 4 with
            // Spacing 0 creates just index 0.
            if (!CanMakeSeveralGridLines())
            {
                newCount = 1;
            }
            if (newCount > oldCount)
            {
                for (int i = oldCount; i < newCount; i++)
                {
                    if (Symmetry != EnumSymmetry.S)
                    {
                        CreateGridLinePort(i);
                    }
                    if (Symmetry != EnumSymmetry.P)
                    {
                        CreateGridLineSB(i);
                    }
                }
            }
            else
            {
                // Counting down keeps RemoveAt from shifting entries still to be removed; the
                // Remove methods ignore indices past their own list, so the longer list sets the
                // range.
                for (int i = GetNumberOfPositions()-1; i >= newCount; i--)
                {
                    RemoveGridLineValuePort(i);
                    RemoveGridLineValueSB(i);
                }
            }
        }

        /// <summary>
        /// Reuses the line at index i of another same-named input when one exists, adding to it an
        /// interval with this input's start expression in sorted order; otherwise creates a Y or Z
        /// line in the parent grid under a recommended name, its first interval set to
        /// CalculateExpression(i). With neither Y nor Z nothing is created.
        /// </summary>
        private void CreateGridLinePort(int i)
        {
            // Search for existing GridLines:
            if (TryGetExistingGridLinePort(i, out var existingGridLine))
            {
                existingGridLine.AddXPositionSorted(XPos.Expression, GetExpression(), FwdAndAft);
                GridLinesPort.Add(existingGridLine);
                return;
            }

            var gridLineName = GetRecommendedName(i, false);
            if (IsYDefined())
            {
                var gridLine = ParentGrid.CreateGridLineY(gridLineName);
                gridLine.SetFirstInterval(XPos, FwdAndAft, CalculateExpression(i));
                GridLinesPort.Add(gridLine);

                return;
            }
            if (IsZDefined())
            {
                var gridLine = ParentGrid.CreateGridLineZ(gridLineName);
                gridLine.SetFirstInterval(XPos, FwdAndAft, CalculateExpression(i));

                GridLinesPort.Add(gridLine);
            }
        }
        /// <summary>
        /// Starboard lines exist only for Y inputs; this follows the port path but with the
        /// mirrored expression and a starboard name, and a new line is always a Y line.
        /// </summary>
        private void CreateGridLineSB(int i)
        {
            if (!IsYDefined()) return;
            if (TryGetExistingGridLineSB(i, out var existingGridLine))
            {
                existingGridLine.AddXPositionSorted(XPos.Expression, GetExpression(true), FwdAndAft);
                GridLinesSB.Add(existingGridLine);
                return;
            }
            var gridLineName = GetRecommendedName(i, true);
            var gridLine = ParentGrid.CreateGridLineY(gridLineName);
            gridLine.SetFirstInterval(XPos, FwdAndAft, CalculateExpression(i, true));
            GridLinesSB.Add(gridLine);
        }

        /// <summary>
        /// For starboard Y a value already negative is kept and a zero or positive one is negated,
        /// e.g. "2500mm" becomes "-2500mm" and a compound "a+b" becomes "-(a+b)" so the sign covers
        /// all of it. Otherwise Y's expression, or Z's when Y is null.
        /// </summary>
        private string GetExpression(bool onSB = false)
        {
            if (onSB && IsYDefined())
            {
                if (Y.ValueInMeter < 0)
                {
                    return Y.Expression;
                }
                else
                {
                    return (Y.HasSimpleExpression() ? "-" + Y.Expression : "-(" + Y.Expression + ")");
                }
            }
            else
            {
                return Y == null ? Z.Expression : Y.Expression;
            }
        }

        /// <summary>
        /// Numeric counterpart of GetExpression in millimetres: starboard Y becomes non-positive,
        /// e.g. 2500 gives -2500 and -2500 stays -2500.
        /// </summary>
        private double GetValueInMillimeter(bool onSB = false)
        {
            if (onSB && IsYDefined())
            {
                if (Y.ValueInMeter < 0)
                {
                    return Y.ValueInMillimeter;
                }
                else
                {
                    return -Y.ValueInMillimeter;
                }
            }
            else
            {
                return Y?.ValueInMillimeter ?? Z.ValueInMillimeter;
            }
        }

        /// <summary>
        /// A simple start lets CalculateExpression emit a computed number instead of appending text
        /// to the expression.
        /// </summary>
        private bool HasSimplifiedExpression()
        {
            if (Y != null)
            {
                return Y.HasSimpleExpression();
            }
            if(Z != null)
            {
                return Z.HasSimpleExpression();
            }

            return false;
        }

        /// <summary>
        /// Removes the reference first, then this input's interval on that line; an index beyond
        /// the list is ignored.
        /// </summary>
        private void RemoveGridLineValuePort(int i)
        {
            if (GridLinesPort.Count <= i) return;
            Reference<GridLine> gl = GridLinesPort[i];
            GridLinesPort.RemoveAt(i);
            DeleteGridLineInterval(gl);
        }
        private void RemoveGridLineValueSB(int i)
        {
            if (GridLinesSB.Count <= i) return;
            Reference<GridLine> gl = _gridLinesSB[i];
            GridLinesSB.RemoveAt(i);
            DeleteGridLineInterval(gl);
        }

        /// <summary>
        /// Deletes the grid line interval from the provided grid line.
        /// If the given line only contains the single interval, it will delete the entire gridline from the YZ-grid
        /// </summary>
        private void DeleteGridLineInterval(GridLine gridLine)
        {
            if (gridLine == null) return;
            if (gridLine.ValuesAtX.Count == 1)
            {
                DeleteGridLineFromGrid(gridLine);
                return;
            }
            // Only the interval matching this input's XPos and direction goes, leaving other
            // inputs' intervals on the shared line.
            gridLine.ValuesAtX.Remove(GetInterval(gridLine));
        }

        /// <summary>
        /// Removes the given gridline from its parent grid.
        /// </summary>
        private static void DeleteGridLineFromGrid(GridLine gridLine)
        {
            GridLine line = gridLine;
            // Picks the grid collection from the runtime line type; a GridLine of any other type
            // stays in place.
            if (line is GridLineY y)
            {
                line.ParentGrid.GridLinesY.Remove(y);
            }
            else if (line is GridLineZ z)
            {
                line.ParentGrid?.GridLinesZ.Remove(z);
            }
        }


        /// <summary>
        /// Withdraws this input's interval from every referenced line, deleting lines that hold
        /// only one interval; the reference lists themselves are left filled.
        /// </summary>
        internal void RemoveFromGrid()
        {
            ParentGrid.GridLineInputs.Remove(this);
            foreach (var gridLine in GridLinesPort)
            {
                DeleteGridLineInterval(gridLine);
            }
            foreach (var gridLine in GridLinesSB)
            {
                DeleteGridLineInterval(gridLine);
            }
        }

        /// <summary>
        /// Adds lines for the side being gained, then removes the side being dropped. E.g. S to P
        /// creates Count port lines and then removes every starboard entry; PandS to S creates
        /// nothing and removes the port side; S to PandS only creates port lines.
        /// </summary>
        private void UpdatePositionsBasedOnSymmetry(EnumSymmetry oldSymmetry, EnumSymmetry newSymmetry)
        {
            if (!IsValid() || oldSymmetry == newSymmetry) return;

            if (oldSymmetry == EnumSymmetry.S)
            {
                for (int i = 0; i < Count; i++)
                {
                    CreateGridLinePort(i);
                }
            }
            else if (oldSymmetry == EnumSymmetry.P)
            {
                for (int i = 0; i < Count; i++)
                {
                    CreateGridLineSB(i);
                }
            }

            if (newSymmetry == EnumSymmetry.S)
            {
                for (int i = GridLinesPort.Count - 1; i >= 0; i--)
                {
                    RemoveGridLineValuePort(i);
                }
            }
            else if (newSymmetry == EnumSymmetry.P)
            {
                for (int i = GridLinesSB.Count - 1; i >= 0; i--)
                {
                    RemoveGridLineValueSB(i);
                }
            }

        }


        /// <summary>
        /// Creates positions for indices 0 to Count - 1, reduced to a single one when
        /// CanMakeSeveralGridLines fails.
        /// </summary>
        public void CreateGridLines()
        {
            UpdatePositionsBasedOnCount(0, Count);
        }

        /// <summary>
        /// With data flow suspended, reconciles the number of positions with Count and then
        /// rewrites XPos, direction and stepped expression of the intervals at indices that existed
        /// before; positions just created are not revisited. An invalid input loses all positions.
        /// </summary>
        private void UpdateValues()
        {
            using (new SuspendDataFlowServiceScope())
            {
                if (!IsValid())
                {
                    ClearAllPositions();
                    return;
                }

                var numberOfCurrentPositions = GetNumberOfPositions();
                if (numberOfCurrentPositions != Count)
                {
                    UpdatePositionsBasedOnCount(numberOfCurrentPositions, Count);
                }

                //Update existing x,y,z-values:
                int maxIndex = Math.Min(numberOfCurrentPositions, Count);
                // maxIndex uses the count from before reconciling, e.g. growing from 2 positions
                // to Count 5 rewrites only indices 0 and 1, and shrinking from 5 to 2 rewrites 0
                // and 1 as well.
                for (int i = 0; i < maxIndex; i++)
                {
                    if (i < GridLinesPort.Count)
                    {
                        SetXIntervalValues(i);
                    }

                    if (i < GridLinesSB.Count)
                    {
                        SetXIntervalValues(i, true);
                    }
                }
            }
        }

        /// <summary>
        /// P inputs fill only the port list and S inputs only the starboard list, so the longer
        /// list gives the number of positions.
        /// </summary>
        private int GetNumberOfPositions()
        {
            return Math.Max(GridLinesPort.Count, GridLinesSB.Count);
        }

        /// <summary>
        /// The interval is found by the current XPos and direction before they are written, so
        /// these must still match the line's interval; a line without intervals is skipped.
        /// </summary>
        private void SetXIntervalValues(int index, bool onSB = false)
        {
            var gl = onSB ? GetInterval(GridLinesSB[index]) : GetInterval(GridLinesPort[index]);
            if (gl != null)
            {
                gl.XPos = XPos;
                gl.FwdAndAft = FwdAndAft;
                gl.Value.Expression = CalculateExpression(index, onSB);
            }
        }

        /// <summary>
        /// Null for a null line or one without intervals; otherwise First needs an interval equal
        /// to this XPos and FwdAndAft and throws InvalidOperationException when none matches.
        /// </summary>
        private GridLineInterval GetInterval(GridLine line) => line?.ValuesAtX?.Count > 0 ? line?.ValuesAtX.First(i => i.Equals(XPos, FwdAndAft)) : null;

        /// <summary>
        /// The range comes from the starboard list for S symmetry and from the port list otherwise;
        /// both sides are removed at each index from the top down.
        /// </summary>
        private void ClearAllPositions()
        {
            for (int i = (Symmetry == EnumSymmetry.S ? GridLinesSB.Count : GridLinesPort.Count) - 1; i >= 0; i--)
            {
                RemoveGridLineValuePort(i);
                RemoveGridLineValueSB(i);
            }
        }
        /// <summary>
        /// Step positions: start plus Spacing × step millimetres, with starboard Y going the other
        /// way. A simple start gives a computed number, e.g. Y 2000, Spacing 500, step 2 yields
        /// "3000mm" on port and "-3000mm" on starboard; otherwise text is appended, e.g. "Y0 +
        /// 1000mm". Step 0 returns the start expression, mirrored on starboard.
        /// </summary>
        private string CalculateExpression(int currentStep, bool onSB = false)
        {
            if (IsYDefined()
                && Spacing > 0
                    && onSB
                    && currentStep > 0)
            {
                if (HasSimplifiedExpression())
                {
                    // A positive Y is negated before subtracting, and a negative Y is used as is,
                    // so Y 2000 and Y -2000 both give -3000 at step 2 with Spacing 500.
                    return ((Y.ValueInMillimeter > 0? -GetValueInMillimeter() : GetValueInMillimeter()) - (Spacing * currentStep)).ToString() + "mm";
                }

                return GetExpression(true) + " - " +
                       (Spacing * currentStep).ToString() + "mm";
            }

            if (IsYDefined()
                && Spacing > 0 && currentStep > 0)
            {
                if (HasSimplifiedExpression())
                {
                    return (GetValueInMillimeter() + (Spacing * currentStep)).ToString() + "mm";
                }

                return GetExpression() + " + " +
                       (Spacing * currentStep).ToString() + "mm";
            }
            // Reached by Z inputs and by Y inputs whose Spacing is not positive; the spacing is
            // added to the unmirrored start.
            if (currentStep > 0)
            {
                if (HasSimplifiedExpression())
                {
                    return (GetValueInMillimeter() + (Spacing * currentStep)).ToString() + "mm";
                }

                return GetExpression() + " + " + (Spacing * currentStep).ToString() + "mm";
            }

            return GetExpression(onSB);
        }

        /// <summary>
        /// Adds step to the number ending the trimmed name and appends the side suffix, e.g. "L10"
        /// on a port Y input with step 2 gives "L12P", and a name without digits such as "Web"
        /// gives "Web2P". With checkUniqueness the result goes through the workspace's
        /// SuggestConceptName.
        /// </summary>
        private string GetRecommendedName(int step, bool isSB, bool checkUniqueness=true)
        {
            string currentName = GetNameTrimmedForSymmetrySuffix(Name, isSB, out var suffix);

            // Step 0 keeps the trimmed name with its suffix, so the first line is named like the
            // input plus P or S for Y inputs.
            if (step == 0) { if(checkUniqueness) return PluginWorkspace.CurrentInstance().SuggestConceptName(currentName+ $"{suffix}"); else return currentName + suffix; }

            int i;
            // Counts zeros directly left of the last nonzero digit scanned, i.e. leading zeros of
            // the trailing number; a single one is dropped and two or more are kept as written,
            // e.g. step 2 turns "L05" into "L7" and "L005" into "L007" before the suffix.
            int numberOf0 = 0;
            for (i = currentName.Length - 1; i >= 0; i--)
            {
                char item = currentName[i];
                if (!Char.IsDigit(item))
                {
                    if (numberOf0 == 1)
                    {
                        numberOf0 = 0;
                    }

                    int firstIndex = i + 1;
                    int length = currentName.Length - firstIndex;
                    int no;
                    // An empty digit run fails to parse and counts as 0, so the step itself
                    // becomes the number.
                    if (!Int32.TryParse(currentName.Substring(firstIndex, length), out no))
                    {
                        no = 0;
                    }
                    no = no + step;
                    var name = currentName.Substring(0, i + 1 + numberOf0)
                               + $"{no}{suffix}";
                    if (checkUniqueness)
                    {
                        return
                            PluginWorkspace.CurrentInstance()
                                           .SuggestConceptName(name);
                    }
                    return name;
                }
                else
                {
                    if (item == '0')
                    {
                        numberOf0++;
                    }
                    else
                    {
                        numberOf0 = 0;
                    }
                }
            }
            // Reached when every character is a digit or the name is empty; the number is left
            // unchanged, e.g. "12" stays "12" plus suffix.
            if (checkUniqueness)
            {
                return PluginWorkspace.CurrentInstance().SuggestConceptName(currentName + $"{suffix}");
            }

            return currentName + suffix;
        }

        /// <summary>
        /// Z inputs and empty names get no suffix. For starboard a trailing S is removed, otherwise
        /// a trailing P is removed; the removed letter is kept as the suffix with its case, except
        /// that a starboard suffix is always S.
        /// </summary>
        private string GetNameTrimmedForSymmetrySuffix(string name, bool isSB, out string suffix)
        {
            suffix = "";
            if (IsZDefined())
            {
                return name;
            }

            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            suffix = isSB ? "S" : "P";

            // For starboard both S and P are trimmed, the P case keeping suffix S, e.g. "L10P"
            // gives "L10" and "S"; for port only P is trimmed, so "L10S" stays whole and gets
            // suffix P.
            if (isSB && Char.ToUpperInvariant(name[name.Length - 1]) == 'S')
            {
                suffix = name[name.Length - 1].ToString();
                return name.Substring(0, name.Length - 1);
            }
            if (Char.ToUpperInvariant(name[name.Length - 1]) == 'P')
            {
                if (!isSB) suffix = name[name.Length - 1].ToString();
                return name.Substring(0, name.Length - 1);
            }

            return name;
        }

        /// <summary>
        /// Used when updating a GridLineInput's name or count.
        /// Search through the GridLineInputs referencing the same GridLine, and try to match index i.
        /// </summary>
        private bool TryGetExistingGridLinePort(int i, out GridLine existingGridLine)
        {
            existingGridLine = null;
            var gridLineInputGroup = GetInputsGroup();
            // Takes the first same-named input already holding a port line at index i, so inputs
            // sharing a Name share the line at each step index; this input is part of the group
            // when it is listed in the grid.
            existingGridLine = gridLineInputGroup.FirstOrDefault(input => input.GridLinesPort.Count > i)
                    ?.GridLinesPort[i];

            return existingGridLine != null;
        }

        /// <summary>
        /// Used when updating a GridLineInput's name or count.
        /// Search through the GridLineInputs referencing the same GridLine, and try to match index i.
        /// </summary>
        private bool TryGetExistingGridLineSB(int i, out GridLine existingGridLine)
        {
            existingGridLine = null;
            var gridLineInputGroup = GetInputsGroup();
		    existingGridLine = gridLineInputGroup.FirstOrDefault(input => input.GridLinesSB.Count > i)
				    ?.GridLinesSB[i];

            return existingGridLine != null;
        }

        /// <summary>
        /// Retrieve the set of GridLineInputs with the same name as this.
        /// </summary>
        private List<GridLineInput> GetInputsGroup()
        {
            // Without a YZGrid parent the group is empty and no line is ever reused.
            if (GetParent() is not YZGrid grid)
            {
                return new List<GridLineInput>();
            }
            return grid.GridLineInputs.Where(l => l.Name == Name).ToList();
        }


        /// <summary>
        /// Renames inside an undo scope whose command text records the call, then drops all
        /// positions and recreates them, which can attach them to lines of other inputs already
        /// using the new name.
        /// </summary>
        public void SetNameAndUpdateGrid(string name)
        {
            using (var scope = BeginUndoScope(GetCommandPrefix() + ".SetNameAndUpdateGrid(\"" + name + "\");"))
            {
                Name = name;
                if (IsValid())
                {
                    ClearAllPositions();
                    UpdatePositionsBasedOnCount(0, Count);
                }
                scope.Complete();
            }
        }
        /// <summary>
        /// Count above zero and a Y or Z start are needed before any line is made; the update
        /// methods clear all positions otherwise.
        /// </summary>
        private bool IsValid()
        {
            return Count > 0 && (Y != null || Z != null);
        }

        private bool CanMakeSeveralGridLines()
        {
            return Count > 1 && Spacing > _tolerance;
        }
        /// <summary>
        /// The previous Count is captured before assigning, e.g. going from 3 to 5 creates indices
        /// 3 and 4.
        /// </summary>
        public void SetCountAndUpdateGrid(int count)
        {
            using (var scope = BeginUndoScope(GetCommandPrefix() + ".SetCountAndUpdateGrid(" + count + ");"))
            {
                int oldCount = Count;

                Count = count;
                UpdatePositionsBasedOnCount(oldCount, count);
                scope.Complete();
            }
        }
        /// <summary>
        /// Spacing only changes stepped expressions, so existing intervals are rewritten by
        /// UpdateValues rather than recreated.
        /// </summary>
        public void SetSpacingAndUpdateGrid(int spacing)
        {
            using (var scope = BeginUndoScope(GetCommandPrefix() + ".SetSpacingAndUpdateGrid(" + spacing + ");"))
            {
                Spacing = spacing;
                UpdateValues();
                scope.Complete();
            }
        }
        /// <summary>
        /// y is in millimetres and is passed divided by 1000, e.g. 2500 becomes 2.5; setting Y
        /// clears Z. A null y leaves Y alone but still rewrites the interval values.
        /// </summary>
        public void SetYStartAndUpdateGrid(double? y)
        {
            using (var scope = BeginUndoScope(GetCommandPrefix() + ".SetYStartAndUpdateGrid(" + y + ");"))
            {
                if (y != null)
                {
                    Y = new LengthParameter(y.Value / 1000);
                }
                UpdateValues();
                scope.Complete();
            }
        }
        public void SetZStartAndUpdateGrid(double? z)
        {
            using (var scope = BeginUndoScope(GetCommandPrefix() + ".SetZStartAndUpdateGrid(" + z + ");"))
            {
                if (z != null)
                {
                    Z = new LengthParameter(z.Value / 1000);
                }

                UpdateValues();
                scope.Complete();
            }
        }
        /// <summary>
        /// The cast selects the nullable overload; without it the call would resolve to this int
        /// overload again.
        /// </summary>
        public void SetYStartAndUpdateGrid(int y)
        {
            SetYStartAndUpdateGrid((double?)y);
        }

        public void SetZStartAndUpdateGrid(int z)
        {
            SetZStartAndUpdateGrid((double?)z);
        }
        /// <summary>
        /// The old value tells UpdatePositionsBasedOnSymmetry which side to add and which to
        /// remove.
        /// </summary>
        public void SetSymmetryAndUpdateGrid(EnumSymmetry sym)
        {
            using (var scope = BeginUndoScope(GetCommandPrefix()
                                  + ".SetSymmetryAndUpdateGrid(EnumSymmetry." + sym + ");"))
            {
                var oldSymmetry = Symmetry;
                Symmetry = sym;
                UpdatePositionsBasedOnSymmetry(oldSymmetry, sym);
                scope.Complete();
            }
        }
        /// <summary>
        /// When a line's interval count differs from the number of same-named inputs, a new Aft
        /// interval with the start expression is added at x; otherwise this input's interval is
        /// found by the old XPos, given x, removed and re-inserted with AddXPositionSorted. XPos
        /// changes last because GetInterval matches on it.
        /// </summary>
        public void SetXPosition(string x)
        {
            using (var scope = BeginUndoScope(GetCommandPrefix()
                                  + ".SetXPosition(\"" + x + "\")" + ";"))
            {
                int allInputCount = GetInputsGroup().Count;
                foreach (var gl in GridLinesPort)
                {
                    if (allInputCount != gl.Value.ValuesAtX.Count)
                    {
                        gl.Value.AddXPositionSorted(x, GetExpression(), FwdAndAftDirections.Aft).XPos.Expression = x;
                    }
                    else
                    {
                        var interval = GetInterval(gl);
                        interval.XPos.Expression = x;
                        gl.Value.ValuesAtX.Remove(interval);
                        gl.Value.AddXPositionSorted(interval.XPos.Expression, interval.Value.Expression, interval.FwdAndAft);
                    }
                }

                foreach (var gl in GridLinesSB)
                {
                    if (allInputCount != gl.Value.ValuesAtX.Count)
                    {
                        gl.Value.AddXPositionSorted(x, GetExpression(true), FwdAndAftDirections.Aft).XPos.Expression = x;
                    }
                    else
                    {
                        var interval = GetInterval(gl);
                        interval.XPos.Expression = x;
                        gl.Value.ValuesAtX.Remove(interval);
                        gl.Value.AddXPositionSorted(interval.XPos.Expression, interval.Value.Expression, interval.FwdAndAft);
                    }
                }
                XPos.Expression = x;
                scope.Complete();
            }
        }

        /// <summary>
        /// Intervals are updated before this input's own FwdAndAft because GetInterval finds them
        /// by the current direction.
        /// </summary>
        public void SetFwdAft(FwdAndAftDirections fAndA)
        {
            using (var scope = BeginUndoScope(GetCommandPrefix()
                                  + ".SetFwdAft(" + fAndA.ToString() + ");"))
            {
                foreach (var gl in GridLinesPort.Concat(GridLinesSB))
                {
                    var interval = GetInterval(gl);
                    interval.FwdAndAft = fAndA;
                }
                FwdAndAft = fAndA;
                scope.Complete();
            }
        }

        /// <summary>
        /// Script path of this input, e.g. a grid named G gives "G.GridLineInputs[0]", to which the
        /// undo scopes append the method call; empty without a YZGrid parent.
        /// </summary>
        private string GetCommandPrefix()
        {
            if(GetParent() is YZGrid grid)
            {
                return grid.ScriptableName + ".GridLineInputs[" + grid.GridLineInputs.IndexOf(this) + "]";
            }

            return "";
        }

        protected override void OnAttached()
        {

        }

        /// <summary>
        /// If any reference has no target after resolving, all positions are cleared and one is
        /// rebuilt; then this input's intervals are re-added to the lines and UpdateValues restores
        /// the number of positions and their stepped values.
        /// </summary>
        protected override void OnDeserialized()
        {
            base.OnDeserialized();
            _gridLinesPort?.ResolveAll();
            _gridLinesSB?.ResolveAll();
            if ((_gridLinesPort?.Any(gl => !gl.HasValue) ?? false) || (_gridLinesSB?.Any(gl => !gl.HasValue) ?? false))
            {
                ClearAllPositions();
                UpdatePositionsBasedOnCount(0, 1);
            }
            SetGridLineIntervalOnDeserialized();
            UpdateValues();
        }

        /// <summary>
        /// Adds an interval at XPos with the start expression, mirrored on starboard, to each line;
        /// references without a value are skipped.
        /// </summary>
        private void SetGridLineIntervalOnDeserialized()
        {
            foreach (var gridLinePort in GridLinesPort)
            {
                gridLinePort.Value?.AddXPositionSorted(XPos.Expression, GetExpression(), FwdAndAft);
            }
            foreach (var gridLineSB in GridLinesSB)
            {
                gridLineSB.Value?.AddXPositionSorted(XPos.Expression, GetExpression(true), FwdAndAft);
            }
        }

        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// True when input2 sits stepOnInput1 steps after input1: both single-step with equal
        /// symmetry, spacing, direction and simple XPos within 0.0001 m, and simple starts;
        /// input2's Y, or Z when input1 has no Y, must equal input1's start plus Spacing × step
        /// within 0.00001 mm, and input2.Name must equal input1's recommended name without its P
        /// suffix. E.g. "L10" at Y 2000, Spacing 500, step 2 matches "L12" at Y 3000 but not
        /// "L12P".
        /// </summary>
        public static bool CanCollapse(GridLineInput input1, GridLineInput input2, int stepOnInput1)
        {
            if (input1.Symmetry == input2.Symmetry
                && input1.Spacing == input2.Spacing
                && input1.Count == 1
                && input2.Count == 1
                && input1.XPos.HasSimpleExpression()
                && input2.XPos.HasSimpleExpression()
                && Math.Abs(input1.XPos.ValueInMeter - input2.XPos.ValueInMeter) < _tolerance
                && input1.FwdAndAft == input2.FwdAndAft
                && input1.HasSimplifiedExpression()
                && input2.HasSimplifiedExpression())
            {
                double y1 = input1.GetYInMillimeter();
                double z1 = input1.GetZInMilliMeter();
                bool contin = false;
                if (!double.IsNaN(y1))
                {
                    var ys = CoordinateCalc(y1, input1.Spacing, stepOnInput1);
                    if (!double.IsNaN(ys) && Math.Abs(input2.GetYInMillimeter() - ys) < 0.00001)
                    {
                        contin = true;
                    }
                }
                else if (!double.IsNaN(z1))
                {
                    var zs = CoordinateCalc(z1, input1.Spacing, stepOnInput1);

                    if (!double.IsNaN(zs) && Math.Abs(input2.GetZInMilliMeter() - zs) < 0.00001)
                    {
                        contin = true;
                    }
                }
                if (contin)
                {
                    var name = input1.GetRecommendedName(stepOnInput1, false, false);
                    name = input1.GetNameTrimmedForSymmetrySuffix(name, false, out _);
                    if (name == input2.Name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// NaN passes through; otherwise value + spacing × steps, e.g. 2000 + 500 × 2 = 3000.
        /// </summary>
        private static double CoordinateCalc(double value, double spacing, int steps)
        {
            if (double.IsNaN(value))
            {
                return double.NaN;
            }

            double y1 = value + (spacing * steps);
            return y1;
        }
    }
}
