namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Design condition of a load condition as its probability level: the FE load-condition
    /// commands set level 1 for fatigue (SetProbLevel) and compare GetProbLevel with it.
    /// </summary>
    public enum DesignConditionEnum
    {
        Fatigue = 1
    }

    /// <summary>
    /// Probability level the HSR FE load-condition commands set for a load condition: 0 for any
    /// strength condition, as the command's default; damage conditions numbered on after fatigue.
    /// </summary>
    public enum SupplLoadCaseProbLevelEnum
    {
        ANY = 0,
        DAMAGE = 2
    }
}
