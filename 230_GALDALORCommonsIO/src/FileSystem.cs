namespace GALDALOR.Commons.IO
{
    using System.IO;

    /// <summary>
    /// Portable file system interface
    /// </summary>
    public abstract class FileSystem
    {
        /// <summary>
        /// Open flags
        /// </summary>
        public enum FileOpenFlags
        {
            /// <summary>
            /// Open file for reading
            /// </summary>
            ReadOnly, 

            /// <summary>
            /// Open file for reading and writing
            /// </summary>
            ReadWrite
        }

        #region Public Properties

        /// <summary>
        ///     Gets or sets the file system implementation
        /// </summary>
        public static FileSystem Local { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Opens a file from the filesystem.
        /// </summary>
        /// <param name="path">Path or URI to the file</param>
        /// <param name="flags">Open flags</param>
        /// <returns>Stream containing the requested file.</returns>
        public abstract Stream OpenFile(string path, FileOpenFlags flags);

        #endregion
    }
}
