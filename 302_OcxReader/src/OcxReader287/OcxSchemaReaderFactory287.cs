using OcxReader;
using OcxReader.Interfaces;

namespace OcxReader287
{
    /// <summary>
    /// Reader factory of an OCX 2.8.7 file: the readers of this part over the loaded document.
    /// </summary>
    public class OcxSchemaReaderFactory287 : OcxSchemaReaderFactory
    {
        public OcxSchemaReaderFactory287(string ocxFilePath, IOcxLogger logger) : base(new OcxDocumentContainer(ocxFilePath))
        {
        }
    }
}
