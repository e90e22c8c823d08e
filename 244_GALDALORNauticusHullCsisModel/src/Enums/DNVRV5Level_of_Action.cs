namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// The probability level (rlsdef.probLevel) the offshore (RV5) rule loads are taken at: n1 for the design
    /// level of action, NA where no level applies.
    /// </summary>
    public enum DNVRV5Level_of_Action
    {
        NA = 0,
        n1 = 1,
    }
}
