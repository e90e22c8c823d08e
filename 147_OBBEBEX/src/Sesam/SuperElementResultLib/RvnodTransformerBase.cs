using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using System;
using System.Collections.Generic;
using System.Globalization;
using static OBBEBEX.Sesam.Sif.FiniteElement.Helper.MatVecOps;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Base class of transformation of complete nodal result arrays, e.g. in rdnodres or rdnodsel
    /// </summary>
    /// <typeparam name="U">The nodal data object to be transformed</typeparam>
    /// <typeparam name="V">The summation result (rdnodres or rdnodsel)</typeparam>
    public class RvnodTransformerBase<U, V>
        where U : RvNodalValuesBase
        where V : RdNodBase
    {
        /// <summary>
        /// Flag indicating that there are reflections
        /// </summary>
        private bool IsReflection { get; }

        /// <summary>
        /// Flag indicating that it's not an identity transformation overall
        /// </summary>
        private bool IsNotIdentityTransformation { get; }

        /// <summary>
        /// Flag indicating if it's complex (Icompl == 1) or not (Icompl == 0) nodal data
        /// </summary>
        private int ComplexData { get; }

        /// <summary>
        /// Flag indicating that there are no complex data values (Icompl == 0)
        /// </summary>
        private bool IsNotComplexData { get; }

        /// <summary>
        /// The transformer for each nodal value
        /// </summary>
        private TransformerBase<U, V> TransformerBase_ { get; }

        /// <summary>
        /// Constructor of the nodal transformer
        /// </summary>
        /// <param name="isReflection">flag indicating that there's reflection in at least one node</param>
        /// <param name="isNotIdentityTransformation">flag indicating that it's not an identity transformation overall</param>
        /// <param name="icompl">flag indicating it's complex (Icompl == 1) or non-complex (Icompl == 0) nodal data</param>
        /// <exception cref="NotSupportedException">If icompl is neither 0 or 1 </exception>
        public RvnodTransformerBase(bool isReflection, bool isNotIdentityTransformation, int icompl)
        {
            IsReflection = isReflection;
            IsNotIdentityTransformation = isNotIdentityTransformation;
            ComplexData = icompl;
            // Only 0 (real) and 1 (complex) are accepted, because ComplexData + 1 is used as the
            // number of values per component.
            if (ComplexData != 0 && ComplexData != 1)
            {
                string error = "RvnodTransformerBase -- " +
                    "Unsupported complex data flag -- " +
                    "Icompl = " + ComplexData.ToString(CultureInfo.InvariantCulture);
                throw new NotSupportedException(error);
            }
            // The per-node transformer needs to know the layout and the reflection state from the
            // start, so it is built only after the flag has been validated.
            IsNotComplexData = ComplexData == 0;
            TransformerBase_ = new TransformerBase<U, V>(IsReflection, IsNotComplexData);
        }

        /// <summary>
        /// Method performing the transformation of nodal result arrays.
        /// </summary>
        /// <param name="T">The global transformation, the full matrix transposed</param>
        /// <param name="sifCard">rsumload or rsumreac</param>
        /// <param name="rvnoddis">rvnodload or rvnodreac</param>
        /// <param name="rdnodres">Result object rdnodres or rdnodsel</param>
        /// <param name="bntrcosDataTop">The root_trans data containing Bntrcos cards or nulls</param>
        /// <exception cref="NotSupportedException">If unsupported rdnodres.Lenrec(which is ndof)</exception>
        /// <exception cref="ArgumentOutOfRangeException">If lenrec is to long with respect to dof/nodal values</exception>
        public void TransformNodeData(double[] T, ISifCard sifCard, U rvnoddis, V rdnodres, List<Bntrcos> bntrcosDataTop)
        {
            // Real data holds Lenrec values per node and complex data holds twice as many, so with
            // Lenrec 6 and Icompl 1 at least 12 values must follow StartIndex.
            int checkLength = rdnodres.Lenrec * (ComplexData + 1);
            if (checkLength > sifCard.Data.Length - rvnoddis.StartIndex)
            {
                string error = "RvnodTransformerBase.TransformNodeData -- " +
                    "Nodal data array too short compared to component specification -- " +
                    "Length = " + sifCard.Data.Length.ToString(CultureInfo.InvariantCulture) +
                    "     Minimal required length -- " + (rdnodres.Lenrec * (ComplexData + 1) + 5).ToString(CultureInfo.InvariantCulture);
                throw new ArgumentOutOfRangeException(error);
            }
            bool isTdNotNull = false;
            double[] T_d;
            double[] T_r;
            if (rvnoddis.HasLocalTransformation)
            {
                isTdNotNull = GetCompleteTransformations(T, sifCard, rvnoddis, bntrcosDataTop, out T_d, out T_r);
            }
            else
            {
                T_d = T;
                T_r = T;
            }

            // With a local transformation and reflection both present, the per-node local path is
            // used and T_d and T_r are not passed on.
            if (rvnoddis.HasLocalTransformation && IsReflection)
            {
                TransformerBase_.Transform_N_Components_WithLocalTransformation(sifCard, rvnoddis, rdnodres);
            }
            else if (IsNotIdentityTransformation || isTdNotNull)
            {
                // Only 1, 3 or 6 degrees of freedom per node are transformed; any other count is
                // rejected, but only when a transformation is actually applied.
                switch (rdnodres.Lenrec)
                {
                    case 1:
                    case 3:
                    case 6:
                        TransformerBase_.Transform_N_Components(sifCard, rvnoddis, rdnodres, T_d, T_r);
                        break;

                    default:
                        string error = "RvnodTransformerBase.TransformNodeData -- " +
                            "Unsupported number of degrees of freedom at node -- " + rdnodres.Lenrec.ToString(CultureInfo.InvariantCulture);
                        throw new NotSupportedException(error);
                }
            }
        }

        /// <summary>
        /// Method obtaining the two transformations, one global and on local (Bntrcos), if specified
        /// </summary>
        /// <param name="T">The global transformation, the full matrix transposed</param>
        /// <param name="sifCard">rsumload or rsumreac</param>
        /// <param name="rvnoddis">rvnodload or rvnodreac</param>
        /// <param name="bntrcosDataTop">The root_trans data containing Bntrcos cards or nulls</param>
        /// <param name="T_d">Out: The global transformation multiplied by the Bntrcos trafosd or T, the full matrix transposed</param>
        /// <param name="T_r">Out: The global transformation multiplied by the Bntrcos trafosr or T, the full matrix transposed</param>
        /// <returns>
        /// T_d not a duplicate (equal by reference) of T. 
        /// This is relevant when setting flag isNotIdentityTransformation in TransformNodeData
        /// </returns>
        private bool GetCompleteTransformations(double[] T, ISifCard sifCard, U rvnoddis, List<Bntrcos> bntrcosDataTop, out double[] T_d, out double[] T_r)
        {
            bool isTdNotNull = false;
            // A list of exactly two entries (3 global dof) is required for combining; any other
            // count falls back to T for both outputs.
            if (bntrcosDataTop.Count == 2) // have both Bntrcos-cards (3 global dof)
            {
                // Rsumreac and Rsumload data keep the plain global transformation even when both
                // Bntrcos entries are present.
                if (typeof(U) != typeof(Rsumreac) && typeof(U) != typeof(Rsumload))
                {
                    if (bntrcosDataTop.Count == 2) // have both Bntrcos-cards (3 global dof)
                    {
                        isTdNotNull = GetTransformationFromLocalTransformation(T, bntrcosDataTop, out T_d, out T_r);
                        // Once the local cards are folded into T_d and T_r, the
                        // local-transformation flag is cleared and the data value just before
                        // StartIndex is set to 0, so these nodal values are not transformed
                        // locally a second time.
                        rvnoddis.HasLocalTransformation = false;
                        sifCard.Data[rvnoddis.StartIndex - 1] = 0;
                    }
                    else
                    {
                        T_d = T;
                        T_r = T;
                    }
                }
                else
                {
                    T_d = T;
                    T_r = T;
                }
            }
            else
            {
                // T_d and T_r share the same array as T here, so a later in-place change to one
                // changes all of them.
                T_d = T;
                T_r = T;  // this will work with a null for bntrcos if there is ndof == 1 
            }
            return isTdNotNull;
        }

        /// <summary>
        /// Method obtaining two transformations based on the 2 Bntrcos cards. Missing Bntrcos card will be a identity transformation matrix. 
        /// </summary>
        /// <param name="T">The global transformation, the full matrix transposed</param>
        /// <param name="bntrcosDataTop">The root_trans data containing Bntrcos cards or nulls</param>
        /// <param name="T_d">Out: The global transformation multiplied by the Bntrcos trafosd or T, the full matrix transposed</param>
        /// <param name="T_r">Out: The global transformation multiplied by the Bntrcos trafosr or T, the full matrix transposed</param>
        /// <returns>
        /// T_d not a duplicate (equal by reference) of T. 
        /// This is relevant when setting flag isNotIdentityTransformation in TransformNodeData
        /// </returns>
        private bool GetTransformationFromLocalTransformation(double[] T, List<Bntrcos> bntrcosDataTop, out double[] T_d, out double[] T_r)
        {
            int areBothIdentity = 0;

            // Either list entry may be null and then stands for the identity matrix.
            double[] riG = GetLocalTransformation(bntrcosDataTop[0], ref areBothIdentity);
            double[] rjG = GetLocalTransformation(bntrcosDataTop[1], ref areBothIdentity);

            // Each null card increments areBothIdentity, so a value of 2 means both are identity
            // and the product would only reproduce T with rounding error.
            if (areBothIdentity < 2) // Using MatrixMultiply leeds to some numerical incurracies, so avoided if possible.
            {
                // The first card builds the displacement part and the second card builds the
                // rotation part, each as a 3x3 product with T.
                T_d = MatrixMultiply(3, T, riG);
                T_r = MatrixMultiply(3, T, rjG);
            }
            else
            {
                T_d = T;
                T_r = T;
            }

            // The return value is true only when new arrays were built, which makes
            // TransformNodeData transform even if the global transformation is identity.
            return areBothIdentity < 2;
        }

        /// <summary>
        /// Helper-method obtaining a transpoased local transpormation. If data is empty it return identity transformation and modifies areBothIdentity
        /// </summary>
        /// <param name="bntrcos">Bntrcos card with transformation (transposed) or null</param>
        /// <param name="areBothIdentity">Ref: number of bntrcos cards with identity transformation</param>
        /// <returns>transformation from Bntrcos card or identity if card is null</returns>
        private double[] GetLocalTransformation(Bntrcos bntrcos, ref int areBothIdentity)
        {
            double[] localTr;
            if (bntrcos != null)
            {
                // The card supplies the transposed matrix, matching T, which is also stored
                // transposed.
                localTr = bntrcos.GetTransposedTransformation();
            }
            else
            {
                // Row-major 3x3 identity, the same 9-value layout as the transposed card data.
                localTr = new double[]
                {
                    1.0, 0.0, 0.0,
                    0.0, 1.0, 0.0,
                    0.0, 0.0, 1.0
                };
                areBothIdentity++;
            }
            return localTr;
        }
    }
}
