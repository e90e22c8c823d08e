/*
 * Hands the inputs to a rule object fetched at run time from a shared client, then copies back its
 * oMbmax, oEpsilon, oSigma and oNumErr values.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        #region Est_osz
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_5_SigmaPlyBeam(int iMode, int iBoundCond, double iPd, double il, double ih, double iw, double iei_neutral, double iEI, double iEM, out double oMbmax, out double oEpsilon, out double oSigma, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs are zeroed first so that the early false return still leaves them assigned
            // and at zero.
            oMbmax   = 0;
            oEpsilon = 0;
            oSigma   = 0;
            oNumErr  = 0;
            // True only means the client was present.
            if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            { 
                return false;
            }

            // Because the object is dynamic, member names are bound at run time, so a misspelled
            // member throws instead of failing to compile.
            dynamic _RuleBase = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_5_SigmaPlyBeam;

            _RuleBase.iMode           = iMode;
            _RuleBase.iBoundCond      = iBoundCond;
            _RuleBase.iPd             = iPd;
            _RuleBase.il              = il;
            _RuleBase.ih              = ih;
            _RuleBase.iw              = iw;          
            _RuleBase.iei_neutral     = iei_neutral;
            _RuleBase.iEI             = iEI;
            _RuleBase.iEM             = iEM;
            _RuleBase.uMessageLog     = uMessageLog;
            
            // Outputs are read only after every input has been set.
            oMbmax                    = _RuleBase.oMbmax;
            oEpsilon                  = _RuleBase.oEpsilon;
            oSigma                    = _RuleBase.oSigma;
            oNumErr                   = _RuleBase.oNumErr;            
            
            return true;
        }
        #endregion
    }
}
