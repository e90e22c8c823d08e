// Stand-in for Ab2d.ReaderWmf (metafile to WPF reader): the geometry settings that the PDF canvas
// (part 120) hands to the reader, with its resource-key callback.
namespace Ab2d.Common.ReaderWmf
{
    public delegate string ResolveResourceKeyDelegate(object resource, string recommendedKey);

    /// <summary>
    /// How the reader builds geometry; ResolveResourceKey names shared resources.
    /// </summary>
    public class GeometrySettings
    {
        public ResolveResourceKeyDelegate ResolveResourceKey { get; set; }
    }

    /// <summary>
    /// Ready-made settings.
    /// </summary>
    public static class ReaderWmfGeometrySettings
    {
        public static GeometrySettings BasicOptimization
        {
            get { return new GeometrySettings(); }
        }
    }
}
