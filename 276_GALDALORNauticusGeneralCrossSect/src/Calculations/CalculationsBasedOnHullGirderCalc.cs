using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CrossSection;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfCalculation;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using SfFacade = GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfFacade;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    /// <summary>
    /// The class handles calculations needed to use the HG component and shearflow component
    /// </summary>
    internal static class CalculationsBasedOnHullGirderCalc
    {
        /// <summary>
        /// Creates a result from the given cross section object, only used when imprting CSI file
        /// </summary>
        /// <param name="csPart">the created cross section part</param>
        /// <param name="plateAndAreasResults">places the relevant results in this parameter</param>
        /// <param name="enclosedAreaResults">places the relevant results in this parameter</param>
        /// <param name="interSection2D">the created cross section</param>
        internal static void CreateResultFromMCrossSectionObject(CrossSectionPart csPart,
            ref Nv5012PlateAndAreaResults plateAndAreasResults, ref Nv5012EnclosedAreaResults enclosedAreaResults, out Intersection2D interSection2D)
        {
            // Create a dummy vessel, cross section and longitudinal position
            var csisShip = new CsisShip("DummyVessel");
            // Station and name are placeholders only needed to obtain the section from the
            // one-part hull model.
            var longPos = new LongitudinalPos("#11", 11000);
            var cs = new CrossSectionPart[1];
            cs[0] = csPart;
            var components = new CrossSectionPart[1];
            components[0] = csPart;
            // The same single part serves as both the section list and the component list.
            var hullModel = new HullModel3D(cs, components);
            MCrossSection localCrossSection = hullModel.GetCrossSectionAndIntersectionAtXPosition(csisShip, longPos, out interSection2D, true);
            // Symmetry is not taken from the section, so the whole geometry is analysed as
            // modelled.
            localCrossSection.IsSymmetric = false; // Set to false always because the IsSymmetric should not be defined per cross section. It is defined per vessel basis.

            //Start - The section of code is copied from component partner's test code. 
            //Mods are : Removed recursion requirement
            //           Assigned value of 'shear efficiency' variable.
            MEnumEfficiencyType efficiencyType = MEnumEfficiencyType.Shear;
            bool onlyCalculateAxisAndInertia = true;
            double _curveAccuracy = 0.0;
            // Minimal vessel with rules and ship data set, so the generators below have the
            // objects they read.
            Ship localVessel = new Ship();
            RuleErrorList hullGirderErrors = new RuleErrorList();
            localVessel.ApplicableRules = new ApplicableRules(localVessel);
            localVessel.CsisShip = new CsisShip();
            localVessel.CsisShip.SetShipData(new CsisShipData());


            // From HG component. Only execute generator to avoid null reference exception.
            foreach (MPanel panel in localCrossSection.Panels)
            {
                // Non-positive shear efficiencies are replaced by 100 before the hull girder
                // objects are generated.
                if (panel.ShearEfficiency <= 0)
                    panel.ShearEfficiency = 100;

                foreach (MPlate plate in panel.Plates)
                    if (plate.ShearEfficiency <= 0)
                        plate.ShearEfficiency = 100;
            }

            // Calc HgCrossSection
            efficiencyType = MEnumEfficiencyType.Shear;
            onlyCalculateAxisAndInertia = true;
            _curveAccuracy = 0;

            List<HgDamage> hgDamagesInScantng = null;
            // Object creation must run before the property calculation, which reads the objects it
            // builds.
            new CreateHgObjects_Generator().RunCreateHgObjects(localCrossSection, hgDamagesInScantng, localVessel); ;

            //Task: CalculateProperties
            new CalculateNeutralAxisAndMomentOfInertia_Generator().RunCalculateHullGirderProperties(localVessel, localCrossSection, efficiencyType, onlyCalculateAxisAndInertia, _curveAccuracy, hullGirderErrors);
            //End - The section of code is copied from component partner's test code. ,

            // Get the result
            var hgCs = localCrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;

            // Centroid Y and Z of the hull girder section map to horizontal and vertical centre of
            // gravity.
            plateAndAreasResults.SumCrossArea03 = hgCs.Area;
            plateAndAreasResults.HorisontCogX05 = hgCs.Centroid.Y;
            plateAndAreasResults.VerticalCogY04 = hgCs.Centroid.Z;
            // Inertias are multiplied by 1e8, for example 0.5 becomes 5.0e7.
            plateAndAreasResults.InertiaIxxNa06 = hgCs.Iy * 100000000;
            plateAndAreasResults.InertiaIyyNa07 = hgCs.Iz * 100000000;
            plateAndAreasResults.InertiaIxyNa08 = hgCs.Iyz * 100000000;

            double stiffAreas = 0;
            foreach (MPanel t in localCrossSection.Panels)
            {
                foreach (MStiffener stiffener in t.Stiffeners)
                {
                    // Only stiffeners that carry a hull girder analysis object add to the
                    // stiffener area.
                    if (stiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) is HgStiffener hgObj)
                    {
                        stiffAreas += hgObj.Area;
                    }
                }
            }

            plateAndAreasResults.SumStiffArea02 = stiffAreas / 100; // Should be in cm2
            // The plate area is the total section area less the stiffener area, with the stiffener
            // sum divided by 100.
            plateAndAreasResults.SumPlateArea01 = hgCs.Area - (stiffAreas / 100); // Should be in cm2

            SfCrossSection sfCrossSection = SfFacade.SfDataTransfer.SetUpShearFlowCalc(localVessel, localCrossSection, ref hullGirderErrors);
            SfCalculation shearFlowCalc = new SfCalculation();
            // The section area is reset to zero before the shear flow calculation runs.
            sfCrossSection.CrossSectionArea = 0.0;
            shearFlowCalc.CalculateShearFlow(ref sfCrossSection, ref hullGirderErrors);
            // The torsional constant is multiplied by 1e6 when stored.
            plateAndAreasResults.StVenantsMod12 = sfCrossSection.TorsionI * 1000000;

            // Get enclosed area
            double encAreaSum = 0;
            // Only closed cells of type SfCell add to the enclosed area sum.
            foreach (var cell in sfCrossSection.ClosedCells)
            {
                if (cell is SfCell c)
                {
                    encAreaSum += c.Area;
                }
            }
        }
    }
}
