namespace GALDALOR.Nauticus.RuleInprocService.RuleInterface
{
  /// <summary>
  /// Links a result to its script and to the script of its panel.
  /// </summary>
  public interface IResultLink
  {
    /// <summary>
    ///   Gets the ScriptId.
    /// </summary>
    string ScriptId { get; }

    /// <summary>
    ///   Gets the panel ScriptId.
    /// </summary>
    string PanelScriptId { get; }
  }
}
