/*
 * Pairs a source file path with an optional folder inside the archive; ArchivingService passes
 * both to the zip library's AddFile.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore {

    public class ArchiveFile {

        public ArchiveFile(string source, string directoryPathInArchive = null) {
            Source = source;
            DirectoryPathInArchive = directoryPathInArchive;
        }

        public string Source { get; set; }

        public string DirectoryPathInArchive { get; set; }
    }
}
