/*
 * Computes the Y-component of linear acceleration at a point by loading ship, load-scenario and
 * coordinate inputs into a dynamically typed rule object and reading its aY_U result. Any failure
 * is logged and returned as NaN instead of thrown.
 */
using System;
using System.Windows.Interop;
using log4net;
using System.Windows;
using GALDALOR.Nauticus.Hull.Model;
using System.Windows.Controls;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Get value of Y-Component of Linear Acceleration
        /// </summary>
        /// <param name="theShip">Ship model</param>
        /// <param name="rlsdef">Rule Load scenario</param>
        /// <param name="hsrDesignLoads">HSR Desing load</param>
        /// <param name="x">X-Coordinate</param>
        /// <param name="y">Y-Coordinate</param>
        /// <param name="z">Z-Coordinate</param>
        /// <param name="aYU">Value or error return.</param>
        public void AccelerationsYU(Ship theShip,
                                    dynamic rlsdef,
                                    object hsrDesignLoads,
                                    double x,
                                    double y,
                                    double z,
                                    out double aYU)
        {
            try
            {
                // All inputs below are assigned before aY_U is read, so the result reflects this
                // call's ship, scenario and point.
                dynamic rules = _ruleClient.Rules.aY_U_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = rlsdef;
                rules.HSRDesignLoads = hsrDesignLoads;
                // A loadApplication of 3 selects the fatigue assessment; any other value, such as
                // 1, selects strength.
                rules.assessment =
                    rlsdef.loadApplication == 3 ?
                    _ruleClient.Enums.AssessmentType.Fatigue :
                    _ruleClient.Enums.AssessmentType.Strength;
                // The x coordinate is passed as xAE, while y and z keep their own names.
                rules.xAE = x;
                rules.y = y;
                rules.z = z;
                aYU =  rules.aY_U;
            }
            catch (Exception er)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, er);
                // NaN marks the failure for callers, since the out parameter must be set on every
                // path.
                aYU = double.NaN;
            }
        }
    }
}
