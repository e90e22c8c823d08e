/*
 * Collects per-bearing load results for one operating condition and renders them as a fixed-width
 * text table. Callers construct it with the condition, a title and the vertical-offset reference
 * flag, add one row per bearing through AddResultRow, then call GetRichTextResult. Each row is
 * spread across parallel lists that share one index, and the table lists rows in insertion order.
 * Stored values are converted for display through UnitSettingMgr using the current unit
 * categories. The resultant force and reaction angle are worked out while rendering and are not
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Defines the text result of Bearing load analysis
    /// </summary>
    public class BearingLoadResultText
    {
        /// <summary>
        /// The parallel lists below hold one entry per added row, and index i in every list belongs
        /// to the same bearing. AddResultRow grows them all together, which keeps them aligned.
        /// </summary>
        private readonly OperatingCondition _operatingCondition;
        private readonly string _name;
        /// <summary>
        /// Only decides whether a note about the shaft-center reference is printed; the numbers
        /// themselves are not changed.
        /// </summary>
        private readonly bool _verticalOffsetRefShaftCenter;
        private readonly List<String> _description = new List<string>();
        private readonly List<double> _clearance = new List<double>();
        private readonly List<double> _offsetHorizontal = new List<double>();
        private readonly List<double> _offsetVertical = new List<double>();
        private readonly List<double> _floadVertical = new List<double>();
        private readonly List<double> _floadHorizontal = new List<double>();
        private readonly List<double> _resultantPressure = new List<double>();

        public BearingLoadResultText(OperatingCondition oc, string resultName, bool refShaftCenter)
        {
            _operatingCondition = oc;
            _name = resultName;
            _verticalOffsetRefShaftCenter = refShaftCenter;
        }

        /// <summary>
        /// Appends one value to each list in the same call, so the lists stay aligned. The numbers
        /// are later wrapped as metres, newtons and pascals, so callers pass SI values.
        /// </summary>
        public void AddResultRow(String description, double clearance, double offsetHorizontal,
            double offsetVertical, double floadHorizontal, double floadVertical, double resultantPressure)
        {
            // The GUID part is removed from the description before storing, so only the readable
            // label reaches the table.
            _description.Add(SaUtilities.RemoveGuidString(description));
            _clearance.Add(clearance);
            _offsetHorizontal.Add(offsetHorizontal);
            _offsetVertical.Add(offsetVertical);
            _floadHorizontal.Add(floadHorizontal);
            _floadVertical.Add(floadVertical);
            _resultantPressure.Add(resultantPressure);
        }

        /// <summary>
        /// Builds the whole report on every call with nothing cached, so rows added later appear on
        /// the next call. With no rows it still prints the heading, the column headers and the
        /// legend.
        /// </summary>
        public string GetRichTextResult()
        {
            var strBuilder = new StringBuilder();
            strBuilder.AppendLine(_name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index + " (" +
                                  _operatingCondition.Name.ToUpper() + ")");

            strBuilder.AppendLine(
                "---------------------------------------------------------------------------------------------");

            if (_verticalOffsetRefShaftCenter)
            {
                strBuilder.AppendLine(
                    "NOTE: Shaft center is used as reference point for bearing vertical offset (OffsetVertical)");
                strBuilder.AppendLine();
            }

            // The label column is 15 characters wide and every value column is 10, right-aligned.
            // The row loop uses the same widths, so the values line up under these symbols.
            strBuilder.AppendLine(" ".PadRight(15) + "Y".PadLeft(10) + "Z".PadLeft(10) + "C".PadLeft(10) +
                                  "Fh".PadLeft(10) + "Fv".PadLeft(10) + "F".PadLeft(10) + "P".PadLeft(10) + "φ".PadLeft(10));

            // Unit labels come from the current unit settings, so the header matches how the
            // numbers below are formatted.
            StringBuilder unitStr = new StringBuilder();
            unitStr.Append("".PadLeft(15));
            unitStr.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
            unitStr.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
            unitStr.Append(UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10));
            unitStr.Append(UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(10));
            unitStr.Append(UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(10));
            unitStr.Append(UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(10));
            unitStr.Append(UnitSettingMgr.GetUnitHeaderName("Pressure").PadLeft(10));
            unitStr.Append("[deg]".PadLeft(10));
            unitStr.AppendLine();
            // The unit line already ends with a line break, so the extra CRLF leaves a blank line
            // before the data rows.
            strBuilder.Append(unitStr + "\r\n");

            for (int i = 0; i < _description.Count; i++)
            {
                // The resultant load is the vector magnitude of the two components; for example,
                // Fh = 3 N and Fv = 4 N give F = 5 N.
                var resultantForce = Math.Sqrt(Math.Pow(_floadHorizontal[i], 2.0) + Math.Pow(_floadVertical[i], 2.0));
                string angleStr;
                // The angle is measured from the vertical load axis toward the horizontal one. It
                // uses atan of Fh/Fv, with a ±180° shift when Fv is negative, which matches
                // atan2(Fh, Fv) rounded to two decimals. For example, Fh = 1 and Fv = -1 give
                // atan(-1) = -45°, and adding 180 gives 135°.
                if (_floadHorizontal[i] > 0)
                {
                    if (_floadVertical[i] > 0)
                        angleStr = Math.Round(((Quantity)(Math.Atan(_floadHorizontal[i] / _floadVertical[i])
                                              * Angle.Radian)).ConvertTo(Angle.Degree), 2).ToString(CultureInfo.InvariantCulture);

                    else if (_floadVertical[i] < 0)
                        angleStr = (180 + Math.Round(((Quantity)(Math.Atan(_floadHorizontal[i] / _floadVertical[i])
                                                     * Angle.Radian)).ConvertTo(Angle.Degree), 2)).ToString(CultureInfo.InvariantCulture);
                    else
                        angleStr = "90.00";
                }
                else if (_floadHorizontal[i] < 0)
                {
                    // For a negative Fh the shift is -180°, which keeps the angle negative; for
                    // example, Fh = -1 and Fv = -1 give 45° - 180 = -135°.
                    if (_floadVertical[i] > 0)
                        angleStr = Math.Round(((Quantity)(Math.Atan(_floadHorizontal[i]/_floadVertical[i])
                                               * Angle.Radian)).ConvertTo(Angle.Degree), 2).ToString(CultureInfo.InvariantCulture);
                    else if (_floadVertical[i] < 0)
                        angleStr = (-180 + Math.Round(((Quantity)(Math.Atan(_floadHorizontal[i]/_floadVertical[i])
                                               * Angle.Radian)).ConvertTo(Angle.Degree), 2)).ToString(CultureInfo.InvariantCulture);
                    else
                        angleStr = "-90.00";
                }
                else
                {
                    // A zero horizontal load points straight along the vertical axis. When both
                    // components are exactly zero there is no direction, so a dash is printed.
                    if (_floadVertical[i] > 0)
                        angleStr = "0.00";
                    else if (_floadVertical[i] < 0)
                        angleStr = "180.00";
                    else
                        angleStr = "-";
                }

                // Each value is tagged with its SI unit and then formatted in the user's chosen
                // unit. FormattedString fits the description to 15 characters before padding.
                strBuilder.Append(SaUtilities.FormattedString(_description[i], 15).PadRight(15)
                                  + UnitSettingMgr.GetDisplayNumber(_offsetHorizontal[i] * Length.Meter,"Length (very small)").PadLeft(10)
                                  + UnitSettingMgr.GetDisplayNumber(_offsetVertical[i] * Length.Meter, "Length (very small)").PadLeft(10)
                                  + UnitSettingMgr.GetDisplayNumber(_clearance[i] * Length.Meter, "Length (very small)").PadLeft(10)
                                  + UnitSettingMgr.GetDisplayNumber(_floadHorizontal[i] * Force.Newton,"Forces and loads").PadLeft(10)
                                  + UnitSettingMgr.GetDisplayNumber(_floadVertical[i] * Force.Newton,"Forces and loads").PadLeft(10)
                                  + UnitSettingMgr.GetDisplayNumber(resultantForce * Force.Newton,"Forces and loads").PadLeft(10)
                                  + UnitSettingMgr.GetDisplayNumber(_resultantPressure[i] * Pressure.Pa, "Pressure").PadLeft(10)
                                  + angleStr.PadLeft(10) + "\r\n");
            }

            strBuilder.AppendLine();
            strBuilder.AppendLine(
                "---------------------------------------------------------------------------------------------");
            strBuilder.AppendLine();
            // The legend explains the header symbols, so it must stay in step with the column
            // header above.
            strBuilder.AppendLine("Y        Bearing offset in horizontal direction");
            strBuilder.AppendLine("Z        Bearing offset in vertical direction");
            strBuilder.AppendLine("C        Bearing clearance (including bearing wear)");
            strBuilder.AppendLine("Fh       Bearing load in horizontal direction");
            strBuilder.AppendLine("Fv       Bearing load in vertical direction");
            strBuilder.AppendLine("F        Resultant bearing load");
            strBuilder.AppendLine("P        Resultant bearing pressure");
            strBuilder.AppendLine("φ        Reaction point angle");
            // Angle convention: 0° is the bottom of the bearing, and the sign gives the direction
            // around the clock face.
            strBuilder.AppendLine("         φ = 0°:   6 o'clock");
            strBuilder.AppendLine("         φ = 30°:  5 o'clock in anticlockwise direction");
            strBuilder.AppendLine("         φ = -30°: 7 o'clock in clockwise direction");

            return strBuilder.ToString();
        }
    }
}
