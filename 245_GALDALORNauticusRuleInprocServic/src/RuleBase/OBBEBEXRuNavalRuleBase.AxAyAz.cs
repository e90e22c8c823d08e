/*
 * Passes hull and rule inputs to a rule object obtained through a shared static client and copies
 * its three acceleration-named outputs and an error count back through out parameters, returning
 * false when no client is set.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_ax_ay_az(int iMode, Hull.Model.Ship iShipHM, double iXdL, double iL, double iCB, double iB, double iV0, double iDelta, int iN, string iRSA, int iFQType, double iz, out double oax, out double oay, out double oaz, out int oNumErr, Common.MessageLog uMessageLog)
        {
            // Outputs are zeroed first so callers see 0 values if the method returns false early.
            oax = 0;
            oay = 0;
            oaz = 0;
            oNumErr = 0;
            if (Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            // The member is bound at run time, so a misspelt name fails only when run, not at
            // compile time.
            dynamic arguments = Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_ax_ay_az;
            arguments.iMode = iMode;
            arguments.shipHM = iShipHM;
            arguments.iXdL = iXdL;
            arguments.iL = iL;
            arguments.iCB = iCB;
            arguments.iB = iB;
            arguments.iV0 = iV0;
            arguments.iDelta = iDelta;
            arguments.iN = iN;
            arguments.iRSA = iRSA;
            arguments.iFQType = iFQType;
            arguments.iz = iz;
            arguments.uMessageLog = uMessageLog;

            // Outputs are read from the same object only after all inputs are assigned; true
            // reports only that the client existed.
            oax = arguments.oax;
            oay = arguments.oay;
            oaz = arguments.oaz;
            oNumErr = arguments.oNumErr;
            return true;
        }
    }
}
