using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// pre calculating area/inertia for different rule editions etc.
    /// </summary>
    public partial class CommonRuleCalc
    {
        #region General Methods

        /// <summary>
        /// Load the LCF. 
        /// </summary>
        /// <param name="LC">LC</param>
        /// <param name="fT">tidal component added to the hull girder shear forces and bending moments.</param>
        public void LCF_OK(Ship theShip, int LC, double fT,
            out double CWV, out double CQW, out double CWH, out double CWT,  //Gloabal load amplitude
            out double CXS, out double CXP, out double CXG,               //Load amplitude for longitudinal strength        
            out double CYS, out double CYR, out double CYG,               //Load amplitude for transverse rule frame     
            out double CZH, out double CZR, out double CZP)               //Load amplitude for local strength
        {
            // Late-bound so either rule-set object can be filled and read through the same member
            // names below; a misspelt member only fails at run time.
            dynamic rules;
            // CSR vessels use the LCF_OK rule set; all others use LoadCombinationFactors_OK, which
            // also needs L1.
            if (theShip.ApplicableRules.IsCSR)
            {
                rules = _ruleClient.Rules.LCF_OK;
                rules.LC = LC;
                // The flp factors are always zeroed here, whatever the load case.
                rules.flp = 0.0;
                rules.flp_OST = 0.0;
                rules.flp_OSA = 0.0;
                rules.fT = fT;
            }
            else
            {
                // L1 is the ship length capped at 250, e.g. L = 320 gives L1 = 250, L = 180 gives
                // L1 = 180.
                double L1 = Math.Min(theShip.MainDimensions.L, 250.0);

                rules = _ruleClient.Rules.LoadCombinationFactors_OK;
                rules.LC = LC; 
                rules.flp = 0.0;
                rules.flp_OST = 0.0;
                rules.flp_OSA = 0.0;
                rules.fT = fT;
                rules.L1 = L1;
            }
                        
            //Gloabal load amplitude
            CWV = (double)rules.CWV;
            // Inputs must all be set before these reads, since the factors are read back from the
            // same rules object.
            CQW = (double)rules.CQW;
            CWH = (double)rules.CWH;
            CWT = (double)rules.CWT;

            //Load amplitude for longitudinal strength
            CXS = (double)rules.CXS;
            CXP = (double)rules.CXP;
            CXG = (double)rules.CXG;
            
            //Load amplitude for transverse rule frame            
            CYS = (double)rules.CYS;
            CYR = (double)rules.CYR;
            CYG = (double)rules.CYG;

            //Load amplitude for local strength
            CZH = (double)rules.CZH;
            CZR = (double)rules.CZR;
            CZP = (double)rules.CZP;
        }

        #endregion

    }
}
