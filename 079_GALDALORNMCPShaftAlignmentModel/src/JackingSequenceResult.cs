/*
 * Collects the rows of one jacking calculation for a single operating condition and renders them
 * as a fixed-width text report. AddResultRow appends one entry to each of several parallel lists,
 * so position i in every list describes the same row. The mode and point-count lists are instead
 * replaced by each call. GetRichTextResult walks the rows group by group, using the point counts
 * to find each group's start, and AllBearingsWithZeroClearance decides whether a closing note is
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class JackingSequenceResult
    {
        private readonly DataModel _dataModel;
        private readonly OperatingCondition _operatingCondition;
        private readonly string _name;
        public List<int> Indexes => _indexes;
        private readonly List<int> _indexes = new List<int>();
        private readonly List<double> _offsets = new List<double>();
        private readonly List<double> _jackLoads = new List<double>();
        private readonly List<double> _jackedBearingLoads = new List<double>();
        private readonly List<double> _adjacentBearingLoads = new List<double>();
        /// <summary>
        /// Replaced, not appended, on every AddResultRow call, so only the last call's mode and
        /// point-count lists are used; _points[i] is the number of consecutive rows belonging to
        /// group i.
        /// </summary>
        private List<int> _modes = new List<int>();
        private List<int> _points = new List<int>();
        private readonly List<string> _jackedBearingInf = new List<string>();
        private readonly List<bool> _isSingular = new List<bool>();

        public JackingSequenceResult(DataModel model, OperatingCondition oc, string resultName)
        {
            _dataModel = model;
            _operatingCondition = oc;
            _name = resultName;
        }

        public void AddResultRow(int jackIndex, double jackOffset, double jackLoad, double jackedBearingLoad,
            double adjacentBearingload, List<int> modes, List<int> points, string jackedBearingInf, bool isSingular)
        {
            _indexes.Add(jackIndex);
            _offsets.Add(jackOffset);
            _jackLoads.Add(jackLoad);
            _jackedBearingLoads.Add(jackedBearingLoad);
            _adjacentBearingLoads.Add(adjacentBearingload);
            _modes = modes;
            _points = points;
            _jackedBearingInf.Add(jackedBearingInf);
            _isSingular.Add(isSingular);
        }

        public string GetRichTextResult()
        {
            var content = string.Empty;
            if (_isSingular.Contains(true)) // only display when any isSingular is true
            {
                // For singular, only show # once if there are more than 1 jacking singular.
                var singularIndexList = new List<int>();
                // Keeps each singular jack index once, in order of first appearance; for example,
                // singular rows with indexes 2, 2, 5 produce warnings for jack 2 and jack 5 only.
                for (int i = 0; i < _isSingular.Count; i++)
                {
                    if (!_isSingular[i]) continue;
                    if(singularIndexList.Contains(_indexes[i])) continue;
                    singularIndexList.Add(_indexes[i]);
                }
                foreach (var index in singularIndexList)
                {
                    var warning = string.Format("WARNING: Jack {0} calculation process is not completed due to excessively high UPM values at the rotor positions.\r\n", index);
                    content += warning;
                }
                content += "\r\n";
            }
            content += _name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index + " (" + _operatingCondition.Name.ToUpper() + ")\r\n";
            content += "---------------------------------------------------------------------------------------\r\n";
            content += "JACK INDEX".PadLeft(10) + "JACK UP".PadLeft(15) + "JACK LOAD".PadLeft(15) + "JACKED BEARING INFORMATION".PadLeft(30) + "\r\n";
            content += "".PadLeft(10) + UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(15) + UnitSettingMgr.GetUnitHeaderName("Forces and loads").PadLeft(15) + "\r\n\r\n";
            for (int i = 0; i < _modes.Count; i++)
            {
                // Only groups whose mode leaves remainder 1 are printed; even modes are skipped,
                // and so are negative odd modes, whose remainder is -1. Skipped groups still count
                // toward later start positions.
                if (_modes[i] % 2 != 1) continue;
                // A group's first row is the sum of the point counts of all earlier groups; for
                // example, _points {3, 4, 2} places group 2 at rows 7 and 8. The counts must not
                // run past the row lists, or the indexing below throws.
                var begIndex = 0;
                for (int j = 0; j < i; j++)
                {
                    begIndex += _points[j];
                }
                for (int j = 0; j < _points[i]; j++)
                {
                    // Stored offsets are taken as millimetres and loads as newtons, turned into
                    // unit quantities and passed to UnitSettingMgr with their unit category.
                    var strOffset = UnitSettingMgr.GetDisplayNumber(_offsets[begIndex + j] * Length.Millimeter, "Length (very small)");
                    var strJackLoad = UnitSettingMgr.GetDisplayNumber(_jackLoads[begIndex + j] * Force.Newton, "Forces and loads");
                    var strInf = "    " + _jackedBearingInf[begIndex + j];
                    var strIndex = "Jack " + _indexes[begIndex + j];

                    // The four leading spaces mean strInf is never empty, so the trimmed value
                    // decides whether the row has bearing information. Rows without it are not
                    // printed, and a "Reach Top" row ends the group.
                    if (!string.IsNullOrEmpty(strInf.Trim()))
                    {
                        content += strIndex.PadRight(10) + strOffset.PadLeft(15) + strJackLoad.PadLeft(15) + strInf.PadRight(30) + "\r\n";
                        if (strInf.Contains("Reach Top"))
                            break;
                    }
                }
                content += "\r\n";
            }

            if (AllBearingsWithZeroClearance())
            {
                content += "Bearing clearance is neglected in Jack calculation when clearance of all bearings is zero";
            }
            content += "\r\n";
            return content;
        }

        /// <summary>
        /// Adds each bearing's clearance to its wear for this operating condition, whose Index is
        /// treated as 1-based when selecting the conditionalInput entry. Returns false at the first
        /// total that DoubleHelper does not treat as zero; an empty bearing list yields true.
        /// </summary>
        private bool AllBearingsWithZeroClearance()
        {
            foreach (var bearing in _dataModel.Bearings)
            {
                var value = bearing.Clearance.ConvertTo(Length.Millimeter);
                if (bearing.HasConditionalInput(_operatingCondition))
                {
                    value += (bearing.conditionalInput[_operatingCondition.Index - 1].Wear).ConvertTo(Length.Millimeter);
                }
                if (!DoubleHelper.AreEqual(value, 0))
                {
                    return false;
                }
            }
            return true;
        }
        
    }
}
