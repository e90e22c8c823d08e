/*
 * Describes transformations of result records. Most operations come in overload pairs, one taking
 * decoded types such as Rdnodres or Rdstress and the other an ISifCard or a different model
 * adapter. Results come back as a new ISifCard, through a ref card, or from void methods that take
 * the target card or dictionaries.
 */
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public interface IResultTransformation
    {
        // Set or get
        bool IsNotIdentityTransformation { get; set; }

        // Set or get
        double[] T { get; set; }

        bool IsReflection();

        /// <summary>
        /// The overloads key the element differently: an int pair goes with
        /// ISifResultModelFileAdapter, and an int plus a nested pair goes with IModelDataAdapter.
        /// </summary>
        void TransformRdpoints(Rdpoints rdpoints, KeyValuePair<int, int> element, ISifResultModelFileAdapter modelFileAdapter, StressTransformationData stressTransformationData);
        void TransformRdpoints(Rdpoints rdpoints, KeyValuePair<int, KeyValuePair<int, int>> element, IModelDataAdapter modelDataAdapter, StressTransformationData stressTransformationData);

        void TransformRsum(ISifCard sifCard, INodeResultDataAdministrator adminNodeResultData, int icompl, SortedDictionary<int, double[]> rsum);

        /// <summary>
        /// TransformRsum takes the node result administrator, while this method takes Bndof and
        /// Bntrcos dictionaries keyed by int directly.
        /// </summary>
        void TransformRsumreac(ISifCard sifCard, SortedDictionary<int, double[]> rsum, SortedDictionary<int, Bndof> bndofDataTop, SortedDictionary<int, Bntrcos> bntrcosDataTop, int icompl);

        ISifCard TransformRvforces(ISifCard sifRvforces, Rdpoints rdpoints, Rdforces rdforces, int icompl);
        ISifCard TransformRvforces(ISifCard sifRvforces, Rdpoints rdpoints, ISifCard sifRdforces, int icompl);

        void TransformRvnoddis(ISifCard sifCard, Rdnodres rdnodres, INodeResultDataAdministrator adminNodeResultData, int icompl);
        void TransformRvnoddis(ISifCard sifCard, ISifCard sifRdnodres, SortedDictionary<int, Bndof> bndofDataTop, SortedDictionary<int, Bntrcos> bntrcosDataTop, int icompl);

        /// <summary>
        /// sifCard is passed by ref, so an implementation may replace the caller's card object
        /// itself.
        /// </summary>
        void TransformRvnodrea(ref ISifCard sifCard, Rdnodrea rdnodrea, INodeResultDataAdministrator adminNodeResultData, int icompl);
        void TransformRvnodrea(ref ISifCard sifCard, ISifCard sifRdnodrea, SortedDictionary<int, Bndof> bndofDataTop, SortedDictionary<int, Bntrcos> bntrcosDataTop, int icompl);

        /// <summary>
        /// icodir defaults to 0, so callers that omit it pass 0 in all three strain and stress
        /// methods.
        /// </summary>
        ISifCard TransformRvstrain(ISifCard rvstrain, Rdstrain rdstrain, Rdpoints rdpoints, StressTransformationData stressTransformationData, int icompl, int icodir = 0);

        ISifCard TransformRvstress(ISifCard rvstress, Rdstress rdstress, Rdpoints rdpoints, StressTransformationData stressTransformationData, int icompl, int icodir = 0);
        ISifCard TransformRvstress(ISifCard rvstress, ISifCard rdstress, Rdpoints rdpoints, StressTransformationData stressTransformationData, int icompl, int icodir = 0);
	}
}
