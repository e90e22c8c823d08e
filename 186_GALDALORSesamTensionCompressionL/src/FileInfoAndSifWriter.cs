using System.IO;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    /// <summary>
    /// Holds one output FEM file together with its writer. The writer is owned here until
    /// FlushAndCloseAllFiles closes it.
    /// </summary>
    public class FileInfoAndSifWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileInfoAndSifWriter"/> class.
        /// </summary>
        /// <param name="nonUniqueName">Name of the non unique.</param>
        /// <param name="theFileInfo">The the file info.</param>
        /// <param name="theSifWriter">The the sif writer.</param>
        public FileInfoAndSifWriter(string nonUniqueName, FileInfo theFileInfo, Sesam.Commons.IO.SifWriter theSifWriter)
        {
            // The non-unique name is the shared prefix plus letter plus number, so every load file
            // gets the same value.
            NonUniqueName = nonUniqueName;
            TheFileInfo = theFileInfo;
            TheSifWriter = theSifWriter;
        }

        /// <summary>
        /// Gets the name of the non unique.
        /// </summary>
        /// <value>The name of the non unique.</value>
        public string NonUniqueName { get; private set; }

        /// <summary>
        /// Gets the the file info.
        /// </summary>
        /// <value>The the file info.</value>
        public FileInfo TheFileInfo { get; private set; }

        /// <summary>
        /// Gets the the sif writer.
        /// </summary>
        /// <value>The the sif writer.</value>
        public Sesam.Commons.IO.SifWriter TheSifWriter { get; private set; }
    }
}
