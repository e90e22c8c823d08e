/*
 * Declares an importer with a name, log category, file mask, geometry-only flag and supported
 * import types. Its asynchronous Import takes a file path and an object model and returns a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IImportEntryConcept
    {
        string Name { get; }
        string LogServiceCategory { get; }
        string FileMask { get; }
        bool GeometryOnly { get; }

        IEnumerable<ImportType> SupportedImportTypes { get; }

        Task<bool> Import(string fileNamePath, object geometryPartConceptModel);
    }
}
