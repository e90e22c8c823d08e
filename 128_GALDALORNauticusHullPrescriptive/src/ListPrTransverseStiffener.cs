using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// Container for prescriptive transverse stiffeners.
    /// </summary>
    public class ListPrTransverseStiffener : List<PrTransverseStiffener>
    {
    }
}
