using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using OBBEBEX.Sesam.Sif.FiniteElement.Base;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using SesamFiniteElementType = OBBEBEX.Sesam.SifApi.Core.CoreDefinitions.SesamFiniteElementType;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Sesam core element for computing element results
    /// </summary>
    public class SesamCoreElementStressComputer : ISesamCoreElementStressComputer
    {
        /// <summary>
        /// The element supplies node coordinates, stress component layout and the stress routine;
        /// the material supplies the matrix T passed to it.
        /// </summary>
        private readonly ISesamCoreElement      _sesamCoreElement;
        private readonly ISesamCoreMaterial     _sesamCoreMaterial;
        /// <summary>
        /// Per-call state: set by AssignTheDisplacements and cleared at the end of
        /// ResultPointStressesLocal, so one instance must not serve concurrent calls.
        /// </summary>
        private bool                            _complexResult;

        public SesamCoreElementStressComputer(ISesamCoreElement sesamCoreElement, ISesamCoreMaterial sesamCoreMaterial)
        {
            // Starts false so a real-only call never reads imaginary data before the displacements
            // have been inspected.
            _complexResult = false;
            _sesamCoreElement = sesamCoreElement;
            _sesamCoreMaterial = sesamCoreMaterial;
        }

        #region ISesamCoreElementStressComputer implementation

        /// <summary>
        /// Element type
        /// </summary>
        [ExcludeFromCodeCoverage]
        public SesamFiniteElementType ElementType => _sesamCoreElement.ElementType;


        /// <summary>
        /// The result of ResultPointStressesLocal
        /// </summary>
        /// <param name="point"></param>
        /// <param name="globalDisplacements"></param>
        /// <returns></returns>
        public IElementStress ResultPointStresses(IPoint point, List<INodeDisplacement> globalDisplacements)
        {
            // Wraps the single point so both overloads share one path; index 0 is the entry with
            // the lowest result point id.
            var points = new List<IPoint> { point };
            return ResultPointStressesLocal(points, globalDisplacements)[0];
        }

        /// <summary>
        /// The result of ResultPointStressesLocal
        /// </summary>
        /// <param name="point"></param>
        /// <param name="globalDisplacements"></param>
        /// <returns></returns>
        public List<IElementStress> ResultPointStresses(List<IPoint> point, List<INodeDisplacement> globalDisplacements)
        {
            // The list overload returns one entry per result point of the element stress routine,
            // sorted by point id, not one per entry of the point list.
            return ResultPointStressesLocal(point, globalDisplacements);
        }

        /// <summary>
        /// Pattern of result points for this element
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public IElementStressResultSpecification ResultPointSpecification(List<IPoint> points)
        {
            // The element result points coordinates, (-1,-1) and (1,1)
            Rdielcor.CreateRdielcorArray(_sesamCoreElement.ElementNumber, points, out var coord, out var ni, out var nj, out var ndim);
            // Code element division numbers
            int nhkorr = Rdpoints.CodeIjkdim(ndim, nj, ni);

            // Pattern of result points for this element
            IElementResultPointCoordinates elementResultPointCoordinates = ElementResultPointCoordinatesFactory.Create(
                coord, _sesamCoreElement.ElementType, nhkorr);


            // points cartesian for the result points
            var ijkPlanesGlobal = _sesamCoreElement.TheRegularIjkPlanesInGlobalCoordinates(points);

            // The element number is passed twice and the leading count is 1, so the array
            // describes this element alone.
            Rdpoints.CreateRdpointsArray(1, _sesamCoreElement.ElementNumber, _sesamCoreElement.ElementNumber, _sesamCoreElement.ElementType,
                points.Count, nhkorr, ijkPlanesGlobal,
                _sesamCoreElement.ResultPointTransformationMatrices(points),
                out var nptvektorResultantCoord);

            // The point definition, point coordinates and stress component definition built here
            // are combined into one specification at the end.
            IElementResultPointDefinition elementResultPointDefinition = ElementResultPointDefinitionFactory.Create(nptvektorResultantCoord);

            // Specification of stress component sequence for this element
            RdstressCompRef[] stressComps = _sesamCoreElement.StressComponentSpecification();
            // The component order given here must match the order used in Sigma by
            // ComputeTheFiniteElementStresses, since both come from StressComponentSpecification.
            Rdstress.CreateRdstressArray(_sesamCoreElement.ElementNumber, stressComps, out var nhspvektor);

            // Specification of stress component sequence for this element
            IStressComponentDefinition stressComponentDefinition = StressComponentDefinitionFactory.Create(nhspvektor);

            return ElementStressResultSpecificationFactory.Create(elementResultPointDefinition, elementResultPointCoordinates, stressComponentDefinition);
        }

        /// <summary>
        /// List of coordinates of the element nodes
        /// </summary>
        [ExcludeFromCodeCoverage]
        public List<IPoint> NodeCoordinates => _sesamCoreElement.NodeCoordinates;

        #endregion

        #region Result point stress helpers

        /// <summary>
        /// Result point stresses of this element type
        /// </summary>
        /// <param name="point"></param>
        /// <param name="globalDisplacements"></param>
        /// <returns></returns>
        private List<IElementStress> ResultPointStressesLocal(List<IPoint> point, List<INodeDisplacement> globalDisplacements)
        {
            // Local element displacements, purged for unknown dof
            var (displacementsReal, displacementsImag)= 
                _sesamCoreElement.DisplacementsInLocalCoordinatesForStresses ? ComputeTheLocalDisplacements(globalDisplacements) : 
                                                                               AssignTheDisplacements(globalDisplacements);

            // Compute the real stresses
            var stressesReal = _sesamCoreElement.ComputeTheFiniteElementStresses(_sesamCoreMaterial, point, displacementsReal);

            // Stays null for real-only input; AddTheResultPointStresses then emits empty imaginary
            // arrays.
            IBasicStressResult stressesImag = null;
            // This flag is only valid after the displacement assignment above has run, which sets
            // it.
            if (_complexResult)
            {
                // Compute the imaginary stresses
                stressesImag = _sesamCoreElement.ComputeTheFiniteElementStresses(_sesamCoreMaterial, point, displacementsImag);
            }

            // Add element result points
            var elementData = AddTheResultPointStresses(stressesReal, stressesImag);

            // Reset so the next call starts as real until its own displacements show otherwise.
            _complexResult = false;
            return elementData;
        }


        /// <summary>
        /// Add the stress values in the result points
        /// </summary>
        /// <param name="stressesReal"></param>
        /// <param name="stressesImag"></param>
        private List<IElementStress> AddTheResultPointStresses(IBasicStressResult stressesReal, IBasicStressResult stressesImag)
        {
            // Keyed by result point id so output is sorted by id whatever order the element
            // routine produced the points in; a duplicate id throws ArgumentException from Add.
            var elementData = new SortedDictionary<int, IElementStress>();

            // Offset into Sigma, which is point-major: point j's components start at j * component
            // count. For 8 points and 3 components, point 2 starts at 6.
            int actualAddress = 0;
            foreach (var resultPoint in stressesReal.ResultPoints)
            {
                var stressesRealArray = new double[stressesReal.StressComponents.Length];
                var stressesImagList = new List<double>();
                for (int i = 0; i < stressesReal.StressComponents.Length; i++)
                {
                    stressesRealArray[i] = stressesReal.Sigma[actualAddress + i];
                }

                // Imaginary values are read at the same offset, so both results must share point
                // order and component count.
                if (_complexResult)
                {
                    if (null != stressesImag)
                    {
                        for (int i = 0; i < stressesImag.StressComponents.Length; i++)
                        {
                            stressesImagList.Add(stressesImag.Sigma[actualAddress + i]);
                        }
                    }
                }

                // When the result is real the imaginary array is empty, not null.
                elementData.Add(resultPoint.Id, ElementStressFactory.Create(resultPoint, _complexResult, stressesReal.StressComponents, stressesRealArray, stressesImagList.ToArray()));

                // Advance by the real component count; the imaginary result is assumed to use the
                // same layout.
                actualAddress += stressesReal.StressComponents.Length;
            }

            // Return sorted on point id.
            List<IElementStress> list = elementData.Select(resultPoint => resultPoint.Value).ToList();
            return list;
        }

        /// <summary>
        /// Compute the element displacements in local coordinates
        /// possibly subjected for a warping correction
        /// </summary>
        /// <param name="displacementsGlobal"></param>
        /// <returns></returns>
        private Tuple<double[], double[]> ComputeTheLocalDisplacements(List<INodeDisplacement> displacementsGlobal)
        {
            // Warp correction builds on the local displacement vector, so it always runs after the
            // global-to-local transform.
            return _sesamCoreElement.UseTheWarpingCorrector ? TheLocalDispWarpCorrected(displacementsGlobal) : TheLocalDisp(displacementsGlobal);
        }
        
        /// <summary>
        /// Compute the local element displacements and subject them to a purge and a warping correction
        /// </summary>
        /// <param name="globalDisplacements"></param>
        /// <returns></returns>
        private Tuple<double[], double[]> TheLocalDispWarpCorrected(List<INodeDisplacement> globalDisplacements)
        {
            // This call sets _complexResult, which the branch below depends on.
            var (displacementsReal, displacementsImag) = TheLocalDisp(globalDisplacements);
            // Extract the real purged warp correction
            double[] tmpReal = _sesamCoreElement.ComputeThePurgedDisplacementVector(displacementsReal);

            if (_complexResult)
            {
                // Extract the imaginary purged warp correction
                double[] tmpImag = _sesamCoreElement.ComputeThePurgedDisplacementVector(displacementsImag);
                return new Tuple<double[], double[]>(tmpReal, tmpImag);
            }

            // For real results displacementsImag is the empty array from AssignTheDisplacements
            // and is passed through unchanged.
            return new Tuple<double[], double[]>(tmpReal, displacementsImag);
        }


        /// <summary>
        /// Compute the local element displacement local purged 
        /// </summary>
        /// <param name="globalDisplacements"></param>
        /// <returns></returns>
        private Tuple<double[], double[]> TheLocalDisp(List<INodeDisplacement> globalDisplacements)
        {
            // Must run first: it sets _complexResult, which decides whether the imaginary part is
            // transformed.
            var (displacementsReal, displacementsImag) = AssignTheDisplacements(globalDisplacements);
            // Extract the real local coordinates displacements of the element
            var tmpReal = _sesamCoreElement.ComputeTheLocalDisplacementVector(displacementsReal);

            if (_complexResult)
            {
                // Extract the imaginary local coordinates displacements of the element
                var tmpImag = _sesamCoreElement.ComputeTheLocalDisplacementVector(displacementsImag);
                return new Tuple<double[], double[]>(tmpReal, tmpImag);
            }

            // For real results the imaginary array passes through empty and untransformed.
            return new Tuple<double[], double[]>(tmpReal, displacementsImag);
        }

        /// <summary>
        /// Assign the global displacements
        /// </summary>
        /// <param name="globalDisplacements"></param>
        /// <returns></returns>
        private Tuple<double[], double[]> AssignTheDisplacements(List<INodeDisplacement> globalDisplacements)
        {
            // Counts nodes whose result is complex.
            int id = 0;
            var displacementsReal = new List<double>();
            var displacementsImag = new List<double>();

            foreach (var displacement in globalDisplacements)
            {
                // Node vectors are concatenated in list order, so node order here fixes the
                // displacement vector layout expected by the element.
                displacementsReal.AddRange(displacement.NodeResultsReal);
                if (displacement.Complex) // Count the complex node results
                {
                    id++;
                    displacementsImag.AddRange(displacement.NodeResultsImag);
                }
            }

            // Complex only if every node is complex. An empty list gives 0 == 0, so it counts as
            // complex with empty arrays.
            _complexResult = id == globalDisplacements.Count;

            // Mixing real and complex nodes is rejected, because the imaginary vector would be
            // shorter than the real one and misaligned.
            if (id == 0 || _complexResult) // Real or complex result
            {
                return new Tuple<double[], double[]>(displacementsReal.ToArray(), displacementsImag.ToArray());
            }

            throw new ApplicationException("SesamCoreElementStressComputer.ComputeDisp - inconsistent real and imag displacements.");
        }
        #endregion
    }
}
