/*
 * Writes a zip archive of the given files to a caller-supplied stream using DotNetZip, adding each
 * file under its DirectoryPathInArchive before a single Save.
 */
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public class ArchivingService : IArchivingService
    {
        public void Archive(Stream outputStream, IEnumerable<ArchiveFile> files)
        {
            using (var zipFile = new ZipFile())
            {
                foreach (var file in files)
                {
                    zipFile.AddFile(file.Source, file.DirectoryPathInArchive);
                }

                zipFile.Save(outputStream);
            }
        }
    }
}
