using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;

namespace GALDALOR.Commons.ImportExport.Model
{
    /// <summary>
    /// Import entry for AVEVA hull XML exports: their plane and curved panels go into a structural part model. It takes
    /// the 3D model import (Import3DModel), where no other entry reads .xml files (OCX files come through the
    /// application menu's own import).
    /// </summary>
    public class ImportAvevaXmlEntry : IImportEntryConcept
    {
        public string FileMask => "*.xml";

        public async Task<bool> Import(string fileNamePath, object geometryPart)
        {
            if (geometryPart is StructuralPartModel structuralPart)
            {
                new AvevaXmlFile().Read(fileNamePath, structuralPart);
            }
            return true;
        }

        public string Name => "AVEVA XML";

        public string LogServiceCategory => "AVEVA XML import";

        public bool GeometryOnly => false;

        public IEnumerable<ImportType> SupportedImportTypes => new List<ImportType> { ImportType.GlobalModel };
    }
}
