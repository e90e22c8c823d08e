namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;
    using SifApi.Core;

    /// <summary>
    /// A 4 noded quad type 2 element
    /// </summary>
    public class SesamCoreElementQuad2 : SesamCoreElement25DCurved
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="elementType">Physical element type</param>
        /// <param name="nodeCoordinates">Coordinates for element as global position vectors</param>
        /// <param name="nodeThicknesses">Thickness axial array in the order defined by SesamFiniteElementType.Controlpoints().  -1.0 values are interpreted as unset</param>
        public SesamCoreElementQuad2
            (CoreDefinitions.SesamFiniteElementType elementType, List<IPoint> nodeCoordinates, List<double> nodeThicknesses)
            : base(elementType, nodeCoordinates, nodeThicknesses)
        {
        }

        /// <summary>
        /// Constructor with only node thicknesses - in FE base coordinate system (never FEM_zero!)
        /// </summary>
        /// <param name="elementType">Physical element type</param>
        /// <param name="nodeThicknesses">Thickness for the nodes</param>
        public SesamCoreElementQuad2(CoreDefinitions.SesamFiniteElementType elementType, List<double> nodeThicknesses)
            : base(elementType, nodeThicknesses)
        {
        }
    }
}
