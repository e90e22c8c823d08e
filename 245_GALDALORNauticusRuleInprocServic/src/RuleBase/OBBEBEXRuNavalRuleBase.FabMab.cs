using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// base wrapper class for routing all public Rules defined in OBBEBEXRuNavalRules.
    /// These routines provide an abstract/base interface into each public catalog rule.
    /// Ex. Ultimate Capacity Section 4 
    ///     ..\ExposedRules\CatalogRuleBase\UltimateCapacity\Section_4\Obbebex_runaval_pt3_ch1_sec4.cs .. The parent class/caller ...
    ///     .. OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_3_1_Tab_5_FAB_MAB(..) this routine
    /// </summary>
    public static partial class OBBEBEXRuNavalRuleBase
    {
        #region Public Methods

        /// <summary>
        /// Ultimate Capacity Section 4.
        /// </summary>
        /// <param name="uMessageLog">A reference to MessageLog from GUI or xUnits for messages from the engines.</param>
        /// <param name="iIsStiffener">stiffener (true) or field panel (false)</param>
        /// <param name="i_s">actual span of plating (mm).</param>
        /// <param name="il">unsupported span of stiffener (mm).</param>
        /// <param name="ipA">actual net thickness of plate (mm).</param>
        /// <param name="ipB">corroded thickness of stiffener (mm).</param>
        /// <param name="ink">corroded thickness of bracket (mm).</param>
        /// <param name="iIsRestrainedAtA">true if the edge at location A is 'SUPPORT'</param>
        /// <param name="iIsRestrainedAtB">true if the edge at location B is 'SUPPORT'</param>
        /// <param name="oFA">Axial tension at end A (N)</param>
        /// <param name="oFB">Axial tension at end B(N)</param>
        /// <param name="oMA">Bending moment at end A(Nmm)</param>
        /// <param name="oMB">Bending moment at end B(Nmm)</param>
        /// <param name="oM">Bending moment at midspan(Nmm)</param>
        /// <param name="oNumErr">number of errors in calculation</param>
        /// <returns>bool true if completed calculations</returns>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_3_1_Tab_5_FAB_MAB(int iMode, bool iIsStiffener, double i_s, double il, double ipA, double ipB, double ink, bool iIsRestrainedAtA, bool iIsRestrainedAtB,
            out double oFA, out double oFB, out double oMA, out double oMB, out double oM, out int oNumErr, MessageLog uMessageLog)
        {
            // Every out value is zeroed first so callers see zeros, not stale data, when no rule
            // client is available and the method returns false.
            oFA = 0;
            oFB = 0;
            oMA = 0;
            oMB = 0;
            oM = 0;
            oNumErr = 0;
            // With no rule client the method returns false and nothing is written to uMessageLog.
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            // The rule is reached through the dynamic binder, so a misspelt rule or member name
            // compiles and only fails at run time with a binder exception.
            dynamic oProxy = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_3_1_Tab_5_FAB_MAB;
            oProxy.iMode = iMode;
            oProxy.iIsStiffener = iIsStiffener;
            oProxy.i_s = i_s;
            oProxy.il = il;
            oProxy.ipA = ipA;
            oProxy.ipB = ipB;
            oProxy.ink = ink;
            oProxy.iIsRestrainedAtA = iIsRestrainedAtA;
            oProxy.iIsRestrainedAtB = iIsRestrainedAtB;

            oProxy.uMessageLog = uMessageLog;
            // Outputs are read only after every input, including the message log, has been set on
            // the proxy; moving a read above an assignment would return values computed from
            // incomplete inputs.
            oFA = oProxy.oFA;
            oFB = oProxy.oFB;
            oMA = oProxy.oMA;
            oMB = oProxy.oMB;
            oM = oProxy.oM;
            oNumErr = oProxy.oNumErr;
            // True only means the rule engine was reached; check oNumErr, since a nonzero count
            // can still come with a true result.
            return true;
        }
        #endregion
    }
}
