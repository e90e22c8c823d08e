/*
 * Read-only view of a CrossSectionPosition row that gives callers its name, SIN file path, unit,
 * tolerance and bulkhead position. The internal row accessor lets
 * CsisFileResultsFacade.UpdateDisplacements modify the same row in place.
 */
using GALDALOR.Nauticus.Hull.CrossSection.OM;

namespace GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements
{
    public class FeaDisplacementsInput
    {
        private readonly AnalysisModelDS.CrossSectionPositionRow _crossSectionPositionRow;

        public FeaDisplacementsInput(AnalysisModelDS.CrossSectionPositionRow crossSectionPositionRow)
        {
            _crossSectionPositionRow = crossSectionPositionRow;
        }

        internal AnalysisModelDS.CrossSectionPositionRow CrossSectionPositionRow
        {
            get { return _crossSectionPositionRow; }
        }

        public string Name
        {
            get { return _crossSectionPositionRow.Name; }
        }

        public string FileFullName
        {
            get { return _crossSectionPositionRow.SINFile; }
        }

        public string Unit
        {
            get { return _crossSectionPositionRow.Unit; }
        }

        /// <summary>
        /// Returned exactly as stored, with no conversion.
        /// </summary>
        public double ToleranceInMillimeters
        {
            get { return _crossSectionPositionRow.Tolerance; }
        }

        public double TransverseBulkheadPositionInMillimeters
        {
            // When the unit is "m", UpdateDisplacements stores XTbhd divided by 1000, so this
            // returns that divided value.
            get { return _crossSectionPositionRow.XTbhd; }
        }
    }
}
