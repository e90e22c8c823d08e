/*
 * Adds no members or behavior to PluginModelBase; its constructor is empty.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class Lcp : PluginModelBase
    {
        public Lcp()
        {
        }
    }
}
