using System.Linq;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : GALDALOR.ShipRules.Common.FEMCommands_LoadConditions
    {
        /// <summary>
        /// Environmental acceleration envelope in Y direction based on C19.4.3
        /// </summary>
        private double GetEnvelopeAccelerationY(double z)
        {
            object hsrCommon = GetHSRCommon();
            object rlsdef = Getrlsdef(0);
            object designLoads = GetHSRDesignLoads(0, 0);
            object assessment = Getassessment();

            // The rule is bound at runtime through dynamic, so a misspelled member name fails only
            // when this runs, not at compile time.
            dynamic rule = RuleClient.Rules.aYenv_OK;
            rule.shipHM = this.ShipHM;
            rule.HSRCommon = hsrCommon;
            rule.rlsdef = rlsdef;
            rule.HSRDesignLoads = designLoads;
            rule.assessment = assessment;
            rule.z = z;
            // Every input is assigned before aYenv is read.
            return rule.aYenv;
        }

        /// <summary>
        /// Extreme accelleration in environment based on C19.4.1 and C19.4.2
        /// </summary>
        private double GetEnvelopeAccelerationZ(double x, double y)
        {
            // The real x-position of the tank is different from the relative one used in fatigue
            double xPos = x - (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L);

            object hsrCommon = GetHSRCommon();
            object rlsdef = Getrlsdef(0);
            object designLoads = GetHSRDesignLoads(0, 0);
            object assessment = Getassessment();

            dynamic rule = RuleClient.Rules.aZenv_OK;
            rule.shipHM = this.ShipHM;
            rule.HSRCommon = hsrCommon;
            rule.rlsdef = rlsdef;
            rule.HSRDesignLoads = designLoads;
            rule.assessment = assessment;
            // Rule x is x less (Lbp - L); for example, Lbp 250 and L 245 turn x = 100 into 95.
            rule.x = xPos;
            rule.y = y;
            // Every input is assigned before aZenv is read.
            return rule.aZenv;
        }       

    }

}
