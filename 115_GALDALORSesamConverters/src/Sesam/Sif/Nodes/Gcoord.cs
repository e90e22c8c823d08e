/*
 * Holds one node coordinate card, made of a node number and X, Y and Z values, and converts it to
 * and from Point3D; SesamModelWrapper indexes these cards by NODENO.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Nodes
{
    public class Gcoord
    {
        public int NODENO;
        public double XCOORD;
        public double YCOORD;
        public double ZCOORD;

        public Gcoord(int nodeno, Point3D coordinates)
        {
            NODENO = nodeno;
            XCOORD = coordinates.X;
            YCOORD = coordinates.Y;
            ZCOORD = coordinates.Z;
        }

        public Gcoord()
        {
            
        }

        public Point3D GetPoint3D()
        {
            return new Point3D(XCOORD, YCOORD, ZCOORD);
        }
    }
}
