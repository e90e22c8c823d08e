/*
 * Value struct holding a double ELNO, a TEXTS string and an integer.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.MasterData
{
    public struct TEXT
    {
        public double ELNO;
        
        public string TEXTS;

        public int YiedlStress;

    }
}
