using GALDALOR.Common;

using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
      public static partial class OBBEBEXRuNavalRuleBase
    {

        /// <param name="iMode"> Рассчитываемая категория </param>
        /// <param name="iType"> Расчетный тип </param>
        /// <param name="iLambda"> Параметр lambda </param>
        /// <param name="iRy"> Ry[H/mm2] </param>
        /// <param name="iRm"> Rm[H/mm2] </param>
        /// <param name="iAeff"> Эффективная площадь сечения профиля </param>
        /// <param name="oFmax"> Максимальное значение продольного напряжения (выход) </param>
        /// <param name="oNumErr"> Код ошибки (выход) </param>
        /// <param name="uMessageLog"> Сообщения об ошибках </param>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Fmax(
        int iMode,
        int iType,
        double iLambda,
        double iRy,
        double iRm,
        double iAeff,
        out double oFmax,
        out int oNumErr,
        MessageLog uMessageLog)
        {
            // Outputs are zeroed first so callers get defined values even when the method returns
            // false.
            oFmax = 0;
            oNumErr = 0;

            // Without a rule client nothing is calculated; false means no result, while a true
            // return can still carry a nonzero oNumErr from the rule itself.
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            // The rule is fetched through a dynamic reference, so member names below are bound
            // only at run time; a misspelled or missing member throws a binder exception instead
            // of failing to compile.
            dynamic o = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_Fmax;
            o.iMode = iMode;
            o.iType = iType;
            o.iLambda = iLambda;
            o.iRy = iRy;
            o.iRm = iRm;
            o.iAeff = iAeff;
            o.uMessageLog = uMessageLog;

            // Outputs are read only after every input, including the message log, has been
            // assigned; moving these reads above the assignments would return results computed
            // from stale or unset inputs.
            oFmax = o.oFmax;
            oNumErr = o.oNumErr;

            return true;
        }

        /// <param name="iMode"> Рассчитываемая категория </param>
        /// <param name="iType"> Расчетный тип </param>
        /// <param name="iLambda"> Параметр lambda </param>
        /// <param name="iRy"> Ry[H/mm2] </param>
        /// <param name="iRm"> Rm[H/mm2] </param>
        /// <param name="oSigmaxMax"> Критический сигма х (выход)</param>
        /// <param name="oKappa"> Параметр kappa (выход)</param>
        /// <param name="oPhi"> Параметр phi(выход)</param>
        /// <param name="oNumErr"> Код ошибки (выход)</param>
        /// <param name="uMessageLog"> Сообщения об ошибках </param>

        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_SigmaxMax(
        int iMode, 
        int iType, 
        double iLambda, 
        double iRy, 
        double iRm, 
        out double oSigmaxMax, 
        out double oKappa,
        out double oPhi,
        out int oNumErr,
        MessageLog uMessageLog)
        {
            oSigmaxMax = 0;
            oKappa = 0;
            oPhi = 0;
            oNumErr = 0;

            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            // Same pattern as the Fmax bridge, without an area input; kappa and phi come back
            // alongside the critical stress.
            dynamic o = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_2_SigmaxMax;
            o.iMode = iMode;
            o.iType = iType;
            o.iLambda = iLambda;
            o.iRy = iRy;
            o.iRm = iRm;
            o.uMessageLog = uMessageLog;

            // Read only after all inputs are set, as the rule's results depend on them.
            oSigmaxMax = o.oSigmaxMax;
            oKappa = o.oKappa;
            oPhi = o.oPhi;
            oNumErr = o.oNumErr;

            return true;
        }
    }
}
