/*
 * Value struct of an integer ELNO and a double OANG.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Elements
{
    public struct MTRMEL
    {
        public int ELNO;
        public double OANG;
    }
}
