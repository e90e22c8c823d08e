/*
 * Mutable holder for one curve's section, reference type and position, length, name and direction
 * flag. The previous point and previous length can be set only together, through SetPrevious, so
 * they always come from the same call.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class CurveData
    {
        public Section Section { get; set; }

        public StructureReferenceType ReferenceType { get; set; }

        public double ReferencePosition { get; set; }

        public double PreviousLength { get; private set; }

        public Point3D PreviousPoint { get; private set; }

        public double CurveLength { get; set; }

        public string CurveName { get; set; }
        public bool IsDirectionOppositeOfPanelDirection { get; set; }

        public void SetPrevious(Point3D point, double length)
        {
            PreviousPoint = point;
            PreviousLength = length;
        }
    }
}
