/*
 * Declares the int-keyed bucket file contract, joining bucket creation, adding, completion and
 * lookup into one type, and adds reads by ISifIndex or by plain int.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Combines interfaces IBucketFileAdm, IBucketFileAdmIntSupLRes and IBucketFileAdmSupLRes, and
    /// input arguments are Integrere.
    /// </summary>
    public interface IBucketFileAdmInt : IBucketFileAdm, IBucketFileAdmIntSupLRes, IBucketFileAdmSupLRes
    {
        List<ISifCard> GetDataCard(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound);

        /// <summary>
        /// These GetNonStructuredData overloads default alwaysThrowWhenIndexIsMissing to false,
        /// while Get in IBucketFileAdmIntSupLRes defaults it to true.
        /// </summary>
        double[] GetNonStructuredData(ISifIndex id, bool alwaysThrowWhenIndexIsMissing = false);
        double[] GetNonStructuredData(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false);

        double[] GetNonStructuredData(int id, bool alwaysThrowWhenIndexIsMissing = false);
        /// <summary>
        /// The dataGroupTable and fillDataInMemory arguments match those taken by GetDataCard.
        /// </summary>
        double[] GetNonStructuredData(int id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false);
    }

}
