/*
 * Struct with a DOF count and a Kij matrix, which is null in a default value.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Materials
{
    public struct MGSPRNG : IMaterial
    {
        public int NDOF;

        public double[,] Kij;

        public int Matno { get; set; }
    }
}
