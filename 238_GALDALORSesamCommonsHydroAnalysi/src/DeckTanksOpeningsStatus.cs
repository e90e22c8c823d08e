namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Whether deck tanks of a load case have openings through which they are flooded when the
    /// openings are submerged.
    /// </summary>
    public enum DeckTanksOpeningsStatus
    {
        NoOpeningsInSubmergedDeckTank,
        HaveOpeningsInSubmergedDeckTank
    }
}
