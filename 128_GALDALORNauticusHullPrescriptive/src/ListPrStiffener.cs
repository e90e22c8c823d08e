using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;


/// <summary>
/// Summary description for ListPrStiffener.
/// </summary>
public class ListPrStiffener : List<PrStiffener>
{
    public ListPrStiffener()
    {
        // Base constructor does init.
    }
}
