/*
 * Coordinate record for a node that copies X, Y and Z in from a Point3D and rebuilds one in
 * GetPoint3D.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes
{
    using GALDALOR.Commons.Geometry;

    public class GCOORD
    {
        public int NODENO;

        public double XCOORD;

        public double YCOORD;

        public double ZCOORD;

        public GCOORD(int nodeno, Point3D coordinates)
        {
            this.NODENO = nodeno;
            this.XCOORD = coordinates.X;
            this.YCOORD = coordinates.Y;
            this.ZCOORD = coordinates.Z;
        }

        public GCOORD()
        {
        }

        /// <summary>
        /// Creates a new Point3D from the current fields on each call, so edits to the fields show
        /// up in the next result.
        /// </summary>
        public Point3D GetPoint3D()
        {
            return new Point3D(this.XCOORD, this.YCOORD, this.ZCOORD);
        }
    }
}
