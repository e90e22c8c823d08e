/*
 * Struct holding 28 doubles, an integer TRANSNO and the material number. The doubles are RHO,
 * three DAMP and three ALPHA values, and 21 D values named as the lower triangle of a 6 by 6
 * matrix, where row i holds Di1 to Dii, from D11 up to D66. All fields are 0 in a new default
 * value.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Materials
{
    public struct MORSSOL : IMaterial
    {
        public double RHO;

        public double D11;

        public double D21;

        public double D22;

        public double D31;

        public double D32;

        public double D33;

        public double D41;

        public double D42;

        public double D43;

        public double D44;

        public double D51;

        public double D52;

        public double D53;

        public double D54;

        public double D55;

        public double D61;

        public double D62;

        public double D63;

        public double D64;

        public double D65;

        public double D66;

        public double DAMP1;

        public double DAMP2;

        public double DAMP3;

        public double ALPHA1;

        public double ALPHA2;

        public double ALPHA3;

        public int TRANSNO;

        public int Matno { get; set; }
    }
}
