namespace GALDALOR.Sesam.Converters.Sesam.Sif.Materials
{

    /// <summary>
    /// MORSSOL
    /// </summary>
    public struct Morssol : IMaterial
    {
        /// <summary>
        /// Gets or sets the MATNO
        /// </summary>
        public int Matno { get; set; }

        /// <summary>
        /// Density
        /// </summary>
        public double RHO;

        /// <summary>
        /// TRANSNO
        /// </summary>
        public int TRANSNO;

        /// <summary>
        /// Alpha 1
        /// </summary>
        public double ALPHA1;

        /// <summary>
        /// Alpha 2
        /// </summary>
        public double ALPHA2;

        /// <summary>
        /// Alpha 3
        /// </summary>
        public double ALPHA3;

        /// <summary>
        /// D11
        /// </summary>
        public double D11;

        /// <summary>
        /// D21
        /// </summary>
        public double D21;

        /// <summary>
        /// D22
        /// </summary>
        public double D22;

        /// <summary>
        /// D31
        /// </summary>
        public double D31;

        /// <summary>
        /// D32
        /// </summary>
        public double D32;

        /// <summary>
        /// D33
        /// </summary>
        public double D33;

        /// <summary>
        /// D41
        /// </summary>
        public double D41;

        /// <summary>
        /// D42
        /// </summary>
        public double D42;

        /// <summary>
        /// D43
        /// </summary>
        public double D43;
        
        /// <summary>
        /// D44
        /// </summary>
        public double D44;

        /// <summary>
        /// D51
        /// </summary>
        public double D51;

        /// <summary>
        /// D52
        /// </summary>
        public double D52;

        /// <summary>
        /// D53
        /// </summary>
        public double D53;

        /// <summary>
        /// D54
        /// </summary>
        public double D54;

        /// <summary>
        /// D55
        /// </summary>
        public double D55;

        /// <summary>
        /// D61
        /// </summary>
        public double D61;

        /// <summary>
        /// D62
        /// </summary>
        public double D62;

        /// <summary>
        /// D63
        /// </summary>
        public double D63;

        /// <summary>
        /// D64
        /// </summary>
        public double D64;

        /// <summary>
        /// D65
        /// </summary>
        public double D65;

        /// <summary>
        /// D66
        /// </summary>
        public double D66;

        /// <summary>
        /// Dampa1
        /// </summary>
        public double DAMP1;

        /// <summary>
        /// Dampa2
        /// </summary>
        public double DAMP2;

        /// <summary>
        /// Dampa3
        /// </summary>
        public double DAMP3;
    }
}
