#pragma warning disable 1591

namespace GALDALOR.Obrezo.RuleInprocService.RuleBase {
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using GALDALOR.Common;
using GALDALOR.Obrezo.RuleInprocService.Clients;


   /// <summary>
   /// OBBEBEXRudderRuleBase Class
   /// </summary>
    public static class OBBEBEXRudderRuleBase
    {
                    /// <summary>
               /// OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k
               /// </summary>
               public static bool OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k (int iMode
			,double 	iReH// [N/mm2] - No description.
			,double 	iRm// [N/mm2] - No description.
			, out double	ok // [-]  - Material factor .
			, out int	oNumErr// [-]  - Error identifier, zero means no error.
			, GALDALOR.Common.MessageLog uMessageLog)
			{
		
		   // Out parameters must be assigned before the early return, so both start at their
		   // defaults (0) and stay 0 when no rule engine client is connected.
		   ok = default(double);
		   oNumErr = default(int);

		   // False means no engine connection, not a rule failure; rule errors come back through
		   // oNumErr with true.
		   if (OBBEBEXTaskModelRunner.RudderClient == null) return false;

           dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k;
	       // Mode is always sent as 1; the iMode argument is never passed on.
	       rules.iMode = 1;
                       rules.iReH = iReH;
           rules.iRm = iRm;
           rules.uMessageLog = uMessageLog;
           // Inputs must be set before reading ok, since the dynamic rule object computes on
           // property access; the cast fails at runtime if the engine returns a non-numeric value.
           ok = (double)rules.ok;
           oNumErr = (int)rules.oNumErr;
		   
		    return true;
  		}
                /// <summary>
               /// OBBEBEX_Pt3_Ch14_Sec1_2_1_1_K1
               /// </summary>
               public static bool OBBEBEX_Pt3_Ch14_Sec1_2_1_1_K1 (int iMode
			,double 	ib// [mm]  - Breadth of strip being considered.
			,double 	iAt// [mm2] - Cross-sectional area of strip.
			, out double	oK1 // [-]  - Shape function .
			, out int	oNumErr// [-]  - Error identifier, zero means no error.
			, GALDALOR.Common.MessageLog uMessageLog)
			{
		
		   oK1 = default(double);
		   oNumErr = default(int);

		   if (OBBEBEXTaskModelRunner.RudderClient == null) return false;

           dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_2_1_1_K1;
	       // The iMode argument is ignored here too; the engine always receives 1.
	       rules.iMode = 1;
                       rules.ib = ib;
           rules.iAt = iAt;
           rules.uMessageLog = uMessageLog;
           oK1 = (double)rules.oK1;
           oNumErr = (int)rules.oNumErr;
		   
		    return true;
  		}
    }
}
