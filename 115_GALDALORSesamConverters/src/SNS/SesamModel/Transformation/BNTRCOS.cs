/*
 * Value struct of a TRANSNO and nine doubles, C11 to C33, declared column by column: C11, C21 and
 * C31 first, then C12, and so on.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Transformation
{
    public struct BNTRCOS
    {
        public int TRANSNO; 

        public double C11;
        public double C21;
        public double C31;

        public double C12;
        public double C22;
        public double C32;

        public double C13;
        public double C23;
        public double C33;
    }
}
