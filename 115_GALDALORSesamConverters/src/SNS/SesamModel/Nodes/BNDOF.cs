/*
 * Value struct of three integers: NODENO, TRANSD and TRANSR.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes
{
    public struct BNDOF
    {
        public int NODENO;
        public int TRANSD;
        public int TRANSR; // Add for rotation
    }
}
