namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// A buckling result that the rule scripts add to an elementary plate panel (PrEPP.AddBucklingResult), as the rule
    /// service's stiffener properties read them back.
    /// </summary>
    public class PrBucklingResult
    {
    }
}
