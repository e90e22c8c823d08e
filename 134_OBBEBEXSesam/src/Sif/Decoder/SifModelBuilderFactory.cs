using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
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
