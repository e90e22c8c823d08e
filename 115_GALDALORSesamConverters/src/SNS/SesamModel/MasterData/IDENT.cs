/*
 * Value struct of three doubles: SLEVEL, SELTYP and SELMOD.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.MasterData
{
    public struct IDENT
    {
        public double SLEVEL;
        public double SELTYP;
        public double SELMOD;
    }
}
