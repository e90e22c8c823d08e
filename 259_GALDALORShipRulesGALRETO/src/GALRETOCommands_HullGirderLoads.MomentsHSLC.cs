/*
 * Computes hull girder moments for HSLC ships by filling a dynamic rule object from
 * RuleClient.Rules with ShipHM, plus a position along the length for the monohull case, and
 * reading back a moment property. Sagging and hogging use separate rule objects, and stillWater
 * picks which of each object's two moments is returned.
 */
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {

        #region Private Methods
        private double GetVerticalBendingMomentHSLC(double fractionOfL, bool stillWater, bool sagging)
        {
            // Converts the fraction into a position, e.g. fractionOfL 0.25 with L 120 gives xR 30.
            double x = fractionOfL * ShipHM.MainDimensions.L;
            // Members of VBM are bound at run time, so a misspelled property name throws only when
            // that line runs.
            dynamic VBM = null;
            if (sagging == true)
            {
                VBM = RuleClient.Rules.MB_sag_Pt3_Ch1_Sc4_151_OK;
                VBM.shipHM = ShipHM;
                VBM.xR = x;
                if (stillWater == true)
                    return (double)VBM.Msws;
                else
                    return (double)VBM.Mws;
            }
            else
            {
                VBM = RuleClient.Rules.MB_hog_Pt3_Ch1_Sc4_151_OK;
                VBM.shipHM = ShipHM;
                VBM.xR = x;
                if (stillWater)
                    return (double)VBM.Mswh;
                else
                    return (double)VBM.Mwh;
            }

        }
        private double GetVerticalBendingMomentHSLC_TwinHull(double fractionOfL)
        {       
          dynamic VBM = RuleClient.Rules.MB_twin_vertical_Pt3_Ch1_Sc4_221_223_OK;
          VBM.shipHM = ShipHM;
          // The dynamic result is converted to double at run time on return.
          return VBM.Ms;
        }
        private double GetPitchMomentHSLC_TwinHull(double fractionOfL)
        {
            dynamic VBM = RuleClient.Rules.MB_twin_Pitch_Pt3_Ch1_Sc4_231_OK;
            VBM.shipHM = ShipHM;
            return VBM.Mp;
        }
        private double GetTorsionalMomentHSLC_TwinHull(double fractionOfL)
        {
            dynamic VBM = RuleClient.Rules.MB_twin_torsional_Pt3_Ch1_Sc4_241_OK;
            VBM.shipHM = ShipHM;
            return VBM.Mt;
        }
        #endregion
    }
}
