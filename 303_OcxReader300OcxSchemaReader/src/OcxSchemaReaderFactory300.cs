using OcxReader;
using OcxReader.Interfaces;

namespace OcxReader300
{
    /// <summary>
    /// Reader factory of an OCX 3.0 file: the 3.0 readers of this part and 302's over the loaded document.
    /// </summary>
    public class OcxSchemaReaderFactory300 : OcxSchemaReaderFactory
    {
        public OcxSchemaReaderFactory300(string ocxFilePath, IOcxLogger logger) : base(new OcxDocumentContainer(ocxFilePath))
        {
        }
    }
}
