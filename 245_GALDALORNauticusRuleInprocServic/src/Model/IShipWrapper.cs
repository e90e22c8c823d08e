using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
  /// <summary>
  ///   Interface for the ShipWrapper-object used in the rule services.
  /// </summary>
  public interface IShipWrapper
  {
    /// <summary>
    ///   Gets the Ship directly.
    /// </summary>
    Ship Ship { get; }

    /// <summary>
    ///   Gets the RuleCategory that the Ship uses.
    /// </summary>
    RuleCategories RuleCategory { get; }

    /// <summary>
    ///   Updates the Ship with the current items from the workspace.
    /// </summary>
    void UpdateFromWorkspace();
  }
}
