/*
 * Always builds the in-memory form of DataTypeDimension, never the file-backed one.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class DataTypeDimensionFactory
    {
        public static ISifDataTypeDimension Create(string name, int contextId, SifIndexType sifIndexType, long startPositionAtFile = -1)
        {
            return new DataTypeDimension(name, contextId, sifIndexType, startPositionAtFile);
        }
    }
}
