/*
 * Value struct holding a load case id, an element id and three double stress values.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public struct ElementStress
    {
        public int LOAD_CASEID;
        public int EID;
        public double NORMAL_X;
        public double NORMAL_Y;
        public double SHERA_XY;
    }
}
