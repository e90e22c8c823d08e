namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;
    using SifApi.Core;

    /// <summary>
    /// A 3 noded plane type 2 element
    /// </summary>
    public class SesamCoreElementTria2 : SesamCoreElement25DCurved
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="elementType">Physical element type</param>
        /// <param name="nodeCoordinates">Coordinates for element as global position vectors</param>
        /// <param name="nodeThicknesses">Thickness axial array in the order defined by SesamFiniteElementType.Controlpoints().  -1.0 values are interpreted as unset</param>
        public SesamCoreElementTria2
            (CoreDefinitions.SesamFiniteElementType elementType, List<IPoint> nodeCoordinates,
                List<double> nodeThicknesses)
            : base(elementType, nodeCoordinates, nodeThicknesses)
        {
        }

        /// <summary>
        /// Constructor with only node thicknesses - in FE base coordinate system (never FEM_zero!)
        /// </summary>
        /// <param name="elementType">Physical element type</param>
        /// <param name="nodeThicknesses">Thickness for the nodes</param>
        public SesamCoreElementTria2(CoreDefinitions.SesamFiniteElementType elementType, List<double> nodeThicknesses) : base(elementType, nodeThicknesses)
        {
        }

        /// <summary>
        /// ResultPointTransformationMatrices
        ///
        /// Return transformation matrices for transforming result points
        /// from element base coordinate system to FEM_zero coordinate system
        /// Unit element domain psi = xi/(1-eta), eta per ref_tria22.pdf
        /// </summary>
        /// <param name="pointsCartesian">pointsCartesian for result points, these are converted into unit area domain by the relation
        /// psi = xi/(1-eta), eta</param>
        /// <returns>List of ITransformationMatrices for pointsCartesian</returns>
        public override List<ITransformationMatrix> ResultPointTransformationMatrices(List<IPoint> pointsCartesian)
        {
            // Each Cartesian point is mapped to the area unit domain before the base class builds
            // the matrices; passing the raw points would sample the wrong positions.
            var observationPointsInAreaUnitDomain = new List<IPoint>();

            foreach (var p in pointsCartesian)
            {
                // The mapping is psi = xi/(1-eta) with eta kept; a point with eta = 1 divides by
                // zero unless the converter handles it.
                observationPointsInAreaUnitDomain.Add(CoreDefinitions.ConvertUnitXiEtaToAreaUnitDomainCoordinatesPlot(p));
            }

            // The output list keeps the input order, one matrix per point, and an empty input
            // gives an empty domain list.
            return base.ResultPointTransformationMatrices(observationPointsInAreaUnitDomain);
        }
    }
}
