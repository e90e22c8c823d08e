/*
 * Sets the rule fatigue stress concentration factors Ka and Kb at both end points of an end
 * connection. The constructor reads the current ship data once and picks a rule command set.
 * GalreTo or ObbeBexOffshore ships get the RV5 commands, CsrH ships get the HSR commands, and
 * other ships get neither. SetRule_FatigueStressConsentrationFactorsKaKb asks the chosen set for
 * properties and writes the four factors onto the passed connection. When no set was chosen, the
 * connection is left untouched.
 */
using System;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using EndConnectionProperties = GALDALOR.ShipRules.GALRETO.EndConnectionProperties;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public class EndConRuleCalculator
    {
        //Rules:
        public IEndConnectionPropertiesRV5Commands EndConnectionPropertiesRV5Commands { get; }
        public IEndConnectionPropertiesHSRCommands EndConnectionPropertiesHSRCommands { get; }

        public EndConRuleCalculator()
        {
            // Without a workspace service or current ship data, both command properties stay null.
            var workSpaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workSpaceService != null)
            {
                var sd = global::GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData.CurrentInstance();
                if (sd != null)
                {
                    // This version only selects the command instance, and the method below
                    // re-reads the version from the workspace on each call. GalreTo and
                    // ObbeBexOffshore are tested before IsCsrH, so they take precedence.
                    int ruleVersion = sd.ApplicableRules.RuleVersion;
                    //Create correct implementation of IEndConnectionPropertiesRV5Commands:
                    // If GalreTo or ObbeBexOffshore, then should be the same rules:
                    if (sd.ApplicableRules.IsGalreTo || sd.ApplicableRules.IsObbeBexOffshore)
                    {
                        EndConnectionPropertiesRV5Commands =
                            GALRETOCommands_EndConnectionProperties.GetInstance(ruleVersion);
                    }
                    else if (sd.ApplicableRules.IsCsrH)
                    {
                        EndConnectionPropertiesHSRCommands = HSRCommands_EndConnectionProperties.GetInstance(ruleVersion);
                    }
                }
            }
        }

        public void SetRule_FatigueStressConsentrationFactorsKaKb(MEndConnection mEc)
        {
            try
            {
                // Stays 0 when there is no workspace service or no ship data in the current
                // workspace, and 0 is then passed to the rule commands.
                int ruleVersion = 0;
                var workSpaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (workSpaceService != null)
                {
                    var shipdatad =
                        workSpaceService.CurrentWorkspace.Children.OfType<global::GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>()
                            .FirstOrDefault();
                    if (shipdatad != null) { ruleVersion = shipdatad.ApplicableRules.RuleVersion; }
                }

                if (EndConnectionPropertiesRV5Commands != null)
                {
                    var properties = EndConnectionPropertiesRV5Commands.GetEndConnectionProperties(mEc, ruleVersion);
                    mEc.Ka_1 = properties.Ka_PointA;
                    mEc.Ka_2 = properties.Ka_PointB;
                    mEc.Kb_1 = properties.Kb_PointA;
                    mEc.Kb_2 = properties.Kb_PointB;
                }
                else if (EndConnectionPropertiesHSRCommands != null)
                {
                    var properties = EndConnectionPropertiesHSRCommands.GetEndConnectionProperties(mEc, ruleVersion);
                    mEc.Ka_1 = properties.Ka_PointA;
                    mEc.Ka_2 = properties.Ka_PointB;
                    mEc.Kb_1 = properties.Kb_PointA;
                    mEc.Kb_2 = properties.Kb_PointB;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the rule lookup, is logged, and the four
                // factors are zeroed rather than left at earlier values.
                LogService.Error("Failed in EndConnectionRulePropertiesCalculator.SetRuleProperties", ex);

                mEc.Ka_1 = 0;
                mEc.Ka_2 = 0;
                mEc.Kb_1 = 0;
                mEc.Kb_2 = 0;
            }
        }
    }
}
