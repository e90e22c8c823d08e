namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using System.Collections.Generic;
    using MELVENIX.Sesam.Sif.Ellib.Cpp;
    using SifApi.Core;
    using OBBEBEX.Sesam.SifApi.Core;
    using SifApi.DataTypes;
    using CoreDefinitions = SifApi.Core.CoreDefinitions;

    /// <summary>
    /// SCTS - stress computation for the six-node triangular shell element
    /// </summary>
    public class Scts : SesamCoreElementTria2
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
        /// Constructs the Scts instance with nodal coordinates.
        /// </summary>
        /// <param name="elementType">elementType is a defining terms of any Sesam FE element</param>
        /// <param name="nodeCoordinates">Global nodal coordinates</param>
        /// <param name="nodeThicknesses">Nodal thicknesses</param>
        public Scts(CoreDefinitions.SesamFiniteElementType elementType,
            List<IPoint> nodeCoordinates, List<double> nodeThicknesses)
            : base(elementType, nodeCoordinates, nodeThicknesses)
        {
            // Only the first six nodes are read, so NodeCoordinates must hold at least six points
            // or this throws; any extra points are ignored.
            var ncoords = this.NodeCoordinates;
            _x = new[] {ncoords[0].X, ncoords[1].X, ncoords[2].X, ncoords[3].X, ncoords[4].X, ncoords[5].X};
            _y = new[] {ncoords[0].Y, ncoords[1].Y, ncoords[2].Y, ncoords[3].Y, ncoords[4].Y, ncoords[5].Y};
            _z = new[] {ncoords[0].Z, ncoords[1].Z, ncoords[2].Z, ncoords[3].Z, ncoords[4].Z, ncoords[5].Z};
            // The result point order is fixed by element type, not by the points later passed in,
            // so it is the same for every instance.
            _resultPointOrder = GetTheSctsResultPointOrder();
        }

        /// <summary>
        /// Minimalist constructor
        /// </summary>
        /// <param name="elementType">elementType is a defining terms of any Sesam FE element</param>
        /// <param name="nodeThicknesses">Nodal thicknesses</param>
        public Scts(CoreDefinitions.SesamFiniteElementType elementType,
            List<double> nodeThicknesses)
            : base(elementType, nodeThicknesses)
        {
            // This overload always throws, so an Scts cannot be built without node coordinates;
            // the factory uses SesamCoreElementTria2 for that case instead.
            throw new Exception("Not implemented");
        }

        /// <summary>
        /// Takes the displacements and material data and computes the stresses at the given points.
        /// Uses Ellib to do it.
        /// </summary>
        /// <param name="material">3x3 material matrix</param>
        /// <param name="points">Points on the (two dimensional from) element where the solution should be evaluated</param>
        /// <param name="globalDisplacements">Nodal displacements in global coordinates</param>
        /// <returns>The stresses at the result points</returns>
        public override IBasicStressResult ComputeTheFiniteElementStresses(ISesamCoreMaterial material,
            List<IPoint> points, Double[] globalDisplacements)
        {
            var ellibMaterial = new Material();
            // The two leading material terms are read as a plane stress pair, T[0] = E/(1-nu^2)
            // and T[1] = nu*E/(1-nu^2), so their ratio gives nu. For example T[0] = 1.1, T[1] =
            // 0.33 gives nu = 0.3.
            ellibMaterial.PoissonRatio = material.T[1] / material.T[0];
            // This recovers E from T[0]. With T[0] = 1.1 and nu = 0.3, E = 1.1 * 0.91 = 1.001.
            // T[0] must be non-zero or nu becomes infinite or NaN.
            ellibMaterial.YoungsModulus = material.T[0] * (1.0 - ellibMaterial.PoissonRatio * ellibMaterial.PoissonRatio);
            // The buffer holds five stress components for each of six result points (6 * 5 = 30).
            // More than six points overflow it with IndexOutOfRangeException, and fewer leave
            // trailing zeros.
            var basicStressResult = new double[30];
            var istress = 0;

            foreach (var pt in points)
            {
                // Incoming points are in unit xi-eta form and are converted to area (triangle)
                // coordinates, because the native triangle routine expects that domain.
                var ptAreaUnitDomain = CoreDefinitions.ConvertUnitXiEtaToAreaUnitDomainCoordinatesPlot(
                    new Point(pt.X, pt.Y, pt.Z));
                var thePoint = new[] {ptAreaUnitDomain.X, ptAreaUnitDomain.Y, ptAreaUnitDomain.Z};
                // Both pinned buffers are disposed per point, so no pinned memory outlives a
                // single native call.
                using (var ellibInputData = new PinnedStressInputData(ElementNumber, ellibMaterial, _x, _y, _z,
                    thePoint, NodeThicknesses, globalDisplacements))
                {
                    using (var ellibOutputData = new PinnedStressOutputData(5))
                    {
                        // The native call fills the output buffer in place, so the sigma array is
                        // read only after it returns.
                        EllibCpp.scts32Hub(ellibInputData.GetData(), ellibOutputData.GetData());
                        var s = ellibOutputData.GetSigmaArray();
                        for (int i = 0; i < 5; i++)
                        {
                            basicStressResult[istress++] = s[i];
                        }
                    }
                }
            }

            // The stresses are labelled with the fixed _resultPointOrder and not with the points
            // passed in, so callers must pass points in that same order.
            return EllibStressResultFactory.Create(_resultPointOrder, StressComponentSpecification(),
                basicStressResult);
        }

        /// <summary>
        /// Gets defined SCTS result points and transforms them to global coordinates.
        /// </summary>
        /// <param name="point"> New element coordinates </param>
        /// <returns> The numbered result points of SCTS in global coordinates. </returns>
        public override List<double> TheRegularIjkPlanesInGlobalCoordinates(List<IPoint> point)
        {
            // The same xi-eta to area conversion as in the stress path is applied here, so these
            // coordinates match the stress locations.
            var newPointList = new List<IPoint>();
            foreach (var p in point)
                newPointList.Add(CoreDefinitions.ConvertUnitXiEtaToAreaUnitDomainCoordinatesPlot(p));

            return SetUpTheRegularIjkPlanes(base.ComputeResultPointGlobalCoordinates(newPointList));
        }

        /// <summary>
        /// The points for which the results will be returned.
        /// The _resultPointOrder is the field that holds the result point coordinates in the FROM system.
        /// They may need to be transformed so they match a SIF-viewer 
        /// </summary>
        /// <returns>The first six standard result points</returns>
        private static List<IPoint> GetTheSctsResultPointOrder()
        {
            var scts = Rdielcor.GetTheStandardUnitDomainResultPointCoordinatesOfSesam(
                CoreDefinitions.SesamFiniteElementType.SCTS);
            // Only the first six standard points are kept, which matches the six-point, 30-value
            // layout of the stress buffer.
            return new List<IPoint> {scts[0], scts[1], scts[2], scts[3], scts[4], scts[5]};
        }

        /// <summary>
        /// Setup transformed coordinates for the six result points.
        /// </summary>
        private static List<double> SetUpTheRegularIjkPlanes(
            IList<IPoint> theTransformedResultPointCoordinates)
        {
            // Each record has five values: a one-based point number, then x, y and z, then -1.0.
            // The list has 6 * 5 = 30 entries, and the input must hold at least six points.
            var ijkPlanes = new List<double>()
            {
                1.0,
                theTransformedResultPointCoordinates[0].X, theTransformedResultPointCoordinates[0].Y,
                theTransformedResultPointCoordinates[0].Z, -1.0,
                2.0,
                theTransformedResultPointCoordinates[1].X, theTransformedResultPointCoordinates[1].Y,
                theTransformedResultPointCoordinates[1].Z, -1.0,
                3.0,
                theTransformedResultPointCoordinates[2].X, theTransformedResultPointCoordinates[2].Y,
                theTransformedResultPointCoordinates[2].Z, -1.0,
                4.0,
                theTransformedResultPointCoordinates[3].X, theTransformedResultPointCoordinates[3].Y,
                theTransformedResultPointCoordinates[3].Z, -1.0,
                5.0,
                theTransformedResultPointCoordinates[4].X, theTransformedResultPointCoordinates[4].Y,
                theTransformedResultPointCoordinates[4].Z, -1.0,
                6.0,
                theTransformedResultPointCoordinates[5].X, theTransformedResultPointCoordinates[5].Y,
                theTransformedResultPointCoordinates[5].Z, -1.0
            };

            return ijkPlanes;
        }
    }
}
