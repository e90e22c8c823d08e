namespace GALDALOR.ShipRules.HSR
{
  /// <summary>
  /// Names eleven values numbered 1 to 11, so the default value 0 matches none of them.
  /// </summary>
  public enum fpEnum : System.Int32
  {
    RollMotion = 1,
    PitchMotion = 2,
    SurgeAcc = 3,
    SwayAcc = 4,
    HeaveAcc = 5,
    PitchAcc = 6,
    VerticalWBM = 7,
    HorizontalWBM = 8,
    VerticalWSF = 9,
    TorsionalWM = 10,
    SeaPressure = 11
  }
}
