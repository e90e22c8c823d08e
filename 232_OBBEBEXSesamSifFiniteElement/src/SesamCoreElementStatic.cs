/*
 * Builds a right-handed 3x3 frame from an element's first three global nodes and uses such a frame
 * to express node positions and per-node displacement triples. ComputeGlobalToLocalTransformation
 * produces the matrix, and the other two methods take it as T and multiply each 3-component block
 * by T.T. The class is static and keeps no shared state, so the methods can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.Sif.FiniteElement.Helper;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{


    /// <summary>
    /// Class SesamCoreElementStatic.
    /// </summary>
    public static class SesamCoreElementStatic
    {
        /// <summary>
        /// Computes the local displacements.
        /// </summary>
        /// <param name="globalDisplacements">The global displacements.</param>
        /// <param name="T">The transformation matrix global to local.</param>
        /// <returns>System.Double[].</returns>
        /// <exception cref="ApplicationException">SesamCoreElementStatic.ComputeLocalDisplacements - not block of three dofs in displacement vector</exception>
        public static double[] ComputeLocalDisplacements(double[] globalDisplacements, ITransformationMatrix T)
        {
            // Every node must carry exactly three values. An empty array passes this check and
            // yields an empty result, while a length of 4 throws.
            if (globalDisplacements.Length % 3 == 0)
            {
                // This buffer is reused for each node, and only the product returned for that node
                // is kept.
                double[] vector = new double[3];
                var localDisplacements = new List<double>();
                int numberOfNodes = globalDisplacements.Length / 3;
                // For a 6-value input there are 2 nodes: index reads 0..2 and then 3..5.
                for (int w = 0, index = 0; w < numberOfNodes; w++)
                {

                    vector[0] = globalDisplacements[index]; vector[1] = globalDisplacements[index + 1];
                    vector[2] = globalDisplacements[index + 2];
                    double[] t = MatVecOps.MatrixVectorMultiply(3, T.T, vector);
                    localDisplacements.AddRange(t);
                    index = index + 3;
                }
                return localDisplacements.ToArray();
            }
            throw new ApplicationException("SesamCoreElementStatic.ComputeLocalDisplacements - not block of three dofs in displacement vector");
        }

        /// <summary>
        /// Computes the local node coordinates.
        /// </summary>
        /// <param name="globalNodeCoordinates">The global node coordinates.</param>
        /// <param name="T">The transformation matrix global to local.</param>
        /// <returns>List&lt;IPoint&gt;.</returns>
        public static List<IPoint> ComputeLocalNodeCoordinates(List<IPoint> globalNodeCoordinates, ITransformationMatrix T)
        {

            // Node 0 becomes the local origin (0,0,0) and keeps its Id, so the list must contain
            // at least one node.
            var localNodeCoordinates = new List<IPoint>()
            {
                PointFactory.Create(globalNodeCoordinates[0].Id,new[]{0.0,0.0,0.0})
            };
            for (int i = 1; i < globalNodeCoordinates.Count; i++)
            {
                // Each later node is its offset from node 0, multiplied by T.T. With an identity
                // T, node (3,4,5) relative to node 0 at (1,1,1) becomes (2,3,4).
                localNodeCoordinates.Add(PointFactory.Create(globalNodeCoordinates[i].Id,
                    MatVecOps.MatrixVectorMultiply(3, T.T,
                        new[] { (globalNodeCoordinates[i].X - globalNodeCoordinates[0].X), (globalNodeCoordinates[i].Y - globalNodeCoordinates[0].Y), (globalNodeCoordinates[i].Z - globalNodeCoordinates[0].Z) })));
            }
            return localNodeCoordinates;
        }



        /// <summary>
        /// Global to local transformation matrix.
        /// </summary>
        /// <param name="globalNodeCoordinates">The global coordinates.</param>
        /// <returns>ITransformationMatrix.</returns>
        /// <exception cref="System.InvalidOperationException">SesamCoreElement.ComputeGlobalToLocalTransformation - coordinates are degenerated</exception>
        public static ITransformationMatrix ComputeGlobalToLocalTransformation(List<IPoint> globalNodeCoordinates)
        {
            var matrix = new double[9];
            // 1
            // 2.
            double x = globalNodeCoordinates[1].X - globalNodeCoordinates[0].X;
            double y = globalNodeCoordinates[1].Y - globalNodeCoordinates[0].Y;
            double z = globalNodeCoordinates[1].Z - globalNodeCoordinates[0].Z;
            double length = Math.Sqrt(Math.Pow(x, 2.0) + Math.Pow(y, 2.0) + Math.Pow(z, 2.0));
            // Node 1 must lie at least 1e-5 from node 0, otherwise no first axis can be formed.
            if (length < Math.Pow(10.0, -5.0))
            {
                throw new InvalidOperationException("SesamCoreElement.ComputeGlobalToLocalTransformation - coordinates are degenerated");
            }
            // Indices 0, 3 and 6 hold the unit vector from node 0 to node 1 (axis e1).
            matrix[0] = x / length;
            matrix[3] = y / length;
            matrix[6] = z / length;
            //3
            x = matrix[3] * (globalNodeCoordinates[2].Z - globalNodeCoordinates[0].Z) - matrix[6] * (globalNodeCoordinates[2].Y - globalNodeCoordinates[0].Y);
            // Together with the lines around it, this forms e1 × (node2 − node0), the normal of
            // the plane through the first three nodes.
            y = -(matrix[0] * (globalNodeCoordinates[2].Z - globalNodeCoordinates[0].Z) - matrix[6] * (globalNodeCoordinates[2].X - globalNodeCoordinates[0].X));
            z = matrix[0] * (globalNodeCoordinates[2].Y - globalNodeCoordinates[0].Y) - matrix[3] * (globalNodeCoordinates[2].X - globalNodeCoordinates[0].X);

            length = Math.Sqrt(Math.Pow(x, 2.0) + Math.Pow(y, 2.0) + Math.Pow(z, 2.0));
            // A near-zero normal means node 2 is collinear with, or coincident with, the first two
            // nodes. For example, (0,0,0), (1,0,0), (2,0,0) throws here.
            if (length < Math.Pow(10.0, -5.0))
            {
                throw new InvalidOperationException("SesamCoreElement.ComputeGlobalToLocalTransformation - coordinates are degenerated");
            }

            // Indices 2, 5 and 8 hold the unit normal (axis e3).
            matrix[2] = x / length;
            matrix[5] = y / length;
            matrix[8] = z / length;
            // 4.
            x = matrix[5] * matrix[6] - matrix[8] * matrix[3];
            // Axis e2 = e3 × e1 completes the right-handed frame. Nodes (0,0,0), (2,0,0), (0,3,0)
            // give e1=(1,0,0), e3=(0,0,1), e2=(0,1,0), which is the identity.
            y = matrix[8] * matrix[0] - matrix[2] * matrix[6];
            z = matrix[2] * matrix[3] - matrix[5] * matrix[0];

            length = Math.Sqrt(Math.Pow(x, 2.0) + Math.Pow(y, 2.0) + Math.Pow(z, 2.0));
            if (length < Math.Pow(10.0, -5.0))
            {
                throw new InvalidOperationException("SesamCoreElement.ComputeGlobalToLocalTransformation - coordinates are degenerated");
            }
            // Indices 1, 4 and 7 hold e2, so each axis fills one stride-3 slot group.
            matrix[1] = x / length;
            matrix[4] = y / length;
            matrix[7] = z / length;
            return TransformationMatrixFactory.Create(0, matrix, true);
        }


    }
}
