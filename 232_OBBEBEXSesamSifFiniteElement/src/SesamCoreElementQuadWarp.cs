namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;
    using SifApi.DataTypes;
    using SifApi.Core;

    /// <summary>
    /// WarpControl for a warped quad function.
    /// </summary>
    public class SesamCoreElementQuadWarp : SesamCoreElementQuad
    {
        /// <summary>
        /// Constructs the Sesam Core Element Quad Warp with local nodal coordinates.
        /// Warping correction is in force as well.
        /// </summary>
        /// <param name="elementType">Doesn't have to be test because of the WarpControl class</param>
        /// <param name="nodeCoordinates">Local nodal coordinates</param>
        /// <param name="nodeThicknesses">Local nodal element thicknesses</param>
        public SesamCoreElementQuadWarp(CoreDefinitions.SesamFiniteElementType elementType,
            List<IPoint> nodeCoordinates,
            List<double> nodeThicknesses)
            : base(elementType, nodeCoordinates, nodeThicknesses)
        {
        }

        /// <summary>
        /// Constructs the Sesam Core Element Quad Warp without local nodal coordinates.
        /// Warping correction is in force as well.
        /// </summary>
        /// <param name="elementType">Doesn't have to be test because of the WarpControl class</param>
        /// <param name="nodeThicknesses">Local nodal element thicknesses</param>
        public SesamCoreElementQuadWarp(CoreDefinitions.SesamFiniteElementType elementType,
            List<double> nodeThicknesses)
            : base(elementType, nodeThicknesses)
        {
        }
    }
}
