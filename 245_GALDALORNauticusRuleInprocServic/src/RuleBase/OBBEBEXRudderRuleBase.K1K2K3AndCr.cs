/*
 * Hands rudder rule inputs to a shared rudder client's rule object, then copies its K1, K2, K3, V
 * and Cr results and error count into out parameters. It returns false with all outputs zeroed
 * when no client is set.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_2_1_1(int iMode, int iProfType, int iNozzleArrangement,
            bool iIsAhead, double iVAhead, double iVAstern, int iIceClass, double ib, double iAt, double iA,
            double iK2, out double oK1, out double oK2, out double oK3, out double oV, out double oCr, out int oNumErr,
            MessageLog uMessageLog)
        {
            // Outputs are zeroed first so every out parameter holds a defined value even on the
            // early false return.
            oK1 = oK2 = oK3 = oV = oCr = 0.0;
            oNumErr = 0;

            // Construct input object via model API
            if (OBBEBEXTaskModelRunner.RudderClient == null)
            {
                return false;
            }

            dynamic input = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_2_1_1;
            input.iMode = 1;
            input.iProfType = iProfType;
            input.iNozzleArrangement = iNozzleArrangement;
            input.iIsAhead = iIsAhead;
            input.iVAhead = iVAhead;
            input.iVAstern = iVAstern;
            input.iIceClass = iIceClass;
            input.ib = ib;
            input.iAt = iAt;
            input.iA = iA;
            input.iK2 = iK2;
            input.uMessageLog = uMessageLog;

            // Results are read from the same dynamic object once all inputs are assigned; these
            // casts fail at run time if a member is missing or holds another type.
            oK1 = (double)input.oK1;
            oK2 = (double)input.oK2;
            oK3 = (double)input.oK3;
            oV = (double)input.oV;
            oCr = (double)input.oCr;
            oNumErr = (int)input.oNumErr;
            return true;
        }
    }
}
