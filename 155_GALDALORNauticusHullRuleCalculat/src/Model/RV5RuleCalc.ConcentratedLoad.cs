using GALDALOR.Nauticus.Hull.Model;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region sea pressure
	
        #region concentrated load
        //-------------------------------------------
        /// <summary>
        /// Calculates the concentrated load for the given load case.
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadingCondition"></param>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="frameNo"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="mass"></param>
        /// <param name="useEnvelopeAcc"></param>
        /// <returns></returns>
        public double CalculateConcentratedLoadForLoadCase(Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            string frameNo, double y, double z, double mass, bool useEnvelopeAcc)
        {
            // Stays 0 only if the rule call sets nothing; every branch assigns it from the rule
            // result.
            double pc = 0;

            // The acceleration case uses a simpler rule that needs only the shared settings and
            // the mass, with no ship, position or loading condition.
            if (loadCase == CSRHLoadCaseEnum.AccecerationForConcentratedLoad)
            {
                dynamic zp = _ruleClient.Rules.F_U_s_OK; // U, s): OK, accelerations acording to 2.2.4 are OK

                zp.HSRCommon = (GetHSRCommon()); // see [CSR 1.2.4 a.1.1]
                zp.m_U = mass;
                pc = zp.F_U_s;
            }
            else
            {
                dynamic zp = _ruleClient.Rules.F_U_OK; // U): OK, accelerations acording to 2.2.4 are OK

                zp.shipHM = (theShip);
                zp.HSRCommon = (GetHSRCommon()); // see [CSR 1.2.4 a.1.1]
                // The frame table gives the position in millimetres; dividing by 1000 gives
                // metres, e.g. 45000 becomes 45.0.
                zp.x_dist = (theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000.0);
                zp.yl = (y);
                zp.rlsdef = (GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid));
                // Design loads are taken at this frame and y with the last argument fixed at 0, so
                // the z parameter is never used here.
                zp.HSRDesignLoads = (getHSRDesignLoadsForDeckDistributedLoad(theShip, frameNo, y, 0));
                // The assessment type is always Strength here.
                zp.assessment = (_ruleClient.Enums.AssessmentType.Strength);
                zp.m_U = (mass);
                zp.useEnvelopeAcc = (useEnvelopeAcc);
                pc = (zp.F_U);
            }

            return pc;
        }
        
        #endregion

	

        #endregion

    }
}
