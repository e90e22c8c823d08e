/*
 * Struct with five doubles, YOUNG, POISS, RHO, DAMP and ALPHA, plus a material number.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Materials
{
    public struct Misosel : IMaterial
    {
        public double YOUNG;

        public double POISS;

        public double RHO;

        public double DAMP;

        public double ALPHA;

        public int Matno { get; set; }
    }
}
