using OcxReader.Interfaces;
using OcxReader.OcxSchemaReader.ModelStripper;

namespace OcxReader300.OcxSchemaReader.ModelStripper
{
    /// <summary>
    /// The stripper of an OCX 3.0 file: its geometry stands in the same elements as in 2.8.
    /// </summary>
    public class OcxModelStripper300 : OcxModelStripper287
    {
        public OcxModelStripper300(IOcxReaderFactory readerFactory) : base(readerFactory)
        {
        }
    }
}
