/*
 * Struct holding 16 doubles and a material number. Six of the doubles are D values named as the
 * lower triangle of a 3 by 3 matrix (D11 to D33); the others are Q, PS, DAMP, ALPHA and RHO
 * values.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Materials
{
    public struct MORSMEL : IMaterial
    {
        public double Q1;

        public double Q2;

        public double Q3;

        public double RHO;

        public double D11;

        public double D21;

        public double D22;

        public double D31;

        public double D32;

        public double D33;

        public double PS1;

        public double PS2;

        public double DAMP1;

        public double DAMP2;

        public double ALPHA1;

        public double ALPHA2;

        public int Matno { get; set; }
    }
}
