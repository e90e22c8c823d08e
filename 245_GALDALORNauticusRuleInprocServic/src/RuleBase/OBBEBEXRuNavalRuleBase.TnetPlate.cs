using System;
using System.Windows;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        /// <summary>
        /// Scantling analysis of net thickness
        /// </summary>
        /// <param name="iMode">1 Stiffener fixed, 2 Shell plate fixed </param>
        /// <param name="ia">Panel width (distance between stiffeners) [mm]</param>
        /// <param name="ib">Panel length / unsupported span [mm]</param>
        /// <param name="ir">Radius of curved panel [mm] (0=Plane)</param>
        /// <param name="ip">Hydrodynamic / liquid pressure [kN/m^2]</param>
        /// <param name="iRy">Minimum specified yield stress, R_y [N/mm^2]</param>
        /// <param name="iRm">Minimum ultimate tensile strength, Rm [N/mm^2]</param>
        /// <param name="iSigmaL">membrane stresses (sigmaL>0 tension) [N/mm^2]</param>
        /// <param name="iTauL">in-plane shear stress [N/mm^2]</param>
        /// <param name="iGammaM">Material factor for yielding</param>
        /// <param name="iIsLongitudinalStiffened">Plate is longitudinally stiffened</param>
        /// <param name="iIsShellOrStrengthDeck">Shell or strength deck</param>
        /// <param name="ot">Minimum thickness [mm]</param>
        /// <param name="ofL">Yielding check, Longitudinal direction</param>
        /// <param name="ofm">Yielding check, Transverse direction</param>
        /// <param name="oAlpha">Stress reduction factor, Transverse direction</param>
        /// <param name="oCa">Corrosion addition</param>
        /// <param name="ocr">Critical buckling utilization factor</param>
        /// <param name="oNumErr">Error number</param>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_2_4_2_tnetplate(int iMode, double ia, double ib, double ir, double ip, double iRy, double iRm, double iSigmaL, double iTauL, double iGammaM,
                                   Boolean iIsLongitudinalStiffened, Boolean iIsShellOrStrengthDeck,
                                   out double ot, out double ofL, out double ofm, out double oAlpha, out double oCa, out double ocr, out int oNumErr, MessageLog uMessageLog)
        {
            // Every out parameter must be assigned before the early return below, so all outputs
            // start at zero and stay zero when no rule engine is loaded.
            ot = 0;
            ofm = 0;
            ofL = 0;
            oAlpha = 0;
            oCa = 0;
            ocr = 0;
            oNumErr = 0;

            // Callers must test the return value: on false the zero thickness and factors are
            // placeholders, not results.
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) return false;

            // The rule object is bound dynamically, so a misspelled or renamed member compiles and
            // fails only at run time.
            dynamic rule = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_2_4_2_tnetplate;

            // All inputs, including the message log, are set before any output is read, so a
            // result can never be taken from a half-filled rule.
            rule.iMode = iMode;
            rule.ia = ia;                  
            rule.ib = ib;                  
            rule.ir = ir;                  
            rule.ip = ip;                  
            rule.iRm = iRm;                
            rule.iRy = iRy;                
            rule.iSigmaL = iSigmaL;           
            rule.iTauL = iTauL;             
            rule.iIsLongitudinalStiffened = iIsLongitudinalStiffened;
            rule.iIsShellOrStrengthDeck = iIsShellOrStrengthDeck;
            rule.iGammaM = iGammaM;           
            rule.uMessageLog = uMessageLog; 
           
            // Outputs are copied in whatever state the rule object holds after the inputs are set.
            ot = rule.ot;                  
            ofm = rule.ofm;
            ofL = rule.ofL;                 
            oAlpha = rule.oAlpha;               
            oCa = rule.oCa;                 
            ocr = rule.ocr;                 
            oNumErr = rule.oNumErr;               

            // True only means a rule engine was reached; oNumErr still has to be checked for an
            // error from the rule itself.
            return true;
        }
    }
}
