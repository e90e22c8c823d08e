/*
 * Holds one cross-section's shear flow model: the panels, closed and slitted cells and centre-line
 * nodes forming its topology. Alongside these it keeps section properties such as centres, area
 * and inertias as unit-wrapped values in meters.
 */
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfCrossSection
    {
        internal const double MinShearEfficiencyForPlates = 1.0e-4;

        /// <summary>
        /// Each property starts at zero through the implicit conversion from double, so none is
        /// null on a new section.
        /// </summary>
        public SfLengthValue GravityCentreY = (SfLengthValue)(0.0);
        public SfLengthValue GravityCentreZ = (SfLengthValue)(0.0);
        public SfLengthValue ShearCentreY = (SfLengthValue)(0.0);
        public SfLengthValue ShearCentreZ = (SfLengthValue)(0.0);
        public SfAreaValue CrossSectionArea = (SfAreaValue)(0.0);
        public SfInertiaValue TorsionI = (SfInertiaValue)(0.0);
        public SfInertiaValue Iy = (SfInertiaValue)(0.0);
        public SfInertiaValue Iz = (SfInertiaValue)(0.0);
        public SfInertiaValue Iyz = (SfInertiaValue)(0.0);
        public double AccFy;
        public double AccFz;
        public double AccMx;
        public double Iww;

        /// <summary>
        /// Defaults to true, so a new section counts as a symmetric half-hull model unless set
        /// otherwise.
        /// </summary>
        public bool IsSymmetricHalfHullModel = true;
        public SfPanels Panels = new SfPanels();
        public SfCells ClosedCells = new SfCells();
        public SfCells SlittedCells = new SfCells();
        public SfNodes NodesInCentreLine = new SfNodes();
        public SfNode UpperCLnode;
        public PlotOptions PlotOption = PlotOptions.PlotQFz;

        public string VesselId = "";       
        public SfCrossSection() { }


        /// <summary>
        /// Members take consecutive values from 0, so inserting or reordering entries changes the
        /// number behind each later option.
        /// </summary>
        public enum PlotOptions
        {
            PlotQFy = 0,
            PlotQFz,
            PlotQoFy,
            PlotQoFz,
            PlotQt1,
            PlotQts,
            PlotQw1,
            PlotOpenSwi,
            PlotUnitWarping,
            PlotSomega,
            PlotTauFy,
            PlotTauFz
        }
    }
}
