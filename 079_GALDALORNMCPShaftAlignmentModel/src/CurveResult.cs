/*
 * Holds shaft alignment results and turns most of them into fixed-width text reports. The result
 * kinds are curve point series, text results, bearing reaction tables across operating conditions,
 * per-plane shaft state tables and whirling frequency tables. Each result is filled row by row
 * through AddValue or AddResultRow, then rendered by its GetRichTextResult or GetRichtTextResult
 * method. Those methods convert the stored raw numbers into display units through UnitSettingMgr.
 * Within each result, the i-th entries of the parallel lists together form one row, so the lists
 * must stay the same length. ToString appends the condition index whenever a condition is
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model {
	/// <summary>
	/// CurveResult class stores the name of each curve, operation condition, an integer, and curve value
	/// </summary>
    public class CurveResult {

		/// <summary>
		/// Null when the name-only constructor is used; ToString then returns just the name.
		/// </summary>
		private readonly OperatingCondition _oc;
		private readonly string _name = "";
        /// <summary>
        /// Defaults to 1 and changes only through SetnSeries; it is not derived from the contents
        /// of _series.
        /// </summary>
        private int _seriesCount = 1;
		/// <summary>
		/// _series, _xdata and _ydata are parallel, and both AddValue overloads append one entry to
		/// each.
		/// </summary>
		private readonly List<int> _series = new List<int>();
        /// <summary>
        /// Filled only by SetPoints and not tied by index to the x/y lists.
        /// </summary>
        private readonly List<int> _points = new List<int>();
        private readonly List<double> _xdata = new List<double>();
        private readonly List<double> _ydata = new List<double>();
        /// <summary>
        /// Units are plain label strings; they stay empty when the name-only constructor is used.
        /// </summary>
        private readonly string _xUnit ="";
        private readonly string _yUnit = "";

        /// <summary>
        /// Leaves the units empty and the condition null.
        /// </summary>
        public CurveResult(string curveName) {
			_name = curveName;
			_oc = null;
		}

        public CurveResult(string curveName, OperatingCondition operatingCondition,
            string unitOnXaxis,string unitOnYaxis) {
            _name = curveName;
            _oc = operatingCondition;
            _xUnit = unitOnXaxis;
            _yUnit = unitOnYaxis;
        }

        /// <summary>
        /// For example, a curve named "Deflection" with a condition of Index 2 gives "Deflection -
        /// Condition 2".
        /// </summary>
        public override string ToString() {

            return _oc == null ?
                _name :
                _name + " - Condition " + _oc.Index.ToString();
        }

        public string UnitXaxis {
            get { return _xUnit; }

        }

        public string UnitYaxis {
            get { return _yUnit; }

        }

        public OperatingCondition OperatingCondition {
			get { return _oc; }
		}

		public string Name {
			get { return _name; }
		}

        public int SeriesCount {
            get { return _seriesCount; }
        }

        /// <summary>
        /// Stores the value as given, without checking it against the entries in Series.
        /// </summary>
        public void SetnSeries(int nMode) {

            _seriesCount = nMode;

        }

        public List<int> Series {
            get { return _series; }
        }

        public List<double> Xdata {
            get { return _xdata; }
        }

        public List<double> Ydata {
            get { return _ydata; }
        }

        public List<int> Points {
            get { return _points; }
        }

        /// <summary>
        /// Appends rather than replaces, so each call adds one more entry to Points.
        /// </summary>
        public void SetPoints(int points) {
            _points.Add(points);
        }

        /// <summary>
        /// Skips any x already present, using exact double equality and a linear scan, and tags the
        /// point as series 1. Example: adding (1.0, 5) and then (1.0, 7) keeps only y = 5.
        /// </summary>
        public void AddValue(double x, double y) {

            if (!_xdata.Contains(x)) {
				_series.Add(1);
				_xdata.Add(x);
				_ydata.Add(y);
			}            
        }

        /// <summary>
        /// Unlike the two-argument overload, this adds the point even when x repeats, tagged with
        /// the caller's series number.
        /// </summary>
        public void AddValue(double x, double y, int series) { 
			
            _series.Add(series);
            _xdata.Add(x);
            _ydata.Add(y);
        }

	}

	/// <summary>
	/// Allows storing formatted results in rich text format
	/// </summary>
    public class TextResult {

		private readonly string _name;
		private readonly string _rtf;
        private readonly OperatingCondition _oc;
        /// <summary>
        /// An arbitrary object carried alongside the text and handed back unchanged by
        /// ResultObject.
        /// </summary>
        private readonly object _obj;

        /// <summary>
        /// The condition may be null, in which case ToString returns only the name.
        /// </summary>
        public TextResult(string resultName, string rtfText, object o, OperatingCondition operatingCondition) {
			_name = resultName;
			_rtf = rtfText;
            _obj = o;
            _oc = operatingCondition;
		}

        public override string ToString() {

            return _oc == null ?
                _name :
                _name + " - Condition " + _oc.Index.ToString();
        }

        public string ResultName {
			get { return _name; }
		}

		public string RtfText {
			get { return _rtf; }
		}

        public OperatingCondition OperatingCondition {
            get { return _oc; }
        }

        public object ResultObject {
            get { return _obj; }
        }

    }

    /// <summary>
    /// Collects bearing reaction loads for several operating conditions and renders them as text
    /// tables holding at most four condition columns each.
    /// </summary>
    public class BearingReactionsAllConditionsResult {

        private readonly string _name;

        
        private readonly DataModel _dataModel;

        private readonly List<TextResult> _textResults;


        /// <summary>
        /// Enumerated by GetRichTextResult both to print one heading per condition and to count the
        /// load columns.
        /// </summary>
        private readonly IEnumerable<OperatingCondition> _ocs;
        public IEnumerable<OperatingCondition> Ocs {
            get { return _ocs; }
        }

        public string Name {
            get { return _name; }
        }

        /// <summary>
        /// One row per bearing position and condition; rows are matched by position string and by a
        /// 1-based condition index.
        /// </summary>
        private readonly List<ReactionPointResult> _reactionPointResults = new List<ReactionPointResult>();


        /// <summary>
        /// ocIndex must be 1-based, because the table looks up column k with OcIndex == k. The
        /// position string must parse as a double, because the table sorts positions with
        /// double.Parse.
        /// </summary>
        public void AddResultRow(string bearingName, string position, double load, int ocIndex) {
            _reactionPointResults.Add(new ReactionPointResult(bearingName, position, load, ocIndex));
        }

        public BearingReactionsAllConditionsResult(DataModel dataModel, IEnumerable<OperatingCondition> ocs, string resultName, List<TextResult> textResults) {

            _dataModel = dataModel;
            _ocs = ocs;

            _name = resultName;
            _textResults = textResults;

        }

        public string GetRichTextResult() {

            // Counts the conditions rather than holding a condition Index; after the loop it is
            // the total number of load columns.
            var ocIndex = 0;
            var sb = new StringBuilder();
            sb.Append(Name + "\r\n");
            foreach (var oc in Ocs) {
                sb.Append("OPERATING CONDITION " + oc.Index + " (" + oc.Name.ToUpper() + ")\r\n");
                ocIndex++;
            }
            sb.Append("---------------------------------------------------------------------------------------------\r\n");

            sb.Append("NOTE: Position here is the bearing position shown in the property grid!\r\n\r\n");

            // Number of tables, which equals ceiling(count / 4). With 6 conditions: (6 - 2) / 4 +
            // 1 = 2. With 8 conditions: (8 - 0) / 4 + 1 = 3, then the branch below lowers it to 2.
            // With 0 conditions the result is 1, lowered to 0, so no table is written.
            var tableNum = (ocIndex - ocIndex % 4) / 4 + 1;
            if (ocIndex % 4 == 0) {
                tableNum--;
            }
            for (var t = 0; t < tableNum; t++) {

                sb.Append(" ".PadRight(22));

                sb.Append("Position".PadLeft(10));

                // realIndex is the 1-based column number within this table. Labels beyond the
                // condition count are omitted, so the last table can be narrower.
                for (var j = 1; j < 5; j++) {
                    var realIndex = t * 4 + j;
                    if (realIndex <= ocIndex) {
                        sb.Append("Load-Cond".PadLeft(14) + realIndex);
                    }
                }

                sb.AppendLine();

                sb.Append(" ".PadRight(22));
                sb.Append(UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(10));
                for (var j = 1; j < 5; j++) {
                    if (t * 4 + j <= ocIndex) {
                        sb.Append((UnitSettingMgr.GetUnitHeaderName("Forces and loads")).PadLeft(15));
                    }
                }

                sb.AppendLine();

                // Exclusive end of the condition range shown in table t. With 6 conditions, t = 1
                // gives min(8, 6) = 6, so ocNum takes 4 and 5, which are conditions 5 and 6.
                var ocMax = (t + 1) * 4 < ocIndex ? (t + 1) * 4 : ocIndex; 

                // Distinct positions are compared as strings, so "1" and "1.0" would count as two
                // positions. The query is deferred and is rebuilt for each table.
                var positions = from n in _reactionPointResults group n by n.Position into g select g.Key;



                // Sorts numerically using the current culture and throws FormatException for a
                // non-numeric position. Because the query is deferred, Count and ElementAt in the
                // loop below re-run it on every pass.
                var distinctStrings= positions.OrderBy(q=>double.Parse(q));

                for (var i = 0; i < distinctStrings.Count(); i++) {

                    var position = distinctStrings.ElementAt(i);
                    // The bearing name comes from the first row stored at this position.
                    var name = _reactionPointResults.FirstOrDefault(b => b.Position == position).Name;

                    sb.Append(SaUtilities.FormattedString(name, 22).PadRight(22));
                    sb.Append(position.PadLeft(10));

                    for (var ocNum = t * 4; ocNum < ocMax; ocNum++) {
                        // A position with no row for this condition shows a dash instead of a
                        // load.
                        var item = _reactionPointResults.FirstOrDefault(b => b.Position == position && b.OcIndex == ocNum + 1);
                        if (item == null) {
                            sb.Append("-".PadLeft(15));
                        }
                        else {
                            // The stored load is treated as newtons and converted to the display
                            // force unit.
                            sb.Append(UnitSettingMgr.GetDisplayNumber(item.Load*Force.Newton, "Forces and loads").PadLeft(15));
                        }
                    }

                    sb.AppendLine();
                }

                sb.AppendLine();
                sb.Append("TOTAL".PadRight(22));

                for (var ocNum = t * 4; ocNum < ocMax; ocNum++) {
                    // The total sums every stored row for this condition, across all positions.
                    var load = _reactionPointResults.Where(q => q.OcIndex == ocNum + 1).Sum(b => b.Load);
                    // The first total column is padded to 25 so that 22 + 25 = 47 lines up with
                    // the data rows' 22 + 10 + 15 = 47. Later columns use 15, like the data
                    // columns.
                    var padLeftCount = ocNum == t * 4 ? 25 : 15;
                    sb.Append(UnitSettingMgr.GetDisplayNumber(
                          load*Force.Newton ,
                          "Forces and loads").PadLeft(padLeftCount));
                }

                sb.AppendLine();
                sb.AppendLine();
            }


            return sb.ToString();
        }

    }

    /// <summary>
    /// A plain row record. OcIndex is 1-based, as BearingReactionsAllConditionsResult expects.
    /// </summary>
    public class ReactionPointResult {



        public ReactionPointResult(string name, string position, double load, int ocIndex){
            Name = name;
            Position = position;
            Load = load;
            OcIndex = ocIndex;
        }

        public string Name { get; set; }
        public string Position { get; set; }
        public double Load { get; set; }
        public int OcIndex { get; set; }



    }

    /// <summary>
    /// One plane's shaft state for one operating condition, stored row by row and printed as a text
    /// table with element annotations.
    /// </summary>
    public class StateOfPlaneResult {

        private readonly OperatingCondition _operatingCondition;
        private readonly string _name;

        /// <summary>
        /// Used to find the shaft element at each row's position, for descriptions and annotations.
        /// </summary>
        private readonly DataModel _dataModel;
        public List<double> Positions {
            get {
                return _positions;
            }
        }


        public List<double> Deflections {
            get {
                return _deflections;
            }
        }

        /// <summary>
        /// _descriptions through _sectionIndex are parallel lists, and AddResultRow appends one
        /// entry to each.
        /// </summary>
        private readonly List<string> _descriptions = new List<string>();

        private readonly List<double> _positions = new List<double>();
        private readonly List<double> _deflections = new List<double>();
        private readonly List<double> _slopes = new List<double>();
        private readonly List<double> _moments = new List<double>();
        private readonly List<double> _shearforces = new List<double>();
        private readonly List<double> _stresses = new List<double>();
        private List<double> _shearStresses = new List<double>();
        /// <summary>
        /// Section number per row, default 0. A change between consecutive rows adds a blank line
        /// in the open-shaft variants.
        /// </summary>
        private List<int> _sectionIndex = new List<int>();



        public StateOfPlaneResult(OperatingCondition oc, string planeName, DataModel dataModel) {
            _operatingCondition = oc;
            _name = planeName;
            _dataModel = dataModel;
        }

        /// <summary>
        /// The conversions in GetRichtTextResult read these values as mm for position and
        /// deflection, mm/m for slope, N·m for moment, N for shear force and Pa for both stresses.
        /// </summary>
        public void AddResultRow(string description, double position, double deflection, double slope,
            double moment, double shearforce, double stress, double shearStress, int sectionIndex = 0) {
            _descriptions.Add(description);
            _positions.Add(position);
            _deflections.Add(deflection);
            _slopes.Add(slope);
            _moments.Add(moment);
            _shearforces.Add(shearforce);
            _stresses.Add(stress);
            _shearStresses.Add(shearStress);
            _sectionIndex.Add(sectionIndex);
        }

        public string GetRichtTextResult() {
            var header = _name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index
                + " (" + _operatingCondition.Name.ToUpper() + ")\r\n";
            header += "---------------------------------------------------------------------------------------------\r\n";

            // Only these exact names produce the vertical-plane notes; any other name is printed
            // as the horizontal plane.
            if ((_name == "State of vertical plane") ||
                (_name == "State of vertical plane - open shaft") ||
                (_name == "State of vertical plane - shaft sections") ||
                (_name == "State of vertical plane - open shaft - shaft sections")) {
                header += "Vertical plane\r\nA positive moment turns clockwise at the forward end\r\n" +
                    "A positive shear force points upward at the forward end\r\n\r\n";
            }
            else {
                header += "Horizontal plane\r\nA positive moment turns clockwise at the forward end\r\n" +
                    "A positive shear force points aport at the forward end\r\n\r\n" ;
            }
            header += "Description".PadLeft(12) +
                    "POSITION".PadLeft(10) +
                    "DEFLECTION".PadLeft(12) +
                    "SLOPE".PadLeft(9) +
                    "MOMENT".PadLeft(10) +
                    "STRESS".PadLeft(15) +
                    "SHEAR".PadLeft(10) +
                    "SHEARSTRESS".PadLeft(15) + "\r\n";


            header += "[-]".PadLeft(12);
            header += 
                    UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(10) +
                    UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(12) +
                    UnitSettingMgr.GetUnitHeaderName("Slope").PadLeft(9) +
                    UnitSettingMgr.GetUnitHeaderName("Bending moment").PadLeft(10) +
                    UnitSettingMgr.GetUnitHeaderName("Bending stress").PadLeft(15) +
                    UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(10) +
                    UnitSettingMgr.GetUnitHeaderName("Bending stress").PadLeft(15) + "\r\n\r\n";


            // The first row is compared against -1.0.
            var positionOld = -1.0;
            int sectionIndex = 0;
            for (var i = 0; i < _descriptions.Count; i++) {

                // Takes the next row's section index and keeps the previous value on the last row.
                // It is compared further down with this row's own index to detect a section change
                // after this row.
                sectionIndex = _sectionIndex != null && i + 1 < _sectionIndex.Count ?
                                    _sectionIndex[i + 1] : sectionIndex;

                // Converts the mm value into the Quantity's plain number, which is the value the
                // shaft model's PositionFwd.Amount is compared against below.
                var positionValue = (double)(Quantity)(_positions[i] * Length.Millimeter);
                // Every row except the first is looked up 0.0001 before its position, so a row
                // lying on an element boundary resolves to the element on the lower side.
                var testPosition = i == 0 ? positionValue : positionValue - 0.0001;
                var shaftAtPosition = _dataModel.FindShaftAtPosition(testPosition);
                string shaftPositionDescription = "";
                if (shaftAtPosition != null) {
                    if (shaftAtPosition is Joint) {
                        // If the lookup hits a Joint, the lookup is repeated 0.0001 after the row
                        // position, and that element's description is used instead of the row's.
                        shaftAtPosition = _dataModel.FindShaftAtPosition(testPosition + 0.0002);
                        shaftPositionDescription = SaUtilities.FormattedString(shaftAtPosition.Description, 13);
                    }
                    else {
                        shaftPositionDescription = SaUtilities.FormattedString(_descriptions[i], 13);

                    }
                }

                var position = UnitSettingMgr.GetDisplayNumber(_positions[i] * Length.Millimeter, "Length (large)");
                var deflection = UnitSettingMgr.GetDisplayNumber(_deflections[i] * Length.Millimeter, "Length (very small)");
                var slope = UnitSettingMgr.GetDisplayNumber(_slopes[i] * Slope.MillimeterPerMeter, "Slope");
                var moment = UnitSettingMgr.GetDisplayNumber(_moments[i] * MomentOfForce.NewtonMeter, "Bending moment");

                var stress = UnitSettingMgr.GetDisplayNumber(
                    _stresses[i] * (Pressure.Pa / UnitSettingMgr.MPa) * UnitSettingMgr.MPa,
                    "Bending stress");
                
                var shearForce = UnitSettingMgr.GetDisplayNumber(_shearforces[i] * Force.Newton, "Forces and loads");
                var shearStress = UnitSettingMgr.GetDisplayNumber(
                    _shearStresses[i] * (Pressure.Pa / UnitSettingMgr.MPa) * UnitSettingMgr.MPa,"Bending stress");

                // Descriptions are cut to 12 characters to fit the column.
                header += (shaftPositionDescription.Length < 12 ? shaftPositionDescription : 
                    shaftPositionDescription.Substring(0, 12)).PadLeft(12) +
                        position.PadLeft(10) +
                        deflection.PadLeft(12) +
                        slope.PadLeft(9) +
                        moment.PadLeft(10) +
                        stress.PadLeft(15) +
                        shearForce.PadLeft(10) +
                        shearStress.PadLeft(15);

                // Annotations are added only when the element's forward position matches this row
                // within 1e-6.
                if (shaftAtPosition != null)
                {
                    if (shaftAtPosition.HasJackInCondition(_operatingCondition) &&
                        Math.Abs(shaftAtPosition.PositionFwd.Amount - positionValue) < 1e-6) {
                        header += "  Jack".PadRight(15);
                    }
                    if (shaftAtPosition.HasTempSupport(_operatingCondition) &&
                        Math.Abs(shaftAtPosition.PositionFwd.Amount - positionValue) < 1e-6) {
                        header += "  Temp-Support".PadRight(15);
                    }

                    if (shaftAtPosition.IsOpenInCondition(_operatingCondition)) {
                        if (shaftAtPosition is Flange &&
                            Math.Abs(shaftAtPosition.PositionFwd.Amount - positionValue) < 1e-6) {
                            // Rows that repeat the previous position get the open-flange note only
                            // once.
                            if (!DoubleHelper.AreEqual(_positions[i], positionOld)) {
                                header += "  Open Flange".PadRight(15);
                            }
                        }
                        else if (shaftAtPosition is ShrinkFit) {
                            var asShrinkFit = shaftAtPosition as ShrinkFit;
                            if (Math.Abs(asShrinkFit.Position.Amount + asShrinkFit.AftLength.Amount -
                                positionValue) < 1e-6) {
                               // Compares with the previous row so that the note is not repeated
                               // at a duplicated position.
                               if (!DoubleHelper.AreEqual(_positions[i], _positions[i - 1])) {
                                    header += "  Open ShrinkFit".PadRight(15);
                               }

                            }
                        }
                    }

                    var shaftSectionIndex = sectionIndex;
                    if (_sectionIndex != null && i < _sectionIndex.Count) {
                        shaftSectionIndex = _sectionIndex[i];
                    }

                    // Inserts a blank line at a section boundary, but only for the two open-shaft
                    // report names.
                    if (shaftSectionIndex != sectionIndex) {
                        if ((_name == "State of vertical plane - open shaft") ||
                            (_name == "State of vertical plane - open shaft - shaft sections")){
                            header += "\r\n";
                        }
                    }
                }
                
                header += "\r\n";
                
                // Remembered so the next row can detect a repeated position.
                positionOld = _positions[i];
            }

            return header;
        }
    }    

    /// <summary>
    /// Lists whirling natural frequencies per mode for one condition. For the reverse result it
    /// also adds a table of bearing stiffness.
    /// </summary>
    public class WhirlingResult {

        private readonly OperatingCondition _operatingCondition;
        private readonly string _name;

        private readonly List<double> _orders = new List<double>();
        private readonly List<double> _frequencies = new List<double>();
        private readonly List<double> _revolutionsPerMinute = new List<double>();

        /// <summary>
        /// The constructor replaces this list with the caller's. It is read only when the stiffness
        /// table is written.
        /// </summary>
        private readonly BindingList<Bearing> _bearingList = new BindingList<Bearing>();


        public WhirlingResult(OperatingCondition oc, string resultName, BindingList<Bearing> bearingList) {
            _operatingCondition = oc;
            _name = resultName;
            _bearingList = bearingList;

        }

        /// <summary>
        /// Appends one mode row; the three lists stay parallel.
        /// </summary>
        public void AddResultRow(double order, double frequency, double rpm) {
            _orders.Add(order);
            _frequencies.Add(frequency);
            _revolutionsPerMinute.Add(rpm);
        }

        /// <summary>
        /// Returns an empty string when there are no rows. Only the first row's order is printed,
        /// as the heading for all modes.
        /// </summary>
        public string GetRichtTextResult() {
            if (_orders.Count == 0) {
                return "";
            }
            string header = _name.ToUpper() + "\r\nOPERATING CONDITION " + _operatingCondition.Index
                + " (" + _operatingCondition.Name.ToUpper() + ")\r\n";
            header += "---------------------------------------------------------------------------------------\r\n";
            header += "ORDER: " + _orders[0] + "\r\n";

                       
            header += "MODE".PadRight(7) + "FREQUENCY".PadLeft(20) + "CRITICAL SPEED".PadLeft(20) + "\r\n";
            
            header += "".PadRight(7) + "[cpm]".PadLeft(20) + UnitSettingMgr.GetUnitHeaderName("Rotational speed").PadLeft(20) + "\r\n\r\n";
                
            for (var i = 0; i < _orders.Count; i++) {

                // Modes are numbered from 1 in the order the rows were added.
                var mode = (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Formatted with two decimals in the current culture and labelled cpm, without any
                // unit conversion.
                var frequenceRpm = _frequencies[i].ToString("F2");
                var criticalSpeedRpm = UnitSettingMgr.GetDisplayNumber(_revolutionsPerMinute[i]*RotationalSpeed.rpm,
                    "Rotational speed");
                header += mode.PadRight(7) + frequenceRpm.PadLeft(20) + criticalSpeedRpm.PadLeft(20) + "\r\n";


            }

            // Only a result with exactly this name gets the stiffness table; every other name ends
            // with two blank lines.
            if (_name == "Whirling natural frequency - reverse") {

                header += "\r\n";
                header += "\r\n";


                header += "Total bearing stiffness used in whirling calculation".ToUpper() + "\r\n";
                header += "(StiffnessLubricantFilm and StiffnessStructuralVertical are considered as connected in series)\r\n";
                header += "---------------------------------------------------------------------------------------\r\n";

                header += " ".PadRight(20);
                header += "Position".ToUpper().PadLeft(15);
                header += "Stiffness".ToUpper().PadLeft(20);

                header += "\r\n";
                header += " ".PadRight(20);
                header += UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(15) +
                           UnitSettingMgr.GetUnitHeaderName("Stiffness (pedestal)").PadLeft(20) + "\r\n";

                foreach (var item in _bearingList) {
                    TranslationalStiffness totalStiffness= new TranslationalStiffness();
                    double correction = 0;
                    double bearingPosition = 0;
                    string description = string.Empty;

                    // Bearings in a separate whirling set print one row per group, taken from the
                    // group's first bearing, using its whirling stiffness and support position. If
                    // no group is found, the row keeps zero stiffness, position 0 and an empty
                    // description.
                    if (ModelUtilities.WithSeparateWhirlingSet(item))
                    {
                        var bearingGroup = item.DataModel.FindBearingGroup(item);
                        if (bearingGroup != null)
                        {
                            if (bearingGroup.Bearings[0].Index !=item.Index) {
                                continue;
                            }
                            totalStiffness = item.StiffnessWhirling;
                            bearingPosition = item.SupportPosition.Amount;
                            description = "BearingGroup "+bearingGroup.GroupId;
                        }
                    }
                    else {
                        // The correction comes from the conditional input at the condition Index
                        // minus 1, so Index is 1-based.
                        if (item.HasConditionalInput(_operatingCondition)) {
                            correction = item.conditionalInput[_operatingCondition.Index - 1].
                                PositionReactionPointCorrection.Amount;
                        }
                        // If one stiffness is zero or negative, the other is used alone. Otherwise
                        // they are combined in series as ks·kf / (ks + kf). Example: 2e9 and 2e9
                        // N/m give 1e9 N/m.
                        if (item.StiffnessStructuralVertical.Amount <= 0) {
                            totalStiffness = item.StiffnessOilFilm;
                        }
                        else if (item.StiffnessOilFilm.Amount <= 0) {
                            totalStiffness = item.StiffnessStructuralVertical;
                        }
                        else {
                            totalStiffness = (item.StiffnessStructuralVertical.Amount * item.StiffnessOilFilm.Amount /
                                                    (item.StiffnessOilFilm.Amount + item.StiffnessStructuralVertical.Amount)
                                                   ) * TranslationalStiffness.NewtonPerMeter;
                        }
                        // The sum is printed in metres, since it is multiplied by Length.Meter
                        // below.
                        bearingPosition = item.Position.Amount + correction;
                        description = item.Description;
                    }

                    

                    header += SaUtilities.FormattedString(description, 20).
                                    PadRight(20) +

                             UnitSettingMgr.GetDisplayNumber(
                                    bearingPosition * Length.Meter,
                                    "Length (large)").PadLeft(15) +
                             UnitSettingMgr.GetDisplayNumber(
                                    totalStiffness,
                                    "Stiffness (pedestal)").PadLeft(20) + "\r\n";
                }


            }
            else {
                header += "\r\n";
                header += "\r\n";

            }
            return header;
        }

    }


}
