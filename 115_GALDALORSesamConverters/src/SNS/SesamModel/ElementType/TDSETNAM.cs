/*
 * Value struct with NFIELD, ISREF, CODNAM, CODTXT and SETNAME fields of a TDSETNAM record.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.ElementType
{
    public struct TDSETNAM
    {
        public int NFIELD;
        public int ISREF;
        public double CODNAM;
        public double CODTXT;
        public string SETNAME;
    }
}
