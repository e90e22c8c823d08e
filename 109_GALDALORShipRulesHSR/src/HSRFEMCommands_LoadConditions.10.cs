/*
 * Computes the three acceleration components at a point by giving three rule objects from
 * RuleClient.Rules the same ship model and shared inputs, then reading aX, aY and aZ; the aX and
 * aY rules receive only z, the aZ rule only x and y.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model;

using GALDALOR.ShipRules.HSR;
using Microsoft.Win32;
using System.Linq.Expressions;

namespace GALDALOR.ShipRules.HSR
{
    /// <summary>
    /// HSR specific load condition calculations
    /// </summary>
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Calculate accelerations for a global x,y,z location
        /// </summary>
        private void GetAccelerations(double x, double y, double z, ref double ax, ref double ay, ref double az)
        {
            // Shifts x by Lbp minus L, e.g. Lbp 120 and L 118 turn x 50 into 48; only the aZ rule
            // uses this shifted value.
            double xGlobal = x - (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L);

            // These inputs are fetched once and assigned to all three rule objects, so each
            // component is computed from the same data.
            var HSRCommon = GetHSRCommon();
            var rlsdef = Getrlsdef(0);
            var HSRDesignLoads = GetHSRDesignLoads(0, 0);

            var assessment = Getassessment();

            var rls = RuleClient.Rules.aX_OK;
            rls.shipHM = ShipHM;
            rls.HSRCommon = HSRCommon;
            rls.rlsdef = rlsdef;
            rls.HSRDesignLoads = HSRDesignLoads;
            rls.assessment = assessment;
            rls.z = z;
            ax = rls.aX;



            var rls1 = RuleClient.Rules.aY_OK;
            rls1.shipHM = ShipHM;
            rls1.HSRCommon = HSRCommon;
            rls1.rlsdef = rlsdef;
            rls1.HSRDesignLoads = HSRDesignLoads;
            rls1.assessment = assessment;
            rls1.z = z;
            ay = rls1.aY;


            var rls2 = RuleClient.Rules.aZ_OK;
            rls2.shipHM = ShipHM;
            rls2.HSRCommon = HSRCommon;
            rls2.rlsdef = rlsdef;
            rls2.HSRDesignLoads = HSRDesignLoads;
            rls2.assessment = assessment;
            rls2.x = xGlobal;
            rls2.y = y;
            az = rls2.aZ;


        }
    }
}
