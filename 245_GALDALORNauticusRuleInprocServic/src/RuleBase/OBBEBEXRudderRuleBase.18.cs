using GALDALOR.Commons.PluginInterfaces;
using GALDALOR.Commons.PluginStorageService;
using GALDALOR.Commons.PluginContainer;

using GALDALOR.Nauticus.ShipDataPlugin;
using GALDALOR.Nauticus.ShipDataPlugin.Enums;

using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CrossSectionComponent;
using GALDALOR.Nauticus.CrossSectionPlugin;
using GALDALOR.Nauticus.TransverseBulkheadPlugin.Models;
using GALDALOR.Nauticus.TransverseBulkheadPlugin.Interfaces;
using GALDALOR.Nauticus.FrameTablePlugin.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;

using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Helper;

using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel;

using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin.Interfaces;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

using GALDALOR.Nauticus.Hull.CsisCompWinControlsNEO;
using GALDALOR.Nauticus.Hull.WordContentControlReport;
using Weldetec.CsisApplication.MsWordAdapter.WordContentControlReport;
using OBBEBEX.SigmaApplication.MessageHandler;

using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Models;
using GALDALOR.Nauticus.Hull.CalculationsX64;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using RudderInterface.Rules.Pt3Ch14_RudderShaftAndBearings;
using GALDALOR.ShipRules.RuleServiceLibrary;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static class OBBEBEXRudderRuleBase
    {
        #region TestRules

        /// <summary>
        /// Returns false only when no rudder rule client is available; otherwise true, with the
        /// alpha factor and error count taken from the rule.
        /// </summary>
        public static bool OBBEBEX_Pt3_Ch14_Sec1_6_5_3_Alpha(int iMode, double idm, double ida, ref double oAlpha, ref int oNumErr,
              GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs are zeroed first so callers still get defined values when the method returns
            // false.
            oAlpha = 0.0;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            // The rule is bound dynamically, so a misspelled member name still compiles and only
            // fails at run time with a binder exception.
            dynamic thisRule = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_5_3_Alpha;

            {
                thisRule.iMode = 1;
                thisRule.idm = idm;
                thisRule.ida = ida;
                thisRule.uMessageLog = uMessageLog;

                // The outputs are read only after every input, including the message log, has been
                // assigned on the rule.
                oAlpha = thisRule.oAlpha;
                oNumErr = thisRule.oNumErr;

                return true;
            }
        }
        #endregion
    }
}
