namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using System.Collections.Generic;
    using OBBEBEX.Sesam.SifApi.Core;
    using SifApi.DataTypes;
    using CoreDefinitions = SifApi.Core.CoreDefinitions;

    /// <summary>
    /// An object of type SesamCoreElement2DFlat consists of all Sesam
    /// finite elements which are regular two dimensional plane elements.
    /// All axisymmetric elements and all flat elements belong to this class.
    /// Other elements will have to use a subclass of SesamCoreElement.
    /// </summary>
    public class SesamCoreElement2DFlat : SesamCoreElement
    {
        /// <summary>
        /// Constructs the SesamCoreElement instance with nodal coordinates
        /// </summary>
        public SesamCoreElement2DFlat(CoreDefinitions.SesamFiniteElementType elementType,
            List<IPoint> nodeCoordinates,
            List<double> nodeThicknesses)
            : base(elementType, nodeCoordinates, nodeThicknesses, true)
        {
        }

        /// <summary>
        /// Constructs the SesamCoreElement instance with no nodal coordinates
        /// </summary>
        public SesamCoreElement2DFlat(CoreDefinitions.SesamFiniteElementType elementType,
            List<double> nodeThicknesses)
            : base(elementType, nodeThicknesses, true)
        {
        }

        #region ComputeNodalTransformationMatrices

        /// <summary>
        /// Computes nodal transformation matrices from the nodal coordinates.
        /// The sequence of all Sesam elements are such that computing the one at node 0 is adequate
        /// for all nodes.
        /// </summary>
        /// <returns>A list holding the single transformation matrix</returns>
        public override List<ITransformationMatrix> NodalTransformationMatrices()
        {
            // The matrices are cached after the first computation, so node coordinates assigned
            // later do not refresh them.
            if (AreNodalTransformationMatricesComputed)
            {
                return NodalTransformationMatricesBackingField;
            }

            if (AreNodalCoordinatesAssigned)
            {
                // A single matrix built from all the node coordinates serves every node, because a
                // flat element has one local plane.
                NodalTransformationMatricesBackingField = new List<ITransformationMatrix>
                    {SesamCoreElementStatic.ComputeGlobalToLocalTransformation(NodeCoordinates)};
                AreNodalTransformationMatricesComputed = true;

                return NodalTransformationMatricesBackingField;
            }

            // This is reached only when no coordinates were assigned, as with the thickness-only
            // constructors.
            throw new ApplicationException(
                "SesamCoreElement2DFlat.NodalTransformationMatrices -- nodal coordinates are not assigned");
        }

        #endregion // ComputeNodalTransformationMatrices

        #region ResultPointTransformationMatrices

        /// <summary>
        /// The transformation matrices for the points where the solution is to be obtained.
        /// Note that the points are assumed to be on the mid surface, which may not be
        /// adequate for some elements. In that case the element class should have its
        /// own implementation.
        /// </summary>
        /// <returns>A list holding the single transformation matrix</returns>
        public override List<ITransformationMatrix> ResultPointTransformationMatrices(List<IPoint> points)
        {
            // This cache ignores the points argument, so every call returns the matrix from the
            // first call regardless of which points are given.
            if (AreResultPointTransformationMatricesComputed)
            {
                return ResultPointTransformationMatricesBackingField;
            }

            ResultPointTransformationMatricesBackingField =
                new List<ITransformationMatrix> {NodalTransformationMatrices()[0]};
            AreResultPointTransformationMatricesComputed = true;

            return ResultPointTransformationMatricesBackingField;
        }

        #endregion // ResultPointTransformationMatrices

        #region ComputeDisplacements

        /// <summary>
        /// Computes nodal displacements expressed in the local element system.
        /// </summary>
        /// <param name="globalDisplacements">global displacements</param>
        /// <returns>Displacements in local element system</returns>
        public override double[] ComputeTheLocalDisplacementVector(double[] globalDisplacements)
        {
            // This uses the one shared matrix, so the method throws when node coordinates are
            // missing.
            return SesamCoreElementStatic.ComputeLocalDisplacements(
                globalDisplacements, NodalTransformationMatrices()[0]);
        }

        /// <summary>
        /// As the local system is 2D there are no purges, so he returned displacements are the original ones.
        /// </summary>
        /// <param name="localDisplacements">As computed by ComputeTheLocalDisplacementVector.</param>
        /// <returns>localDisplacements</returns>
        public override double[] ComputeThePurgedDisplacementVector(double[] localDisplacements)
        {
            return localDisplacements;
        }

        #endregion // ComputeDisplacements

        #region ComputeLocalNodeCoordinates

        /// <summary>
        /// Computes the local x and y coordinates of each of the nodes of this element.
        /// Usually used in special elements only.
        /// </summary>
        /// <returns>The local node coordinates</returns>
        protected override List<IPoint> GetLocalNodeCoordinates()
        {
            // The local coordinates are cached. Note that AreLocalNodalCoordinatesComputed is
            // never set here, so this branch depends on state managed elsewhere.
            if (AreLocalNodalCoordinatesComputed)
            {
                return LocalNodeCoordinates;
            }

            if (AreNodalCoordinatesAssigned)
            {
                // This step computes the transformation matrix first if needed, so calling it may
                // fill both caches.
                LocalNodeCoordinates = SesamCoreElementStatic.ComputeLocalNodeCoordinates(
                    NodeCoordinates, NodalTransformationMatrices()[0]);
                return LocalNodeCoordinates;
            }

            throw new ApplicationException(
                "SesamCoreElement2DFlat.GetLocalNodeCoordinates -- nodal coordinates are not assigned");
        }

        #endregion // ComputeLocalNodeCoordinates

        #region CoordinatesInAPlane

        /// <summary>
        /// Returns Cartesian coordinates in a plane offset by 0.5 * zeta times the nodal thickness
        /// along the local z-axis of the element.
        /// </summary>
        /// <param name="zeta">Relative thickness coordinate</param>
        /// <param name="nodalTransformationMatrices">Must hold exactly one transformation matrix</param>
        /// <returns>The offset node coordinates</returns>
        protected override List<IPoint> CoordinatesInAPlane(double zeta,
            List<ITransformationMatrix> nodalTransformationMatrices)
        {
            // Exactly one matrix is required, because the offset direction is taken from its third
            // column.
            if (nodalTransformationMatrices.Count == 1)
            {
                var outputPoints = new List<IPoint>();
                // zeta runs from -1 to 1 across the thickness, so the offset is half of zeta times
                // the thickness. For example, zeta = 1 and a thickness of 0.02 give an offset of
                // 0.01.
                var halfZeta = zeta / 2.0;

                for (int i = 0; i < NodeCoordinates.Count; i++)
                    {
                    // NodeThicknesses must have at least as many entries as NodeCoordinates, or
                    // this index throws.
                    var dz = halfZeta * NodeThicknesses[i];
                    // T[2], T[5] and T[8] form the third column of a row-major 3x3 matrix, which
                    // is the local z-axis expressed in global components.
                    var x = NodeCoordinates[i].X + dz * nodalTransformationMatrices[0].T[2];
                    var y = NodeCoordinates[i].Y + dz * nodalTransformationMatrices[0].T[5];
                    var z = NodeCoordinates[i].Z + dz * nodalTransformationMatrices[0].T[8];
                    outputPoints.Add(PointFactory.Create(x, y, z));
                    }
                return outputPoints;
            }

            throw new ApplicationException(
                "SesamCoreElement.CoordinatesInAPlane -- the number nodal transformation matrices is not one.");
        }

        #endregion // CoordinatesInAPlane
    }
}
