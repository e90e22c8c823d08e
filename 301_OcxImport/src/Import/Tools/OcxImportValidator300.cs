using GALDALOR.Commons.StructuralModel;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace Import.Tools
{
    /// <summary>
    /// Post-import validation of an OCX 3.0 file: its items, dry weights and units stand in the same elements as in 2.8,
    /// so it validates as the 2.8 validator does.
    /// </summary>
    public class OcxImportValidator300 : OcxImportValidator287
    {
        public OcxImportValidator300(StructuralPartModel model, Vessel vessel, string ocxXmlFilePath, IOcxReaderFactory ocxSchemaReaderFactory, IOcxLogger ocxLogger)
            : base(model, vessel, ocxXmlFilePath, ocxSchemaReaderFactory, ocxLogger)
        {
        }
    }
}
