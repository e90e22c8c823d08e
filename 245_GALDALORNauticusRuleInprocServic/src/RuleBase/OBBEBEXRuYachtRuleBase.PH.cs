/*
 * Passes one yacht rule calculation to the shared rule client: the method copies its arguments
 * onto a dynamic rule object taken from DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient, attaches
 * the message log, then reads five results back into its out parameters.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_1_1_PH(int iMode, double iL, double iH, double iDelta,
            double iXbL, double iTH, double iz, double iGZ, double iBeta, string iaorlName, double iaorl,
            out double oPH, out double oPHmin, out double oCvs, out double oCc, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters must be assigned before any return, so a caller sees zeros after the
            // early false return.
            oPH = 0;
            oPHmin = 0;
            oCvs = 0;
            oCc = 0;
            oNumErr = 0;

            // Проверка инициализации
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                // False means no client is set, and nothing is sent or logged.
                return false;
            }

            // Получаем правило из Rules
            dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_1_1_PH;

            // Устанавливаем входные параметры
            rules.iMode = iMode;
            // Member names on the dynamic object are bound at run time, so a misspelled name fails
            // only when this line runs.
            rules.iL = iL;
            rules.iH = iH;
            rules.iDelta = iDelta;
            rules.iXbL = iXbL;
            rules.iTH = iTH;
            rules.iz = iz;
            rules.iGZ = iGZ;
            rules.iBeta = iBeta;
            rules.iaorlName = iaorlName;
            rules.iaorl = iaorl;

            // Устанавливаем MessageLog
            rules.uMessageLog = uMessageLog;

            // Получаем выходные параметры
            oPH = rules.oPH;
            // Outputs are read only after every input and the log have been assigned.
            oPHmin = rules.oPHmin;
            oCvs = rules.oCvs;
            oCc = rules.oCc;
            oNumErr = rules.oNumErr;

            // True reports only that a client existed; rule errors show up in oNumErr instead.
            return true;
        }

    }
}
