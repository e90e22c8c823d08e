/*
 * Holds a mutable U and V pair; the parameterless constructor leaves both at zero for later
 * assignment.
 */
namespace GALDALOR.Commons.RefGeometry
{
    public class PointUV
    {
        public double U { get; set; }
        public double V { get; set; }

        #region Constructors

        public PointUV()
        {
        }

        public PointUV(double u, double v)
        {
            U = u;
            V = v;
        }

        #endregion
    }
}
