/*
 * Computes stresses for a triangular FTRS element by passing local node coordinates, thicknesses,
 * material constants and local displacements to the native ellib routine ftrs32Hub. The main
 * constructor caches the x and y of the three local nodes and the fixed order in which the routine
 * emits its eight result points. The stress call then pairs that order with the returned sigma
 * array. TheRegularIjkPlanesInGlobalCoordinates maps requested parametric points to global
 * coordinates and packs them into a numbered, -1 delimited list.
 */
using System;
using System.Collections.Generic;
using MELVENIX.Sesam.Sif.Ellib.Cpp;
using OBBEBEX.Sesam.Sif.FiniteElement.Base;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using SesamFiniteElementType = OBBEBEX.Sesam.SifApi.Core.CoreDefinitions.SesamFiniteElementType;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class Ftrs : SesamCoreElementTria
    {
        private readonly double[] _y;
        private readonly double[] _x;
        /// <summary>
        /// Result points in the order ftrs32Hub writes them, paired by position with the sigma
        /// blocks of the output buffer.
        /// </summary>
        private readonly List<IPoint> _resultPointOrder;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="elementType"></param>
        /// <param name="nodeCoordinates"></param>
        /// <param name="nodeThicknesses"></param>
        public Ftrs(SesamFiniteElementType elementType, List<IPoint> nodeCoordinates, List<double> nodeThicknesses) :
            base(elementType, nodeCoordinates, nodeThicknesses)
        {
            // Only the first three local nodes are read, so the base class must supply at least
            // three local coordinates.
            var localNodeCoordinates = GetLocalNodeCoordinates();
            _x = new[] { localNodeCoordinates[0].X, localNodeCoordinates[1].X, localNodeCoordinates[2].X };
            _y = new[] { localNodeCoordinates[0].Y, localNodeCoordinates[1].Y, localNodeCoordinates[2].Y };
            _resultPointOrder = GetTheFtrsResultPointOrder();
        }

        public Ftrs(SesamFiniteElementType elementType, List<double> nodeThicknesses) : base(elementType, nodeThicknesses)
        {
            throw new Exception("Not implemented");
        }


        #region ISesamCoreElement implementation

        /// <summary>
        /// Implementation of ftrs routine
        /// </summary>
        /// <param name="material"></param>
        /// <param name="point"></param>
        /// <param name="localDisplacements"></param>
        /// <returns></returns>
        public override IBasicStressResult ComputeTheFiniteElementStresses(ISesamCoreMaterial material, List<IPoint> point, double[] localDisplacements)
        {
            // Recovers Poisson's ratio and Young's modulus from plane-stress terms where T[0] =
            // E/(1-ν²) and T[1] = ν·T[0]. Example: E = 210000 and ν = 0.3 give T[0] ≈ 230769.2 and
            // T[1] ≈ 69230.8, so the ratio is 0.3 and 230769.2 · 0.91 ≈ 210000.
            Material mat = new Material
            {
                PoissonRatio = material.T[1] / material.T[0]
            };
            mat.YoungsModulus = material.T[0] * (1 - mat.PoissonRatio * mat.PoissonRatio);
            double[] blank = new double[3];

            // The using blocks dispose both buffers only after the sigma array has been read into
            // the result.
            using (PinnedStressInputData stressInputData = new PinnedStressInputData(ElementNumber, mat, _x, _y, blank, blank, NodeThicknesses, localDisplacements))
            {
                // Room for 24 values, three for each of the eight result points in
                // _resultPointOrder, laid out point by point as BasicStressResult.Sigma describes.
                using (PinnedStressOutputData stressOutputData = new PinnedStressOutputData(numberOfStressValues: 3 * 8))
                {
                    EllibCpp.ftrs32Hub(stressInputData.GetData(), stressOutputData.GetData());

                    // Create point stresses structure.
                    return EllibStressResultFactory.Create(_resultPointOrder, StressComponentSpecification(), stressOutputData.GetSigmaArray());
                }
            }
        }


        /// <summary>
        /// The element surface result points in the Ftrs ordering standard
        /// </summary>
        /// <param name="pointsCartesian"></param>
        /// <returns></returns>
        public override List<double> TheRegularIjkPlanesInGlobalCoordinates(List<IPoint> pointsCartesian)
        {
            // Transform from (xi,eta) to (u,v) parameters, area = 2, center in origo to em (1,1), center at (1,1)
            var ips = new List<IPoint>();
            // Each parametric (xi, eta) point is moved to the plotting unit domain before its
            // global coordinates are computed.
            foreach (var point in pointsCartesian)
            {
                // Transform to plotter standard unit domain.
                ips.Add(CoreDefinitions.ConvertUnitXiEtaToAreaUnitDomainCoordinatesPlot(point));
            }

            // Set up the coordinate vector.
            return SetUpTheRegularIjkPlanes(ComputeResultPointGlobalCoordinates(ips));
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Position k holds standard point [0, 4, 1, 5, 3, 7, 2, 6][k], so the second stress block
        /// belongs to standard point 4. The standard list must hold at least eight points.
        /// </summary>
        private static List<IPoint> GetTheFtrsResultPointOrder()
        {
            // Specifies the order in which the stresses in the result points are produced by FTRS.

            // Standard unit domain result point coordinates of the element type.
            var ftrsBoundaryOrder = Rdielcor.GetTheStandardUnitDomainResultPointCoordinatesOfSesam(SesamFiniteElementType.FTRS);
            // First the outer boundary is run, then the inner.
            var ftrsOrder = new List<IPoint> { ftrsBoundaryOrder[0], ftrsBoundaryOrder[4], ftrsBoundaryOrder[1],
                ftrsBoundaryOrder[5], ftrsBoundaryOrder[3], ftrsBoundaryOrder[7], ftrsBoundaryOrder[2], ftrsBoundaryOrder[6]
            };

            return ftrsOrder;
        }

        /// <summary>
        /// Each point gets five entries: its one-based number, X, Y, Z and a -1 terminator. An
        /// extra -1 after points 3 and 7 closes each group, giving 8 · 5 + 2 = 42 values. Fewer
        /// than eight input points throws ArgumentOutOfRangeException.
        /// </summary>
        private static List<double> SetUpTheRegularIjkPlanes(List<IPoint> theTransformedResultPointCoordinates)
        {
            var ijkPlanes = new List<double>
            { 1, theTransformedResultPointCoordinates[0].X, theTransformedResultPointCoordinates[0].Y,
                    theTransformedResultPointCoordinates[0].Z, -1, 2, theTransformedResultPointCoordinates[1].X,
                    theTransformedResultPointCoordinates[1].Y, theTransformedResultPointCoordinates[1].Z, -1, 3,
                    theTransformedResultPointCoordinates[2].X, theTransformedResultPointCoordinates[2].Y, 
                    theTransformedResultPointCoordinates[2].Z, -1, -1, 4, theTransformedResultPointCoordinates[3].X,
                    theTransformedResultPointCoordinates[3].Y, theTransformedResultPointCoordinates[3].Z, -1, 5,
                    theTransformedResultPointCoordinates[4].X, theTransformedResultPointCoordinates[4].Y,
                    theTransformedResultPointCoordinates[4].Z, -1, 6, theTransformedResultPointCoordinates[5].X,
                    theTransformedResultPointCoordinates[5].Y, theTransformedResultPointCoordinates[5].Z, -1, 7,
                    theTransformedResultPointCoordinates[6].X, theTransformedResultPointCoordinates[6].Y,
                    theTransformedResultPointCoordinates[6].Z, -1, -1, 8, theTransformedResultPointCoordinates[7].X,
                    theTransformedResultPointCoordinates[7].Y, theTransformedResultPointCoordinates[7].Z, -1
            };

            return ijkPlanes;
        }
        #endregion
    }
}
