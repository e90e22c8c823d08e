namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using System.Collections.Generic;
    using MELVENIX.Sesam.Sif.Ellib.Cpp;
    using OBBEBEX.Sesam.SifApi.Core;
    using SifApi.Core;
    using SifApi.DataTypes;
    using CoreDefinitions = SifApi.Core.CoreDefinitions;

    /// <summary>
    /// SCQS - stress computation for the eight-node quadrilateral shell element
    /// </summary>
    public class Scqs : SesamCoreElementQuad2
    {
        /// <summary>
        /// Local y-coordinates, mainly wanted for debugging
        /// </summary>
        private readonly double[] _y;

        /// <summary>
        /// Local x-coordinates, mainly wanted for debugging
        /// </summary>
        private readonly double[] _x;

        /// <summary>
        /// Local z-coordinates, mainly wanted for debugging
        /// </summary>
        private readonly double[] _z;

        /// <summary>
        /// The coordinates of the result points in order.
        /// These are the coordinates of the results that EllibCpp will return in order.
        /// They may differ from what a SIF-viewer considers should be stresses.
        /// </summary>
        private readonly List<IPoint> _resultPointOrder;

        /// <summary>
        /// Constructs the Scqs instance with nodal coordinates.
        /// </summary>
        /// <param name="elementType">elementType is a defining terms of any Sesam FE element</param>
        /// <param name="nodeCoordinates">Global nodal coordinates</param>
        /// <param name="nodeThicknesses">Nodal thicknesses</param>
        public Scqs(CoreDefinitions.SesamFiniteElementType elementType,
            List<IPoint> nodeCoordinates, List<double> nodeThicknesses)
            : base(elementType, nodeCoordinates, nodeThicknesses)
        {
            var ncoords = this.NodeCoordinates;
            // Only the first eight nodes are read, so NodeCoordinates must hold at least eight
            // points or this throws.
            _x = new[] {ncoords[0].X, ncoords[1].X, ncoords[2].X, ncoords[3].X, ncoords[4].X, ncoords[5].X, ncoords[6].X, ncoords[7].X};
            _y = new[] {ncoords[0].Y, ncoords[1].Y, ncoords[2].Y, ncoords[3].Y, ncoords[4].Y, ncoords[5].Y, ncoords[6].Y, ncoords[7].Y};
            _z = new[] {ncoords[0].Z, ncoords[1].Z, ncoords[2].Z, ncoords[3].Z, ncoords[4].Z, ncoords[5].Z, ncoords[6].Z, ncoords[7].Z};
            _resultPointOrder = GetTheScqsResultPointOrder();
        }

        /// <summary>
        /// Minimalist constructor
        /// </summary>
        /// <param name="elementType">elementType is a defining terms of any Sesam FE element</param>
        /// <param name="nodeThicknesses">Nodal thicknesses</param>
        public Scqs(CoreDefinitions.SesamFiniteElementType elementType, List<double> nodeThicknesses)
            : base(elementType, nodeThicknesses)
        {
            // This overload always throws, so an Scqs cannot be built without node coordinates;
            // the factory uses SesamCoreElementQuad2 for that case instead.
            throw new Exception("Not implemented");
        }

         /// <summary>
        /// Takes the displacements and material data and computes the stresses at the given points.
        /// Uses Ellib to do it.
        /// </summary>
        /// <param name="material">3x3 material matrix</param>
        /// <param name="points">Points on the from element where the solution should be evaluated</param>
        /// <param name="globalDisplacements">Nodal displacements in global coordinates</param>
        /// <returns>The stresses at the result points</returns>
        public override IBasicStressResult ComputeTheFiniteElementStresses(ISesamCoreMaterial material,
            List<IPoint> points, Double[] globalDisplacements)
        {
            var ellibMaterial = new Material();
            // T[0] and T[1] are read as the plane stress pair E/(1-nu^2) and nu*E/(1-nu^2). For
            // example, 1.1 and 0.33 give nu = 0.3 and E = 1.001. T[0] must be non-zero.
            ellibMaterial.PoissonRatio = material.T[1] / material.T[0];
            ellibMaterial.YoungsModulus = material.T[0] * (1.0 - ellibMaterial.PoissonRatio * ellibMaterial.PoissonRatio);
            // The buffer holds five components for each of eight result points (8 * 5 = 40). More
            // than eight points overflow it.
            var basicStressResult = new double[40];
            var istress = 0;
            foreach (var pt in points)
            {
                // Unlike Scts, the point is passed unchanged, because the quadrilateral routine
                // works directly in xi-eta coordinates.
                using (var ellibInputData = new PinnedStressInputData(ElementNumber, ellibMaterial, _x, _y, _z,
                    pt.Xyz, NodeThicknesses, globalDisplacements))
                {
                    using (var ellibOutputData = new PinnedStressOutputData(5))
                    {
                        EllibCpp.scqs32Hub(ellibInputData.GetData(), ellibOutputData.GetData());
                        var s = ellibOutputData.GetSigmaArray();
                        for (int i = 0; i < 5; i++)
                        {
                            basicStressResult[istress++] = s[i];
                        }
                    }
                }
            }

            // The stresses are labelled with the full standard Scqs point list, which must match
            // the order of the points passed in.
            return EllibStressResultFactory.Create(_resultPointOrder, StressComponentSpecification(),
                basicStressResult);
        }

        /// <summary>
        /// Gets defined SCQS result points and transforms them to global coordinates.
        /// </summary>
        /// <param name="point"> New element coordinates </param>
        /// <returns> The numbered result points of SCQS in global coordinates. </returns>
        public override List<double> TheRegularIjkPlanesInGlobalCoordinates(List<IPoint> point)
        {
            // No domain conversion is needed here, unlike Scts, because quadrilateral points are
            // already in xi-eta form.
            return SetUpTheRegularIjkPlanes(base.ComputeResultPointGlobalCoordinates(point));
        }

        /// <summary>
        /// The points for which the results will be returned.
        /// The _resultPointOrder is the field that holds the result point coordinates in the FROM system.
        /// They may need to be transformed so they match a SIF-viewer 
        /// </summary>
        /// <returns>The standard result points</returns>
        private static List<IPoint> GetTheScqsResultPointOrder()
        {
            var scqs = Rdielcor.GetTheStandardUnitDomainResultPointCoordinatesOfSesam(
                CoreDefinitions.SesamFiniteElementType.SCQS);
            // The whole standard list is returned, so its length must agree with the 40-value
            // stress buffer.
            return scqs;
        }

        /// <summary>
        /// Setup transformed coordinates for the eight result points.
        /// </summary>
        private static List<double> SetUpTheRegularIjkPlanes(
            IList<IPoint> theTransformedResultPointCoordinates)
        {
            // Each record has four values: a one-based point number, then x, y and z, without the
            // -1.0 used in Scts. The list has 8 * 4 = 32 entries, and the input must hold at least
            // eight points.
            var ijkPlanes = new List<double>()
            {
                1.0,
                theTransformedResultPointCoordinates[0].X, theTransformedResultPointCoordinates[0].Y,
                theTransformedResultPointCoordinates[0].Z,
                2.0,
                theTransformedResultPointCoordinates[1].X, theTransformedResultPointCoordinates[1].Y,
                theTransformedResultPointCoordinates[1].Z,
                3.0,
                theTransformedResultPointCoordinates[2].X, theTransformedResultPointCoordinates[2].Y,
                theTransformedResultPointCoordinates[2].Z,
                4.0,
                theTransformedResultPointCoordinates[3].X, theTransformedResultPointCoordinates[3].Y,
                theTransformedResultPointCoordinates[3].Z,
                5.0,
                theTransformedResultPointCoordinates[4].X, theTransformedResultPointCoordinates[4].Y,
                theTransformedResultPointCoordinates[4].Z,
                6.0,
                theTransformedResultPointCoordinates[5].X, theTransformedResultPointCoordinates[5].Y,
                theTransformedResultPointCoordinates[5].Z,
                7.0,
                theTransformedResultPointCoordinates[6].X, theTransformedResultPointCoordinates[6].Y,
                theTransformedResultPointCoordinates[6].Z,
                8.0,
                theTransformedResultPointCoordinates[7].X, theTransformedResultPointCoordinates[7].Y,
                theTransformedResultPointCoordinates[7].Z
            };

            return ijkPlanes;
        }
    }
}
