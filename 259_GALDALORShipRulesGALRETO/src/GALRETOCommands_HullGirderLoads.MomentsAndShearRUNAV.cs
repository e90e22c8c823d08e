/*
 * Supplies hull girder load values by handing the current ShipHM to rule objects from
 * RuleClient.Rules and reading back a result property. Each accessor sets its inputs on the rule
 * object before it reads the result. Vertical shear instead calls a rule method with main
 * dimensions, speed and service code.
 */
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        private double GetTorsionalMomentRUNAV_TwinHull(double fractionOfL)
        {
            var result = RuleClient.Rules.MB_twin_torsional_Pt3_Ch1_Sc4_241_OK;
            result.shipHM = ShipHM;
            return result.Mt;
        }

        private double GetVerticalBendingMomentRUNAV_Landing(double fractionOfL, bool sagging)
        {
            // The fraction is scaled to a length position, so 0.5 with an L of 100 gives 50.
            double x_Rev_L = fractionOfL * ShipHM.MainDimensions.L; // from AP

            // Sagging reads the hollow case result Mbh, otherwise the crest case result Mbc.
            if (sagging)
            {
                var result = RuleClient.Rules.MB_hollow_Pt3_Ch1_Sc4_133_OK;
                result.shipHM = ShipHM;
                result.xR = x_Rev_L;
                return result.Mbh;
            }
            else
            {
                var result = RuleClient.Rules.MB_crest_Pt3_Ch1_Sc4_123_OK;
                result.shipHM = ShipHM;
                result.xR = x_Rev_L;
                return result.Mbc;
            }
        }

        private double GetVerticalShearForceRUNAV(double fractionOfL, bool stillWater, bool sagging, bool flooded)
        {
            double qwv = 0;

            // Still water skips the rule call and returns zero.
            if (!stillWater)
            {
                int i_type = 0;
                double qwvPos = 0, qwvNeg = 0;
                int notUsedType = 0;
                RuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_2_QWV(i_type, ShipHM.MainDimensions.L, ShipHM.MainDimensions.Bwl,
                    ShipHM.MainDimensions.CbHSLC, ShipHM.GeneralShipData.V,
                    fractionOfL, ShipHM.ApplicableRules.RUNAVServiceCode.ToString(), flooded, out qwvPos, out qwvNeg, out notUsedType, new MessageLog());

                // Sagging takes the negative value and otherwise the positive one, times 1000, so
                // 2.5 becomes 2500.
                qwv = (sagging ? qwvNeg : qwvPos) * 1000;
            }
            return qwv;
        }

        private double GetVerticalShearForceRUNAV_TwinHull(double fractionOfL)
        {
            var res = RuleClient.Rules.Q_twin_S_Pt3_Ch1_Sc4_223_OK;
            res.shipHM = ShipHM;
            return res.S;
        }
    }
}
