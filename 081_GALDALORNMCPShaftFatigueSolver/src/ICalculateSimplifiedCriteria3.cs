/*
 * Defines one method contract for a simplified shaft criterion: geometry, load, material and speed
 * inputs go in, and ranks, a minimum diameter, a factor and per-speed stress lists come back as
 * out values.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftFatigue.Solver
{
    public interface ICalculateSimplifiedCriteria3
    {
        /// <summary>
        /// K_Simplified and CK_Simplified are ref, so callers must initialise them and may get them
        /// back changed.
        /// </summary>
        void CalculateSimplifiedCriteria3(
            double Dout,
            double Din,
            double Torque,
            double StochasticBendingStress,
            double SigmaB,
            bool ChkFfactor,
            double Power,
            double Speed,
            List<double> SpeedCaseRatio,
            string ShaftType,
            string DesignFeature,
            string MaterialTypeSimple,
            out double StressRank,
            out double TorqueRank,
            ref double K_Simplified,
            ref double CK_Simplified,
            double F_Simplified,
            out double DminDirectCoupled_Simplified,
            out double CD_Simplified,
            out List<double> ListTauC_Simplified,
            out List<double> ListTauT_Simplified,
            bool SpecifiedDesignFactor);
    }
}
