/*
 * Collects per-group bearing slope results for one operating condition and renders them as a
 * fixed-width text table. Each row is stored column by column across eight parallel lists, and
 * AddResultRow appends to all of them together, so index i in every list describes the same group.
 * GetRichtTextResult walks those lists in step, treating stored lengths as meters and converting
 * them to the user's display units through UnitSettingMgr.
 */
using GALDALOR.NMCP.Common.Unit;
using System.Collections.Generic;
using System.Globalization;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class BearingRelativeSlopeResult
    {
        /// <summary>
        /// Only the title line of GetRichtTextResult reads these two fields.
        /// </summary>
        private readonly OperatingCondition _operatingCondition;
        private readonly string _name;
        public List<int> GroupIds { get { return _groupIds; } }
        public List<double> AftBearingPositions { get { return _aftBearingPositions; } }
        public List<double> FwdBearingPositions { get { return _fwdBearingPositions; } }
        public List<double> AftBearingOffsets { get { return _aftBearingOffsets; } }
        public List<double> FwdBearingOffsets { get { return _fwdBearingOffsets; } }
        public List<double> AftShaftDeflections { get { return _aftShaftDeflections; } }
        public List<double> FwdShaftDeflections { get { return _fwdShaftDeflections; } }
        public List<double> NominalSlopes { get { return _nominalSlopes; } }

        /// <summary>
        /// The getters hand out these live lists, so a caller that adds to one list directly leaves
        /// the lists with different lengths and breaks the row alignment the table relies on.
        /// </summary>
        private readonly List<int> _groupIds = new List<int>();
        private readonly List<double> _aftBearingPositions = new List<double>();
        private readonly List<double> _fwdBearingPositions = new List<double>();
        private readonly List<double> _aftBearingOffsets = new List<double>();
        private readonly List<double> _fwdBearingOffsets = new List<double>();
        private readonly List<double> _aftShaftDeflections = new List<double>();
        private readonly List<double> _fwdShaftDeflections = new List<double>();
        private readonly List<double> _nominalSlopes = new List<double>();

        public BearingRelativeSlopeResult(OperatingCondition oc, string resultName)
        {
            _operatingCondition = oc;
            _name = resultName;
        }

        /// <summary>
        /// Appends one value to each of the eight lists, so every list grows by exactly one.
        /// </summary>
        public void AddResultRow(int groupId, double aftBearingPosition, double fwdBearingPosition, double aftBearingOffset, double fwdBearingOffset, double aftShaftDeflection, double fwdShaftDeflection, double nominalSlope)
        {
            _groupIds.Add(groupId);
            _aftBearingPositions.Add(aftBearingPosition);
            _fwdBearingPositions.Add(fwdBearingPosition);
            _aftBearingOffsets.Add(aftBearingOffset);
            _fwdBearingOffsets.Add(fwdBearingOffset);
            _aftShaftDeflections.Add(aftShaftDeflection);
            _fwdShaftDeflections.Add(fwdShaftDeflection);
            _nominalSlopes.Add(nominalSlope);
        }

        public string GetRichtTextResult()
        {
            // Calling ToUpper on a null name or condition name throws, so both must be set before
            // the table is built.
            string result = _name.ToUpper() + " - OPERATING CONDITION " + _operatingCondition.Index + " (" + _operatingCondition.Name.ToUpper() + ")\r\n";
            result += "---------------------------------------------------------------------------------------\r\n";
            // The first column is 10 characters wide and every other column is 25, matching the
            // padding used for the unit row and the data rows below.
            result += "Group Id".PadLeft(10);
            result += "Bearing aft position".PadLeft(25);
            result += "Bearing fwd position".PadLeft(25);
            result += "Bearing aft offset".PadLeft(25);
            result += "Bearing fwd offset".PadLeft(25);
            result += "Shaft aft deflection".PadLeft(25);
            result += "Shaft fwd deflection".PadLeft(25);
            result += "Relative nominal slope".PadLeft(25);
            result += "\r\n";
            // Blank cell under Group Id. The slope column has a fixed [m/m] label because it is a
            // ratio and is not converted.
            result += "".PadLeft(10);
            result += UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(25);
            result += UnitSettingMgr.GetUnitHeaderName("Length (large)").PadLeft(25);
            result += UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(25);
            result += UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(25);
            result += UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(25);
            result += UnitSettingMgr.GetUnitHeaderName("Length (very small)").PadLeft(25);
            result += "[m/m]".PadLeft(25);
            result += "\r\n";
            // The loop is bounded by _groupIds and indexes every other list by the same index.
            // With no rows added, only the title and the two header lines are returned.
            for (int i = 0; i < _groupIds.Count; i++)
            {
                string GroupId = _groupIds[i].ToString(CultureInfo.InvariantCulture);
                // Multiplying by Meter marks the stored raw number as meters, so UnitSettingMgr
                // can convert it to the unit chosen for that category.
                string AftBearingPosition = UnitSettingMgr.GetDisplayNumber(_aftBearingPositions[i] * Brix.Units.Length.Meter, "Length (large)");
                string FwdBearingPosition = UnitSettingMgr.GetDisplayNumber(_fwdBearingPositions[i] * Brix.Units.Length.Meter, "Length (large)");
                string AftBearingOffset = UnitSettingMgr.GetDisplayNumber(_aftBearingOffsets[i] * Brix.Units.Length.Meter, "Length (very small)");
                string FwdBearingOffset = UnitSettingMgr.GetDisplayNumber(_fwdBearingOffsets[i] * Brix.Units.Length.Meter, "Length (very small)");
                string AftShaftDeflection = UnitSettingMgr.GetDisplayNumber(_aftShaftDeflections[i] * Brix.Units.Length.Meter, "Length (very small)");
                string FwdShaftDeflection = UnitSettingMgr.GetDisplayNumber(_fwdShaftDeflections[i] * Brix.Units.Length.Meter, "Length (very small)");
                // "E4" gives four decimals in scientific form, for example 0.00012345 becomes
                // 1.2345E-004. It uses the current culture, unlike the group id above.
                string NominalSlope = _nominalSlopes[i].ToString("E4");

                // PadLeft only adds spaces and never cuts text, so a value longer than its width
                // pushes the later columns to the right.
                result += GroupId.PadLeft(10);
                result += AftBearingPosition.PadLeft(25);
                result += FwdBearingPosition.PadLeft(25);
                result += AftBearingOffset.PadLeft(25);
                result += FwdBearingOffset.PadLeft(25);
                result += AftShaftDeflection.PadLeft(25);
                result += FwdShaftDeflection.PadLeft(25);
                result += NominalSlope.PadLeft(25);
                result += "\r\n";
            }

            return result;
        }

    }
}
