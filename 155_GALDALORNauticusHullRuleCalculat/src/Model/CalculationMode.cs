namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// The mode of the pressure calculations from the LSM results (PressureFromLsm.CalcMode): Hull is the default; the
    /// conditions of mode 3 are marked "X-".
    /// </summary>
    public enum CalculationMode
    {
        Hull = 0,
    }
}
