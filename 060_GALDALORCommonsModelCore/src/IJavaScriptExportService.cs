/*
 * Declares one operation that writes a scriptable object's export into a stream.
 */
namespace GALDALOR.Commons.ModelCore
{
    using System.IO;

    public interface IJavaScriptExportService
    {
        void Export(IScriptableObject source, Stream stream);
    }
}
