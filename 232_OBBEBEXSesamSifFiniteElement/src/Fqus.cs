namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using System.Collections.Generic;
    using MELVENIX.Sesam.Sif.Ellib.Cpp;
    using OBBEBEX.Sesam.SifApi.Core;
    using OBBEBEX.Sesam.SifApi.DataTypes;
    using id = Sif.FiniteElement.Helper;

    /// <summary>
    /// Class Fqus. Implements the <see cref="OBBEBEX.Sesam.Sif.FiniteElement.SesamCoreElementQuadWarp" />
    /// </summary>
    /// <seealso cref="OBBEBEX.Sesam.Sif.FiniteElement.SesamCoreElementQuadWarp" />
    public class Fqus : SesamCoreElementQuadWarp
    {
        /// <summary>
        /// The x
        /// </summary>
        private readonly double[] _x;

        /// <summary>
        /// The y
        /// </summary>
        private readonly double[] _y;


        /// <summary>
        /// The result point order
        /// </summary>
        private readonly List<IPoint> _resultPointOrder;

        /// <summary>
        /// Initializes a new instance of the <see cref="Fqus" /> class.
        /// </summary>
        /// <param name="elementType">Type of the element.</param>
        /// <param name="nodeCoordinates">The node coordinates.</param>
        /// <param name="nodeThicknesses">The node thicknesses.</param>
        public Fqus(CoreDefinitions.SesamFiniteElementType elementType, List<IPoint> nodeCoordinates, List<double> nodeThicknesses)
            : base(elementType, nodeCoordinates, nodeThicknesses)
        {
            // The indexing below assumes GetLocalNodeCoordinates returns at least four points.
            // Only their X and Y are kept, because the local nodes lie in the element's own plane.
            var localNodesCoordinates = GetLocalNodeCoordinates();

            // The Z-coordinates should be zero.
            _x = new[]
            {
                localNodesCoordinates[0].X,
                localNodesCoordinates[1].X,
                localNodesCoordinates[2].X,
                localNodesCoordinates[3].X
            };
            _y = new[]
            {
                localNodesCoordinates[0].Y,
                localNodesCoordinates[1].Y,
                localNodesCoordinates[2].Y,
                localNodesCoordinates[3].Y
            };
            // The stress output array is read in this order, so it must stay aligned with what
            // fqus32Hub writes.
            _resultPointOrder = GetTheFqusResultPointOrder();
        }

        /// <summary>
        /// Used when the node coordinates is not known, for example when computing the stiffness matrix
        /// Initializes a new instance of the <see cref="Fqus" /> class.
        /// </summary>
        /// <param name="elementType">Type of the element.</param>
        /// <param name="nodeThicknesses">The node thicknesses.</param>
        public Fqus(CoreDefinitions.SesamFiniteElementType elementType, List<double> nodeThicknesses)
            : base(elementType, nodeThicknesses)
        {
            // This is the same extraction as the other constructor. Both must read the same four
            // local nodes so that stress input does not depend on which constructor was used.
            var localNodesCoordinates = GetLocalNodeCoordinates();
            // The Z-coordinates should be zero.
            _x = new[]
            {
                localNodesCoordinates[0].X,
                localNodesCoordinates[1].X,
                localNodesCoordinates[2].X,
                localNodesCoordinates[3].X
            };
            _y = new[]
            {
                localNodesCoordinates[0].Y,
                localNodesCoordinates[1].Y,
                localNodesCoordinates[2].Y,
                localNodesCoordinates[3].Y
            };
            _resultPointOrder = GetTheFqusResultPointOrder();
        }

        /// <summary>
        /// Computes the stress.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="point">The point.</param>
        /// <param name="localDisplacements">The local displacements.</param>
        /// <returns>IBasicStressResult.</returns>
        public override IBasicStressResult ComputeTheFiniteElementStresses(ISesamCoreMaterial material, List<IPoint> point,
            double[] localDisplacements)
        {
            // PoissonRatio is T[1]/T[0], and YoungsModulus is T[0]·(1 − ν²). For example, T[0]=2.0
            // and T[1]=0.6 give ν=0.3 and YoungsModulus=2.0·(1 − 0.09)=1.82. T[0] must be
            // non-zero.
            var materialData = new Material
            {
                PoissonRatio = material.T[1] / material.T[0],
                YoungsModulus = material.T[0] * (1.0 - (material.T[1] / material.T[0]) * (material.T[1] / material.T[0]))
            };
            // One zero array is passed for both z inputs, since local node z is taken as zero. The
            // native call must not write into it.
            var z = new double[4];
            using var stressInputData = new PinnedStressInputData(ElementNumber, materialData, _x, _y,
                z, z, NodeThicknesses, localDisplacements);
            // The native routine fills this buffer. Its size of 30 must match what fqus32Hub
            // produces for the ten result points.
            using var outputData = new PinnedStressOutputData(30);
            EllibCpp.fqus32Hub(stressInputData.GetData(), outputData.GetData());
            // The sigma values are paired with _resultPointOrder by position. Changing either
            // order without the other mislabels the stresses.
            return EllibStressResultFactory.Create(_resultPointOrder, StressComponentSpecification(), outputData.GetSigmaArray());
        }

        /// <summary>
        /// The ijk planes when result points are set up as zeta planes around the unit domain..
        /// </summary>
        /// <param name="point">The points for which the stresses are computed.</param>
        /// <returns>List&lt;System.Double&gt;.</returns>
        public override List<double> TheRegularIjkPlanesInGlobalCoordinates(List<IPoint> point)
        {
            // The input points are mapped one by one to global coordinates, and the result is
            // passed on in the same order.
            var theTransformedResultPointCoordinates = this.ComputeResultPointGlobalCoordinates(point);
            return SetUpTheRegularIjkPlanes(theTransformedResultPointCoordinates);
        }

        /// <summary>
        /// Gets the fqus result point order.
        /// </summary>
        /// <returns>List&lt;IPoint&gt;.</returns>
        private static List<IPoint> GetTheFqusResultPointOrder()
        {
            // The standard FQUS result points are requested. The list below assumes there are at
            // least ten.
            var p = Rdielcor.GetTheStandardUnitDomainResultPointCoordinatesOfSesam(CoreDefinitions.SesamFiniteElementType.FQUS);
            // This fixed permutation of the ten standard points is the order in which stress
            // results are reported.
            return new List<IPoint>() { p[0], p[5], p[1], p[6], p[4], p[9], p[3], p[8], p[2], p[7] };
        }

        /// <summary>
        /// Sets up the regular ijk planes.
        /// </summary>
        /// <param name="theTransformedResultPointCoordinates">The transformed result point coordinates.</param>
        /// <returns>List&lt;System.Double&gt;.</returns>
        private static List<double> SetUpTheRegularIjkPlanes(List<IPoint> theTransformedResultPointCoordinates)
        {
            // Each entry starts with a plane ordinal, 1.0 to 10.0, followed by the X, Y and Z of
            // the matching transformed point. A -1.0 closes a group; points 5 and 6 share one
            // group, and the list ends without a trailing -1.0. At least ten points are required.
            var theRegularIjkPlanes = new List<double>()
            {
                1.0, theTransformedResultPointCoordinates[0].X, theTransformedResultPointCoordinates[0].Y,
                theTransformedResultPointCoordinates[0].Z, -1.0,
                2.0, theTransformedResultPointCoordinates[1].X, theTransformedResultPointCoordinates[1].Y,
                theTransformedResultPointCoordinates[1].Z, -1.0,
                3.0, theTransformedResultPointCoordinates[2].X, theTransformedResultPointCoordinates[2].Y,
                theTransformedResultPointCoordinates[2].Z, -1.0,
                4.0, theTransformedResultPointCoordinates[3].X, theTransformedResultPointCoordinates[3].Y,
                theTransformedResultPointCoordinates[3].Z, -1.0,
                5.0, theTransformedResultPointCoordinates[4].X, theTransformedResultPointCoordinates[4].Y,
                theTransformedResultPointCoordinates[4].Z,  6.0,
                theTransformedResultPointCoordinates[5].X, theTransformedResultPointCoordinates[5].Y, theTransformedResultPointCoordinates[5].Z,
                -1.0,
                7.0, theTransformedResultPointCoordinates[6].X, theTransformedResultPointCoordinates[6].Y,
                theTransformedResultPointCoordinates[6].Z, -1.0,
                8.0, theTransformedResultPointCoordinates[7].X, theTransformedResultPointCoordinates[7].Y,
                theTransformedResultPointCoordinates[7].Z, -1.0,
                9.0, theTransformedResultPointCoordinates[8].X, theTransformedResultPointCoordinates[8].Y,
                theTransformedResultPointCoordinates[8].Z, -1.0,
                10.0,theTransformedResultPointCoordinates[9].X, theTransformedResultPointCoordinates[9].Y,
                theTransformedResultPointCoordinates[9].Z,
            };
            return theRegularIjkPlanes;
        }
    }
}
