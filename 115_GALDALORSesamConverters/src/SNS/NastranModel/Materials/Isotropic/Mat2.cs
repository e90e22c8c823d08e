namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic
{
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Material definition to specify linear and nonlinear properties for two-dimensional elements.
    /// </summary>
    public class Mat2 : INastranCard
    {
        /// <summary>
        /// Material identification number. (Integer > 0)
        /// </summary>
        public int MID;
        /// <summary>
        /// Constitutive coefficients relating the stress tensor to the strian tensor.
        /// </summary>
        public List<double> Gij;
        /// <summary>
        /// Material mass density. (Real)
        /// </summary>
        public double RHO;
        /// <summary>
        /// Thermal expansion coefficients.
        /// </summary>
        public double A1, A2, A3;
        /// <summary>
        /// Reference temperature for the calculation of thermal loads. (Real)
        /// </summary>
        public double TREF;
        /// <summary>
        /// Damping coefficient.
        /// </summary>
        public double GE;
        /// <summary>
        /// Stress limits for tension, compression, and shear.
        /// </summary>
        public double ST, SC, SS;
        /// <summary>
        /// Material coordinate system identification number. (Integer > 0, Default = 0)
        /// </summary>
        public int MCSID;

        #region INastranCard Members

        /// <summary>
        /// Initializes a new instance of the <see cref="Mat2"/> class.
        /// </summary>
        public Mat2()
        {
            this.Gij = new List<double>();
        }
        
        /// <summary>
        /// Gets the name of the card.
        /// </summary>
        public string Name { get { return "MAT2"; } }
        /// <summary>
        /// Gets the description of the card.
        /// </summary>
        public string Description { get { return "Shell Element Anisotropic Material Property Definition"; } }

        /// <summary>
        /// Expects at least 17 entries: MID, six Gij coefficients, RHO, A1-A3, TREF, GE, ST, SC,
        /// SS, MCSID. Each entry must already be boxed as the exact type, because unboxing an int
        /// as double (or the reverse) throws InvalidCastException.
        /// </summary>
        public void Initialize(object[] data)
        {
            // Gij is replaced instead of cleared, so calling Initialize twice never yields twelve
            // coefficients.
            this.Gij = new List<double>();
            this.MID = (int)data[0];
            // Indices 1 to 6 give exactly six Gij values, so RHO starts at index 7.
            for (int i = 1; i < 7; i++)
            {
                this.Gij.Add((double)data[i]);
            }
            this.RHO = (double)data[7];
            this.A1 = (double)data[8];
            this.A2 = (double)data[9];
            this.A3 = (double)data[10];
            this.TREF = (double)data[11];
            this.GE = (double)data[12];
            this.ST = (double)data[13];
            this.SC = (double)data[14];
            this.SS = (double)data[15];
            this.MCSID = (int)data[16];
        }
        
        public IList<ICardField> GetFields()
        {
            List<ICardField> fields = new List<ICardField>();
            fields.Add(new IntField(this.MID));
            // Cast is needed because AddRange on a List<ICardField> will not take a sequence of
            // DoubleField under .NET 4.0 covariance rules for this call site.
            fields.AddRange(this.Gij.Select(element => new DoubleField(element)).Cast<ICardField>());
            fields.Add(new DoubleField(this.RHO));
            fields.Add(new DoubleField(this.A1));
            fields.Add(new DoubleField(this.A2));
            fields.Add(new DoubleField(this.A3));
            fields.Add(new DoubleField(this.TREF));
            fields.Add(new DoubleField(this.GE));
            fields.Add(new DoubleField(this.ST));
            fields.Add(new DoubleField(this.SC));
            fields.Add(new DoubleField(this.SS));
            // Output order mirrors the input order of Initialize, so a card filled and written
            // back keeps every field in its position.
            fields.Add(new IntField(this.MCSID));
            return fields;
        }
        #endregion
    }
}
