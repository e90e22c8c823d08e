/*
 * Import entry for files matching *.3dm. It passes the file path and the target part to
 * OpenNurbs3DmFile.Read, which builds NURBS surfaces into the part, and then reports success.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.ImportExport.Model
{
    public class Import3DmEntry : IImportEntryConcept
    {
        public string FileMask => "*.3dm"; 

        public async Task<bool> Import(string fileNamePath, object geometryPart)
        {
             OpenNurbs3DmFile file3DmToRead = new OpenNurbs3DmFile();
             // A part that is not a GeometryPartConceptModel arrives as null, and Read then
             // returns without changing anything, yet the result is still true.
             file3DmToRead.Read(fileNamePath, geometryPart as GeometryPartConceptModel);
             return true;
        }

        public string Name => "3Dm";

        public string LogServiceCategory => "3dm import";

        public bool GeometryOnly => true;

        public IEnumerable<ImportType> SupportedImportTypes
        {
           get 
           { 
             // A new list is built on every read of this property.
             return new List<ImportType>() { ImportType.GlobalModel, ImportType.Resources }; 
           }
        }
    }
    
}
