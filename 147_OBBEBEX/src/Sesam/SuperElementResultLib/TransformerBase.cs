/*
 * Rewrites nodal result components held in a SIF card's Data array into another frame: components
 * 1-3 are multiplied by the 3×3 matrix T_d and components 4-6 by T_r, each passed as a
 * nine-element array. Transform_N_Components is the entry point. Full records of 3 or 6 standard
 * components are transformed in place through Transform_3_Components and Transform_6_Components.
 * Other component sets are rebuilt from the record's Real/Imag arrays by
 * CleanTypeComponentTransform and written back from StartIndex. Two constructor flags, fixed per
 * instance, decide whether rotational results change sign and whether values are single reals or
 * interleaved real/imaginary pairs.
 */
using OBBEBEX.Sesam.Sif.FiniteElement.Helper;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using System;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public class TransformerBase<TU, TV>
        where TU : RvNodalValuesBase
        where TV : RdNodBase
    {
        /// <summary>
        /// Buffer indices 0-2 go through T_d and 3-5 through T_r. Icomp numbers are 1-based indices
        /// into this range, so a number outside 1 to 6 throws IndexOutOfRangeException.
        /// </summary>
        const Int32 MaxNumberOfComponents = 6;

        /// <summary>
        /// When true, transformed rotational components (4-6) are negated after multiplying by T_r.
        /// </summary>
        bool IsReflection { get; }
        /// <summary>
        /// When true, each component takes one slot in sifCard.Data; when false, it takes two
        /// adjacent slots, real then imaginary.
        /// </summary>
        bool IsNotComplexData { get; }

        public TransformerBase(bool isReflection, bool isNotComplexData)
        {
            IsReflection = isReflection;
            IsNotComplexData = isNotComplexData;
        }

        public void Transform_N_Components(ISifCard sifCard, TU rvnoddis, TV rdnodres, double[] T_d, double[] T_r)
        {
            // A full standard record is transformed directly in sifCard.Data. Any other record is
            // rebuilt from the values held in rvnoddis.
            if (rdnodres.Lenrec is 3 or 6 && rdnodres.IsStandardComponents())
            {
                if (rdnodres.Lenrec == 3)
                {
                    Transform_3_Components(sifCard, rvnoddis.StartIndex, T_d);
                }
                else
                {
                    Transform_6_Components(sifCard, rvnoddis, T_d, T_r);
                }
            }
            else
            {
                if (IsNotComplexData)
                {
                    // Only the positions named in Icomp are copied back, in Icomp order, so the
                    // card keeps its original component layout.
                    var tt = CleanTypeComponentTransform(rdnodres.Icomp, rvnoddis.Real, T_d, T_r);
                    var iText = rvnoddis.StartIndex;

                    foreach (var icomp in rdnodres.Icomp)
                    {
                        sifCard.Data[iText++] = tt[icomp - 1];
                    }
                }
                else
                {
                    var ttReal = CleanTypeComponentTransform(rdnodres.Icomp, rvnoddis.Real, T_d, T_r);
                    var ttImag = CleanTypeComponentTransform(rdnodres.Icomp, rvnoddis.Imag, T_d, T_r);

                    // Real parts go to even offsets from StartIndex and imaginary parts to odd
                    // offsets, the same interleaving that Transform_3_Components reads.
                    var iText = rvnoddis.StartIndex;
                    foreach (var icomp in rdnodres.Icomp)
                    {
                        sifCard.Data[iText] = ttReal[icomp - 1];
                        iText += 2;
                    }

                    iText = rvnoddis.StartIndex + 1;
                    foreach (var icomp in rdnodres.Icomp)
                    {
                        sifCard.Data[iText] = ttImag[icomp - 1];
                        iText += 2;
                    }
                }
            }
        }

        /// <summary>
        /// Changes the sign of rotational components (4-6) in place without applying any matrix;
        /// translational components are left as they are.
        /// </summary>
        public void Transform_N_Components_WithLocalTransformation(ISifCard sifCard, TU rvnoddis, TV rdnodres)
        {
            if (rdnodres.Lenrec == 6)
            {
                if (IsNotComplexData)
                {
                    // These fixed positions ignore StartIndex. 8-10 are components 4-6 only when
                    // values start at index 5, and 11-16 are their real/imaginary pairs under the
                    // same start.
                    sifCard.Data[8] = -sifCard.Data[8];
                    sifCard.Data[9] = -sifCard.Data[9];
                    sifCard.Data[10] = -sifCard.Data[10];
                }
                else
                {
                    sifCard.Data[11] = -sifCard.Data[11];
                    sifCard.Data[12] = -sifCard.Data[12];
                    sifCard.Data[13] = -sifCard.Data[13];
                    sifCard.Data[14] = -sifCard.Data[14];
                    sifCard.Data[15] = -sifCard.Data[15];
                    sifCard.Data[16] = -sifCard.Data[16];
                }
            }
            else
            {
                if (IsNotComplexData)
                {
                    var iText = rvnoddis.StartIndex;
                    foreach (var icomp in rdnodres.Icomp)
                    {
                        if (icomp > 3)
                        {
                            // The left index is evaluated before the right side increments iText,
                            // so this negates Data[iText] and then advances by one.
                            sifCard.Data[iText] = -sifCard.Data[iText++];
                        }
                        else
                        {
                            ++iText;
                        }
                    }
                }
                else
                {
                    var iText = rvnoddis.StartIndex;
                    foreach (var icomp in rdnodres.Icomp)
                    {
                        if (icomp > 3)
                        {
                            // Two such steps negate the real and the imaginary slot of one
                            // component and move past both.
                            sifCard.Data[iText] = -sifCard.Data[iText++];
                            sifCard.Data[iText] = -sifCard.Data[iText++];
                        }
                        else
                        {
                            iText += 2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scatters the given values into a six-slot vector by 1-based component number, leaving
        /// unlisted slots at zero, then transforms both halves. Example: icomp {1,3,5} with data
        /// {a,b,c} gives cdata {a,0,b,0,c,0}, so T_d multiplies (a,0,b) and T_r multiplies (0,c,0).
        /// </summary>
        private double[] CleanTypeComponentTransform(Int32[] icomp, double[] data, double[] T_d, double[] T_r)
        {
            var cdata = new double[MaxNumberOfComponents];

            Int32 i = 0;
            foreach (var item in icomp)
            {
                cdata[item - 1] = data[i++];
            }
            var ttT_d = MatVecOps.MatrixVectorMultiply(3, T_d, new double[] { cdata[0], cdata[1], cdata[2] });
            var ttT_r = MatVecOps.MatrixVectorMultiply(3, T_r, new double[] { cdata[3], cdata[4], cdata[5] });

            cdata[0] = ttT_d[0];
            cdata[1] = ttT_d[1];
            cdata[2] = ttT_d[2];

            // Reflection flips only the rotational half; translations keep their sign.
            if (IsReflection)
            {
                cdata[3] = -ttT_r[0];
                cdata[4] = -ttT_r[1];
                cdata[5] = -ttT_r[2];
            }
            else
            {
                cdata[3] = ttT_r[0];
                cdata[4] = ttT_r[1];
                cdata[5] = ttT_r[2];
            }
            return cdata;
        }
        /// <summary>
        /// Transforms one triple in place. With complex data, the real parts sit at startIndex, +2
        /// and +4 and the imaginary parts at +1, +3 and +5, and both are multiplied by the same
        /// matrix.
        /// </summary>
        private void Transform_3_Components(ISifCard sifCard, Int32 startIndex, double[] T_T, Boolean isRotation = false)
        {
            if (IsNotComplexData)
            {
                double[] x = {
                            sifCard.Data[startIndex],
                            sifCard.Data[startIndex + 1],
                            sifCard.Data[startIndex + 2] };
                var xTil = MatVecOps.MatrixVectorMultiply(3, T_T, x);
                // Only rotational triples (isRotation true) are negated under reflection;
                // translational calls rely on the default false.
                if (IsReflection & isRotation)
                {
                    sifCard.Data[startIndex] = -xTil[0];
                    sifCard.Data[startIndex + 1] = -xTil[1];
                    sifCard.Data[startIndex + 2] = -xTil[2];
                }
                else
                {
                    sifCard.Data[startIndex] = xTil[0];
                    sifCard.Data[startIndex + 1] = xTil[1];
                    sifCard.Data[startIndex + 2] = xTil[2];
                }
            }
            else
            {
                var xReal = new double[] {sifCard.Data[startIndex],
                                            sifCard.Data[startIndex + 2],
                                            sifCard.Data[startIndex + 4] };
                var xImag = new double[]{ sifCard.Data[startIndex + 1],
                                           sifCard.Data[startIndex + 3],
                                           sifCard.Data[startIndex + 5] }; ;
                var xTilReal = MatVecOps.MatrixVectorMultiply(3, T_T, xReal);
                var xTilImag = MatVecOps.MatrixVectorMultiply(3, T_T, xImag);
                if (IsReflection & isRotation)
                {
                    sifCard.Data[startIndex] = -xTilReal[0];
                    sifCard.Data[startIndex + 2] = -xTilReal[1];
                    sifCard.Data[startIndex + 4] = -xTilReal[2];

                    sifCard.Data[startIndex + 1] = -xTilImag[0];
                    sifCard.Data[startIndex + 3] = -xTilImag[1];
                    sifCard.Data[startIndex + 5] = -xTilImag[2];
                }
                else
                {
                    sifCard.Data[startIndex] = xTilReal[0];
                    sifCard.Data[startIndex + 2] = xTilReal[1];
                    sifCard.Data[startIndex + 4] = xTilReal[2];

                    sifCard.Data[startIndex + 1] = xTilImag[0];
                    sifCard.Data[startIndex + 3] = xTilImag[1];
                    sifCard.Data[startIndex + 5] = xTilImag[2];
                }
            }
        }

        private void Transform_6_Components(ISifCard sifCard, TU rvnoddis, double[] T_d, double[] T_r)
        {
            // Rotations start three slots after the translations for real data, or six slots after
            // when each translation occupies a real/imaginary pair.
            Transform_3_Components(sifCard, rvnoddis.StartIndex, T_d);
            if (IsNotComplexData)
            {
                Transform_3_Components(sifCard, rvnoddis.StartIndex + 3, T_r, true);
            }
            else
            {
                Transform_3_Components(sifCard, rvnoddis.StartIndex + 6, T_r, true);
            }
        }
        /// <summary>
        /// Computes the determinant of a 3×3 matrix stored as nine values, using the rule of
        /// Sarrus; the result is the same for row- or column-major order. The identity gives 1, and
        /// a matrix that reverses one axis gives -1.
        /// </summary>
        public static double Determinant(double[] T)
        {
            return T[0] * T[4] * T[8]
                  + T[1] * T[5] * T[6]
                  + T[3] * T[7] * T[2]
                  - (T[6] * T[4] * T[2]
                     + T[3] * T[1] * T[8]
                     + T[7] * T[5] * T[0]);
        }
    }
}
