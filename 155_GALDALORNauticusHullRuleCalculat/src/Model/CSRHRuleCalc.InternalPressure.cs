/*
 * Computes the internal pressure at one cross-section point for a CSR-H loading condition, load
 * case and scenario by filling the inputs of the rule library's internal pressure rule object and
 * returning its pI result.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using log4net;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
            private void InternalPressureForLoadCase(
            GALDALOR.Nauticus.Hull.Model.Ship theShip,
            GALDALOR.Nauticus.Hull.Model.CSRHLoadingCondition loadingCondition,
            CSRHLoadCaseEnum loadCase, 
            CSRHLoadScenarioEnum loadScenario,
            GALDALOR.Nauticus.Hull.Model.CSRHCompartmentLoadFatigue compLoad,
            GALDALOR.Nauticus.Hull.Model.CSRHCompartmentData csrhCompartment, 
            string frameNo,
            double y, double z,
            double zInnerBottom_CL, 
            MEnumLevel1 position, 
            MEnumLevel2 girder,
            double slope, 
            bool isWatertight,
            double yDeckCorner,
            double zDeckCorner,
            double draught, 
            out double pressure)
        {
            // The rule object is dynamic, so the property names below are resolved at run time and
            // a misspelt name fails only when the method runs.
            dynamic res = _ruleClient.Rules.pInternalPressure_OK;

            res.assessment = _ruleClient.Enums.AssessmentType.Strength;
            res.shipHM = theShip;
            res.compartment = csrhCompartment;
            res.compLoad = compLoad;

            res.prCSDimensions = GetCrossSectionDimensions(theShip, zInnerBottom_CL);
            // The position of frameNo from the frame table is divided by 1000 before being passed
            // as x.
            res.x = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
            res.yl = y;
            res.zl = z;
            res.isWaterTight = isWatertight;
            res.level1Pos = position;
            res.slope = slope;

            res.level2Pos = girder;

            res.HSRCommon = GetHSRCommon();
            res.rlsdef = GetRLSDEF(
                null
                , loadingCondition
                , loadCase
                , loadScenario, draught);

            res.HSRDesignLoads = getHSRDesignLoads(false, yDeckCorner, zDeckCorner);

            res.pressureData = _ruleClient.Classes.PressureData();
            res.k = 1;
            res.isCurrentTank = true;
            // pI is read after every input has been assigned.
            pressure = (double)res.pI;
        }
    }
}
