/*
 * Declares read access to bucket data by ISifIndex, returning either a raw double array or a list
 * of ISifCard with a found flag.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface IGetBucketFileAdmData
    {
        List<ISifCard> GetDataCard(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound);

        double[] GetData(ISifIndex id, bool alwaysThrowWhenIndexIsMissing = false);
        double[] GetData(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false);
    }

}
