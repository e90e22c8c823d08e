namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        #region 14-1-2.1.1 - Rudder - General
        /// <summary>Gets the rudder profile factor K2 from the rudder rules client</summary>
        /// <param name="iMode">1 = In, 0 = Out</param>
        /// <param name="iProfType">Rudder profile type. 0-NACA,1-Stap,2-Comb</param>
        /// <param name="iIceClass">Ice class notation. true - Ice class;false- No ice class</param>
        /// <param name="iIsAhead">Condition for steering gear rule load. Ahead or astern</param>
        /// <param name="oK2">Rudder profile factor</param>
        /// <param name="oNumErr">Error number returned by the rules client</param>
        /// <returns>False if no rudder rules client is available, otherwise true</returns>
        public static bool OBBEBEX_Pt3_Ch14_Sec1_2_1_1_K2(int iMode, int iProfType, bool iIceClass, bool iIsAhead, double iK2, out double oK2, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Out parameters must be assigned on every path, so both are zeroed before the early
            // return and stay 0 when no rudder client exists.
            oK2 = 0;
            oNumErr = 0;
            if (Clients.OBBEBEXTaskModelRunner.RudderClient == null) {
                return false;
            }

            // Members on this dynamic object are resolved only at run time, so a misspelled or
            // missing member throws here rather than failing the build.
            dynamic rules = Clients.OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_2_1_1_K2;
            rules.iMode = 1;
            rules.iProfType = iProfType;
            rules.iIceClass = iIceClass;
            rules.iIsAhead = iIsAhead;
            rules.iK2 = iK2;
            rules.uMessageLog = uMessageLog;
            // Outputs are read only after every input has been set on the rules object.
            oK2 = rules.oK2;
            oNumErr = rules.oNumErr;
            return true;
        }
        #endregion
    }
}
