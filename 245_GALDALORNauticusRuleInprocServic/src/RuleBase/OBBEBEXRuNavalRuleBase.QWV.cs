using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        /// <summary>
        /// Load on quay walls and approach trestles
        /// </summary>
		public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_2_QWV(
		int iMode,		// mode indicator: either 1 (quay wall) or 2 (trestle)
		double iL,		// vessel's length (LPP or LWL or LBP or LOA) 
		double iB,		// vessel's breadth moulded on summer waterline
		double iCB,		// block coefficient referred to summer waterline
		double iV0,	// velocity of vessel at time of berthing
		double iXdL,
		string iRSA,	// revised structural analysis - either "Yes" or "No" (default)
		bool iIsFlooded,   // is the ship in flooded condition
		out double oQWVpos,	// output value of positive load component, in kN
		out double oQWVneg,	// output value of negative load component, in kN
		out int oNumErr,		// number of errors
		GALDALOR.Common.MessageLog uMessageLog)	// messagelog
        {
			// This formula has been taken directly from MELVENIX GL's Pt.3 Ch.1, 
			// Sec.6, [3.2.2.2], Load on quay walls and approach trestles.

			oQWVpos = 0.0f;
			oQWVneg = 0.0f;
			oNumErr = 0;
			
			// Without a rules client nothing is computed: the method returns false and the outputs
			// keep the zeros set above, so callers must check the return value before using the
			// loads.
			if(DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
        	{
        		return false;
        	}
        	else
        	{
				dynamic FindDLLRules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules;
				// The task object is found by name at run time through dynamic binding, so a
				// spelling mismatch here or in any member below shows up only as a runtime binder
				// exception, not at compile time.
				dynamic mAutomationTask = FindDLLRules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_2_QWV;

				// adjust input arguments

                mAutomationTask.iMode = iMode;
                mAutomationTask.iL = iL;
                mAutomationTask.iB = iB;
                mAutomationTask.iCB = iCB;
                mAutomationTask.iV0 = iV0;
                mAutomationTask.iXdL = iXdL;
                mAutomationTask.iRSA = iRSA;
                mAutomationTask.iIsFlooded = iIsFlooded;
                mAutomationTask.uMessageLog = uMessageLog;
				// perform calculations
                oQWVpos = mAutomationTask.oQWVpos;
                oQWVneg = mAutomationTask.oQWVneg;
                oNumErr = mAutomationTask.oNumErr;
				// True only means the rules engine was reached; calculation errors are reported
				// through oNumErr.
				return true;
        	}			
		}
    }
}
