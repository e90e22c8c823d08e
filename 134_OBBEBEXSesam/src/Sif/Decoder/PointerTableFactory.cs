namespace OBBEBEX.Sesam.Sif.Decoder
{
    using SifApi.Core;

    /// <summary>
    /// DataGroupTableFactory.
    /// </summary>
    public static class PointerTableFactory
    {
        /// <summary>
        /// Create reader.
        /// </summary>
        /// <returns></returns>
        public static IPointerTable CreateReader()
        {
            return new PointerTable();
        }

        /// <summary>
        /// Create when writing.
        /// </summary>
        /// <param name="nextPositionAtSinFile"></param>
        /// <param name="pointerToArrayOfPointers"></param>
        /// <param name="iref"></param>
        /// <returns></returns>
        public static IHeaderData CreateWriter(long nextPositionAtSinFile, long pointerToArrayOfPointers, long iref)
        {
            // Starts with NGFILE 0; AddToPointerTableArray raises it as entries are added. Writers
            // always use the 64-bit layout.
            return new PointerTable(nextPositionAtSinFile, pointerToArrayOfPointers, 0, iref, 2);
        }

        /// <summary>
        /// CreateWriter.
        /// </summary>
        /// <param name="nextPositionAtSinFile"></param>
        /// <param name="pointerToArrayOfPointers"></param>
        /// <param name="ngfile"></param>
        /// <param name="iref"></param>
        /// <returns></returns>
        public static IHeaderData CreateWriter(long nextPositionAtSinFile, long pointerToArrayOfPointers, int ngfile, long iref)
        {
            // ngfile sets NGFILE and NWALL alike; the layout is still the 64-bit one.
            return new PointerTable(nextPositionAtSinFile, pointerToArrayOfPointers, ngfile, iref, 2);
        }
    }
}
