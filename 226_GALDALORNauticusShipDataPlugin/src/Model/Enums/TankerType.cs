/*
 * Tanker kinds whose Description texts begin with "for", so each reads as the tail of a phrase.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model.Enums
{
  /// <summary>
  /// This marks Oil as the default only for tools that read DefaultValueAttribute. An unassigned
  /// TankerType field is still None, value 0.
  /// </summary>
  [DefaultValue(TankerType.Oil)]
  public enum TankerType
  {
    [Description("")] None,
    [Description("for Oil")] Oil,
    [Description("for Oil Products")]OilProducts,
    [Description("for Chemicals")]Chemicals,
    [Description("for Chemicals and oil (Products)")]ChemicalsAndOil,
    [Description("for Liquefied Gas")]LiquefiedGas
  }
}
