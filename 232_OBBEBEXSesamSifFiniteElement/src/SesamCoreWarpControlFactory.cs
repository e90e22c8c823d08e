/*
 * Builds a warp control object from an element's local node coordinates, returned through its
 * interface.
 */
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public static class SesamCoreWarpControlFactory 
    {
        public static ISesamCoreWarpControl Create(List<IPoint> localNodeCoordinates)
        {
            return new SesamCoreWarpControl(localNodeCoordinates);
        }
    }
}
