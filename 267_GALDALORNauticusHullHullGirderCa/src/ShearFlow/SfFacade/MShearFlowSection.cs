/*
 * Holds section-wide shear flow results for one cross section: accumulated forces, shear centre
 * position, and torsion and warping constants. The constructor tags the object as shear flow and
 * adds it to the cross section's AnalysisObjects. Values are filled through internal setters, and
 * two read-only properties expose TorsionI and Iww under longer names.
 */
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFFacade
{
    public class MShearFlowSection : MAnalysisObject
    {
        public MShearFlowSection(MCrossSection hullMCrossSection)
        {
            AnalysisObjectType = MEnumAnalysisObjectType.ShearFlow;
            hullMCrossSection.AnalysisObjects.Add(this);
        }
        public Force AccumulatedFy { get; internal set; }
        public Force AccumulatedFz { get; internal set; }
        public Force AccumulatedMx { get; internal set; }
        public Length ShearCentreY { get; internal set; }
        public Length ShearCentreZ { get; internal set; }
        public SecondMomentOfArea TorsionI { get; internal set; }
        public Quantity Iww { get; internal set; }
        public SecondMomentOfArea TorsionalMomentOfInertia { get { return TorsionI; } }

        public Quantity SectioralMomentOfInertia { get { return Iww; } }
    }
}
