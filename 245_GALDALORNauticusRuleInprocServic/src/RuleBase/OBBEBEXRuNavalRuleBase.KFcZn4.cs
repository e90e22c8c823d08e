namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using System.Runtime.CompilerServices;
    using GALDALOR.Common;
    using GALDALOR.Nauticus.RuleInprocService.Clients;
    
    
    public static partial class OBBEBEXRuNavalRuleBase
    {
        
        /// <summary>
        /// Bottom exp. press., p1=p(T,b1), Deck exp. press., p2=p(T,1.0)
        /// </summary>
        /// <param name="oNumErr">Pass by reference parameter.</param>
        /// <param name="on4">Pass by reference parameter.</param>
        /// <param name="ocZ">Pass by reference parameter.</param>
        /// <param name="ocF">Pass by reference parameter.</param>
        /// <param name="iAlpha">Dynamic argument.</param>
        /// <param name="iV0">Dynamic argument.</param>
        /// <param name="iz">Dynamic argument.</param>
        /// <param name="iT">Dynamic argument.</param>
        /// <param name="iMode">Dynamic argument.</param>
        /// <param name="iL">Dynamic argument.</param>
        /// <param name="iXdL">Dynamic argument.</param>
        /// <param name="iCB">Dynamic argument.</param>
        /// <param name="iRSA">Dynamic argument.</param>
        /// <param name="iElementType">Dynamic argument.</param>
        public static bool OBBEBEX_RUNAV_Pt3_Ch4_Sec4_1_1_KFcZn4(int iMode, double iL, double iXdL, double iCB, double iT, double iV0, double iz, string iRSA, int iElementType, double iAlpha, out double ocF, out double ocZ, out double on4, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs are zeroed first so a caller sees 0 for every value, including the error
            // count, when no rules client is connected.
            ocF = 0;
            ocZ = 0;
            on4 = 0;
            oNumErr = 0;
            // A false return means nothing was computed, not that the engine reported errors;
            // those come back in oNumErr.
            if ((DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null))
            {
                return false;
            }
            // Members are bound at run time through the dynamic binder, so a misspelled input or
            // output name compiles and only fails when this line's object is used.
            dynamic _ = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch4_Sec4_1_1_KFcZn4;
            _.iMode = iMode;
            _.iL = iL;
            _.iXdL = iXdL;
            _.iCB = iCB;
            _.iT = iT;
            _.iV0 = iV0;
            _.iz = iz;
            _.iRSA = iRSA;
            _.iElementType = iElementType;
            _.iAlpha = iAlpha;
            _.uMessageLog = uMessageLog;
            // Force a calculation by querying the result.
            // Dynamic - Output Parameter
            ocF = _.ocF;
            ocZ = _.ocZ;
            on4 = _.on4;
            oNumErr = _.oNumErr;
            return true;
        }
    }
}
