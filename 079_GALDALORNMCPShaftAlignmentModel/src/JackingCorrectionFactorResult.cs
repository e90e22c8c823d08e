/*
 * Holds jacking results for one operating condition and renders them as a text table of jack
 * offsets, loads and correction factors. Rows are added through AddResultRow into parallel lists,
 * and GetRichTextResult reads them back in pairs, with blank lines between groups. A row whose
 * description contains "Jack" is shown with its correction factor and a MELVENIX sub-row. When the
 * nearest bearing status says jacking gave no result, a message is shown in its place. Positions
 * are also exposed directly to callers.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Defines the text result of Jacking
    /// </summary>
    public class JackingCorrectionFactorResult
    {
        private readonly OperatingCondition _operatingCondition;
        private readonly String _name;
        private readonly List<String> _descriptions = new List<string>();
        private readonly List<double> _positions = new List<double>();
        /// <summary>
        /// Returns the list itself, not a copy, so callers see rows as they are added, and any
        /// change they make shows up in the report.
        /// </summary>
        public List<double> Positions { get { return _positions; } }
        /// <summary>
        /// Status text compared with "Normal", "UnloadedBeforeJacking" and "OtherReachTop" when
        /// rendering; on a jack row, any other value prints nothing for that row.
        /// </summary>
        private readonly List<String> _nearestBearingStatus = new List<String>();
        private readonly List<double> _offsets = new List<double>();
        private readonly List<double> _offsetsInitial = new List<double>();
        private readonly List<double> _jackups = new List<double>();
        private readonly List<double> _loads = new List<double>();
        private readonly List<double> _loadsMELVENIX = new List<double>();
        private readonly List<double> _corrections = new List<double>();
        private readonly List<double> _melvenixCorrections = new List<double>();

        public JackingCorrectionFactorResult(OperatingCondition oc, String resultName)
        {
            _operatingCondition = oc;
            _name = resultName;
        }

        /// <summary>
        /// Stores each value in its list under the same index; the description is kept as given,
        /// without GUID stripping.
        /// </summary>
        public void AddResultRow(String description, double position, String nearestBearingStatus, double offset, double offsetInitial, double jackup,
            double load, double loadMELVENIX, double correction, double melvenixCorrection)
        {
            _descriptions.Add(description);
            _positions.Add(position);
            _nearestBearingStatus.Add(nearestBearingStatus);
            _offsets.Add(offset);
            _offsetsInitial.Add(offsetInitial);
            _jackups.Add(jackup);
            _loads.Add(load);
            _loadsMELVENIX.Add(loadMELVENIX);
            _corrections.Add(correction);
            _melvenixCorrections.Add(melvenixCorrection);
        }

        public string GetRichTextResult()
        {
            String result = _name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index + " (" + _operatingCondition.Name.ToUpper() + ")\r\n" +
                "Jack Load - Jack load at the knuckle point\r\n" + "Jack Load MELVENIX - Jack load at the extension line\r\n";
            result += "---------------------------------------------------------------------------------------\r\n";
            
            // When the condition was not solved as a 2D alignment for jacking, a note explains
            // that horizontal effects were ignored.
            if(!_operatingCondition.Is2DShaftAlignmentWhenCalculatingJack)
            {
                result += "Horizontal loads, horizontal bearing offsets and thermal expansions are disregarded \r\nin the jacking calculation.\r\n";                
                result += "\r\n";
            }
            // Indents by 18+10+7 characters so the "JACK OFFSETS" caption sits above the NEW and
            // INITIAL columns.
            result += "".PadRight(18) + "".PadLeft(10) + "".PadLeft(7) + "JACK OFFSETS\r\n";
            result += "DESCRIPTION".PadRight(18) + "POSITION".PadLeft(10) + "NEW".PadLeft(10) + "INITIAL".PadLeft(10) + "LOAD".PadLeft(10) + "CORR".PadLeft(10) + "CORR (MELVENIX)".PadLeft(15) + "\r\n";
            // The two correction columns have no unit, so a dash is shown in the unit row.
            result += "".PadRight(18) + UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(10) + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10) + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10) + UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(10) + "-".PadLeft(10) + "-".PadLeft(15) + "\r\n\r\n";

            // Rows are read two at a time, and integer division means an odd final row is not
            // printed; for example, 5 rows give 2 groups covering indices 0 to 3.
            int jackinResultCount = _descriptions.Count / 2;
            for (int i = 0; i < jackinResultCount; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    int index = i * 2 + j;
                    String nearestBearingStatus = _nearestBearingStatus[index];
                    // Positions and offsets here are wrapped as millimetres, while loads are
                    // wrapped as newtons.
                    String position = UnitSettingMgr.GetDisplayNumber((_positions[index] * Length.Millimeter), "Length (large)");
                    // A zero offset prints as blank instead of 0.
                    String offset = DoubleHelper.AreEqual((_offsets[index]), 0) ? "" : UnitSettingMgr.GetDisplayNumber((_offsets[index] * Length.Millimeter), "Length (very small)");
                    String offsetInitial = DoubleHelper.AreEqual((_offsetsInitial[index]), 0) ? "" : UnitSettingMgr.GetDisplayNumber((_offsetsInitial[index] * Length.Millimeter), "Length (very small)");
                    String load = UnitSettingMgr.GetDisplayNumber((_loads[index] * Force.Newton), "Forces and loads");
                    String dnvload = UnitSettingMgr.GetDisplayNumber((_loadsMELVENIX[index] * Force.Newton), "Forces and loads");
                    // Only rows whose description contains "Jack" get correction factors and a MELVENIX
                    // sub-row; other rows show offsets and load only.
                    if (_descriptions[index].Contains("Jack"))
                    {
                        // Normal status prints the knuckle-point load with its correction factor,
                        // then a second line with the extension-line load and its MELVENIX
                        // correction. Corrections use four decimals with the current culture's
                        // decimal separator.
                        if (nearestBearingStatus == "Normal")
                        {
                            result += SaUtilities.FormattedString(_descriptions[index], 18).PadRight(18) + position.PadLeft(10) + offset.PadLeft(10) 
                                + offsetInitial.PadLeft(10) + load.PadLeft(10) + _corrections[index].ToString("F4").PadLeft(10) + "".PadLeft(10) + "\r\n";

                            result += ("Jack load MELVENIX".PadRight(18) + "".PadLeft(10) + "".PadLeft(10) + "".PadLeft(10) 
                                + dnvload.PadLeft(10) + "".PadLeft(10) + _melvenixCorrections[index].ToString("F4").PadLeft(15) + "\r\n");
                        }
                        else if (nearestBearingStatus == "UnloadedBeforeJacking")
                        {
                            // When the nearest bearing is unloaded, a message takes the place of
                            // the numbers, and break leaves the pair loop so the group's second
                            // row is not printed.
                            result += SaUtilities.FormattedString(_descriptions[index], 18).PadRight(18) + position.PadLeft(10) +
                                         "   The nearest bearing is unloaded before jacking".PadRight(50) + "\r\n";
                            break;
                        }
                        else if (nearestBearingStatus == "OtherReachTop")
                        {
                            // The same applies when another bearing reaches the top first: the
                            // message is printed, then the rest of the group is skipped.
                            result += SaUtilities.FormattedString(_descriptions[index], 18).PadRight(18) + position.PadLeft(10) +
                                          "   Other bearing has reached top before the nearest bearing is unloaded".PadLeft(35) + "\r\n";
                            break;
                        }
                    }
                    else
                    {
                        // Rows that are not jack rows get offsets and load, with blank correction
                        // columns.
                        result += SaUtilities.FormattedString(_descriptions[index], 18).PadRight(18) + position.PadLeft(10) + offset.PadLeft(10) +
                            offsetInitial.PadLeft(10) + load.PadLeft(10) + ("".PadLeft(10)) + "".PadLeft(15) + "\r\n";
                    }
                }
                // A blank line closes each group, including groups cut short by break.
                result += "\r\n";
            }

            result += "\r\n";
            return result;
        }
    }
}
