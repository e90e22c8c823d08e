/*
 * Callers set the size and count totals for each data kind; every average and the overall sum are
 * recomputed from them on each read, so setting a total changes the figures derived from it at
 * once.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// Size and count totals per data kind in the workflow database, with integer averages derived
    /// from them (truncated; 0 when the count is 0).
    /// </summary>
    public class DatabaseStatistics
    {
        public long CalculationCount { get; set; }
        public long CalculationDataCount { get; set; }
        public long CalculationDataSize { get; set; }
        public long CalculationDataSizeAverage => Average(CalculationDataSize, CalculationDataCount);
        public long AttachmentDataCount { get; set; }
        public long AttachmentDataSize { get; set; }
        public long AttachmentDataSizeAverage => Average(AttachmentDataSize, AttachmentDataCount);
        public long DrawingDataCount { get; set; }
        public long DrawingDataSize { get; set; }
        public long DrawingDataSizeAverage => Average(DrawingDataSize, DrawingDataCount);
        public long IconDataCount { get; set; }
        public long IconDataSize { get; set; }
        public long IconDataSizeAverage => Average(IconDataSize, IconDataCount);
        public long LibraryToolsDataCount { get; set; }
        public long LibraryToolsDataSize { get; set; }
        public long LibraryToolsDataSizeAverage => Average(LibraryToolsDataSize, LibraryToolsDataCount);

        /// <summary>
        /// Only the five sizes are summed; counts are not part of this total.
        /// </summary>
        public long DataSizeSum => CalculationDataSize + AttachmentDataSize + DrawingDataSize + IconDataSize + LibraryToolsDataSize;

        private static long Average(long size, long count)
        {
            // Integer division drops the remainder: a size of 10 over a count of 3 gives 3. A
            // negative count also gives 0, so the division never runs on zero.
            return count > 0 ? size / count : 0;
        }
    }
}
