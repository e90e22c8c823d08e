using System.IO;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.CrossSection.OM
{
    /// <summary>
    /// Access to a vessel's analysis model: where its file lies, and new cross-section positions with a
    /// script id of their own.
    /// </summary>
    public class AnalysisModelFacade
    {
        private readonly AnalysisModelDS _ds;

        public AnalysisModelFacade(AnalysisModelDS ds)
        {
            _ds = ds;
        }

        /// <summary>The analysis model file of a vessel.</summary>
        public static string GetFullPath(string vesselId)
        {
            return Path.Combine(Path.Combine(HullPath.VesselDir(vesselId), "CrossSectionParts"), "RelDef FeaResults.xml");
        }

        /// <summary>
        /// Adds a cross-section position; its script id is the first "RelDisp&lt;n&gt;" not yet taken.
        /// </summary>
        public AnalysisModelDS.CrossSectionPositionRow AddCrossSectionPositionRow(string name, string sinFile, string scantling, string unit,
            double tolerance, double xAft, double xTbhd, double xFwd, string relDispScantling)
        {
            int n = _ds.CrossSectionPosition.Count + 1;
            while (_ds.CrossSectionPosition.FindByScriptID("RelDisp" + n) != null)
                n++;
            return _ds.CrossSectionPosition.AddCrossSectionPositionRow("RelDisp" + n, name, sinFile, scantling, unit, tolerance, xAft, xTbhd, xFwd, relDispScantling);
        }
    }
}
