namespace OBBEBEX.Sesam.Sif.Decoder
{
    using SifApi.Core;

    /// <summary>
    /// ResultHeaderFactory.
    /// </summary>
    public static class ResultHeaderFactory
    {
        /// <summary>
        /// CreateReader.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="headerAreaBytes"></param>
        /// <param name="nspi"></param>
        /// <returns></returns>
        public static IResultsHeader CreateReader(int start, ref byte[] headerAreaBytes, int nspi)
        {
            // Reads a results header from the byte area at the given offset in the given address
            // layout.
            return new ResultsHeader(start, ref headerAreaBytes, nspi);
        }

        /// <summary>
        /// CreateWriter.
        /// </summary>
        /// <param name="nextPositionAtSinFile"></param>
        /// <param name="iref"></param>
        /// <param name="pointerToPointerTableForThisSuperElement"></param>
        /// <returns></returns>
        public static IHeaderData CreateWriter(long nextPositionAtSinFile, int iref, long pointerToPointerTableForThisSuperElement)
        {
            // Writers always produce the 64-bit layout, as the constructor fixes NSPI at 2.
            return new ResultsHeader(nextPositionAtSinFile, iref, pointerToPointerTableForThisSuperElement);
        }
    }
}
