/*
 * Computes a minimum slamming pressure, its longitudinal and transverse distribution factors, and
 * a linear interpolation, each through a rule object fetched by name from the shared
 * _ruleClient.Rules. Every method fetches its rule, assigns the input properties, then reads the
 * result property into an out parameter, so no value is calculated locally.
 */
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics.Eventing.Reader;
using GALDALOR.Nauticus.Hull;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using System.Runtime.CompilerServices;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        #region Minimum Slamming Pressure

        private void P_slh_min_OK(bool cellularTankConstruction, out double p_slh_min)
        {
            // Because rules is dynamic, names such as cellularTankConstruction and P_slh_min are
            // bound at run time rather than checked by the compiler, so they must match the rule
            // object exactly.
            dynamic rules = _ruleClient.Rules.P_slh_min_OK;

            //input
            rules.cellularTankConstruction = cellularTankConstruction;

            //output
            p_slh_min = rules.P_slh_min;
        }

        #endregion

        #region Long. Distribution Factor for Slamming Pressure

        private void P_slh_lng_OK(double rho, double l_slh, double f_slh, double L, out double P_slh_lng)
        {
            // All four inputs are assigned before P_slh_lng is read.
            dynamic rules = _ruleClient.Rules.P_slh_lng_OK;

            //input
            rules.rho = rho;
            rules.l_slh = l_slh;
            rules.f_slh = f_slh;  
            rules.L = L;

            //output
            P_slh_lng = rules.P_slh_lng;
        }

        #endregion
        
        #region Trans. Distribution Factor for Slamming Pressure

        private void P_slh_t_OK(double rho, double f_slh, double b_slh, double B, double GM, out double P_slh_t)
        {
            dynamic rules = _ruleClient.Rules.P_slh_t_OK;

            //input
            rules.rho = rho;
            rules.f_slh = f_slh;
            rules.b_slh = b_slh;
            rules.B = B;
            rules.GM = GM;

            //output
            P_slh_t = rules.P_slh_t;
        }

        #endregion

        #region InterpolateValue

        private void InterpolateValue_OK(double x1, double x2, double y1, double y2, double x, out double y)
        {
            // The inputs are the known points (x1, y1) and (x2, y2) and the query position x, and
            // y is read back from the rule.
            dynamic rules = _ruleClient.Rules.InterpolateValue_OK;

            //input
            rules.x1 = x1;
            rules.x2 = x2;
            rules.y1 = y1;
            rules.y2 = y2;
            rules.x = x;

            //output
            y = rules.y;
        }

        #endregion
    }
}
