/*
 * Provides a static entry point that passes shaft geometry, torque, stress, material and operating
 * inputs directly to the CN41_4_Feb2007_Criteria calculator through its
 * ICalculateSimplifiedCriteria3 interface. Every result comes back through out parameters.
 * F_Simplified is an input, not a result, and the final argument to the calculator is always
 * false.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.ShaftFatigue.Solver;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    /// <summary>
    /// The ShaftFatigue Strength Calculation IACS UR M68 solver
    /// </summary>
    public class ShaftFatigueSolver
    {
        #region IACSUR M68

        /// <summary>
        /// CalculateIACSURM68
        /// </summary>
        public static void CalculateIACSURM68(double Dout, double Din,
                            double Torque, double StochasticBendingStress, double SigmaB,
                            bool ChkFfactor, double Power, double Speed, List<double> SpeedCaseRatio,
                            string ShaftType, string DesignFeature, string MaterialTypeSimple,
                            out double StressRank, out double TorqueRank,
                            out double K_Simplified, out double CK_Simplified, double F_Simplified,
                            out double DminDirectCoupled_Simplified, out double CD_Simplified,
                            out List<double> ListTauC_Simplified, out List<double> ListTauT_Simplified)
        {

            // A new calculator is created on every call, so no calculator state carries over
            // between calls.
            CN41_4_Feb2007_Criteria csFunction = new CN41_4_Feb2007_Criteria();
            // K_Simplified and CK_Simplified are passed to the calculator by ref, so they must be
            // assigned before the call; the calculator receives zero as their starting value.
            K_Simplified = 0;
            CK_Simplified = 0;

            ((ICalculateSimplifiedCriteria3)csFunction).CalculateSimplifiedCriteria3(Dout, Din, Torque, StochasticBendingStress, SigmaB, ChkFfactor, Power, Speed, SpeedCaseRatio, ShaftType, DesignFeature, MaterialTypeSimple, out StressRank, out TorqueRank,
                    ref K_Simplified, ref CK_Simplified, F_Simplified, out DminDirectCoupled_Simplified, out CD_Simplified, out ListTauC_Simplified, out ListTauT_Simplified, false);
        }

        #endregion
    }
}
