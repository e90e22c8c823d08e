/*
 * Computes the external pressure at one point of a cross section for a given loading condition,
 * load case and scenario. Design loads are built first from the deck corner, tier and breadth
 * inputs, then passed with the point's position and load settings to a dynamic rule object from
 * the rule client. The pressure and the design loads' pressure type are returned through the out
 * and ref parameters.
 */
using System;
using System.Linq;
 
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        private void ExternalPressureForLoadCase(
            GALDALOR.Nauticus.Hull.Model.Ship theShip,
            CrossSectionInfo crossSectInfo,
            GALDALOR.Nauticus.Hull.Model.DNVRV5LoadingCondition loadingCondition,
            GALDALOR.Nauticus.Hull.Model.CSRHLoadCaseEnum loadCase,
            GALDALOR.Nauticus.Hull.Model.CSRHLoadScenarioEnum loadScenario,
            string frameNo, double y, double z,
            MEnumLevel1 level1Position,
            int tierNo,
            double yDeckCorner, double zDeckCorner,
            double draught, double b1, double B1, double zw, double ySideShell_AtLCPz, 
            bool isExposedPartOfMachineryCasing,
            bool isSuperStructureContributingToLongitudinalStrength,
            bool isFEA, bool isProtectedFrontBulkhead,
            out double pressure, ref string loadRef
)
        {
            // If we are at the upper deck edge, we want to use the side shell y position for the external pressure calc.
            double ypos = y;
            // On the upper deck, y becomes the larger of the given y and the side shell y, so y =
            // 10.2 with side shell 10.5 gives 10.5.
            if (level1Position == MEnumLevel1.UPPERDECK)
                ypos = Math.Max(ypos, ySideShell_AtLCPz);

            dynamic dsnLoads = getHSRDesignLoadsForExternalPressure(theShip, false,
                yDeckCorner, zDeckCorner, tierNo, b1, B1, zw, z, isExposedPartOfMachineryCasing,
                isSuperStructureContributingToLongitudinalStrength, isProtectedFrontBulkhead);

            // NB: Must call get_HSRDesignLoadsForExternalPressure first!
            dynamic pxsvr = _ruleClient.Rules.pExternalPressure_OK;
            pxsvr.assessment = _ruleClient.Enums.AssessmentType.Strength;
            pxsvr.shipHM = theShip;
            pxsvr.HSRCommon = GetHSRCommon();
            // The frame position is scaled by 1/1000, so 45000 becomes 45.
            pxsvr.x_dist = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
            pxsvr.yl = ypos;
            pxsvr.zl = z;
            pxsvr.level1Pos = level1Position;
            pxsvr.level2Pos = MEnumLevel2.Undefined;
            // The rule load set depends on the loading condition, load case, scenario and draught.
            pxsvr.rlsdef = GetRLSDEF(crossSectInfo,loadingCondition, loadCase, loadScenario, draught);
            pxsvr.HSRDesignLoads = dsnLoads;
            pxsvr.isFEA = isFEA;
            // The pressure is read from p only after every input above has been set on the rule
            // object.
            pressure = (double)pxsvr.p;
            // Whatever loadRef held on entry is replaced by the design loads' pressure type.
            loadRef = (string)pxsvr.HSRDesignLoads.PressureType;
        }
    }
}
