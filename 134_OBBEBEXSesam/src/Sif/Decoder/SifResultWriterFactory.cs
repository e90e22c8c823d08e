/*
 * Hides the concrete SifResultWriter behind ISifResultWriter and passes the sup pair, file prefix
 * and type straight to its constructor, with SIF as the default type.
 */
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class SifResultWriterFactory
    {
        public static ISifResultWriter Create(
            KeyValuePair<int, KeyValuePair<int, int>> sup,
            string resultFilePrefix,
            SifFileType resultFileType = SifFileType.SifType)
        {
            return new SifResultWriter(sup, resultFilePrefix, resultFileType);
        }
    }
}
