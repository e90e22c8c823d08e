/*
 * Struct pairing one SCON value with a material number.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Materials
{
    public struct MAXSPR : IMaterial
    {
        public double SCON;

        public int Matno { get; set; }
    }
}
