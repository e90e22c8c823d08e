/*
 * Passes ship data and section inputs to a shared, dynamically bound rule object, then copies back
 * its positive and negative outputs and error count. The rule object comes from a static client on
 * OBBEBEXTaskModelRunner, so results depend on that client being set first.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Common;
using ProfileLibrary = GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Windows;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static bool OBBEBEX_Pt5_Ch2_Sec3_2_2_4(int iMode, GALDALOR.Nauticus.Hull.Model.Ship iCsisShipData, double iAW, double iADK, double iAWL, double iZf, double iXdL, int iAssessment, out double oQWVpos, out double oQWVneg, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first so they still hold defined values when the method returns
            // false early.
            oQWVpos = 0.0;
            oQWVneg = 0.0;
            oNumErr = 0;

            // With no shared client there is nothing to evaluate; false tells the caller the
            // outputs are not results.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return false;
            }

            // Member access on this object is resolved at run time, so a misspelled property name
            // fails only when the method runs.
            dynamic client = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.OBBEBEX_Pt5_Ch2_Sec3_2_2_4;
            client.iMode = iMode;
            client.ishipHM = iCsisShipData;
            client.iAW = iAW;
            client.iADK = iADK;
            client.iAWL = iAWL;
            client.iZf = iZf;
            client.iXdL = iXdL;
            client.iassessment = iAssessment;
            // ifp is always 1.0 here; callers cannot supply it.
            client.ifp = 1.0;
            client.uMessageLog = uMessageLog;

            // Outputs are read only after every input, including the message log, has been
            // assigned.
            oQWVpos = client.oQWVpos;
            oQWVneg = client.oQWVneg;
            oNumErr = client.oNumErr;

            return true;
        }
    }
}
