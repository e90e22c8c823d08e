/*
 * Named subclass of List<MStiffener> that adds no members or behavior.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.CSRH
{
    public class ListStiffenersOnHardCorner : List<MStiffener>
    {
    }
}
