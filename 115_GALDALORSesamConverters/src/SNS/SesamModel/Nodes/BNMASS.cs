/*
 * Value struct of a NODENO, an NDOF and six doubles, MASS1 to MASS6.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes
{
    public struct BNMASS
    {
        public int NODENO;
        public int NDOF;
        public double MASS1;
        public double MASS2;
        public double MASS3;
        public double MASS4;
        public double MASS5;
        public double MASS6;
    }
}
