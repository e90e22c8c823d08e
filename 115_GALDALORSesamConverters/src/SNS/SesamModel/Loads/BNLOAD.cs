/*
 * Node load record holding two sets of six doubles, RLOAD1 to RLOAD6 and ILOAD1 to ILOAD6,
 * together with LOTYP and the node, DOF count, case and COMPLX properties its three interfaces
 * require. It has only the default constructor, so every value starts at 0.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Loads
{
    public class BNLOAD : ILoad, ILoadOnNode, ILoadWithComplexNumbers
    {
        public int LOTYP;

        public double RLOAD1;

        public double RLOAD2;

        public double RLOAD3;

        public double RLOAD4;

        public double RLOAD5;

        public double RLOAD6;

        public double ILOAD1;

        public double ILOAD2;

        public double ILOAD3;

        public double ILOAD4;

        public double ILOAD5;

        public double ILOAD6;

        public int LLC { get; set; }

        public int COMPLX { get; set; }

        public int NODENO { get; set; }

        public int NDOF { get; set; }
    }
}
