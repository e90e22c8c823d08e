/*
 * Names a generic list of PrPlate items and adds no members beyond List.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    public class ListPrPlate : List<PrPlate>
    {
        public ListPrPlate() : base()
        {
        }
    }
}
