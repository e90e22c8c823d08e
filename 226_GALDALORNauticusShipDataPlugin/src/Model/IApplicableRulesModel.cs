/*
 * Root of the applicable-rules data, joining the Harmonised, Melvenix, tank and bulk rule models
 * with the selected rule version, category and rule-family flags.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public interface IApplicableRulesModel
    {
        IApplicableRulesHarmonisedModel HarmonisedRule { get; }

        IApplicableRulesMelvenixModel MelvenixRule { get; }

        /// <summary>
        /// When false, MelvenixTabBulkComboUpdater does nothing.
        /// </summary>
        bool IsMelvenix { get; set; }

        bool IsCsrTank { get; set; }

        bool IsCsrH { get; set; }

        bool IsGalreTo { get; set; }

        bool IsCsrBulk { get; set; }

        /// <summary>
        /// MelvenixTabBulkComboUpdater reads this value: above 200300 or at or below zero it loads
        /// the new bulk carrier list, otherwise the old one.
        /// </summary>
        BoundValue<int> RuleVersion { get; }

        CsisShipData CsisShipData { get; }

        IApplicableRulesTankModel TankRule { get; }

        IApplicableRulesBulkModel BulkRule { get; }

        BoundValue<RuleCategories> RuleCategory { get; }

        /// <summary>
        /// SortedList keeps its entries ordered by their int key, ascending.
        /// </summary>
        SortedList<int, string> RuleVersionList { get; }
    }
}
