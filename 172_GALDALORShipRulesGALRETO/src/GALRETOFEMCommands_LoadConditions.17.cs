/*
 * Computes the external sea pressure at a point for the current load case through rule objects
 * reached dynamically from RuleClient.Rules. Dynamic load conditions use pExternalPressure_OK,
 * adding its static and dynamic parts and clamping the sum at zero. Other load conditions use
 * ps_OK with the load case draught. A failed rule call is logged and yields 0.0.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using static System.Math;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    { 

        private double GetExternalSeaPressure(double x, double y, double z, double wlBreadth)
        {
            // Stays 0.0 when the rule call throws, so callers get zero pressure rather than an
            // exception.
            double pPex = 0.0;

            dynamic HSRCommon       = GetHSRCommon();
            // Breadth is scaled by 1000, as y and z are below, while x is passed unscaled.
            dynamic rlsdef          = Getrlsdef(wlBreadth * 1000);
            dynamic HSRDesignLoads  = GetHSRDesignLoads();
            dynamic assessment      = Getassessment();

            bool isFEA = true;

            if (GetCSISLoadConditionIsDynamic(GetLoadCase()))
            {
                //Dynamic external pressure
                try
                {
                    // All inputs are assigned as properties before pStatic and pDynamic are read.
                    dynamic sp_ok_class = RuleClient.Rules.pExternalPressure_OK;
                    sp_ok_class.shipHM = ShipHM;
                    sp_ok_class.HSRCommon = HSRCommon;
                    sp_ok_class.x_dist = x;


                    sp_ok_class.yl = y * 1000;
                    sp_ok_class.zl = z * 1000;

                    // The position is always given as GBOTTOM with level 2 Undefined, whatever the
                    // point.
                    sp_ok_class.level1Pos = MEnumLevel1.GBOTTOM;
                    sp_ok_class.level2Pos = MEnumLevel2.Undefined;
                    sp_ok_class.rlsdef = rlsdef;
                    sp_ok_class.HSRDesignLoads = HSRDesignLoads;
                    sp_ok_class.assessment = assessment;
                    // With pStatic 10 and pDynamic -15 the sum is -5, so Max returns 0.0.
                    sp_ok_class.isFEA = isFEA;

                    // get external sea pressure
                    pPex =
                        (double)Max(
                        	sp_ok_class.pStatic + sp_ok_class.pDynamic,
                        	0.0);
                }
                catch (Exception ex)
                {
                    // The error is logged and pPex keeps 0.0.
                    LogFileNewLine(2);
                    LogFileHeader1("Error in rule-call: GetExternalSeaPressure");
                    LogFileText("ERROR", "Error in rule pExternalPressure_OK: " + ex.Message, "", 2);
                }
            }
            else
            {
                //Static external pressure
                try
                {
                    dynamic ps_ok_class = RuleClient.Rules.ps_OK;
                    ps_ok_class.HSRCommon = HSRCommon;
                    ps_ok_class.zl = z * 1000;
                    // The draught of the current load condition sets the static head.
                    ps_ok_class.Tlci = GetDraught();

                    // get external sea pressure
                    pPex = (double)ps_ok_class.ps;
                }
                catch (Exception ex)
                {
                    LogFileNewLine(2);
                    LogFileHeader1("Error in rule-call: GetExternalSeaPressure");
                    LogFileText("ERROR", "Error in rule ps_OK: " + ex.Message, "", 2);
                }
            }
            return pPex;
        }
    }
}
