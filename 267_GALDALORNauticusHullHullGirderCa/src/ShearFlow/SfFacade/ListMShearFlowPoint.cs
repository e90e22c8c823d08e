/*
 * Gives a named list type for holding MShearFlowPoint objects.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFFacade
{
    public class ListMShearFlowPoint : List<MShearFlowPoint>
    {
    }
}
