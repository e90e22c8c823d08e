/*
 * Pairs a coordinate axis with a length parameter value for copy and translate operations.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class CopyTranslatePosition
    {
        public EnumCoordinate Axis { get; set; }

        public LengthParameter Value { get; set; }

        public CopyTranslatePosition()
        {
        }
    }
}
