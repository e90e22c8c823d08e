using System;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary> Rule Base Calculation </summary>
    public static partial class OBBEBEXRuNavalRuleBase
    {
        #region Pt3_Ch5 Structural design load combinations and stress levels

        /// <summary>
        /// Still water bending stress for the minimum and maximum still water bending moment.
        /// </summary>
        /// <param name="iMode">Calculation mode</param>
        /// <param name="iMSWmin">-χsw⋅MSW,hogg is the minimum still water bending moment</param>
        /// <param name="iMSWmax">χsw⋅MSW,sagg is the maximum still water bending moment</param>
        /// <param name="iEz">Instantaneous modulus of elasticity in z-direction</param>
        /// <param name="iIy">Moment of inertia with respect to the neutral axis, in horizontal plane or in an oblique plane</param>
        /// <param name="oSigmaSWmin">Minimum still water stress as computed by the rule function</param>
        /// <param name="oSigmaSWmax">Maximum still water stress as computed by the rule function</param>
        /// <param name="oNumErr">Number of errors encountered</param>
        /// <param name="uMessageLog">Error Messages</param>
        /// <returns> Method execution status {true if successful; otherwise, false} </returns>
        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaSW(
            Int32 iMode,
            double iMSWmin,
            double iMSWmax,
            double iEz,
            double iIy,
            out double oSigmaSWmin,
            out double oSigmaSWmax,
            out Int32 oNumErr,
            GALDALOR.Common.MessageLog uMessageLog)
        {
            // Default values
            oSigmaSWmin = 0.0;
            oSigmaSWmax = 0.0;
            oNumErr = 0;

            // With no rule client the outputs keep their zero defaults and oNumErr stays 0, so
            // callers must check the return value rather than the error count.
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            var rules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules;

            // Members on the rule object are bound at run time by the dynamic binder, so a
            // misspelt member name fails only when the call runs, with a binder exception instead
            // of a compile error.
            dynamic data = rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaSW;
            data.iMode = iMode;
            data.iMSWmin = iMSWmin;
            data.iMSWmax = iMSWmax;
            // The engine input is named "iez" in lower case, unlike the parameter iEz; the dynamic
            // member name must match the engine's spelling exactly.
            data.iez = iEz;
            data.iIy = iIy;
            data.uMessageLog = uMessageLog;

            // Outputs are read only after every input is assigned, so the result reflects all of
            // them; reading earlier could return values computed from stale or unset inputs.
            oSigmaSWmin = data.oSigmaSWmin;
            oSigmaSWmax = data.oSigmaSWmax;
            oNumErr = data.oNumErr;


            // True only means the engine was reached; rule failures are reported through oNumErr
            // and uMessageLog, not through the return value.
            return true;
        }

        /// <summary>
        /// Wave bending stress in hogging and sagging condition.
        /// </summary>
        /// <param name="iMode">Calculation mode</param>
        /// <param name="iMWVhogg">Wave bending moment hogging</param>
        /// <param name="iMWVsagg">Wave bending moment sagging</param>
        /// <param name="iEz">Instantaneous modulus of elasticity in z-direction</param>
        /// <param name="iIy">Moment of inertia with respect to the neutral axis, in horizontal plane or in an oblique plane</param>
        /// <param name="oSigmaWVhogg">Wave stress component for hogging condition</param>
        /// <param name="oSigmaWVsagg">Wave stress component for sagging condition</param>
        /// <param name="oNumErr">Number of errors encountered</param>
        /// <param name="uMessageLog">Error Messages</param>
        /// <returns> Method execution status {true if successful; otherwise, false} </returns>
        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaWV(
            Int32 iMode,
            double iMWVhogg,
            double iMWVsagg,
            double iEz,
            double iIy,
            out double oSigmaWVhogg,
            out double oSigmaWVsagg,
            out Int32 oNumErr,
            GALDALOR.Common.MessageLog uMessageLog)
        {
            // Default values
            oSigmaWVhogg = 0.0;
            oSigmaWVsagg = 0.0;
            oNumErr = 0;

            // Same contract as the still water method: false with zeroed outputs when no rule
            // client is available.
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            var rules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules;

            dynamic data = rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaWV;
            data.iMode = iMode;
            data.iMWVhogg = iMWVhogg;
            data.iMWVsagg = iMWVsagg;
            // Lower-case "iez" must match the engine's member name, as in the still water method.
            data.iez = iEz;
            data.iIy = iIy;
            data.uMessageLog = uMessageLog;

            oSigmaWVhogg = data.oSigmaWVhogg;
            oSigmaWVsagg = data.oSigmaWVsagg;
            oNumErr = data.oNumErr;


            return true;
        }
        #endregion
    }
}
