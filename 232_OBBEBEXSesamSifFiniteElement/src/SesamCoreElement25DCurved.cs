namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;
    using SifApi.Core;

    /// <summary>
    /// A flat 2.5 D curved finite element
    /// </summary>
    public class SesamCoreElement25DCurved : SesamCoreElement
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="elementType">Physical elementType</param>
        /// <param name="nodeCoordinates">Node coordinates</param>
        /// <param name="nodeThicknesses">Node axial thicknesses</param>
        public SesamCoreElement25DCurved(CoreDefinitions.SesamFiniteElementType elementType, List<IPoint> nodeCoordinates, List<double> nodeThicknesses) : base(elementType, nodeCoordinates, nodeThicknesses, false)
        {
        }

        /// <summary>
        /// Constructor with only node thicknesses - in FE base coordinate system (never FEM_zero!)
        /// </summary>
        /// <param name="elementType">Physical element type</param>
        /// <param name="nodeThicknesses">Thickness for the nodes</param>
        public SesamCoreElement25DCurved(CoreDefinitions.SesamFiniteElementType elementType, List<double> nodeThicknesses) : base(elementType, nodeThicknesses, false)
        {
        }
    }
}
