/*
 * Triangular flat 2D element base that adds nothing to SesamCoreElement2DFlat. It forwards both
 * constructors unchanged, one taking node coordinates and thicknesses, one taking thicknesses
 * only.
 */
using System.Collections.Generic;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class SesamCoreElementTria : SesamCoreElement2DFlat
    {
        public SesamCoreElementTria(SesamFiniteElementType elementType, List<IPoint> nodeCoordinates, List<double> nodeThicknesses) :
            base(elementType, nodeCoordinates, nodeThicknesses)
        {
        }

        // Used by elements with only thickness loading included in the pro file
        public SesamCoreElementTria(SesamFiniteElementType elementType, List<double> nodeThicknesses) :
            base(elementType, nodeThicknesses)
        {
        }
    }
}
