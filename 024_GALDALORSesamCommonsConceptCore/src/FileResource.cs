using System.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a file as a system resource.
    /// </summary>
    public class FileResource : IResource
    {
        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <value>The path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Opens a stream to read the file.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns>A stream.</returns>
        public Stream OpenRead(IWorkspace workspace)
        {
            // FileShare.Read lets other readers open the file but blocks writers while the stream
            // is open; the workspace argument is not used.
            return File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
