using OBBEBEX.Belvara.SifApi.Core;

namespace OBBEBEX.Belvara.Sif.Decoder
{
    /// <summary>
    /// Invoke factory to make an instance
    /// </summary>
    public static class SifModelBuilderFactory
    {
        /// <summary>
        /// Make new ISifModelFileCreator
        /// </summary>
        public static ISifModelBuilder Create(string userFolder)
        {
            // Always returns the sequential builder.
            return new SifSequentialModelBuilder(userFolder);
        }
    }
}
