using System.Linq;
using GALDALOR.Commons.StructuralModel.Analyses;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart
    {
        /// <summary>
        /// Deletes the calculation results of the part's analyses before a new run or on close (the rule service calls
        /// it); the capacity models stay, cleared of their results, so a run at the same positions reuses them.
        /// </summary>
        public virtual void ClearCalcResults()
        {
            if (CrossSectionStructuralObject == null)
                return;

            CrossSectionStructuralObject.AnalysesJob.Clear(true);
            foreach (var analyses in CrossSectionStructuralObject.Analyses.OfType<CrossSectionAnalyses>())
            {
                analyses.CapacityModel?.ClearResults();
                analyses.ClearCalculation(true);
            }
        }
    }
}
