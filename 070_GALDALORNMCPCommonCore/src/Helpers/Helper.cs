namespace GALDALOR.NMCP.Common.Core.Helpers
{
    /// <summary>
    /// Text pieces the message builders share.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Ends a message and leaves an empty line before the next one.
        /// </summary>
        public const string DoubleReturn = "\r\n\r\n";
    }
}
