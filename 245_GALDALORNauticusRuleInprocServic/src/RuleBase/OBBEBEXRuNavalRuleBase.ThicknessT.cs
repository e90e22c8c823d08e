/*
 * Passes a rule calculation to a rule object reached through a static client. Each input argument
 * is copied to the matching property on that object, then t, fm, cf, F and the error count are
 * read back from the same object. If no client is available, the method returns false and every
 * output stays at zero.
 */
using System;
using System.Windows;
using System.Data.Common;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Common;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.BRIX.Rules;
using ActiproSoftware.Windows.Controls;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Commons.SurfaceConcepts;
using System.Collections.Concurrent;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {

        /// <summary>
        /// The result is true whenever the client exists, whatever values come back. Callers must
        /// check oNumErr and the message log to learn how the rule itself came out.
        /// </summary>
        public static Boolean OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_2_4_3_t(int iMode,
                                 double ia,
                                 double ib,
                                 double i_f,
                                 double iFE,
                                 double iRy,
                                 double iRm,
                                 double iGammaM,

                                 out double ot,
                                 out double ofm,
                                 out double ocf,
                                 out double oF,
                                 out int oNumErr,
                                 GALDALOR.Common.MessageLog? uMessageLog)
        {
            // Out parameters must be assigned on every path, so zeroing them here gives the early
            // false return defined outputs.
            ot = 0.0;
            ofm = 0.0;
            ocf = 0.0;
            oF = 0.0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;
            var rules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_2_4_3_t;
            rules.iMode = iMode;
            rules.ia = ia;
            rules.ib = ib;
            rules.i_f = i_f;
            rules.iFE = iFE;
            rules.iRm = iRm;
            rules.iRy = iRy;
            rules.iGammaM = iGammaM;
            // The log is handed over as given, null included.
            rules.uMessageLog = uMessageLog;


            // These reads come after every input assignment above, so that order must be kept when
            // editing.
            ot = rules.ot;
            ofm = rules.ofm;
            ocf = rules.ocf;
            oF = rules.oF;
            oNumErr = rules.oNumErr;
            return true;
        }
    }
}
