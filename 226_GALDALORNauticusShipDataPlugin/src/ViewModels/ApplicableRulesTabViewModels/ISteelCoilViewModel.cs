/*
 * Steel coil data for a tab: an arrangement-between-floors choice list and a rules UI model.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface ISteelCoilViewModel
  {
    /// <summary>
    /// Keys are bool and must be unique, so this list holds at most two entries, with false sorted
    /// before true.
    /// </summary>
    SortedList<bool, string> ArrangementBetweenFloorsList { get; }
    IApplicableRules SteelCoilUIModel { get; }
  }
}
