/*
 * Two numbered compression choices: none or GZip.
 */
namespace GALDALOR.Nauticus.Hull.FileHandler
{
    public enum CompressionType
    {
        /// <summary>
        /// Zero, so a defaulted value means no compression.
        /// </summary>
        None = 0,
        GZip = 1
    }
}
