/*
 * Gives callers an ISifModelReader without naming the concrete class. It constructs a
 * SifModelReader with the same file and type, and SIF is the default type.
 */
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class SifModelReaderFactory
    {
        public static ISifModelReader Create(FileInfo modelFileInfo, SifFileType modelFileType = SifFileType.SifType)
        {
            return new SifModelReader(modelFileInfo, modelFileType);
        }
    }
}
