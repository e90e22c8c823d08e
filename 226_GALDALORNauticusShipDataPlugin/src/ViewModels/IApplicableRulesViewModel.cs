/*
 * Top-level rules view model. It gathers the Harmonised, Bulk, Tank and Melvenix tabs by interface
 * and Rv5 by concrete class. It also exposes the shared ApplicableRules and CsisShipData, a cached
 * rule version list with a command for version changes, and Subscribe, which registers a tab under
 * a rule category.
 */
using System.Windows.Input;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
  public interface IApplicableRulesViewModel
  {
    IApplicableRulesHarmonisedTabViewModel HarmonisedViewModel { get; }
    IApplicableRulesBulkTabViewModel BulkViewModel { get; }
    IApplicableRulesTankTabViewModel TankViewModel { get; }
    IApplicableRulesMelvenixTabViewModel MelvenixViewModel { get; }
    ApplicableRules ApplicableRules { get; }
    ICommand RuleVersionChangedCommand { get; }
    CachedDictionaryHolder<int> RuleVersionList { get; }
    CsisShipData CsisShipData { get; }
    /// <summary>
    /// Exposed as the concrete class, unlike the other four tabs.
    /// </summary>
    ApplicableRulesRv5TabViewModel Rv5ViewModel { get; }
    
    /// <summary>
    /// Links a tab to a RuleCategory. The contract leaves repeated or duplicate registrations to
    /// the implementation.
    /// </summary>
    void Subscribe(RuleCategory category, IApplicableRulesTabViewModel viewModel);
  }
}
