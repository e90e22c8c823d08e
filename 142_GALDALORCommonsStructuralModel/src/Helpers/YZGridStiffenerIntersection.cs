/*
 * Holds the result of intersecting a stiffener with a grid line: the line, the point, a distance
 * with its reference, and a label.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class YZGridStiffenerIntersection
    {
        public IGridLine GridLine;
        public Point3D IntersectionPoint;
        public double Distance;
        public EnumDistRef DistRef;
        public string GridLineLabel;
        public override string ToString()
        {
            var gridlineLabel = "";
            // A null grid line prints as empty brackets, giving "(distance),(point),() reference".
            if(GridLine!=null) gridlineLabel = GridLine.ToString();

            return "("+this.Distance.ToString() +"),("+ this.IntersectionPoint.ToString() +"),("+gridlineLabel+") "+ this.DistRef.ToString();
        }
    }

}
