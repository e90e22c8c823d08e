using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sesam.Sif.FiniteElement.Helper;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using id = Sif.FiniteElement.Helper;
    using el = OBBEBEX.Sesam.Sif.FiniteElement;

    /// <summary>
    /// Class SesamCoreElement.
    /// Implements the <see cref="OBBEBEX.Sesam.SifApi.Core.ISesamCoreElement" />
    /// Implements the <see cref="ISesamCoreWarpControl" />
    /// </summary>
    /// <seealso cref="OBBEBEX.Sesam.SifApi.Core.ISesamCoreElement" />
    /// <seealso cref="ISesamCoreWarpControl" />
    public class SesamCoreElement : ISesamCoreElement, ISesamCoreWarpControl
    {
        #region Fields

        #region Protected

        /// <summary>
        /// Object containing a collection of evaluable basis functions.
        /// </summary>
        protected id.IBasisFunctions BasisFunctions;

        /// <summary>
        /// if <c>true</c> node coordinates are assigned, then some local point coordinates are computable. <c>false</c> node coordinates are not assigned.
        /// </summary>
        protected readonly bool AreNodalCoordinatesAssigned;

        /// <summary>
        /// if <c>true</c> the local node coordinates are computed.
        /// </summary>
        protected bool AreLocalNodalCoordinatesComputed;

        /// <summary>
        /// if <c>true</c> the nodal transformation matrices are computed.
        /// </summary>
        protected bool AreNodalTransformationMatricesComputed;

        /// <summary>
        /// if <c>true</c> the result point transformation matrices are computed.
        /// </summary>
        protected bool AreResultPointTransformationMatricesComputed;

        /// <summary>
        /// The nodal transformation matrices (local 3D coordinates to global ones) backing field.
        /// </summary>
        protected List<ITransformationMatrix> NodalTransformationMatricesBackingField;

        /// <summary>
        /// The result point transformation matrices backing field.
        /// </summary>
        protected List<ITransformationMatrix> ResultPointTransformationMatricesBackingField;

        #endregion

        #region Private

        /// <summary>
        /// The local node coordinates backing field.
        /// </summary>
        protected List<IPoint> LocalNodeCoordinates;

        /// <summary>
        /// FiniteElementType type of the element.
        /// </summary>
        /// <value>The element type.</value>
        public CoreDefinitions.SesamFiniteElementType ElementType { get; }

        #endregion

        #endregion
        #region Constructors

        /// <summary>
        /// For the general solid element computation.
        /// Initializes a new instance of the <see cref="el.SesamCoreElement" /> class.
        /// </summary>
        /// <param name="elementType">Type of the element.</param>
        /// <param name="nodeCoordinates">The coordinates.</param>
        /// <param name="nodeThicknesses">The node thicknesses.</param>
        /// <param name="displacementsInLocalCoordinatesForStresses"></param>
        public SesamCoreElement(CoreDefinitions.SesamFiniteElementType elementType, List<IPoint> nodeCoordinates, List<double> nodeThicknesses, bool 
        displacementsInLocalCoordinatesForStresses)
        {
            this.ElementType = elementType;
            this.ElementNumber = 0;
            this.NodeCoordinates = nodeCoordinates;
            this.NodeNumbers = GetNodeNumbers(nodeCoordinates);
            this.NodeThicknesses = nodeThicknesses.ToArray();
            this.AreNodalCoordinatesAssigned = true;
            this.AreLocalNodalCoordinatesComputed = false;
            this.AreNodalTransformationMatricesComputed = false;
            this.AreResultPointTransformationMatricesComputed = false;
            this.BasisFunctions = BasisFunctionFactory.Create(elementType);
            this.BasisFunctions.SesamFiniteElementType = elementType;

            // The nodal transformation matrices are built by iterating these unit-domain nodes.
            // Their order must match NodeCoordinates, because CoordinatesInAPlane pairs the two by
            // index.
            this.UnitDomainNodeCoordinates = CoreDefinitions.UnitDomain(elementType);
            DisplacementsInLocalCoordinatesForStresses = displacementsInLocalCoordinatesForStresses;
        }

        /// <summary>
        /// Used when node coordinates are not known. For instance for stiffness computation.
        /// </summary>
        /// <param name="elementType">Type of the element.</param>
        /// <param name="nodeThicknesses">The node thicknesses.</param>
        public SesamCoreElement(CoreDefinitions.SesamFiniteElementType elementType, List<double> nodeThicknesses, bool displacementsInLocalCoordinatesForStresses)
        {
            this.ElementType = elementType;
            this.ElementNumber = 0;
            this.NodeCoordinates = null;
            this.NodeNumbers = null;
            this.NodeThicknesses = nodeThicknesses.ToArray();
            this.AreNodalCoordinatesAssigned = false;
            this.AreLocalNodalCoordinatesComputed = false;
            this.AreNodalTransformationMatricesComputed = false;
            this.AreResultPointTransformationMatricesComputed = false;
            this.BasisFunctions = BasisFunctionFactory.Create(elementType);
            this.BasisFunctions.SesamFiniteElementType = elementType;
            this.UnitDomainNodeCoordinates = CoreDefinitions.UnitDomain(elementType);
            DisplacementsInLocalCoordinatesForStresses = displacementsInLocalCoordinatesForStresses;
        }
        #endregion

        #region Properties

        /// <summary>
        /// This is fixed at construction and is only recorded here; derived classes decide how to
        /// use it.
        /// </summary>
        public bool DisplacementsInLocalCoordinatesForStresses { get; }

        /// <summary>
        /// Number that identify the element.
        /// </summary>
        /// <value>The element number.</value>
        public int ElementNumber { get; set; }

        /// <summary>
        /// Node IDS for the element.
        /// </summary>
        /// <value>The node idents.</value>
        public int[] NodeNumbers { get; }

        /// <summary>
        /// The global node coordinates.
        /// </summary>
        /// <value>The node coordinates.</value>
        public List<IPoint> NodeCoordinates { get; }

        /// <summary>
        /// The node thicknesses.
        /// </summary>
        /// <value>The node thicknesses.</value>
        public double[] NodeThicknesses { get; }

        /// <summary>
        /// Coordinates of the nodes in a unit domain. -1,1
        /// </summary>
        /// <value>The unit domain node coordinates.</value>
        public List<IPoint> UnitDomainNodeCoordinates { get; protected set; }

        /// <summary>
        /// Gets the number of nodes.
        /// </summary>
        /// <value>The number of nodes.</value>
        public int NumberOfNodes => this.BasisFunctions.NumberOfNodes;

        /// <summary>
        /// Gets the element's thickness by the node thicknesses.
        /// </summary>
        /// <value>The node thicknesses.</value>
        public double ThicknessInAPoint(IPoint point)
        {
            // The thickness is interpolated with the element's basis functions, so the point must
            // be given in unit-domain coordinates.
            return this.BasisFunctions.EvaluateInUnitDomainPoint(point, this.NodeThicknesses);
        }


        /// <summary>
        /// Gets a value indicating whether [use the warping corrector].
        /// </summary>
        /// <value><c>true</c> if [use the warping corrector]; otherwise, <c>false</c>.</value>
        public virtual bool UseTheWarpingCorrector { get => false; }
        #endregion

        #region Methods

        /// <summary>
        /// Computes the transformation matrices in the nodes.
        /// Each matrix handles the direction of the 3D coordinate axes in the node as function of 
        /// the location.
        /// </summary>
        /// <returns>List&lt;ITransformationMatrix&gt;.</returns>
        public virtual List<ITransformationMatrix> NodalTransformationMatrices()
        {
            // The matrices are cached after the first build. Later changes to NodeCoordinates are
            // not reflected until the flag is cleared.
            if (this.AreNodalTransformationMatricesComputed)
            {
                return this.NodalTransformationMatricesBackingField;
            }
            // Without global node coordinates no tangent vectors can be formed, so this method
            // throws instead of returning an empty list.
            if (this.AreNodalCoordinatesAssigned)
            {
                this.NodalTransformationMatricesBackingField = new List<ITransformationMatrix>();
                // One matrix is built per unit-domain node, so the count matches the node count
                // that CoordinatesInAPlane checks.
                foreach (var point in this.UnitDomainNodeCoordinates)
                {
                    this.NodalTransformationMatricesBackingField.Add(TransformationMatrixInAPoint(point,
                        this.BasisFunctions, this.NodeCoordinates));
                }
                this.AreNodalTransformationMatricesComputed = true;
                return this.NodalTransformationMatricesBackingField;
            }
            throw new ApplicationException("SesamCoreElement.NodalTransformationMatrices -- nodal coordinates are not assigned");
        }


        /// <summary>
        /// Computes the transformation matrices in the result points.
        /// Each matrix handles the direction of the 3D coordinate axes in the node as function of 
        /// the location.
        /// </summary>
        /// <param name="points">The result point local coordinates.</param>
        /// <returns>List&lt;ITransformationMatrix&gt;.</returns>
        public virtual List<ITransformationMatrix> ResultPointTransformationMatrices(List<IPoint> points)
        {
            List<ITransformationMatrix> T = new List<ITransformationMatrix>();
            // The nodal matrices are fetched once and reused for every point, which throws early
            // if no node coordinates are assigned.
            List<ITransformationMatrix> nodalTransformationMatrices = this.NodalTransformationMatrices();
            foreach (var point in points)
            {
                T.Add(this.ResultPointTransformationMatrix(point, nodalTransformationMatrices));
            }
            return T;
        }

        /// <summary>
        /// Computes the result point global coordinates.
        /// </summary>
        /// <param name="point">The result point local coordinates.</param>
        /// <returns>IPoint.</returns>
        public IPoint ResultPointGlobalCoordinates(IPoint point)
        {
            if (!this.AreNodalCoordinatesAssigned)
                throw new ApplicationException("SesamCoreElement.ResultPointGlobalCoordinates -- nodal coordinates are not assigned");
            // Z is the thickness coordinate. At zero the point lies on the mid-surface, so the
            // nodes are interpolated directly without any normal offset.
            if (point.Z == 0.0)
            {
                this.BasisFunctions.GlobalPoints(out var globalPoint, point,
                    this.NodeCoordinates);
                return globalPoint;
            }
            
            // The offset plane needs each node's normal, so the nodal matrices must exist before
            // CoordinatesInAPlane reads the backing field.
            if (!this.AreNodalTransformationMatricesComputed)
                NodalTransformationMatrices();

            var coordinatesInAPlane = CoordinatesInAPlane(point.Z, this.NodalTransformationMatricesBackingField);
            this.BasisFunctions.GlobalPoints(out var globalPointX, point, coordinatesInAPlane);
            return globalPointX;
        }

        /// <summary>
        /// Computes the result point global coordinates.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="option"></param>
        /// <returns>List&lt;IPoint&gt;.</returns>
        public List<IPoint> ResultPointGlobalCoordinates(List<IPoint> points, CoreDefinitions.SesamCoreMethodOption option = CoreDefinitions.SesamCoreMethodOption.None)
        {
            if (CoreDefinitions.IsASolid(this.BasisFunctions.SesamFiniteElementType))
                throw new NotImplementedException("SesamCoreElement.ResultPointGlobalCoordinates -- Solids are not implemented.");
            if (!this.AreNodalCoordinatesAssigned)
                throw new ApplicationException("SesamCoreElement.ResultPointGlobalCoordinates -- nodal coordinates are not assigned");
            // Item1 reports whether all points share one Z, Item2 gives the first point's Z, and
            // Item3 holds the points (converted to area coordinates for triangles). An empty list
            // yields true with Z equal to 0.
            var isItTheSameGammaPlane = IsItTheSameGammaPlane(points);
            if (isItTheSameGammaPlane.Item1)
            {

                if (isItTheSameGammaPlane.Item2 == 0.0)
                {
                    // Compute directly from the nodal coordinates.

                    return ComputeResultPointList(isItTheSameGammaPlane.Item3, this.NodeCoordinates);
                }
                // This branch runs only when every point shares the same non-zero Z. The offset
                // node layer is computed once and reused for all the points.
                if (!this.AreNodalTransformationMatricesComputed)
                    this.NodalTransformationMatrices();
                List<IPoint> coordinatesInAPlane = this.CoordinatesInAPlane(isItTheSameGammaPlane.Item2, this.NodalTransformationMatricesBackingField);

                return ComputeResultPointList(isItTheSameGammaPlane.Item3, coordinatesInAPlane);
            }

            // When the Z values differ, an offset node layer is rebuilt for each point.
            return ComputeResultPointList(isItTheSameGammaPlane.Item3);
        }

        /// <summary>
        /// Computes the result point transformation matrix.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="nodalTransformationMatrices">The nodal transformation matrices.</param>
        /// <returns>ITransformationMatrix.</returns>
        public ITransformationMatrix ResultPointTransformationMatrix(IPoint point,
            List<ITransformationMatrix> nodalTransformationMatrices)
        {
            if (!this.AreNodalCoordinatesAssigned)
                throw new System.ApplicationException("SesamCoreElement.ResultPointTransformationMatrix -- nodal coordinates are not assigned");
            // The tangent frame is evaluated on the node layer shifted to this point's Z, so the
            // axes follow the surface through the thickness.
            var coordinatesInAPlane = CoordinatesInAPlane(point.Z, nodalTransformationMatrices);
            return TransformationMatrixInAPoint(point, this.BasisFunctions, coordinatesInAPlane);
        }

        /// <summary>
        /// Computes the local displacement vector.
        /// </summary>
        /// <param name="globalDisplacements">The global displacements.</param>
        /// <returns>System.Double[].</returns>
        /// <exception cref="NotImplementedException"></exception>
        public virtual double[] ComputeTheLocalDisplacementVector(double[] globalDisplacements)
        {
            throw new NotImplementedException("SesamCoreElement.ComputeTheLocalDisplacementVector");
        }

        /// <summary>
        /// Computes the purged displacement vector.
        /// </summary>
        /// <param name="localDisplacements">The local displacements.</param>
        public virtual double[] ComputeThePurgedDisplacementVector(double[] localDisplacements)
        {
            throw new NotImplementedException("SesamCoreElement.ComputeThePurgedDisplacementVector");
        }



        /// <summary>
        /// Computes the stress.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="point">The point.</param>
        /// <returns>IBasicStressResult.</returns>
        public virtual IBasicStressResult ComputeTheFiniteElementStresses(ISesamCoreMaterial material, List<IPoint> point, double[] localDisplacements)
        {
            throw new NotImplementedException("SesamCoreElement.ComputeTheFiniteElementStresses");
        }

        /// <summary>
        /// The ijk planes when result points are set up as zeta planes around the unit domain..
        /// </summary>
        /// <param name="point">The points for which the stresses are computed.</param>
        /// <returns>List&lt;System.Double&gt;.</returns>
        public virtual List<double> TheRegularIjkPlanesInGlobalCoordinates(List<IPoint> point)
        {
            throw new NotImplementedException("SesamCoreElement.TheRegularIjkPlanesInGlobalCoordinates");
        }
        /// <summary>
        /// Computes the stress component specification.
        /// </summary>
        /// <returns>CoreDefinitions.RdstressCompRef[].</returns>
        public virtual CoreDefinitions.RdstressCompRef[] StressComponentSpecification()
        {
            throw new NotImplementedException($"SesamCoreElement.StressComponentSpecification");
        }

        #region Protected
        /// <summary>
        /// Gets the local node coordinates.
        /// </summary>
        /// <returns>List&lt;IPoint&gt;.</returns>
        protected virtual List<IPoint> GetLocalNodeCoordinates()
        {
            throw new NotImplementedException("SesamCoreElement.ComputeLocalNodeCoordinates");
        }

        /// <summary>
        /// Computes the result point global coordinates.
        /// </summary>
        /// <param name="resultPointUnitDomainCoordinates">The result point unit domain coordinates.</param>
        /// <returns>List&lt;IPoint&gt;.</returns>
        protected virtual List<IPoint>
            ComputeResultPointGlobalCoordinates(List<IPoint> resultPointUnitDomainCoordinates)
        {
            List<IPoint> res = new List<IPoint>();
            foreach (var r in resultPointUnitDomainCoordinates)
            {
                IPoint p = ResultPointGlobalCoordinates(r);
                res.Add(p);
            }

            return res;
        }

        /// <summary>
        /// Computes the coordinates in a parallel to the mid-surface plane.
        /// </summary>
        /// <param name="zeta">The zeta.</param>
        /// <param name="nodalTransformationMatrices">The nodal transformation matrices.</param>
        /// <returns>List&lt;IPoint&gt;.</returns>
        protected virtual List<IPoint> CoordinatesInAPlane(double zeta, List<ITransformationMatrix> nodalTransformationMatrices)
        {
            // Matrices and nodes are paired by index, so a count mismatch throws rather than
            // offsetting nodes with the wrong normals.
            if (nodalTransformationMatrices.Count == this.NodeCoordinates.Count)
            {

                var the3DCoordinates = new List<IPoint>();
                // Zeta runs from −1 to 1 across the thickness, so each node moves by zeta/2 times
                // its own thickness. For example, zeta=1 and thickness 0.02 give a shift of 0.01.
                var zetaHalfValue = zeta / 2.0;
                for (int i = 0; i < NodeCoordinates.Count; i++)
                {
                    var zetaValueInANode = zetaHalfValue * NodeThicknesses[i];
                    // T[2], T[5] and T[8] form the third column, which is the unit normal e3
                    // stored by TransformationMatrixInAPoint.
                    var xcoordinate = NodeCoordinates[i].X + zetaValueInANode * nodalTransformationMatrices[i].T[2];
                    var ycoordinate = NodeCoordinates[i].Y + zetaValueInANode * nodalTransformationMatrices[i].T[5];
                    var zcoordinate = NodeCoordinates[i].Z + zetaValueInANode * nodalTransformationMatrices[i].T[8];
                    the3DCoordinates.Add(PointFactory.Create(xcoordinate, ycoordinate, zcoordinate));
                }
                return the3DCoordinates;
            }
            throw new ApplicationException("SesamCoreElement.CoordinatesInAPlane -- the number nodal transformation matrices does not correspond to the number of nodes.");
        }
        #endregion Protected
        #region Private
        /// <summary>
        /// Computes the result point list.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <returns>List&lt;IPoint&gt;.</returns>
        private List<IPoint> ComputeResultPointList(IEnumerable<IPoint> points)
        {
            // The per-point loop below reads the backing field directly, so it has to be filled
            // first.
            if (!this.AreNodalTransformationMatricesComputed)
                NodalTransformationMatrices();
            List<IPoint> res = new List<IPoint>();
            foreach (var point in points)
            {
                var cips = CoordinatesInAPlane(point.Z, NodalTransformationMatricesBackingField);
                this.BasisFunctions.GlobalPoints(out var globalPoint, point,
                    cips);
                res.Add(globalPoint);
            }

            return res;
        }
        /// <summary>
        /// Computes the result point list.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="nodeCoordinates">The node coordinates.</param>
        /// <returns>List&lt;IPoint&gt;.</returns>
        private List<IPoint> ComputeResultPointList(IEnumerable<IPoint> points, List<IPoint> nodeCoordinates)
        {
            List<IPoint> res = new List<IPoint>();
            foreach (var point in points)
            {
                this.BasisFunctions.GlobalPoints(out var globalPoint, point,
                    nodeCoordinates);
                res.Add(globalPoint);
            }
            return res;
        }


        /// <summary>
        /// Determines whether [is it the same gamma plane] [the specified points].
        /// </summary>
        /// <param name="points">The points.</param>
        /// <returns>System.Double.</returns>
        private Tuple<bool, double, List<IPoint>> IsItTheSameGammaPlane(List<IPoint> points)
        {
            // Triangle points arrive as xi/eta and are converted to area coordinates, because the
            // basis functions for triangles expect them. Z is compared before the conversion.
            bool isItASingleFiniteDimension = CoreDefinitions.IsATriangle(this.BasisFunctions.SesamFiniteElementType);
            List<IPoint> convertedPoints = new List<IPoint>();
            bool res = true;
            bool isItTheFirstPoint = true;
            double gammaValue = 0.0;
            foreach (var point in points)
            {
                if (isItTheFirstPoint)
                {
                    isItTheFirstPoint = false;
                    gammaValue = point.Z;
                }
                else
                {
                    // Once a mismatch is found, the flag stays false, but the loop continues so
                    // that every point is still converted.
                    if (res && gammaValue != point.Z)
                        res = false;
                }

                convertedPoints.Add(isItASingleFiniteDimension
                    ? CoreDefinitions.ConvertUnitXiEtaToAreaUnitDomainCoordinates(point)
                    : point);

            }
            return new Tuple<bool, double, List<IPoint>>(res, gammaValue, convertedPoints);
        }
        /// <summary>
        /// Transformations the matrix in a point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="basisFunctions"></param>
        /// <param name="nodeCoordinates">The node coordinates.</param>
        /// <returns>ITransformationMatrix.</returns>
        private static ITransformationMatrix TransformationMatrixInAPoint(IPoint point, id.IBasisFunctions basisFunctions,
            List<IPoint> nodeCoordinates)
        {
            
            // The frame is built by Gram–Schmidt. e1 follows the first tangent, e3 is the
            // normalised normal, and e2 is recomputed as e3×e1 so that the three axes are
            // orthonormal even when the tangents are not perpendicular.
            basisFunctions.TangentVectors(out var localXDirection, out var localYDirection,
                point, nodeCoordinates);
            var e1 = id.PointAlgorithms.Normalize(localXDirection);
            var e2 = id.PointAlgorithms.Normalize(localYDirection);
            var e3 = id.PointAlgorithms.Normalize(id.PointAlgorithms.CrossProduct(e1, e2));
            var e32 = id.PointAlgorithms.CrossProduct(e3, e1);
            var newE2 = id.PointAlgorithms.Normalize(e32);
            // The nine values are row-major with e1, e2 and e3 as columns. Callers read the normal
            // from indices 2, 5 and 8.
            var theMatrix = TransformationMatrixFactory.Create(point.Id,
                new[] { e1.X, newE2.X, e3.X, e1.Y, newE2.Y, e3.Y, e1.Z, newE2.Z, e3.Z }, true);
            return theMatrix;
        }

        /// <summary>
        /// Gets the node numbers.
        /// </summary>
        /// <param name="nodeCoordinates">The node coordinates.</param>
        /// <returns>System.Int32[].</returns>
        private static int[] GetNodeNumbers(List<IPoint> nodeCoordinates)
        {
            // Node numbers are taken from the point Ids in list order, so duplicate Ids are kept.
            var res = new List<int>();
            foreach (var node in nodeCoordinates)
            {
                res.Add(node.Id);
            }

            return res.ToArray();
        }
        #endregion Private
        #endregion Methods

    }
}
