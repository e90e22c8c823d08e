/*
 * Plain record pairing a load identifier LID with a NAME.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel
{
    public class TDLOAD
    {
        public int LID;
        public string NAME;
    }
}
