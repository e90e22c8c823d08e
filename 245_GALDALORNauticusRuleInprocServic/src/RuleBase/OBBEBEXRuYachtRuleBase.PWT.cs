/*
 * Forwards three numeric inputs and a message log to a rule object taken from a shared client on
 * the task model runner, then copies its four results back through out parameters.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Threading;
    using GALDALOR.Nauticus.RuleInprocService;
    using GALDALOR.Nauticus.RuleInprocService.Clients;

    using GALDALOR.Common;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Nauticus.Hull.CommonModels;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.Hull.ProfileLibrary;


    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_4_PWT(int iMode, double iTdam, double iz, out double oPWT, out double oPWTstat, out double oPWTdyn, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            bool RetVal = true;
            // Zeroing the outputs first leaves them defined on every return path, including the
            // early false return.
            oPWT = 0;
            oPWTstat = 0;
            oPWTdyn = 0;
            oNumErr = 0;

            // With no client there is no rule to call, so false is returned and all outputs stay
            // at zero.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }
            
            // Because res is dynamic, the member names below are bound at run time, so a misspelt
            // name fails only when this runs.
            dynamic res = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_4_PWT;

            res.iMode = iMode;
            res.iTdam = iTdam;
            res.iz = iz;
            res.uMessageLog = uMessageLog;

            // The results are read only after every input has been assigned on the same object.
            oPWT = res.oPWT;
            oPWTstat = res.oPWTstat;
            oPWTdyn = res .oPWTdyn;
            oNumErr = res.oNumErr;

            // Every call that gets past the client check returns true, whatever oNumErr value the
            // rule reported.
            return RetVal;
        }
    }
}
