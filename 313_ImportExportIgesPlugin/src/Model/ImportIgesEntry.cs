using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace ImportExportIgesPlugin.Model
{
    /// <summary>
    /// The IGES import: the file's NURBS surfaces are added to the part, as the 3DM import adds its surfaces.
    /// </summary>
    public class ImportIgesEntry : IImportEntryConcept
    {
        public string FileMask => "*.igs;*.iges";

        public Task<bool> Import(string fileNamePath, object geometryPart)
        {
            new IgesFile().Read(fileNamePath, geometryPart as GeometryPartConceptModel);
            return Task.FromResult(true);
        }

        public string Name => "IGES";

        public string LogServiceCategory => "IGES import";

        public bool GeometryOnly => true;

        public IEnumerable<ImportType> SupportedImportTypes => new List<ImportType> { ImportType.GlobalModel, ImportType.Resources };
    }
}
