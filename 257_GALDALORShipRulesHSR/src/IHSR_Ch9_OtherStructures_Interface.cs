namespace GALDALOR.ShipRules.HSR
{
  /// <summary>
  /// A contract for four settable properties: three ints and one bool.
  /// </summary>
  public interface IHSR_Ch9_OtherStructures_Interface
  {
    #region "Properties"
    int ForePartPlatingCategory { get; set; }
    int PlatingCondition { get; set; }
    int StiffenerType { get; set; }
    bool Curvature { get; set; }
    #endregion
  }
}
