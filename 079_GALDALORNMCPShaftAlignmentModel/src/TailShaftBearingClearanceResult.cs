/*
 * Gathers bearing clearance results for one operating condition row by row into thirteen parallel
 * lists and renders them as a fixed-width plain-text report. AddResultRow appends one value to
 * each list, so index i across all lists describes one bearing; GetRichTextResult reads them back
 * by that shared index. Numbers are stored as plain doubles in metres and newtons and converted to
 * the chosen display units only while formatting. The constructor flag changes both a note in the
 * report and which bottom-clearance formula is printed.
 */
using System.Collections.Generic;
using System.Text;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;


namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class TailShaftBearingClearanceResult
    {
        /// <summary>
        /// Row columns; all lists must hold the same number of entries, because the report indexes
        /// every one of them up to _description.Count.
        /// </summary>
        private readonly List<string> _description = new List<string>();
        private readonly List<double> _position = new List<double>();
        private readonly List<double> _clearance = new List<double>();
        private readonly List<double> _offsetHorizontal = new List<double>();
        private readonly List<double> _offsetVertical = new List<double>();
        private readonly List<double> _floadVertical = new List<double>();
        private readonly List<double> _floadHorizontal = new List<double>();
        private readonly List<double> _defVertical = new List<double>();
        private readonly List<double> _defHorizontal = new List<double>();
        private readonly List<double> _clearanceBottom = new List<double>();
        private readonly List<double> _clearanceTop = new List<double>();
        private readonly List<double> _clearancePort = new List<double>();
        private readonly List<double> _clearanceStarboard = new List<double>();

        private readonly OperatingCondition _operatingCondition;
        private readonly string _name;
        /// <summary>
        /// When true, the report notes that vertical offsets are measured from the shaft center and
        /// prints the wear-based bottom clearance formula instead of the half-clearance one.
        /// </summary>
        private readonly bool _verticalOffsetRefShaftCenter;

        /// <summary>
        /// refShaftCenter only changes the report text; it has no effect on the stored numbers.
        /// </summary>
        public TailShaftBearingClearanceResult(OperatingCondition oc, string resultName, bool refShaftCenter)
        {
            _operatingCondition = oc;
            _name = resultName;
            _verticalOffsetRefShaftCenter = refShaftCenter;
        }

        /// <summary>
        /// Parameters come in a different order from the field declarations (vertical offset before
        /// horizontal), so callers must follow this signature; each call adds exactly one entry to
        /// all thirteen lists.
        /// </summary>
        public void AddResultRow(string description, double position, double clearance, double offsetVertical,
            double offsetHorizontal, double floadVertical, double floadHorizontal, double defVertical,
            double defHorizontal, double clearanceBottom, double clearanceTop, double clearancePort, double clearanceStardboard)
        {
            _description.Add(description);
            _position.Add(position);
            _clearance.Add(clearance);
            _offsetVertical.Add(offsetVertical);
            _offsetHorizontal.Add(offsetHorizontal);
            _floadVertical.Add(floadVertical);
            _floadHorizontal.Add(floadHorizontal);
            _defVertical.Add(defVertical);
            _defHorizontal.Add(defHorizontal);
            _clearanceBottom.Add(clearanceBottom);
            _clearanceTop.Add(clearanceTop);
            _clearancePort.Add(clearancePort);
            _clearanceStarboard.Add(clearanceStardboard);
        }

        /// <summary>
        /// Builds the report as one string: a title line, an optional reference note, then either a
        /// not-applicable message or the legend, the clearance formulas and two tables, vertical
        /// plane first. When isResultNotRelevant is true no stored row is printed.
        /// </summary>
        public string GetRichTextResult(bool isResultNotRelevant)
        {
            var bc = new StringBuilder();
            // Both names are upper-cased; for index 2 named Laden the title ends with OPERATING
            // CONDITION 2 (LADEN).
            bc.AppendLine(_name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index +
                          " (" + _operatingCondition.Name.ToUpper() + ")");
            bc.AppendLine("---------------------------------------------------------------------------------------------");
            if (_verticalOffsetRefShaftCenter)
            {
                bc.AppendLine("NOTE: Shaft center is used as reference point for bearing vertical offset (OffsetVertical)");
                bc.AppendLine();
            }
            if (isResultNotRelevant)
            {
                bc.AppendLine();
                bc.AppendLine("This result is only available for the alignment model with only the propeller shaft on stern tube bearing(s)!");
            }
            else
            {
                bc.AppendLine("Description of columns:\r\n");
                bc.AppendLine("Clearance:  Including the bearing wear setting");
                bc.AppendLine("Offset:     Including the influence of initial offset, thermal expansion, hull deflection");
                bc.AppendLine("            and vertical offset correction");
                bc.AppendLine("Def:        Shaft deflection");
                bc.AppendLine("Load:       Reaction force at bearing support point");
                bc.AppendLine("V. & H.:    V. for vertical plane and H. for horizontal plane");
                bc.AppendLine();
                // The formulas are only printed as text; table values are shown as stored, not
                // recomputed. Example of the half-clearance form: Clearance 0.6, Offset V. 0.1,
                // load term 0.05, Def. V. 0.02 gives C. Bottom 0.3 - 0.03 = 0.27 and C. Top 0.33.
                if (_verticalOffsetRefShaftCenter)
                {
                    bc.AppendLine("C. Bottom = Def. V. + (Load V./StiffnessVertical) + BearingWear - Offset V.");
                }
                else
                {
                    bc.AppendLine("C. Bottom = 0.5*Clearance - [Offset V. - (Load V./StiffnessVertical)- Def. V.]");
                }
                bc.AppendLine("C. Top    = Clearance - C. Bottom");
                bc.AppendLine("C. Stbd   = 0.5*Clearance - [Offset H. - (Load H./StiffnessHorizontal)- Def. H.]");
                bc.AppendLine("C. Port   = Clearance - C. Stbd");
                bc.AppendLine();

                // Layout is a 17-character description column and seven right-aligned 10-character
                // columns, 87 characters in all.
                bc.AppendLine("Description ".PadRight(17) + "Position" .PadLeft(10) +
                              "Clearance".PadLeft(10) + "Load V." .PadLeft(10) + "Offset V.".PadLeft(10) +
                              "Def. V.".PadLeft(10) + "C. Bottom".PadLeft(10) +
                              "C. Top".PadLeft(10));
                // Unit row, listed in the same order as the headings, using the same unit category
                // that GetDisplayNumber applies to each column's values.
                bc.Append(" ".PadLeft(17));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.AppendLine();
                bc.AppendLine();

                // One line per stored row; each value is tagged as metres or newtons, then
                // converted to its category's display unit. PadLeft never shortens text, so a
                // wider number shifts later columns. An empty result prints headings only.
                for (var i = 0; i < _description.Count; i++)
                {
                    bc.Append(SaUtilities.FormattedString(_description[i], 17).PadRight(17));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_position[i] * Length.Meter, "Length (large)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_clearance[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_floadVertical[i] * Force.Newton, "Forces and loads").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_offsetVertical[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_defVertical[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_clearanceBottom[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_clearanceTop[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.AppendLine();
                }

                bc.AppendLine();
                bc.AppendLine();

                // Horizontal table repeats the vertical layout, with a blank description heading
                // and Port then Starboard clearances last.
                bc.AppendLine(" ".PadRight(17) + "Position".PadLeft(10) +
                              "Clearance".PadLeft(10) + "Load H.".PadLeft(10) + "Offset H.".PadLeft(10) +
                              "Def. H.".PadLeft(10) + "C. Port".PadLeft(10) +
                              "C. Stbd".PadLeft(10));
                bc.Append(" ".PadLeft(17));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
                bc.AppendLine();
                bc.AppendLine();

                // Same rows again, reading the horizontal load, offset, deflection and side
                // clearance lists.
                for (var i = 0; i < _description.Count; i++)
                {
                    bc.Append(SaUtilities.FormattedString(_description[i], 17).PadRight(17));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_position[i] * Length.Meter, "Length (large)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_clearance[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_floadHorizontal[i] * Force.Newton, "Forces and loads").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_offsetHorizontal[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_defHorizontal[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_clearancePort[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.Append(UnitSettingMgr.GetDisplayNumber(_clearanceStarboard[i] * Length.Meter, "Length (very small)").PadLeft(10));
                    bc.AppendLine();
                }
            }

            return bc.ToString();
        }
    }
}
