/*
 * Node-level BNTEMP record with a DTYPE code, six RTEMP values, and the node, DOF count, case and
 * COMPLX properties, all starting at 0.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Loads
{
    public class BNTEMP : ILoad, ILoadOnNode, ILoadWithComplexNumbers
    {
        public int DTYPE;

        public double RTEMP1;

        public double RTEMP2;

        public double RTEMP3;

        public double RTEMP4;

        public double RTEMP5;

        public double RTEMP6;

        public int LLC { get; set; }

        public int COMPLX { get; set; }

        public int NODENO { get; set; }

        public int NDOF { get; set; }
    }
}
