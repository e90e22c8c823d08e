using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Class dealing with transformation of nodal data
    /// </summary>
    public class RvnodTransformer
    {
        private readonly object _thisLock;

        private bool IsReflection { get; }

        private bool IsNotIdentityTransformation { get; }

        private int ComplexData { get; }

        private bool IsNotComplexData { get; }

        private double[] T { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="t">Transformation array</param>
        /// <param name="isReflection">True if symmetry option has been used</param>
        /// <param name="isNotIdentityTransformation">True if transformation is not identity</param>
        /// <param name="icompl">Indicates if data is complex (value = 1)</param>
        public RvnodTransformer(double[] t, bool isReflection, bool isNotIdentityTransformation, int icompl)
        {
            // T is kept by reference, not copied. Indexes 9 to 11 are read as the origin
            // translation, so the array needs at least 12 entries whenever RSUM or RSUMREAC is
            // transformed.
            T = t;
            IsReflection = isReflection;
            IsNotIdentityTransformation = isNotIdentityTransformation;
            ComplexData = icompl;
            // Only 0 (real) and 1 (complex) are accepted. Any other value throws before the
            // instance is usable.
            if (ComplexData != 0 && ComplexData != 1)
                throw new NotSupportedException("RvnodTransformer -- Unsupported complex data flag -- " + "Icompl = " + ComplexData.ToString(CultureInfo.InvariantCulture));
            _thisLock = new object();
            IsNotComplexData = ComplexData == 0;
        }

        /// <summary>
        /// Transform RVNODDIS
        /// </summary>
        /// <param name="sifCard">Card with result data</param>
        /// <param name="rdnodres">Description of result record</param>
        /// <param name="adminNodeResultData">Administrator for result data from nodes</param>
        public void TransformRvnoddis(ISifCard sifCard,
            Rdnodres rdnodres,
            INodeResultDataAdministrator adminNodeResultData)
        {
            // A fresh base transformer is created on each call, so no per-card state is shared
            // between calls.
            var rvnodTransformerBase = new RvnodTransformerBase<Rvnoddis, Rdnodres>(IsReflection, IsNotIdentityTransformation, ComplexData);
            var rvnoddis = new Rvnoddis(ComplexData);
            rvnoddis.Initialize(sifCard.Data);
            List<Bntrcos> bntrcos;
            // Only this administrator-based RVNODDIS overload takes the lock around the bucket
            // file lookups. The transformation itself runs outside the lock on per-call objects.
            lock (_thisLock)
            {
                if (rvnoddis.HasLocalTransformation)
                    PrepareLocalTransformation(rvnoddis, adminNodeResultData, out bntrcos);
                else
                    bntrcos = new List<Bntrcos>();
            }
            rvnodTransformerBase.TransformNodeData(T, sifCard, rvnoddis, rdnodres, bntrcos);
        }

        /// <summary>
        /// Transform RVNODREA
        /// </summary>
        /// <param name="sifCard">Card with result data</param>
        /// <param name="rdnodrea">Description of result record</param>
        /// <param name="adminNodeResultData">Administrator for result data from nodes</param>
        public void TransformRvnodrea(ISifCard sifCard,
            Rdnodrea rdnodrea,
            INodeResultDataAdministrator adminNodeResultData)
        {
            var rvnodTransformerBase = new RvnodTransformerBase<Rvnodrea, Rdnodrea>(IsReflection, IsNotIdentityTransformation, ComplexData);
            var rvnodrea = new Rvnodrea(ComplexData);
            rvnodrea.Initialize(sifCard.Data);
            List<Bntrcos> bntrcos;
            if (rvnodrea.HasLocalTransformation)
                PrepareLocalTransformation(rvnodrea, adminNodeResultData, out bntrcos);
            else
                bntrcos = new List<Bntrcos>();
            rvnodTransformerBase.TransformNodeData(T, sifCard, rvnodrea, rdnodrea, bntrcos);
        }

        /// <summary>
        /// Transform RVNODDIS
        /// </summary>
        /// <param name="sifCard">Card with result data</param>
        /// <param name="sifRdnodres">Card with description of result record</param>
        /// <param name="bndofDataTop">SIF data for diffraction analysis associated with nodes in superelement</param>
        /// <param name="bntrcosDataTop">SIF data with transformation DOFs referred to by diffraction data </param>
        public void TransformRvnoddis(ISifCard sifCard,
            ISifCard sifRdnodres,
            SortedDictionary<int, Bndof> bndofDataTop,
            SortedDictionary<int, Bntrcos> bntrcosDataTop)
        {
            var rvnodTransformerBase = new RvnodTransformerBase<Rvnoddis, Rdnodres>(IsReflection, IsNotIdentityTransformation, ComplexData);
            var rdnodres = new Rdnodres();
            rdnodres.InitializeSif(sifRdnodres.Data);
            var rvnoddis = new Rvnoddis(ComplexData);
            rvnoddis.Initialize(sifCard.Data);
            List<Bntrcos> bntrcos;
            if (rvnoddis.HasLocalTransformation)
                PrepareLocalTransformation(rvnoddis, bndofDataTop, bntrcosDataTop, out bntrcos);
            else
                bntrcos = new List<Bntrcos>();
            rvnodTransformerBase.TransformNodeData(T, sifCard, rvnoddis, rdnodres, bntrcos);
        }

        /// <summary>
        /// Transform RVNODREA
        /// </summary>
        /// <param name="sifCard">Card with result data</param>
        /// <param name="sifRdnodrea">Card with description of result record</param>
        /// <param name="bndofDataTop">SIF data for diffraction analysis associated with nodes in superelement</param>
        /// <param name="bntrcosDataTop">SIF data with transformation DOFs referred to by diffraction data </param>
        public void TransformRvnodrea(ISifCard sifCard,
            ISifCard sifRdnodrea, SortedDictionary<int, Bndof> bndofDataTop, SortedDictionary<int, Bntrcos> bntrcosDataTop)
        {
            var rvnodTransformerBase = new RvnodTransformerBase<Rvnodrea, Rdnodrea>(IsReflection, IsNotIdentityTransformation, ComplexData);
            var rdnodrea = new Rdnodrea();
            rdnodrea.InitializeSif(sifRdnodrea.Data);
            var rvnodrea = new Rvnodrea(ComplexData);
            rvnodrea.Initialize(sifCard.Data);
            List<Bntrcos> bntrcos;
            if (rvnodrea.HasLocalTransformation)
                PrepareLocalTransformation(rvnodrea, bndofDataTop, bntrcosDataTop, out bntrcos);
            else
                bntrcos = new List<Bntrcos>();
            rvnodTransformerBase.TransformNodeData(T, sifCard, rvnodrea, rdnodrea, bntrcos);
        }

        /// <summary>
        /// Transform RSUM, special version of RVNODDIS where the dimension is fixed and no Rdnodres is available
        /// </summary>
        /// <param name="sifCard">Card with result data</param>
        /// <param name="adminNodeResultData">Administrator for result data from nodes</param>
        /// <param name="rsum">Summation of load per drive point</param>
        public void TransformRsum(ISifCard sifCard,
            INodeResultDataAdministrator adminNodeResultData, SortedDictionary<int, double[]> rsum)
        {
            var rvnodTransformerBase = new RvnodTransformerBase<Rsumreac, Rdnodsum>(IsReflection, IsNotIdentityTransformation, ComplexData);
            // Fixed description layout used in place of an Rdnodsum card, which these records do
            // not carry. It is the same for RSUM and RSUMREAC, so the data is always laid out as 6
            // DOFs.
            var dataReadFromRdnodresCard = new double[] { 9, 0, 6, 1, 2, 3, 4, 5, 6 };
            var rdnodsum = new Rdnodsum();
            rdnodsum.InitializeSif(dataReadFromRdnodresCard);
            var rvnodsum = new Rsumreac(ComplexData);
            rvnodsum.Initialize(sifCard.Data);
            // Summed values refer to a drive point rather than a node, so no BNTRCOS matrices are
            // ever applied.
            rvnodsum.HasLocalTransformation = false; // Just to be sure
            var bntrcos = new List<Bntrcos>();
            // Must run before CorrectRsumDueToOriginShift, which reads the rotated forces and
            // moments from sifCard.Data.
            rvnodTransformerBase.TransformNodeData(T, sifCard, rvnodsum, rdnodsum, bntrcos);
            // correct rsum for change of origin after transformation
            CorrectRsumDueToOriginShift(sifCard, rsum);
        }

        /// <summary>
        /// Transform RSUMREAC, special version of RVNODDIS where the dimension is fixed and no Rdnodres is available
        /// </summary>
        /// <param name="sifCard">Card with result data</param>
        /// <param name="rsum">Summation of load per drive point</param>
        /// <param name="bndofDataTop">SIF data for diffraction analysis associated with nodes in superelement</param>
        /// <param name="bntrcosDataTop">SIF data with transformation DOFs referred to by diffraction data</param>
        public void TransformRsumreac(ISifCard sifCard, SortedDictionary<int, double[]> rsum, SortedDictionary<int, Bndof> bndofDataTop, SortedDictionary<int, Bntrcos> bntrcosDataTop)
        {
            var rvnodTransformerBase = new RvnodTransformerBase<Rsumreac, Rdnodsum>(IsReflection, IsNotIdentityTransformation, ComplexData);
            var dataReadFromRdnodresCard = new double[] { 9, 0, 6, 1, 2, 3, 4, 5, 6 };
            var rdnodsum = new Rdnodsum();
            rdnodsum.InitializeSif(dataReadFromRdnodresCard);
            // Built with ComplexData as in TransformRsum. The complex branch of
            // CorrectRsumDueToOriginShift also follows this transformer's ComplexData flag.
            var rsudsum = new Rsumreac(ComplexData);
            rsudsum.Initialize(sifCard.Data);
            rsudsum.HasLocalTransformation = false; // Just to be sure
            var bntrcos = new List<Bntrcos>();
            rvnodTransformerBase.TransformNodeData(T, sifCard, rsudsum, rdnodsum, bntrcos);
            // correct rsum for change of origin after transformation
            CorrectRsumDueToOriginShift(sifCard, rsum);
        }

        /// <summary>
        /// Always yields either an empty list or two matrices, nodal first and then normal. An
        /// empty list means no local transformation is applied.
        /// </summary>
        private void PrepareLocalTransformation<U>(U rvnoddis, INodeResultDataAdministrator adminNodeResultData, out List<Bntrcos> bntrcos)
            where U : RvNodalValuesBase
        {
            if (adminNodeResultData.LocalTransformationInfoIsFound)
            {
                bntrcos = new List<Bntrcos>();
                bool found;
                var tempBndof = adminNodeResultData.BndofBucketFileAdministrator.GetDataCard(
                    SifIndexFactory.Create(rvnoddis.Iinod), "BNDOF   ", false, out found);
                // When the node has no BNDOF card, the list stays empty and no local
                // transformation is applied, rather than throwing.
                if (found && tempBndof.Count > 0)
                {
                    var bndof = new Bndof();
                    bndof.Initialize(tempBndof.First().Data);
                    // When the nodal and normal transformation numbers are equal, the same matrix
                    // is added twice, so the list always holds two entries.
                    if (bndof.Transnod == bndof.Transnor)
                    {
                        var tempBntrcos = adminNodeResultData.BntrcosBucketFileAdministrator.GetDataCard(
                            SifIndexFactory.Create(bndof.Transnod), "BNTRCOS ", false, out found);
                        if (found)
                        {
                            var factor = new Bntrcos();
                            factor.Initialize(tempBntrcos.First().Data);
                            bntrcos.Add(factor);
                            bntrcos.Add(factor);
                        }
                        else
                            throw new ApplicationException("RvnodTransformer.PrepareLocalTransformation -- Bntrcos not found.");
                    }
                    else
                    {
                        var tempBntrcos1 = adminNodeResultData.BntrcosBucketFileAdministrator.GetDataCard(
                            SifIndexFactory.Create(bndof.Transnod), "BNTRCOS ", false, out var found1);
                        var tempBntrcos2 = adminNodeResultData.BntrcosBucketFileAdministrator.GetDataCard(
                            SifIndexFactory.Create(bndof.Transnor), "BNTRCOS ", false, out var found2);
                        // Both matrices are looked up before checking, and the call throws if
                        // either one is absent.
                        if (found1 && found2)
                        {
                            var factor1 = new Bntrcos();
                            factor1.Initialize(tempBntrcos1.First().Data);
                            var factor2 = new Bntrcos();
                            factor2.Initialize(tempBntrcos2.First().Data);
                            bntrcos.Add(factor1);
                            bntrcos.Add(factor2);
                        }
                        else
                            throw new ApplicationException("RvnodTransformer.PrepareLocalTransformation -- Bntrcos not found.");
                    }
                }
            }
            else
                bntrcos = new List<Bntrcos>();
        }

        /// <summary>
        /// Builds the rsum entry from a card that is already transformed, and corrects the moments
        /// in place on the card itself. hasSixDofs is never passed by callers here, so only the
        /// default path runs.
        /// </summary>
        private void CorrectRsumDueToOriginShift(ISifCard sifCard,
            SortedDictionary<int, double[]> rsum, bool hasSixDofs = true)
        {
            // correct rsum for change of origin after transformation
            if (IsNotComplexData)
            {
                if (hasSixDofs)
                {
                    // Skip the correction when the translation is zero, since the origin is
                    // unchanged. Example: with T[9..11] = (0, 0, 1) and force (1, 0, 0), My gains
                    // 1*1 - 0 = 1.
                    if (T[9] != 0.0 || T[10] != 0.0 || T[11] != 0.0)
                    {
                        // Moment correction for a shifted origin: M' = M + F x r with r = -(T[9],
                        // T[10], T[11]), so M'x = Mx + Fz*T[10] - Fy*T[11]. Forces sit at
                        // Data[3..5] and moments at Data[6..8], which assumes TransformNodeData
                        // has already rotated them into the parent system.
                        sifCard.Data[6 + 0] = sifCard.Data[6 + 0] + (sifCard.Data[5] * T[10] - sifCard.Data[4] * T[11]);
                        sifCard.Data[6 + 1] = sifCard.Data[6 + 1] + (sifCard.Data[3] * T[11] - sifCard.Data[5] * T[9]);
                        sifCard.Data[6 + 2] = sifCard.Data[6 + 2] + (sifCard.Data[4] * T[9] - sifCard.Data[3] * T[10]);
                    }
                    // Key is the integer drive point number from Data[1]. Dictionary.Add throws if
                    // the same drive point is summed twice into the same rsum.
                    rsum.Add(Convert.ToInt32(sifCard.Data[1]), new double[]
                    { sifCard.Data[3], sifCard.Data[4], sifCard.Data[5],
                      sifCard.Data[6 + 0], sifCard.Data[6 + 1], sifCard.Data[6 + 2] });
                }
                else
                {
                    rsum.Add(Convert.ToInt32(sifCard.Data[1]), new double[]
                    { sifCard.Data[3], sifCard.Data[4], sifCard.Data[5] });
                }
            }
            else
            {
                if (hasSixDofs)
                {
                    if (T[9] != 0.0 || T[10] != 0.0 || T[11] != 0.0)
                    {
                        // Complex layout: each component is a (real, imaginary) pair, so forces
                        // are Data[3..8] and moments Data[9..14]. Real parts sit at 3, 5 and 6+1,
                        // and imaginary parts at 4, 6 and 6+2. The real moment parts at even
                        // offsets (9, 11, 13) are corrected using only real force parts.
                        sifCard.Data[9 + 0] = sifCard.Data[9 + 0] + (sifCard.Data[6 + 1] * T[10] - sifCard.Data[5] * T[11]);
                        sifCard.Data[9 + 2] = sifCard.Data[9 + 2] + (sifCard.Data[3] * T[11] - sifCard.Data[6 + 1] * T[9]);
                        sifCard.Data[9 + 4] = sifCard.Data[9 + 4] + (sifCard.Data[5] * T[9] - sifCard.Data[3] * T[10]);

                        // Imaginary moment parts at odd offsets (10, 12, 14) are corrected using
                        // only imaginary force parts. Because the shift vector is real, the two
                        // parts never mix.
                        sifCard.Data[9 + 1] = sifCard.Data[9 + 1] + (sifCard.Data[6 + 2] * T[10] - sifCard.Data[6 + 0] * T[11]);
                        sifCard.Data[9 + 3] = sifCard.Data[9 + 3] + (sifCard.Data[4] * T[11] - sifCard.Data[6 + 2] * T[9]);
                        sifCard.Data[9 + 5] = sifCard.Data[9 + 5] + (sifCard.Data[6 + 0] * T[9] - sifCard.Data[4] * T[10]);
                    }
                    rsum.Add(Convert.ToInt32(sifCard.Data[1]), new double[]
                    { sifCard.Data[3], sifCard.Data[4], sifCard.Data[5], sifCard.Data[6 + 0],
                      sifCard.Data[6 + 1], sifCard.Data[6 + 2], sifCard.Data[9 + 0], sifCard.Data[9 + 1],
                      sifCard.Data[9 + 2], sifCard.Data[9 + 3], sifCard.Data[9 + 4], sifCard.Data[9 + 5] });
                }
                else
                {
                    // Only three complex force pairs (six values) are kept when moments are left
                    // out.
                    rsum.Add(Convert.ToInt32(sifCard.Data[1]), new double[]
                    { sifCard.Data[3], sifCard.Data[4], sifCard.Data[5], sifCard.Data[6],
                      sifCard.Data[7], sifCard.Data[8] });
                }
            }
        }

        /// <summary>
        /// Same contract as the administrator overload, but it uses the in-memory dictionaries
        /// keyed by node number and by transformation number.
        /// </summary>
        private void PrepareLocalTransformation<U>(U rvnoddis, SortedDictionary<int, Bndof> bndofDataTop,
            SortedDictionary<int, Bntrcos> bntrcosDataTop, out List<Bntrcos> bntrcos)
            where U : RvNodalValuesBase
        {
            bntrcos = new List<Bntrcos>();
            // Possible that we don't have local transformation. In that case don't change anything!
            if (bndofDataTop.Count > 0 && bndofDataTop.TryGetValue(rvnoddis.Iinod, out var bndof))
            {
                if (bndof.Transnod == bndof.Transnor) // Same transformation - use same matrix twice!
                {
                    if (bntrcosDataTop.TryGetValue(bndof.Transnod, out var transformation))
                    {
                        bntrcos.Add(transformation);
                        bntrcos.Add(transformation);
                    }
                    else
                        throw new ApplicationException("RvnodTransformer.PrepareLocalTransformation -- no valid transformation found");
                }
                else
                {
                    // Order matters: the nodal matrix comes first and the normal matrix second,
                    // matching the other overload.
                    if (bntrcosDataTop.TryGetValue(bndof.Transnod, out var transformationNodal))
                        bntrcos.Add(transformationNodal);
                    else
                        throw new ApplicationException("RvnodTransformer.PrepareLocalTransformation -- no valid transformation found");
                    if (bntrcosDataTop.TryGetValue(bndof.Transnor, out var transformationNormal))
                        bntrcos.Add(transformationNormal);
                    else
                        throw new ApplicationException("RvnodTransformer.PrepareLocalTransformation -- no valid transformation found");
                }
            }
        }
    }
}
