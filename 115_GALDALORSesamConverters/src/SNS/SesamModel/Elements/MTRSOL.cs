/*
 * Value struct holding two integers, ELNO and TRANS2.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Elements
{
    public struct MTRSOL
    {
        public int ELNO;

        public int TRANS2;
    }
}
