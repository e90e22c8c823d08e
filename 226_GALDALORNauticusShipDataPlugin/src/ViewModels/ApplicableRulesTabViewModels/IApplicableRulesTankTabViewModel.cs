/*
 * Tank rules tab, adding its ApplicableRules model to the shared tab contract.
 */
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesTankTabViewModel : IApplicableRulesTabViewModel
  {
    ApplicableRules TankModel { get; }
  }
}
