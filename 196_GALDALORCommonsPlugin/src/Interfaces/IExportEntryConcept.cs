namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Threading.Tasks;

    /// <summary>
    /// One export format. Export runs asynchronously and returns false when it fails.
    /// </summary>
    public interface IExportEntryConcept
    {
        /// <summary>
        /// Gets the name of the export API.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the log service category.
        /// </summary>
        string LogServiceCategory { get; }

        /// <summary>
        /// Gets the file mask.
        /// </summary>
        string FileMask { get; }

        /// <summary>
        /// The Exporter method used for to export the OPT file.
        /// </summary>
        /// <param name="fileNamePath">File name path of the OPT file.</param>
        /// <param name="geometryPartConceptModel">Geometry Part of the model to be exported.</param>
        Task<bool> Export(string fileNamePath, object geometryPartConceptModel);
    }
}
