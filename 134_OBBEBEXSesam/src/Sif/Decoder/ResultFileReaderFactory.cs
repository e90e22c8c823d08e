using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// ResultFileReaderFactory.
    /// </summary>
    public static class ResultFileReaderFactory
    {
        /// <summary>
        /// Create.
        /// </summary>
        /// <param name="resultFileName"></param>
        /// <returns></returns>
        public static IResultFileReader Create(string resultFileName)
        {
            // Only the file name is stored; the file is opened later by Read.
            return new ResultFileReader(resultFileName);
        }
    }
}
