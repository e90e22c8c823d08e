/*
 * Computes the internal pressure at one point of a cross-section for a given loading condition,
 * load case and scenario. It fills the inputs of a dynamic rule object from the rule client and
 * reads back its pI result.
 */
using GALDALOR.Nauticus.Hull.Model;
using log4net;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region Internal methods

        private void InternalPressureForLoadCase(Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario
            , DNVRV5CompartmentLoad compLoad, DNVRV5CompartmentData csrhCompartment
            , string frameNo, double y, double z, double zInnerBottom_CL, MEnumLevel1 position, MEnumLevel2 girder
            , double slope, bool isWatertight, double yDeckCorner, double zDeckCorner, double draught
            , out double pressure)
        {
            // Members are resolved through dynamic, so a misspelled property name fails only at
            // run time.
            dynamic shellEx = _ruleClient.Rules.pInternalPressure_OK;
            shellEx.assessment = _ruleClient.Enums.AssessmentType.Strength;
            shellEx.shipHM = theShip;
            shellEx.compartment = csrhCompartment;
            shellEx.HSRCommon = GetHSRCommon();
            shellEx.compartment = csrhCompartment;
            if (compLoad != null)
                shellEx.compLoad = compLoad;
            else
            {
                // With no compartment load given, a blank load typed OnlyDensityHeight is supplied
                // so the rule object still receives a load.
                DNVRV5CompartmentLoad blankCompLoad = new DNVRV5CompartmentLoad() { LoadType = CompLoadTypeEnum.OnlyDensityHeight };
                shellEx.compLoad = blankCompLoad;
            }
            shellEx.prCSDimensions = GetCrossSectionDimensions(theShip, zInnerBottom_CL);
            // The frame table position is divided by 1000 before use as x; for example, 45000
            // becomes 45.
            shellEx.x = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000d;
            shellEx.yl = y;
            shellEx.zl = z;
            shellEx.isWaterTight = isWatertight;
            shellEx.level1Pos = position;
            shellEx.slope = slope;
            shellEx.level2Pos = girder;
            shellEx.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
            shellEx.HSRDesignLoads = GetHSRDesignLoads(false, yDeckCorner, zDeckCorner, 0, 0d,0d, false);
            // PressureData is called after the inputs above are assigned, so it runs with them in
            // place.
            shellEx.pressureData = shellEx.PressureData(_ruleClient.Classes);
            shellEx.k = 1;
            shellEx.isCurrentTank = true;
            // pI is read last, after every input, including k and isCurrentTank, has been set.
            pressure = shellEx.pI;
        }

        #endregion
    }
}
