namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.IO;

    /// <summary>
    ///     Manages read and write in workspace database.
    /// </summary>
    public interface IResource
    {
        /// <summary>
        ///     Opens file on a specified path with all read and write access for reading.
        /// </summary>
        /// <param name="workspace"> The workspace</param>
        /// <returns> A System.IO.Stream on the specified path, with read, write access.</returns>
        Stream OpenRead(IWorkspace workspace);
    }
}
