/*
 * Contract that writes ArchiveFile entries into a caller-supplied output stream.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.Generic;
    using System.IO;

    public interface IArchivingService
    {
        void Archive(Stream outputStream, IEnumerable<ArchiveFile> files);
    }
}
