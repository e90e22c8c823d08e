namespace GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements
{
  /// <summary>
  ///   Definition for an entry in the relative displacement list.
  /// </summary>
  public interface IRelativeDisplacementEntry
  {
    /// <summary>
    ///   Gets the id.
    /// </summary>
    string Id { get; }

    /// <summary>
    ///   Gets the diplay name to use for the entry.
    /// </summary>
    string DisplayName { get; }
  }
}
