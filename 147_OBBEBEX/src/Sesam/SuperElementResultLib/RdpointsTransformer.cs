using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sesam.Sif.FiniteElement;
using OBBEBEX.Sesam.Sif.FiniteElement.Base;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using OBBEBEX.Sesam.Sif.FiniteElement.Helper;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    using SesamFiniteElementType = CoreDefinitions.SesamFiniteElementType;

    /// <summary>
    /// Transforms SIF/RPT/RDPOINTS data to SIN/RVSTRESS format.
    /// </summary>
    public class RdpointsTransformer
    {
        /// <summary>
        /// True if an tension/compression results swap should be applied.
        /// </summary>
        private bool IsReflection { get; }

        /// <summary>
        /// Not identity transformation test.
        /// </summary>
        private bool IsNotIdentityTransformation { get; }
		
        /// <summary>
        /// Transposed various SIF rigid body coordinate transformation
        /// </summary>
        /// <remarks>
        /// T = |T11 T21 T31|
        ///     |T12 T22 T32|
        ///     |T13 T23 T33|
        /// </remarks>
        private double[] T { get; }

        /// <summary>
		/// Constructor.
        /// </summary>
        /// <param name="t">Rigid body transformation T</param>
        /// <param name="isReflection">Is reflection flag</param>
        /// <param name="isNotIdentityTransformation">Not identity transformation</param>
        public RdpointsTransformer(double[] t, bool isReflection, bool isNotIdentityTransformation)
        {
            // T is kept by reference and never copied, so a caller that later changes the array
            // also changes every later transformation.
            T = t;
            IsReflection = isReflection;
            IsNotIdentityTransformation = isNotIdentityTransformation;
        }

        /// <summary>
        /// Transform Rdpoints for 3D element.
        /// </summary>
        /// <param name="rdpoints">Rdpoints instance</param>
        /// <param name="element">Element id, pid1</param>
        /// <param name="modelFileAdapter">Model file adapter</param>
        /// <param name="stressTransformationData">Stress transformation data</param>
        /// <remarks>
        /// For the construction of material stress axes, use "the nested directed sesam number"
        /// that is completely determined by the coordinates of the nodes of the element.
        /// </remarks>
        public void TransformRdpoints(
            Rdpoints rdpoints,
            KeyValuePair<int, int> element,
            ISifResultModelFileAdapter modelFileAdapter,
            StressTransformationData stressTransformationData)
        {
            // The element key and adapter are not used; the transformation depends only on the
            // point data and the stress transformation data.
            Transform(rdpoints, stressTransformationData);
        }

        /// <summary>
        /// Transform Rdpoints for 2D element.
        /// </summary>
        /// <param name="rdpoints">Rdpoints instance</param>
        /// <param name="element">Element id, partid, pid1, pid2</param>
        /// <param name="modelDataAdapter">Model data adapter</param>
        /// <param name="stressTransformationData">Stress transformation data</param>
        /// <remarks>
        /// For the construction of material stress axes, use "the nested directed sesam number"
        /// that is completely determined by the coordinates of the nodes of the element.
        /// </remarks>
        public void TransformRdpoints(
            Rdpoints rdpoints,
            KeyValuePair<int, KeyValuePair<int, int>> element,
            IModelDataAdapter modelDataAdapter,
            StressTransformationData stressTransformationData)
        {
            // The element key and adapter are not used here either, and icodir takes its default
            // of 0.
            Transform(rdpoints, stressTransformationData);
        }

        /// <summary>
        /// Transforms rdpoint data.
        /// </summary>
        /// <param name="rdpoints">Rdpoints instance</param>
        /// <param name="stressTransformationData">Stress transformation data</param>
        /// <param name="icodir">Thickness direction</param>
        public void Transform(Rdpoints rdpoints, StressTransformationData stressTransformationData, int icodir = 0)
        {
            // Coordinates are always moved, even for an identity rotation, because a translation
            // may still apply. Stress transformation matrices are only rebuilt when the rotation
            // is not the identity.
            TransformRdpointsCoordinates(rdpoints);
            if (IsNotIdentityTransformation)
            {
                switch (rdpoints.Ieltyp)
                {
                    case SesamFiniteElementType.BTSS:
                        TransformCurvedBeamRdpoints(rdpoints, stressTransformationData);
                        break;
                    case SesamFiniteElementType.TESS:
                        TransformStraightTruss(rdpoints, stressTransformationData);
                        break;
                    case SesamFiniteElementType.BEAS:
                        TransformStraightBeam(rdpoints);
                        break;
                    case SesamFiniteElementType.GSPR:
                    case SesamFiniteElementType.GLSH:
                        TransformSpring(rdpoints);
                        break;
                    case SesamFiniteElementType.CSTA:
                    case SesamFiniteElementType.LQUA:
                    case SesamFiniteElementType.FTRS:
                    case SesamFiniteElementType.FQUS:
                    case SesamFiniteElementType.THTS:
                    case SesamFiniteElementType.THQS:
                    case SesamFiniteElementType.FTAS:
                    case SesamFiniteElementType.FQAS:
                    case SesamFiniteElementType.SCTS:
                    case SesamFiniteElementType.SCQS:
                    case SesamFiniteElementType.ILST:
                    case SesamFiniteElementType.IQQE:
                        Transform2DElementRdpoints(rdpoints, stressTransformationData, icodir);
                        break;
                    case SesamFiniteElementType.LHEX:
                        Transform3DElementRdpoints(rdpoints);
                        break;
                    default:
                        // Every element type without a mapping here fails loudly, so no
                        // unsupported element is written out with stale matrices.
                        throw new NotImplementedException("RdpointsTransformer.Transform -- unknown element type: " + rdpoints.Ieltyp);
                }
            }
        }

        /// <summary>
        /// Transform coordinates.
        /// </summary>
        /// <param name="rdpoints"></param>
        private void TransformRdpointsCoordinates(Rdpoints rdpoints)
        {
            // Coordinates are only transformed when the point grid Noi*Noj*Nok matches all three
            // coordinate array lengths. On any mismatch the coordinates stay untouched, with no
            // error raised.
            var numberOfRecoveryPoints = rdpoints.Noi * rdpoints.Noj * rdpoints.Nok;
            if (numberOfRecoveryPoints == rdpoints.Xglob.Length && numberOfRecoveryPoints == rdpoints.Yglob.Length && numberOfRecoveryPoints == rdpoints.Zglob.Length)
            {
                var xc = rdpoints.GetXglob();
                var yc = rdpoints.GetYglob();
                var zc = rdpoints.GetZglob();
                if (IsReflection)
                {
                    TransformRdpointsCoordinatesReflected(rdpoints, xc, yc, zc);
                }
                else
                {
                    for (var i = 0; i < xc.Length; i++)
                    {
                        rdpoints.UpdateCoordinates(i, CoordinateTransformation(new[] { xc[i], yc[i], zc[i] }));
                    }
                }
            }
        }

        /// <summary>
        /// Transform coordinates reflected.
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="xc"></param>
        /// <param name="yc"></param>
        /// <param name="zc"></param>
        private void TransformRdpointsCoordinatesReflected(Rdpoints rdpoints, double[] xc, double[] yc, double[] zc)
        {
            if (rdpoints.MirroredCoordinateTransformationIsDefined())
            {
                // Builds a compact-to-full index map. The n-th point with Ipoint > 0 maps to its
                // position in the full grid. This assumes Nrp is at least the number of active
                // points.
                var transferTableInverse = new int[rdpoints.Nrp];
                var i = 0;
                for (var ic = 0; ic < xc.Length; ic++)
                {
                    if (rdpoints.Ipoint[ic] > 0)
                    {
                        transferTableInverse[i++] = ic;
                    }
                }

                var reflectedPointIndex = rdpoints.GetReflectedResultPointIndices();
                i = 0;
                // Each active point's transformed coordinates are written to the slot of its
                // mirror partner, so the point ordering matches the reflected element. Points with
                // Ipoint <= 0 are skipped and keep their old coordinates.
                for (var ir = 0; ir < xc.Length; ir++)
                {
                    if (rdpoints.Ipoint[ir] > 0)
                    {
                        // The counter i indexes the reflected-index table in compact, active-only
                        // order. The table lookup then converts that index back to a full-grid
                        // position.
                        rdpoints.UpdateCoordinates(transferTableInverse[reflectedPointIndex[i++]], CoordinateTransformation(new[] { xc[ir], yc[ir], zc[ir] }));
                    }
                }
            }
            else
            {
                // In this situation there can be at most one element flag ON, the others are OFF.
                // If an element flag is ON and other such flags are OFF, then one should not print, normal and tangent vectors w.r.t.
                // matereial stress axes; even if this has been requested.
                for (var ir = 0; ir < xc.Length; ir++)
                {
                    rdpoints.UpdateCoordinates(ir, CoordinateTransformation(new[] { xc[ir], yc[ir], zc[ir] }));
                }
            }
        }

        /// <summary>
        /// Transform straight truss.
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="stressTransformationData"></param>
        private void TransformStraightTruss(Rdpoints rdpoints, StressTransformationData stressTransformationData)
        {
            for (var ir = 0; ir < rdpoints.Rij.Count; ir++)
            {
                // The truss triad depends only on the element nodes, so every recovery point
                // receives the same matrix. It is rebuilt on each pass of the loop.
                var transposedStressTensorTransformationMatrix = CreateTrussTransformation(stressTransformationData);

                rdpoints.UpdateTransformation(ir, transposedStressTensorTransformationMatrix);
            }
        }

        /// <summary>
        /// Create transformation matrix for straight truss.
        /// </summary>
        /// <param name="stressTransformationData"></param>
        /// <returns></returns>
        private double[] CreateTrussTransformation(StressTransformationData stressTransformationData)
        {
            var transposedTransformationMatrix = new double[9];

            // Axial direction: the unit vector from node 1 to node 2 in S. Two coincident nodes
            // give len = 0, and the division then yields NaN or infinity in every row.
            var sx = stressTransformationData.NodeCoordinatesInS[1].Xcoord - stressTransformationData.NodeCoordinatesInS[0].Xcoord;
            var sy = stressTransformationData.NodeCoordinatesInS[1].Ycoord - stressTransformationData.NodeCoordinatesInS[0].Ycoord;
            var sz = stressTransformationData.NodeCoordinatesInS[1].Zcoord - stressTransformationData.NodeCoordinatesInS[0].Zcoord;
            var len = Math.Sqrt(sx * sx + sy * sy + sz * sz);

            transposedTransformationMatrix[0] = sx / len;
            transposedTransformationMatrix[1] = sy / len;
            transposedTransformationMatrix[2] = sz / len;
            // Second axis: the axis vector crossed with global z, that is (-ay, ax, 0). Its length
            // is the horizontal part of the axis, so it collapses when the truss is near vertical.
            sx = -transposedTransformationMatrix[1];
            sy = transposedTransformationMatrix[0];
            var len2 = Math.Sqrt(sx * sx + sy * sy);
            // The 0.1 threshold picks the better conditioned cross product. For example, an axis
            // (0.05, 0, 0.9987) gives len2 = 0.05, so the vertical branch is used instead.
            if (len2 > 0.1) // beam not vertical
            {
                transposedTransformationMatrix[3] = sx / len2;
                transposedTransformationMatrix[4] = sy / len2;
            }
            else // beam vertical
            {
                // Near-vertical case: the axis is crossed with global y, giving (az, 0, -ax).
                // Index 4 is left at its initial zero because the y component of this vector is
                // zero.
                sx = transposedTransformationMatrix[2];
                sz = -transposedTransformationMatrix[0];
                len2 = Math.Sqrt(sx * sx + sz * sz);
                transposedTransformationMatrix[3] = sx / len2;
                transposedTransformationMatrix[5] = sz / len2;
            }

            // Third axis: the first row crossed with the second row, normalised, so the three rows
            // form a right-handed orthonormal triad.
            sx = transposedTransformationMatrix[1] * transposedTransformationMatrix[5] - transposedTransformationMatrix[2] * transposedTransformationMatrix[4];
            sy = transposedTransformationMatrix[2] * transposedTransformationMatrix[3] - transposedTransformationMatrix[0] * transposedTransformationMatrix[5];
            sz = transposedTransformationMatrix[0] * transposedTransformationMatrix[4] - transposedTransformationMatrix[1] * transposedTransformationMatrix[3];
            len = Math.Sqrt(sx * sx + sy * sy + sz * sz);

            transposedTransformationMatrix[6] = sx / len;
            transposedTransformationMatrix[7] = sy / len;
            transposedTransformationMatrix[8] = sz / len;

            return transposedTransformationMatrix;
        }

        /// <summary>
        /// Transform spring.
        /// </summary>
        /// <remarks>
        /// Suppose that the given spring is a rotational spring with axial direction x at both the result point and at the Rajp matrix.
        /// The Rajp at a reflected point shall be transformed like a Rir (that is a composed algorithm including multiplication by T) and then
        /// re-reflected in the directions y and z w.r.t. the reflection direction xr. The final sign of the Rajp value shall be according
        /// to the ST484 manual.
        /// </remarks>
        private void TransformSpring(Rdpoints rdpoints)
        {
            if (IsReflection)
            {
                var i = 0;
                foreach (var r in rdpoints.Rij)
                {
                    // Reflection of a spring matrix: after rotation, the rows for the y and z
                    // directions are negated, while the axial x direction keeps its sign.
                    var e = TransformationTransformation(r);
                    e[1] = -e[1];
                    e[2] = -e[2];
                    rdpoints.UpdateTransformation(i++, e);
                }
            }
            else
            {
                var i = 0;
                foreach (var r in rdpoints.Rij)
                {
                    var e = TransformationTransformation(r);
                    rdpoints.UpdateTransformation(i++, e);
                }
            }
        }

        /// <summary>
        /// Transform rdpoints default.
        /// </summary>
        /// <remarks>
        /// Suppose that the given rotational spring is a rotational spring with axial direction x at both the result point and at the Rajp matrix.
        /// The Rajp at a reflected point shall be transformed like a Rir (that is a composed algorithm including multiplication by T) and then
        /// re-reflected in the directions x, y and z w.r.t. the reflection direction xr. The final sign of the Rajp value shall be according
        /// to the ST484 manual.
        /// </remarks>
        private void TransformRdpointsDefault(Rdpoints rdpoints)
        {
            if (IsReflection)
            {
                var i = 0;
                foreach (var r in rdpoints.Rij)
                {
                    // Beams and solids under reflection: the first three entries of the rotated
                    // matrix are negated, which is the x, y and z sign flip described above.
                    var e = TransformationTransformation(r);
                    e[0] = -e[0];
                    e[1] = -e[1];
                    e[2] = -e[2];
                    rdpoints.UpdateTransformation(i++, e);
                }
            }
            else
            {
                var i = 0;
                foreach (var r in rdpoints.Rij)
                {
                    var e = TransformationTransformation(r);
                    rdpoints.UpdateTransformation(i++, e);
                }
            }
        }

        /// <summary>
        /// Transform 3d element.
        /// </summary>
        /// <param name="rdpoints"></param>
        private void Transform3DElementRdpoints(Rdpoints rdpoints)
        {
            TransformRdpointsDefault(rdpoints);
        }

        /// <summary>
        /// Transform straight beam.
        /// </summary>
        /// <param name="rdpoints"></param>
        private void TransformStraightBeam(Rdpoints rdpoints)
        {
            TransformRdpointsDefault(rdpoints);
        }

        /// <summary>
        /// Transform curved beam rdpoints
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="stressTransformationData"></param>
        private void TransformCurvedBeamRdpoints(Rdpoints rdpoints, StressTransformationData stressTransformationData)
        {
            var beamElement = new BeamElement3Nodes(stressTransformationData);
            // Any nonzero status from the three-node beam computation aborts the whole
            // transformation rather than leaving partially updated matrices.
            var resultMatrices = beamElement.ComputeIntegrationPointMatrices(out var status);
            if (status == 0)
            {
                var i = 0;
                foreach (var matrix in resultMatrices)
                {
                    // Integration-point matrices are stored in the order they are returned,
                    // starting at index 0.
                    rdpoints.UpdateTransformation(i++, matrix);
                }
            }
            else
            {
                throw new InvalidOperationException("RdpointsTransformer.TransformRdpoints -- For element type 23 -- Cannot transform forces at integration points");
            }
        }

        /// <summary>
        /// Transform 2d element rdpoints.
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="stressTransformationData"></param>
        /// <param name="icodir"></param>
        private void Transform2DElementRdpoints(Rdpoints rdpoints, StressTransformationData stressTransformationData, int icodir = 0)
        {
            switch (rdpoints.Ieltyp)
            {
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.THTS:
                case SesamFiniteElementType.THQS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.IQQE:
                    TransformThinFlatShellElementRdpoints(rdpoints, stressTransformationData);
                    break;
                case SesamFiniteElementType.SCTS:
                    TransformThickCurvedShellElementRdpoints<ShapeFunctionsEltype26>(rdpoints, stressTransformationData, icodir);
                    break;
                case SesamFiniteElementType.SCQS:
                    TransformThickCurvedShellElementRdpoints<ShapeFunctionsEltype28>(rdpoints, stressTransformationData, icodir);
                    break;
                default:
                    throw new NotImplementedException("RdpointsTransformer.Transform2DElementRdpoints -- unknown element type: " + rdpoints.Ieltyp);
            }
        }

        /// <summary>
        /// Apply final rigid body transformation.
        /// </summary>
        /// <param name="r">Matrix T</param>
        /// <returns>T.'R*T</returns>
        /// <remarks>
        /// IMPORTANT: Make a non-destructive transformation
        /// </remarks>
        private double[] TransformationTransformation(double[] r)
        {
            // The stored matrix is re-orthogonalised before it is multiplied, so rounding drift in
            // the input does not propagate through T.
            var r0 = TransformationFixer.Orthogonalize(r, 3);
            // A new array is returned and the input r is not written, which keeps the
            // transformation non-destructive.
            return MatVecOps.MatrixMultiply(3, T, r0);
        }

        /// <summary>
        /// Apply final rigid body transformation.
        /// </summary>
        /// <param name="vector">C = T.'x+transl</param>
        /// <returns></returns>
        /// <remarks>
        /// IMPORTANT: Make a non-destructive transformation
        /// </remarks>
        private double[] CoordinateTransformation(double[] vector)
        {
            var result = new double[3];
            if (IsNotIdentityTransformation)
            {
                // T holds the 3x3 rotation in its first nine entries and the translation in
                // entries 9 to 11. It therefore needs at least 12 entries.
                var transformedVector = MatVecOps.MatrixVectorMultiply(3, T, vector);
                result[0] = transformedVector[0] + T[9];
                result[1] = transformedVector[1] + T[10];
                result[2] = transformedVector[2] + T[11];
            }
            else
            {
                result[0] = vector[0];
                result[1] = vector[1];
                result[2] = vector[2];

                // In the identity case the point is copied and only the translation is applied.
                // Adding zero would give the same result, so this test only skips the additions.
                if (Math.Abs(T[9]) > 0 ||
                    Math.Abs(T[10]) > 0 ||
                    Math.Abs(T[11]) > 0)
                {
                    // The translation is nonzero, so it must be added.
                    result[0] += T[9];
                    result[1] += T[10];
                    result[2] += T[11];
                }
            }
            return result;
        }

        /// <summary>
        /// Transform thin flat shell element rdpoints.
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="stressTransformationData"></param>
        /// <remarks>
        /// The flat thin shell stress recovery points are in the centre of the element and shall not
        /// be reordered upon reflection.
        /// </remarks>
        private void TransformThinFlatShellElementRdpoints(Rdpoints rdpoints, StressTransformationData stressTransformationData)
        {
            var transformation = GetTransformationInS(rdpoints, stressTransformationData);
            var sctransf = new StressTransformator();
            // For a flat element the reference axis is computed from its single in-plane
            // transformation.
            var qs_inS = sctransf.ComputeNSCReferenceAxis(new List<double[]> { transformation.T });

            // This is a flat element, so the thickness angle has no meaning. I.e., set thetaStar=0 such
            // that the angle theta_th and theta/180*pi can take any value.
            var thetaStar = 0d;

            // Here the z-angle along the specific element is set to zero.
            var transformator = new StressTransformator(transformation.T, qs_inS, thetaStar, 0);
            // A flat shell has one central recovery point, so only index 0 is written. The
            // IsNotFinished flag ensures it is written once per Rdpoints instance.
            if (rdpoints.IsNotFinished)
            {
                rdpoints.UpdateTransformation(0, transformator.R);
                rdpoints.IsNotFinished = false;
            }
        }

        /// <summary>
        /// Get transformation for in-plane stress DOFs in S system (rotational DOFs ignored).
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="stressTransformationData"></param>
        /// <returns></returns>
        /// <remarks>
        /// Use a reflected element and a set of reflected nodes to compute the transformation
        /// at the reflected coordinate transformed sigma point.
        /// </remarks>
        private Transformation GetTransformationInS(Rdpoints rdpoints, StressTransformationData stressTransformationData)
        {
            Transformation transformation;
            if (IsReflection)
            {
                // Under reflection the node order is permuted so the mirrored element keeps a
                // consistent orientation. The permutation must have exactly one entry per node,
                // otherwise an exception is thrown.
                var gelmnt1 = new Gelmnt1((int)rdpoints.Ieltyp);
                var nodalIndices = gelmnt1.GetReflectedNodePermutation();
                var reflectedNode = new List<Gcoord>();
                if(nodalIndices.Length != stressTransformationData.NodeCoordinatesInS.Count)
                {
                    throw new InvalidOperationException("RdpointsTransformer.GetTransformationInS -- Inconsistent nodal point data for element type, eltype = " + rdpoints.Ieltyp);
                }
                for (var i = 0; i < stressTransformationData.NodeCoordinatesInS.Count; i++)
                {
                    // Reflected node i takes the coordinates of original node nodalIndices[i].
                    reflectedNode.Add(stressTransformationData.NodeCoordinatesInS[nodalIndices[i]]);
                }
                transformation = new Transformation(reflectedNode);
            }
            else
            {
                transformation = new Transformation(stressTransformationData.NodeCoordinatesInS);
            }

            return transformation;
        }

        /// <summary>
        /// Transform thick curved shell element rdpoints.
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="stressTransformationData"></param>
        /// <param name="icodir"></param>
        /// <remarks>
        /// If one use an instance of ShapeFunctions as a generic parameter in CurvedShellTransformation,
        /// then element numbering is put before stress recovery point numbering, else the other way around.
        /// </remarks>
        private void TransformThickCurvedShellElementRdpoints<T>(Rdpoints rdpoints, StressTransformationData stressTransformationData, int icodir)
            where T : ShapeFunctions, new()
        {
            var integrationPointTransformationInS = GetThickShellTransformationInS<T>(rdpoints, stressTransformationData, icodir);

            var stressTransformator = new StressTransformator();
            // One reference axis is computed from all integration-point transformations together.
            // Every stress point is then resolved against this shared axis.
            var qs_inS = stressTransformator.ComputeNSCReferenceAxis(integrationPointTransformationInS);

            if (IsReflection)
            {
                LoopAndTransformThickShellRdpointsReflected(rdpoints, integrationPointTransformationInS, qs_inS);
            }
            else
            {
                // Without reflection, recovery point i takes the integration-point matrix named by
                // the result point order.
                var stressPointOrder = rdpoints.GetResultResultPointOrder();
                LoopAndTransformThickShellRdpoints(rdpoints, integrationPointTransformationInS, stressPointOrder, qs_inS);
            }
        }

        /// <summary>
        /// Get transformation for in-plane stress DOFs in S system (rotational DOFs ignored) for thick shell model.
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="stressTransformationData"></param>
        /// <param name="icodir"></param>
        /// <returns></returns>
        /// <remarks>
        /// Use a reflected element and a set of reflected nodes to compute the transformation
        /// at the reflected stress point.
        /// </remarks>
        private List<double[]> GetThickShellTransformationInS<T>(Rdpoints rdpoints, StressTransformationData stressTransformationData, int icodir)
            where T : ShapeFunctions, new()
        {
            List<double[]> transformation;
            if (IsReflection)
            {
                var gelmnt1 = new Gelmnt1((int)rdpoints.Ieltyp);
                var nodalIndices = gelmnt1.GetReflectedNodePermutation();
                var reflectedNodeCoordinates = new List<Gcoord>();
                var reflectedNodeThickness = new List<Gelth>();
                if (nodalIndices.Length != stressTransformationData.NodeCoordinatesInS.Count)
                {
                    throw new InvalidOperationException("RvstressTransformer.TransformThickCurvedShellElementStresses -- Inconsistent nodal point data for element type, eltype = " + rdpoints.Ieltyp);
                }
                for (var i = 0; i < stressTransformationData.NodeCoordinatesInS.Count; i++)
                {
                    reflectedNodeCoordinates.Add(stressTransformationData.NodeCoordinatesInS[nodalIndices[i]]);
                    // Thickness is permuted with the same indices as the coordinates, so each node
                    // keeps its own thickness.
                    reflectedNodeThickness.Add(stressTransformationData.NodeThickness[nodalIndices[i]]);
                }
                transformation = GetCurvedShellIntegrationPointTransformationMatrices<T>(icodir, reflectedNodeCoordinates, reflectedNodeThickness);
            }
            else
            {
                transformation = GetCurvedShellIntegrationPointTransformationMatrices<T>(icodir, stressTransformationData.NodeCoordinatesInS, stressTransformationData.NodeThickness);
            }
            return transformation;
        }

        /// <summary>
        /// Get curved shell integration point transformation matrices.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="icodir"></param>
        /// <param name="nodeCoordinates"></param>
        /// <param name="nodeThickness"></param>
        /// <returns></returns>
        private List<double[]> GetCurvedShellIntegrationPointTransformationMatrices<T>(int icodir, List<Gcoord> nodeCoordinates, List<Gelth> nodeThickness) where T : ShapeFunctions, new()
        {
            var stressCalculator = new CurvedShellTransformation<T>(icodir, nodeCoordinates, nodeThickness);

            return stressCalculator.ComputeTheStressPointTransformationMatrices();
        }

        /// <summary>
        /// For the thick curved shell element types. Loop and transform.
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="integrationPointTransformationsInS"></param>
        /// <param name="stressPointOrder"></param>
        /// <param name="qs_inS"></param>
        /// <remarks>
        /// The new implementation of the data structure for 2D-element stress
        /// recovery poins needs this one in a different way, which is different from the previous
        /// implementation (the last instance of the below quiries).
        /// </remarks>
        private void LoopAndTransformThickShellRdpoints(Rdpoints rdpoints, List<double[]> integrationPointTransformationsInS, int[] stressPointOrder, double[] qs_inS)
        {
            for (var i = 0; i < stressPointOrder.Length; i++)
            {
                // The stress point order indexes the integration-point transformation list, so its
                // entries must be valid indices into that list.
                TransformTangentPlaneRdpoints(integrationPointTransformationsInS[stressPointOrder[i]], qs_inS, out var R);
                rdpoints.UpdateTransformation(i, R);
            }
            if (rdpoints.IsNotFinished)
            {
                rdpoints.IsNotFinished = false;
            }
        }

        /// <summary>
        /// Loop and transform thick shell rdpoints reflected. Postprocess a reflected tangent plane.
        /// </summary>
        /// <param name="rdpoints"></param>
        /// <param name="integrationPointTransformationsInS"></param>
        /// <param name="qs_inS"></param>
        /// <remarks>
        /// IMPORTANT: Note that the data structure, with which we have to perform this operation, consists
        /// of fields that are obtained by first filtering the data structure by its actual lengths and then
        /// one continues from there.
        /// </remarks>
        private void LoopAndTransformThickShellRdpointsReflected(Rdpoints rdpoints, List<double[]> integrationPointTransformationsInS, double[] qs_inS)
        {
            // Under reflection, two parallel tables are used: matrixIndices picks the source
            // integration-point matrix, and stressPointOrder gives the reflected destination slot.
            // The two tables must have at least the same length.
            var stressPointOrder = rdpoints.GetRVSTRESStoRVSTRESSreflected();
            var matrixIndices = rdpoints.GetRVSTRESStoMatrixIndexReflected();
            for (var k = 0; k < matrixIndices.Length; k++)
            {
                TransformTangentPlaneRdpoints(integrationPointTransformationsInS[matrixIndices[k]], qs_inS, out var R);
                rdpoints.UpdateTransformation(stressPointOrder[k], R);
            }

            if (rdpoints.IsNotFinished)
            {
                rdpoints.IsNotFinished = false;
            }
        }

        /// <summary>
        /// Transform tangent plane rdpoints.
        /// </summary>
        /// <param name="TinS"></param>
        /// <param name="qs_inS"></param>
        /// <param name="R"></param>
        /// <remarks>
        /// Note that the SIF-file rdpoints gets boiled down to rvstress, and rvstress only
        /// contains thetaStar at the integration points, not at at the stress points, hence the angle
        /// needs only be transformed at the stress points.
        /// </remarks>
        private void TransformTangentPlaneRdpoints(double[] TinS, double[] qs_inS, out double[] R)
        {
            // Compute stress axes for a global physical thin shell model.
            var thetaStar = 0d; // Ignore stress transformation for charge load and temperature load
            // The thickness angle and the z-angle are passed as zero, so only the in-plane axes
            // from TinS and qs_inS determine R.
            var transformator = new StressTransformator(TinS, qs_inS, thetaStar, 0);

            // Only the first nine entries of R, a 3x3 matrix, are copied into a new array, so the
            // stored result does not share storage with the transformator.
            R = new[] {
                transformator.R[0],transformator.R[1],transformator.R[2],transformator.R[3],transformator.R[4],
                transformator.R[5],transformator.R[6],transformator.R[7],transformator.R[8] };
        }
    }
}
