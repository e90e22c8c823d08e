/*
 * Gathers gap and sag results at flanges and shrink fits for one operating condition and formats
 * them as a text report. Rows are added through AddResultRow into parallel lists.
 * GetRichtTextResult then builds a heading, notes chosen from the stored note types and flange
 * diameters, a flange table and a separate shrink-fit table. Each row's shrink-fit flag decides
 * which table it appears in. A table's header is printed only if at least one row belongs to that
 * table.
 */
using System;
using GALDALOR.NMCP.Common.Core;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Defines the text result of Gap and sag analysis
    /// </summary>
    public class GapSagResultText
    {
        private readonly OperatingCondition _operatingCondition;
        private readonly String _name;
        /// <summary>
        /// In these parallel lists, index i in each list describes the same row, and AddResultRow
        /// is the only place they grow.
        /// </summary>
        private readonly List<String> _descriptions = new List<string>();
        private readonly List<String> _names = new List<string>();
        private readonly List<double> _positions = new List<double>();
        private readonly List<double> _gaps = new List<double>();
        private readonly List<double> _sags = new List<double>();
        /// <summary>
        /// Outer diameters of the aft and forward elements; a zero value is treated as absent and
        /// printed blank.
        /// </summary>
        private readonly List<double> _doAftFlange = new List<double>();
        private readonly List<double> _doFwdFlange = new List<double>();
        private readonly List<double> _shiftList = new List<double>();
        private readonly List<bool> _isShrinkFitList = new List<bool>();
        private readonly List<GapSagNoteType> _gapSagNotes = new List<GapSagNoteType>();
        
        public GapSagResultText(OperatingCondition oc, String resultName)
        {
            _operatingCondition = oc;
            _name = resultName;
        }

        /// <summary>
        /// All lengths are stored in metres and wrapped as Length.Meter when formatted. The note
        /// defaults to None, which adds nothing to the notes section.
        /// </summary>
        public void AddResultRow(String name, String description, double position, double gap, double sag, double doAftFlange, double doFwdFlange,
                                     double shift, bool isShrinkFit, GapSagNoteType gapSagNote = GapSagNoteType.None)
        {
            // GUID parts are stripped from both the name and the description; names are only used
            // to count rows.
            _descriptions.Add(SaUtilities.RemoveGuidString(description));
            _names.Add(SaUtilities.RemoveGuidString(name));
            _positions.Add(position);
            _gaps.Add(gap);
            _sags.Add(sag);
            _doAftFlange.Add(doAftFlange);
            _doFwdFlange.Add(doFwdFlange);
            _shiftList.Add(shift);
            _isShrinkFitList.Add(isShrinkFit);
            _gapSagNotes.Add(gapSagNote);
        }
        public string GetRichtTextResult()
        {
            String result = _name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index + " (" + _operatingCondition.Name.ToUpper() + ")\r\n";
            // Sums the absolute aft/forward diameter differences across all rows; for example,
            // rows (0.50, 0.48) and (0.30, 0.30) give 0.02. The sum stays 0 unless both lists are
            // non-empty and of equal length.
            double diameterDiff = 0;
            if (_doAftFlange != null && _doFwdFlange != null && _doFwdFlange.Count > 0 && _doFwdFlange.Count == _doAftFlange.Count)
            {
                diameterDiff = _doAftFlange.Zip(_doFwdFlange, (c1, c2) => Math.Abs(c1 - c2)).Sum();
            }
            result += "---------------------------------------------------------------------------------------\r\n\r\n";
            var printNote = false;
            // Each note type that appears in any row adds its explanation once, however many rows
            // use it.
            if (_gapSagNotes.Contains(GapSagNoteType.ReferPairedFlanges))
            {
                result += "'NOTE!' indicates that the gap and sag calculation refers to the paired flanges!\r\n";
                printNote = true;
            }
            if (_gapSagNotes.Contains(GapSagNoteType.ReferOpenPositionElements))
            {
                result += "'NOTE*' indicates that the gap and sag calculation refers to the two elements adjacent to the open position!\r\n";
                printNote = true;
            }
            // The general verification sentence is only needed when no diameter note follows,
            // because the diameter note ends with the same instruction.
            if (printNote && diameterDiff <= 1e-06)
                result += "Verification measurements should do the same!\r\n";
            // Any difference above 1e-06, in the metres the diameters are stored in, is treated as
            // paired flanges of different size.
            if (diameterDiff > 1e-06)
            {
                result += "Gap is calculated based on smaller diameter of paired flanges, verification measurements should do the same!\r\n";
                printNote = true;
            }
            // printNote records whether any note was written, so a blank line separates the notes
            // from the sign conventions only when there are notes.
            if (printNote)
                result += "\r\n";
            result += "A gap is positive if the opening is on the lower side\r\n" +
                "A sag is positive if the aft part is above the forward part\r\n" +
                "A positive shift value means shrink-fit shift forward (engine side)\r\n\r\n";
            // Prints the flange header once, at the first row that is not a shrink fit; with no
            // flange rows the header is skipped.
            for (int i = 0; i < _names.Count; i++)
            {
                if (!_isShrinkFitList[i])
                {
                    result += "FLANGE".PadRight(20) + "POSITION".PadLeft(10) + "GAP".PadLeft(10) + "SAG".PadLeft(10) + "øAFT ELEMENT".PadLeft(15) + "øFWD ELEMENT".PadLeft(15) + "\r\n";
                    result += "".PadRight(20) + UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(10) + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10)
                        + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10) + UnitSettingMgr.GetUnitHeaderName("Length (small)").PadLeft(15)
                        + UnitSettingMgr.GetUnitHeaderName("Length (small)").PadLeft(15) + "\r\n\r\n";
                    break;
                }
            }
            // Flange rows keep insertion order, and the last column shows the note marker taken
            // from the enum's description.
            for (int i = 0; i < _names.Count; i++)
            {
                if (!_isShrinkFitList[i])
                {
                    String position = UnitSettingMgr.GetDisplayNumber(_positions[i] * Length.Meter, "Length (large)");
                    String gaps = UnitSettingMgr.GetDisplayNumber(_gaps[i] * Length.Meter, "Length (very small)");
                    String sags = UnitSettingMgr.GetDisplayNumber(_sags[i] * Length.Meter, "Length (very small)");
                    String aftFlange = Solver.DoubleHelper.AreEqual(_doAftFlange[i], 0) ? "" : UnitSettingMgr.GetDisplayNumber(_doAftFlange[i] * Length.Meter, "Length (small)");
                    String fwdFlange = Solver.DoubleHelper.AreEqual(_doFwdFlange[i], 0) ? "" : UnitSettingMgr.GetDisplayNumber(_doFwdFlange[i] * Length.Meter, "Length (small)");
                    var gapSagNote = EnumHelper.Description(_gapSagNotes[i]);
                    result += SaUtilities.FormattedString(_descriptions[i], 20).PadRight(20) + position.PadLeft(10) + gaps.PadLeft(10) + sags.PadLeft(10) 
                        + aftFlange.PadLeft(15) + fwdFlange.PadLeft(15) + gapSagNote.PadLeft(10) + "\r\n";
                }
            }
            // Shrink fits follow the same pattern: the header appears only if some row is flagged
            // as a shrink fit, with a leading blank line to separate it from the flange table.
            for (int i = 0; i < _names.Count; i++)
            {
                if (_isShrinkFitList[i])
                {
                    result += "\r\n" + "SHRINK FIT".PadRight(20) + "POSITION".PadLeft(10) + "GAP".PadLeft(10) + "SAG".PadLeft(10) + "SHIFT".PadLeft(10) + "\r\n";
                    result += "".PadRight(20) + UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(10)
                        + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10) + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(10)
                        + UnitSettingMgr.GetUnitHeaderName("Length (small)").PadLeft(10) + "\r\n\r\n";
                    break;
                }
            }
            // Shrink-fit rows show the shift instead of diameters. The description is padded
            // directly, without FormattedString, so a longer label widens the row.
            for (int i = 0; i < _names.Count; i++)
            {
                if (_isShrinkFitList[i])
                {
                    var position = UnitSettingMgr.GetDisplayNumber(_positions[i] * Length.Meter, "Length (large)");
                    var gaps = UnitSettingMgr.GetDisplayNumber(_gaps[i] * Length.Meter, "Length (very small)");
                    var sags = UnitSettingMgr.GetDisplayNumber(_sags[i] * Length.Meter, "Length (very small)");
                    var shift = UnitSettingMgr.GetDisplayNumber(_shiftList[i] * Length.Meter, "Length (small)");

                    result += _descriptions[i].PadRight(20) + position.PadLeft(10)
                        + gaps.PadLeft(10) + sags.PadLeft(10) + shift.PadLeft(10) + "\r\n";
                }
            }
            return result;
        }
    }
}
