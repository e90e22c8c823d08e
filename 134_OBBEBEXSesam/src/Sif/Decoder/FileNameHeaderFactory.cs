using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Creates the FILENAME header written when SinDecoderLibOperation.WriteFileNameOntoSinFile is set.
    /// </summary>
    public static class FileNameHeaderFactory
    {
        public static IHeaderData CreateWriter(long nextPositionAtSinFile, string fileName)
        {
            return new FileNameHeader(nextPositionAtSinFile, fileName);
        }
    }
}
