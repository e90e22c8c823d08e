/*
 * Collects the bearing reaction rows of one shaft alignment calculation for one operating
 * condition and turns them into an aligned text report. Callers append rows through AddResultRow,
 * possibly for several passes in a row, and add temporary support and shaft generator messages.
 * GetRichTextResult then splits the parallel lists back into passes. It looks up a matching
 * plane-state result among the shared text results to add slope columns, and prints nominal group
 * loads, totals and warnings. The result name decides which notes and columns appear.
 * GetRelativeSlope compares the shaft's slope, taken from deflections, with the slope set by the
 * bearing offsets of a bearing group.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    ///  Class to hold the result of the bearing loads proccess.
    ///  operating condition, list of bearing, list of loads, and list of positions can be accessed here.
    /// </summary>
    public class BearingReactionsResult
    {
        /// <summary>
        /// Its Index selects each bearing's conditional input as conditionalInput[Index - 1], so
        /// the code treats it as 1-based.
        /// </summary>
        private readonly OperatingCondition _operatingCondition;
        /// <summary>
        /// Name of this result for showing in text
        /// </summary>
        private readonly string _name;
        /// <summary>
        /// Supplies the bearing list whose count and order decide how the stored rows are split
        /// into passes and where pressures are found. It also carries the shaft-center reference
        /// flag.
        /// </summary>
        private readonly DataModel _dataModel;

        /// <summary>
        /// Text output for this result
        /// </summary>
        private readonly List<TextResult> _textResults;

        /// <summary>
        /// Created in the constructor with the same condition and name, and fed by
        /// AddShaftGeneratorResultRow.
        /// </summary>
        private ShaftGeneratorResult _shaftGeneratorResult;

        /// <summary>
        /// Part names passed to GetRelativeSlope. "Aft" and "Fwd" select the halves of a
        /// three-bearing group. "Total", or any other value, keeps the group's end bearings and its
        /// full extension.
        /// </summary>
        public static readonly string[] SlopePart = {"Aft", "Fwd", "Total"};

        /// <summary>
        /// The bearings from group bearings in order aft to fwd
        /// </summary>
        private List<Bearing> _bearings = new List<Bearing>();

        /// <summary>
        /// All bearings from bearing group bearings property in order from aft to fwd
        /// </summary>
        private List<Bearing> _groupBearings = new List<Bearing>();

        /// <summary>
        /// Helper lists holding the rows and the messages of this result.
        /// </summary>
        private readonly List<string> _temporarySupports = new List<string>();
        /// <summary>
        /// Finished magnetic force sentences, printed after the table unless the result is the jack
        /// calculation.
        /// </summary>
        private readonly List<string> _shaftGenerators = new List<string>();
        /// <summary>
        /// One name per row, at the same index as _bearings.
        /// </summary>
        private readonly List<string> _bearingNames = new List<string>();
        /// <summary>
        /// _positions, _loads, _offsets and _deflections get one entry for every row.
        /// _bearingLoads, _pressures and _bearingOffsets get one only for rows that have a bearing,
        /// so the two sets differ in length whenever rows such as the stator carry no bearing.
        /// </summary>
        private readonly List<double> _positions = new List<double>();
        private readonly List<double> _loads = new List<double>();
        private readonly List<double> _bearingLoads = new List<double>();
        private readonly List<double> _bearingOffsets = new List<double>();
        private readonly List<double> _offsets = new List<double>();
        private readonly List<double> _deflections = new List<double>();
        private readonly List<double> _pressures = new List<double>();

        /// <summary>
        ///  Constructor.
        /// </summary>
        public BearingReactionsResult(DataModel dataModel, OperatingCondition oc, string resultName, List<TextResult> textResults)
        {
            _dataModel = dataModel;
            _operatingCondition = oc;
            _name = resultName;
            _textResults = textResults;
            // The shaft generator rows share this result's condition and name.
            _shaftGeneratorResult = new ShaftGeneratorResult(oc, resultName);
        }

        /// <summary>
        /// Offsets in mm for all bearings
        /// </summary>
        public List<double> BearingOffsets
        {
            // Holds only rows that have a bearing, unlike Offsets, which holds every row.
            get { return _bearingOffsets; }
        }

        /// <summary>
        ///  The forces in Newton of all bearings and reaction points
        /// </summary>
        public List<double> BearingLoads
        {
            // One entry per bearing row per pass, in the order added. GetRichTextResult divides
            // its count by the model's bearing count to get the number of passes.
            get { return _bearingLoads; }
        }

        /// <summary>
        /// The bearings from group bearings in order aft to fwd
        /// </summary>
        public List<Bearing> Bearings
        {
            // Holds one entry per row, with null for rows that are not bearings; the report uses
            // that null to tell bearings from other points.
            get { return _bearings; }
        }

        /// <summary>
        /// All bearings from bearing group bearings property in order from aft to fwd
        /// </summary>
        public List<Bearing> GroupBearings
        {
            get { return _groupBearings; }
        }

        /// <summary>
        ///   The operating condition for this result
        /// </summary>
        public OperatingCondition OperatingCondition
        {
            get { return _operatingCondition; }
        }

        ///<summary>
        /// Units is Newtons
        ///</summary>
        public List<double> Loads
        {
            // Includes rows without a bearing; the report sums all of them for the TOTAL line of
            // each pass.
            get { return _loads; }
        }

        ///<summary>
        /// Units is mm
        ///</summary>
        public List<double> Positions
        {
            get { return _positions; }
        }

        /// <summary>
        /// The name of this result for displaying in text result
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Offset position in mm for the bearings and in same order as Positions and Loads
        /// </summary>
        public List<double> Offsets
        {
            // Indexed like Positions and Loads, one entry per row.
            get { return _offsets; }
        }

        public ShaftGeneratorResult ShaftGeneratorResult
        {
            // Rows reach this object only through AddShaftGeneratorResultRow.
            get { return _shaftGeneratorResult; }
        }

        /// <summary>
        ///  Add a row of data for a certain bearing.
        /// </summary>
        /// <param name="bearing">The bearing</param>
        /// <param name="bearingName">The bearing names.  it could be bearing or shaft alignment point</param>
        /// <param name="position">The position of bearing in mm</param>
        /// <param name="load">The load in Newton</param>
        /// <param name="offset">The offset af the bearing</param>
        /// <param name="deflection">The deflection of the bearing</param>
        public void AddResultRow(Bearing bearing, string bearingName, double position, double load, double offset, double deflection)
        {
            // Every per-row list is appended in the same call, so index k means the same row in
            // each. The report's index arithmetic depends on that.
            _bearings.Add(bearing);
            _bearingNames.Add(bearingName);
            _positions.Add(position);

            _loads.Add(load);
            _offsets.Add(offset);
            _deflections.Add(deflection);

            // Only real bearings get a pressure, so these lists stay keyed to the model's
            // bearings, not to rows.
            if (bearing != null)
            {
                _bearingLoads.Add(load);
                // Pressure in pascals is the load in newtons over the projected area in square
                // meters. For example, 100000 N over 0.05 m² gives 2,000,000 Pa.
                double projectedAreaSquareMeter = bearing.AreaProjected.ConvertTo(Area.MeterSquared);
                double tPressure = load / projectedAreaSquareMeter;
                _pressures.Add(tPressure);

                _bearingOffsets.Add(offset);
            }
        }

        public void AddShaftGeneratorResultRow(double position, double magneticStiffness, double balanceOffset, 
                        double deflection, double eccentricity, double magneticForce)
        {
            // Passed straight on; nothing is kept in this class's lists.
            _shaftGeneratorResult.AddResultRow(position, magneticStiffness, balanceOffset, deflection, eccentricity, magneticForce);
        }

        public void AddTemporarySupportInformation(int index, double position, double load)
        {
            // Position comes in millimeters and load in newtons. The unit setting manager converts
            // them to the display units of the named categories, and the same category names
            // supply the unit labels in the sentence.
            string positionString = UnitSettingMgr.GetDisplayNumber(position * Length.Millimeter, "Length (large)");
            string loadString = UnitSettingMgr.GetDisplayNumber(load * Force.Newton, "Forces and loads");
            // The index is formatted with the invariant culture, while the measured values use the
            // unit manager's display format.
            string tempString = "Temp support " + index.ToString(CultureInfo.InvariantCulture) + " at position " + 
                    positionString + " " + UnitSettingMgr.GetUnitHeaderName("Length (large)") + " has a load of " 
                    + loadString + " " + UnitSettingMgr.GetUnitHeaderName("Forces and loads");

            _temporarySupports.Add(tempString);
        }

        public void AddShaftGeneratorInformation(double position, double load)
        {
            string positionString = UnitSettingMgr.GetDisplayNumber(position * Length.Millimeter, "Length (large)");
            string loadString = UnitSettingMgr.GetDisplayNumber(load * Force.Newton, "Forces and loads");

            // Direction follows the sign of the load: a positive load reads as upwards, and zero
            // or negative as downwards.
            string tempString = load > 0 ? "(Upwards)" : "(Downwards)";

            // In the horizontal result the same sign means port for positive and starboard
            // otherwise.
            if (_name == "Bearing reactions in horizontal")
            {
                tempString = load > 0 ? "(Port side)" : "(Starboard side)";
            }
            

            string str = "The rotor at position " + positionString + " " + UnitSettingMgr.GetUnitHeaderName("Length (large)") + " has a magnetic force of "
                    + loadString + " " + UnitSettingMgr.GetUnitHeaderName("Forces and loads") + " " + tempString;

            // Stored as finished text, so later changes to unit settings do not change it.
            _shaftGenerators.Add(str);
        }

        /// <summary>
        /// Returns the result formatted in aligned fields as rich text with dashes as line separators.
        /// </summary>
        public string GetRichTextResult()
        {
            // A non-null plane state is what turns on the Slope column in both header rows and in
            // the bearing rows.
            StateOfPlaneResult spr = null;
            string targetString = string.Empty;

            // Maps each vertical result name to the name of its plane-state text result. For any
            // other name the target stays string.Empty.
            if (_name == "Bearing reactions in vertical")
            {
                targetString = "State of vertical plane";
            }
            else if (_name == "Bearing reactions in vertical - open shaft")
            {
                targetString = "State of vertical plane - open shaft";
            }
            else if (_name == "Bearing reactions in vertical - optimization")
            {
                targetString = "State of vertical plane - optimization";
            }

            // The loop does not break, so if several entries match, the last one is used.
            foreach (TextResult tr in _textResults)
            {
                if (tr.ResultName == targetString)
                {
                    /* In jack calculation there is no need of deformation */
                    if (_name == "Bearing reactions in vertical - with jack")
                        continue;

                    // The "as" cast leaves spr null when the matching entry holds some other
                    // object.
                    spr = tr.ResultObject as StateOfPlaneResult;
                }
            }

            var sb = new StringBuilder();
            // Title line built from the result name and the operating condition's index and name,
            // both in upper case.
            sb.Append(Name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index + " (" +
                      _operatingCondition.Name.ToUpper() + ")\r\n");
            sb.Append("---------------------------------------------------------------------------------------------\r\n");

            // The note appears for every result except the horizontal one, because the
            // shaft-center reference concerns vertical offset.
            if (_dataModel != null && _dataModel.UseShaftCenterAsBearingVerticalOffsetRef &&
                _name != "Bearing reactions in horizontal")
            {
                sb.AppendLine("NOTE: Shaft center is used as reference point for bearing vertical offset (OffsetVertical)");
                sb.AppendLine();
            }


            // The column descriptions differ by result name; only the plain and open-shaft
            // vertical results describe the Slope column.
            if (_name == "Bearing reactions in vertical - optimization")
            {
                sb.AppendLine("Description of columns:\r\n");
                sb.AppendLine("Offset:     Showing the influence of optimized offset, thermal expansion, hull deflection");
                sb.AppendLine("            and vertical offset correction");
                sb.AppendLine("Deflection: Showing the deformation of the shaft");
                sb.AppendLine();
            }

            if (_name == "Bearing reactions in vertical" || _name == "Bearing reactions in vertical - open shaft")
            {
                sb.AppendLine("Description of columns:\r\n");
                sb.AppendLine("Offset:     Showing the influence of initial offset, thermal expansion, hull deflection");
                sb.AppendLine("            and vertical offset correction");
                sb.AppendLine("Deflection: Showing the deformation of the shaft");
                sb.AppendLine("Slope:      Showing the relative nominal slope between shaft and unloaded bearing");
                sb.AppendLine();
            }


            // The jack result prints this remark unless its operating condition asks for a 2D
            // alignment in the jack calculation.
            if (_name == "Bearing reactions in vertical - with jack" && !_operatingCondition.Is2DShaftAlignmentWhenCalculatingJack)
            {
                sb.Append("Horizontal loads, horizontal bearing offsets and thermal expansions are disregarded \r\nin the jacking calculation.\r\n");
                sb.AppendLine();
            }


            if (_name == "Bearing reactions in horizontal")
            {
                sb.AppendLine("Description of columns:\r\n");
                sb.AppendLine("Offset:     Showing the influence of initial offset and thermal expansion");
                sb.AppendLine("Deflection: Showing the deformation of the shaft");
                sb.AppendLine();
            }

            //Padding the header spaces, look at http://www.dotnetperls.com/string-format for help if needed 
            sb.Append(" ".PadRight(22));
            // Column widths are 22 for the name, 8 for position, 15 for load, and 12 each for
            // pressure, offset, deflection and slope. The Nominal and TOTAL rows rely on these
            // widths.
            sb.Append("Position".PadLeft(8));

            sb.Append("Load".PadLeft(15));

            sb.Append("Pressure".PadLeft(12));


            sb.Append("Offset".PadLeft(12));

            // The same four names gate the deflection value in each row, so the header test and
            // the row test must stay in step.
            if (_name == "Bearing reactions in vertical" || _name == "Bearing reactions in horizontal" || 
                _name == "Bearing reactions in vertical - open shaft" || _name == "Bearing reactions in vertical - optimization")
            {
                sb.Append("Deflection".PadLeft(12));
                
            }
            if (spr != null)
            {
                sb.Append("Slope".PadLeft(12));
            }
            sb.AppendLine();

            // The second header row shows unit names in the same widths as the column titles
            // above.
            sb.Append(" ".PadRight(22));
            sb.Append(UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(8));

            sb.Append(UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(15));

            sb.Append(UnitSettingMgr.GetUnitHeaderName("Pressure").PadLeft(12));


            sb.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(12));

            if (_name == "Bearing reactions in vertical" || _name == "Bearing reactions in horizontal"  ||
                _name == "Bearing reactions in vertical - open shaft" || _name == "Bearing reactions in vertical - optimization")
            {
                sb.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(12));
                
            }
            if (spr != null)
            {
                sb.Append(UnitSettingMgr.GetUnitHeaderName("Slope").PadLeft(12));
            }
            sb.AppendLine();
            sb.AppendLine();

            // Splits the stored rows into passes. For example, with 4 model bearings and two
            // passes of 6 rows each (4 bearings plus 2 other points), _bearingLoads has 8 entries,
            // so there are 2 passes. _bearings has 12 entries, so each pass has 6 rows. This needs
            // at least one model bearing and the same row count in every pass.
            int numBearings = _dataModel.Bearings.Count;
            int numCalculations = _bearingLoads.Count / numBearings;
            List<String> warnings = new List<string>();

            for (int i = 0; i < numCalculations; i++)
            {
                // Shaft deflections at the aft and fwd ends of the current bearing, and at the aft and middle
                // bearings of a bearing group. Used to calculate the slopes.
                double shaftAftDeflection = 0, shaftFwdDeflection = 0, aftBgDeflect = 0, midBgDeflect = 0;

                // Rows per pass. Row j of pass i sits at index i * maxRowsPerBearingLoadCalc + j
                // in every per-row list.
                int maxRowsPerBearingLoadCalc = _bearings.Count / numCalculations;
                bool printblankline = false;
                for (int j = 0; j < maxRowsPerBearingLoadCalc; j++)
                {
                    var bearing = _bearings[i * maxRowsPerBearingLoadCalc + j];
                    // Set after a Nominal line, so one blank line separates a group summary from
                    // the next grouped bearing.
                    if (printblankline)
                    {
                        if (bearing != null && bearing.Group > 0)
                        {
                            sb.AppendLine();
                            printblankline = false;
                        }
                    }
                    // The bearing name is formatted to the 22-character name column and padded so
                    // the numeric columns line up.
                    sb.Append(SaUtilities.FormattedString(_bearingNames[i * maxRowsPerBearingLoadCalc + j], 22).PadRight(22));

                    sb.Append(UnitSettingMgr.GetDisplayNumber(_positions[i * maxRowsPerBearingLoadCalc + j] * Length.Millimeter, "Length (large)").PadLeft(8));

                    sb.Append(UnitSettingMgr.GetDisplayNumber(_loads[i * maxRowsPerBearingLoadCalc + j] * Force.Newton, "Forces and loads").PadLeft(15));

                    if (bearing != null)
                    {
                        // Pressures are stored per model bearing, so the row index cannot be used.
                        // The bearing's position in the model list is offset by the pass instead:
                        // pass i starts at i * numBearings. This assumes each pass added its
                        // bearings in model order.
                        int index = _dataModel.Bearings.IndexOf(bearing);
                        sb.Append(UnitSettingMgr.GetDisplayNumber(_pressures[i * numBearings + index] * Pressure.Pa, "Pressure").PadLeft(12));
                        
                    }
                    else
                    {
                        // Warn when the rotor has a load from the stator.
                        if (_bearingNames[i * maxRowsPerBearingLoadCalc + j] == "Stator" && Math.Abs(_loads[i * maxRowsPerBearingLoadCalc + j]) > 1e-06)
                        {
                            // A stator row with a load above 1e-06 N means the rotor touches the
                            // stator. The warning is collected and printed after all passes.
                            string strPosition = UnitSettingMgr.GetDisplayString(_positions[i * maxRowsPerBearingLoadCalc + j] * Length.Millimeter, "Length (large)", true, false);
                            warnings.Add("Warning: The rotor at position of " + strPosition + " has reached the stator.");
                        }

                        // Rows without a bearing show a dash in the Pressure column.
                        sb.Append("-".PadLeft(12));
                    }

                    // Offsets is the same list as _offsets, read through its property.
                    sb.Append(UnitSettingMgr.GetDisplayNumber(Offsets[i * maxRowsPerBearingLoadCalc + j] * Length.Millimeter, "Length (very small)").PadLeft(12));

                    if (_name == "Bearing reactions in vertical" || _name == "Bearing reactions in horizontal" ||
                        _name == "Bearing reactions in vertical - open shaft" || _name == "Bearing reactions in vertical - optimization")
                    {
                        sb.Append(UnitSettingMgr.GetDisplayNumber(_deflections[i * maxRowsPerBearingLoadCalc + j] * Length.Millimeter, "Length (very small)").PadLeft(12));
                        
                    }
                    // Rows without a bearing get a dash in the Slope column. Bearing rows
                    // interpolate the shaft deflection at both bearing ends from the plane-state
                    // curve.
                    if (spr != null)
                    {
                        if (bearing == null)
                        {
                            sb.Append("-".PadLeft(12));
                        }
                        else
                        {
                            // Find the shaft deflection at the aft and fwd ends of the current bearing using linear interpolation

                            // Shaft position at the aft end of the bearing
                            double aftEndPosition = (bearing.Position - bearing.AftExtension).Amount;
                            int aftIndex1 = -1;
                            int aftIndex2 = spr.Positions.Count;

                            // An aft end at or before the shaft start takes the first deflection
                            // point directly.
                            if (aftEndPosition <= 0) // Shaft position less than or equal the open end.
                            {
                                aftIndex1 = 0;
                                aftIndex2 = 0;
                            }
                            else if (aftEndPosition >= spr.Positions[spr.Positions.Count - 1] / 1000) // Shaft position more than or equal the free end.
                            {
                                aftIndex1 = spr.Positions.Count - 1;
                                aftIndex2 = spr.Positions.Count - 1;
                            }
                            else
                            {
                                // Finds the first curve point at or beyond the aft end. The
                                // bracketing pair is that point and the one before it.
                                for (int index = 0; index < spr.Positions.Count; index++) // Check if it is in the middle.
                                {
                                    if (spr.Positions[index] / 1000 >= aftEndPosition)
                                    {
                                        aftIndex2 = index;
                                        if (index == 0)
                                        {
                                            aftIndex1 = 0;
                                            break;
                                        }
                                        aftIndex1 = index - 1;
                                        break;
                                    }
                                }
                            }
                            // Linear interpolation between the bracketing points. For example,
                            // with points at 0.5 m and 1.0 m, deflections -0.1 and -0.3, and the
                            // aft end at 0.75 m, the result is -0.1 + (-0.2)(0.25/0.5) = -0.2.
                            if (aftIndex1 == aftIndex2)
                            {
                                shaftAftDeflection = spr.Deflections[aftIndex1]; // Same indexes.
                            }
                            else
                            {
                                double aftDeformation = spr.Deflections[aftIndex1];
                                double fwdDeformation = spr.Deflections[aftIndex2];
                                double aftPosition = spr.Positions[aftIndex1] / 1000;
                                double fwdPosition = spr.Positions[aftIndex2] / 1000;
                                shaftAftDeflection = (aftDeformation + (fwdDeformation - aftDeformation) * (aftEndPosition - aftPosition) / (fwdPosition - aftPosition));
                            }

                            // Shaft position at the fwd end of the bearing
                            double fwdEndPosition = (bearing.Position + bearing.FwdExtension).Amount;
                            // Found the same way as the aft end, from the bearing position plus
                            // its forward extension.
                            int fwdIndex1 = -1;
                            int fwdIndex2 = spr.Positions.Count;

                            // There is no separate start-of-shaft branch here. A forward end at or
                            // before the first point is matched by index 0, which sets both
                            // indexes to 0.
                            if (fwdEndPosition >= spr.Positions[spr.Positions.Count - 1] / 1000) // Shaft position more than or equal the free end.
                            {
                                fwdIndex1 = spr.Positions.Count - 1;
                                fwdIndex2 = spr.Positions.Count - 1;
                            }
                            else
                            {
                                for (int index = 0; index < spr.Positions.Count; index++) // Check if it is in the middle.
                                {
                                    if (spr.Positions[index] / 1000 >= fwdEndPosition)
                                    {
                                        fwdIndex2 = index;
                                        if (index == 0)
                                        {
                                            fwdIndex1 = 0;
                                            break;
                                        }
                                        fwdIndex1 = index - 1;
                                        break;
                                    }
                                }
                            }
                            // Same interpolation as for the aft end, using the forward bracketing
                            // points.
                            if (fwdIndex1 == fwdIndex2)
                            {
                                shaftFwdDeflection = spr.Deflections[fwdIndex1]; // Same indexes.
                            }
                            else
                            {
                                double aftDeformation = spr.Deflections[fwdIndex1];
                                double fwdDeformation = spr.Deflections[fwdIndex2];
                                double aftPosition = spr.Positions[fwdIndex1] / 1000;
                                double fwdPosition = spr.Positions[fwdIndex2] / 1000;
                                shaftFwdDeflection = (aftDeformation + (fwdDeformation - aftDeformation) *
                                    (fwdEndPosition - aftPosition) / (fwdPosition - aftPosition));
                            }

                            // Find slope of the shaft over the bearing length
                            double diffSlope = (shaftFwdDeflection - shaftAftDeflection) / bearing.Extension.Amount;

                            // Bearing group of 3 bearings: slopes of the aft and fwd parts of the group.
                            if (bearing.Group != 0)
                            {
                                // In a group of three, the first bearing prints no slope, the
                                // middle prints the aft-part slope and the last prints the
                                // fwd-part slope. Groups of other sizes print no per-bearing slope
                                // and get only the group total.
                                BearingGroup bg1 = _dataModel.FindBearingGroup(bearing);
                                if (bg1.Bearings.Count == 3)
                                {
                                    if (bg1.Bearings[0].Index == bearing.Index)
                                    {
                                        // The first bearing's aft-end deflection serves as the
                                        // group's aft reference. It is also a fallback middle
                                        // value in case no curve point matches the middle bearing.
                                        midBgDeflect = aftBgDeflect = shaftAftDeflection;
                                    }
                                    if (bg1.Bearings[1].Index == bearing.Index) // Middle bearing group has a different treatment.
                                    {
                                        /* This is the middle bearing of bearings group to get relative slope */
                                        for (int index = 0; index < spr.Positions.Count; index++)
                                        {
                                            // The middle bearing's deflection is read at its
                                            // reaction point: its position in millimeters plus any
                                            // reaction point correction for this operating
                                            // condition.
                                            double tempPosition = bearing.Position.ConvertTo(Length.Millimeter);

                                            if (bearing.HasConditionalInput(this.OperatingCondition))
                                            {
                                                tempPosition += bearing.conditionalInput[this.OperatingCondition.Index - 1].PositionReactionPointCorrection.ConvertTo(Length.Millimeter);   
                                            }

                                            // Takes the curve point that SaUtilities.IsValueEqual
                                            // finds within a tolerance argument of 0.1 of the
                                            // reaction point.
                                            if (SaUtilities.IsValueEqual(spr.Positions[index], tempPosition, 0.1))
                                            {
                                                midBgDeflect = spr.Deflections[index];
                                                break;
                                            }
                                        }
                                        // The aft part runs from the group's aft end to the middle
                                        // reaction point. A NaN result leaves the column empty.
                                        diffSlope = GetRelativeSlope(bg1, aftBgDeflect, midBgDeflect, SlopePart[0]);
                                        if (!Double.IsNaN(diffSlope))
                                        {
                                            sb.Append(UnitSettingMgr.GetDisplayNumber(Math.Abs(diffSlope) * Slope.MillimeterPerMeter, "Slope").PadLeft(12));
                                        }
                                    }
                                    else if (bg1.Bearings[bg1.Bearings.Count - 1].Index == bearing.Index)
                                    {
                                        // The fwd part runs from the middle reaction point to this
                                        // last bearing's forward end.
                                        diffSlope = GetRelativeSlope(bg1, midBgDeflect, shaftFwdDeflection, SlopePart[1]);
                                        sb.Append(UnitSettingMgr.GetDisplayNumber(Math.Abs(diffSlope) * Slope.MillimeterPerMeter, "Slope").PadLeft(12));
                                    }
                                }
                            }
                            else
                            {
                                sb.Append(UnitSettingMgr.GetDisplayNumber(Math.Abs(diffSlope) * Slope.MillimeterPerMeter, "Slope").PadLeft(12));
                            }
                        }
                    }
                    // This runs for every grouped row, whether or not a Slope column is shown, so
                    // the group reference and the Nominal row stay available.
                    if (bearing != null && bearing.Group != 0)
                    {
                        BearingGroup bg = _dataModel.FindBearingGroup(bearing);
                        // Any group size records the aft-end deflection of its first bearing here,
                        // for the total slope printed at the group's end.
                        if (bg.Bearings[0].Index == bearing.Index)
                        {
                            aftBgDeflect = shaftAftDeflection;
                        }

                        // Only do this after processing last group bearing.
                        if (j == maxRowsPerBearingLoadCalc - 1 || _bearings[i * maxRowsPerBearingLoadCalc + j + 1] == null ||
                            _bearings[i*maxRowsPerBearingLoadCalc + j + 1].Group != bearing.Group)
                        {
                            // The Nominal row appears when a plane state was found, or for the
                            // jack and horizontal results.
                            if (spr != null || _name == "Bearing reactions in vertical - with jack" || _name == "Bearing reactions in horizontal")
                            {
                                /*
                                    Nominal. Add up bearing loads to get group load and
                                    divide by projected area for group to get nominal pressure.
                                */

                                double totalLoad = 0;
                                foreach (var groupBearing in bg.Bearings)
                                {
                                    // Reads the group's loads by bearing Index rather than by row,
                                    // so Index must be 1-based and follow the model order of each
                                    // pass.
                                    var resultIndex = groupBearing.Index - 1;
                                    // The group total reads _bearingLoads by bearing index, so it
                                    // expects 1-based bearing indexes that match the order in
                                    // which each pass added its bearings; each pass starts
                                    // numBearings loads after the previous one.
                                    totalLoad += _bearingLoads[i * numBearings + resultIndex];
                                }
                                double groupProjectedArea = bg.AreaProjected.ConvertTo(Area.MeterSquared);
                                // Nominal pressure is the group's total load over the group's
                                // projected area, in pascals.
                                double tNominalPressure = totalLoad / groupProjectedArea;

                                sb.AppendLine();
                                sb.Append("Nominal".PadRight(22));
                                // Padding 23 after the 22-wide label ends the load at column 45.
                                // That matches the Load column, which ends at 22 + 8 + 15.
                                sb.Append(UnitSettingMgr.GetDisplayNumber(totalLoad * Force.Newton, "Forces and loads").PadLeft(23));
                                sb.Append(UnitSettingMgr.GetDisplayNumber(tNominalPressure * Pressure.Pa, "Pressure").PadLeft(12));
                                
                                printblankline = true;
                            }
                            // The total slope compares the whole group, from the first bearing's
                            // aft end to the last bearing's forward end.
                            if (spr != null && bg.Bearings.Count >= 2)
                            {
                                // Aft + Fwd
                                var diffSlope = GetRelativeSlope(bg, aftBgDeflect, shaftFwdDeflection, SlopePart[2]);

                                sb.Append(UnitSettingMgr.GetDisplayNumber(Math.Abs(diffSlope) * Slope.MillimeterPerMeter, "Slope").PadLeft(36)); /* 14+22 */
                            }
                            sb.AppendLine();

                        }
                    }
                    sb.AppendLine();
                }


                // The total adds every row of the pass, including rows that are not bearings, such
                // as the stator.
                double totLoad = 0;
                for (int j = 0; j < maxRowsPerBearingLoadCalc; j++)
                {
                    double load = _loads[i * maxRowsPerBearingLoadCalc + j];
                    totLoad = totLoad + load;
                }
                sb.AppendLine();
                sb.Append("TOTAL".PadRight(22));

                sb.Append(UnitSettingMgr.GetDisplayNumber(totLoad * Force.Newton, "Forces and loads").PadLeft(23));

                
                sb.AppendLine();
                sb.AppendLine();
            }

            // The jack result leaves out stator warnings, shaft generator forces and temporary
            // supports.
            if (_name != "Bearing reactions in vertical - with jack")
            {
                if (warnings != null && warnings.Count > 0)
                {
                    sb.AppendLine();
                    foreach (string warningStr in warnings)
                    {
                        sb.AppendLine(warningStr);
                    }
                }

                if (_shaftGenerators != null && _shaftGenerators.Count > 0)
                {
                    sb.AppendLine();
                    foreach (string str in _shaftGenerators)
                    {
                        sb.AppendLine(str);
                    }

                }

                if (_temporarySupports != null && _temporarySupports.Count > 0)
                {
                    sb.AppendLine();
                    foreach (string str in _temporarySupports)
                    {
                        sb.AppendLine(str);
                    }

                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the absolute difference in mm/m between the slope of the bearing offsets and the
        /// slope of the shaft deflections. Offsets and positions use millimeters, and lengths use
        /// meters.
        /// </summary>
        private double GetRelativeSlope(BearingGroup bg, double shaftAftDeflection,
                                                double shaftFwdDeflection, string slopePart)
        {
            if (bg.Bearings.Count < 1)
            {
                return 0;
            }
            // The middle is the group's second bearing. For groups of three or more, the aft and
            // fwd parts use it as one end.
            Bearing middle = bg.Bearings[1];
            bool isTwoBearing = (bg.Bearings.Count == 2);
            Bearing aft = bg.Bearings[0];
            Bearing fwd = bg.Bearings[bg.Bearings.Count - 1];
            // Defaults to the full group extension, which is the length used for the total slope.
            double length = bg.Extension.ConvertTo(Length.Meter);

            if (!isTwoBearing) /* multiple bearing slope */
            {
                double posit = 0;
                if (middle.HasConditionalInput(this.OperatingCondition))
                {
                    // The middle's reaction point correction moves the split point between the aft
                    // and fwd parts.
                    posit = middle.conditionalInput[this.OperatingCondition.Index - 1].PositionReactionPointCorrection.ConvertTo(Length.Meter);
                }

                // For the aft part, the length runs from the first bearing's aft end to the middle
                // bearing's reaction point. For example, with the first bearing at 10 m, the
                // middle at 11 m, AftExtension 0.4 m and no correction, the length is 1.4 m.
                if (slopePart == SlopePart[0])
                {
                    fwd = middle;
                    length = (((fwd.Position - aft.Position) +
                                         aft.AftExtension).ConvertTo(Length.Meter) + posit);
                }

                // For the fwd part, the length runs from the middle reaction point to the last
                // bearing's forward end, so the correction is subtracted.
                if (slopePart == SlopePart[1])
                {
                    aft = middle;
                    length = (((fwd.Position - aft.Position) +
                                         fwd.FwdExtension).ConvertTo(Length.Meter) - posit);
                }
            }

            // Get the correct offset(s), which may depend on OC
            double aftOffsetVert = 0;
            double fwdOffsetVert = 0;
            double aftPosCorrectionRPoint = 0;
            double fwdPosCorrectionRPoint = 0;
            double aftWear = 0;
            double fwdWear = 0;

            // Condition-dependent inputs add vertical offset correction, hull deflection and
            // vertical thermal expansion to each end bearing's offset. They also shift its
            // reaction point and supply wear.
            if (aft.HasConditionalInput(this.OperatingCondition))
            {
                ConditionDependentPropertiesBearing prop =
                    aft.conditionalInput[this.OperatingCondition.Index - 1];
                aftOffsetVert = prop.VerticalOffsetCorrection.ConvertTo(Length.Millimeter)
                                + prop.HullDeflection.ConvertTo(Length.Millimeter)
                                + prop.ThermalExpansionVertical.ConvertTo(Length.Millimeter);
                aftPosCorrectionRPoint = prop.PositionReactionPointCorrection.ConvertTo(Length.Millimeter);
                aftWear = prop.Wear.ConvertTo(Length.Millimeter);
            }

            if (fwd.HasConditionalInput(this.OperatingCondition))
            {
                ConditionDependentPropertiesBearing prop =
                    fwd.conditionalInput[this.OperatingCondition.Index - 1];
                fwdOffsetVert = prop.VerticalOffsetCorrection.ConvertTo(Length.Millimeter)
                                                + prop.HullDeflection.ConvertTo(Length.Millimeter)
                                                + prop.ThermalExpansionVertical.ConvertTo(Length.Millimeter);
                fwdPosCorrectionRPoint = prop.PositionReactionPointCorrection.ConvertTo(Length.Millimeter);
                fwdWear = prop.Wear.ConvertTo(Length.Millimeter);
            }

            // Half the clearance lowers the bearing surface relative to its offset. It is zeroed
            // when the shaft center is the vertical offset reference.
            var aftBearingClearance = 0.5 * aft.Clearance.ConvertTo(Length.Millimeter);
            var fwdBearingClearance = 0.5 * fwd.Clearance.ConvertTo(Length.Millimeter);
            if (_dataModel != null && _dataModel.UseShaftCenterAsBearingVerticalOffsetRef)
            {
                aftBearingClearance = 0;
                fwdBearingClearance = 0;
            }

            // Half the wear is added in both cases, so wear always lowers the effective offset.
            aftBearingClearance = aftBearingClearance + 0.5 * aftWear;
            fwdBearingClearance = fwdBearingClearance + 0.5 * fwdWear;

            var aftOffset = aft.OffsetVertical.ConvertTo(Length.Millimeter) + aftOffsetVert - aftBearingClearance;
            var fwdOffset = fwd.OffsetVertical.ConvertTo(Length.Millimeter) + fwdOffsetVert - fwdBearingClearance;

            var aftShaftPosition = aft.Position.ConvertTo(Length.Millimeter) + aftPosCorrectionRPoint;
            var fwdShaftPosition = fwd.Position.ConvertTo(Length.Millimeter) + fwdPosCorrectionRPoint;

            // For example, offsets 0.2 and 0.5 mm at 10000 and 12000 mm give 0.3 / 2 = 0.15 mm/m.
            // Shaft deflections -0.1 and 0.2 mm over a 2 m length also give 0.15, so the result is
            // 0.
            double diffSlope = (fwdOffset - aftOffset) / ((fwdShaftPosition - aftShaftPosition) / 1000);
            double relativeSlpoe = (shaftFwdDeflection - shaftAftDeflection) / length;

            // The absolute value makes the direction of the misalignment irrelevant; the caller
            // prints only its size.
            return Math.Abs(diffSlope - relativeSlpoe);
        }
    }
}
