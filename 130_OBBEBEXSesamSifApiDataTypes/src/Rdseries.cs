namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    /// <summary> RDSERIES defines input data for the result types RRRESUL RRRSTAT RSDESUL. </summary>
    [Serializable]
    public class Rdseries : Card
    {
        /// <summary> Initializes a new instance of the <see cref="Rdseries"/> class. </summary>
        public Rdseries()
            : base("RDSERIES")
        {
        }

        /// <summary> Gets the Maximum absolute value specification. </summary>
        public int Absmax { get; protected set; }

        /// <summary> Gets the Minimum absolute value specification. </summary>
        public int Absmin { get; protected set; }

        /// <summary> Gets the Component. </summary>
        public int Icomp { get; protected set; }

        /// <summary> Gets or sets the Reference to RVABSCIS. </summary>
        [OutputRef(typeof(Rvabscis))]
        public int Idlsta { get; set; }

        /// <summary> Gets or sets the Reference to RVORDINA. </summary>
        [OutputRef(typeof(Rvordina))]
        public int Idlsto { get; set; }

        /// <summary> Gets the Data serie identifier. </summary>
        public int Idnum { get; protected set; }

        /// <summary>
        /// Gets or sets the Element number or global node number to pick
        /// out element/node result for absissa - or ordinate value
        /// if Ityabs/Ityord=5. Note that the element/node number
        /// specified here is just an identifier not a reference -
        /// always specify IDREF for an already existing element
        /// /node (with corresponding element/node number).
        /// </summary>
        [OutputRef(typeof(Gelmnt1))]
        [OutputRef(typeof(Gnode))]

        public int Idref { get; set; }

        /// <summary> Gets or sets the Reference to the Result Data Series Identifier. </summary>
        [InputRef]
        public int Idseri { get; set; }
        
        /// <summary> Gets the Series specification. </summary>
        /// <value> Type of values assigned to absissa values. </value>
        public RefIdentNum Ityabs { get; protected set; }

        /// <summary> Gets the Type of values assigned to ordinate values. </summary>
        /// <value> Type of values assigned to ordinate values. </value>
        public TypesOfValuesForOrdinate Ityord { get; protected set; }

        /// <summary> Gets the Identifier of result within response - used when IDNUM is specified BETWEEN 1 AND 80000. </summary>
        /// <value> Identifier of result within response - used when IDNUM is specified BETWEEN 1 AND 80000. </value>
        public int Ityori { get; protected set; }

        /// <summary> Gets or sets the Reference to RDRESREF - Response to be included in data serie. </summary>
        [OutputRef(typeof(Rdresref))]
        public int Ires { get; set; }

        /// <summary> Gets the Length of data serie. </summary>
        public int Lenser { get; protected set; }

        /// <inheritdoc/>
        public override double[] GetLfData()
        {
            // Fixed layout of 14 slots: 0 holds the field count, 1 to 13 the properties in card
            // order. Nfield must be at least 14, or a slot write throws IndexOutOfRangeException.
            var sifArray = new double[this.Nfield];
            sifArray[0] = this.Nfield;
            sifArray[1] = this.Idseri;
            sifArray[2] = this.Ires;
            sifArray[3] = this.Ityori;
            sifArray[4] = this.Idref;
            sifArray[5] = this.Idnum;
            // The enums are written as their underlying int, so a value outside the defined
            // members still round-trips unchanged.
            sifArray[6] = (int)this.Ityabs;
            sifArray[7] = (int)this.Ityord;
            sifArray[8] = this.Icomp;
            sifArray[9] = this.Absmin;
            sifArray[10] = this.Absmax;
            sifArray[11] = this.Lenser;
            sifArray[12] = this.Idlsta;
            sifArray[13] = this.Idlsto;
            return sifArray;
        }

        /// <inheritdoc/>
        public override double[] GetSifDataArray()
        {
            // This card only supports the Lf layout; callers must use GetLfData and Initialize.
            throw new NotImplementedException("Rdseries.GetSifDataArray()");
        }

        /// <inheritdoc/>
        public override void Initialize(double[] dataArray)
        {
            // Reads the same 14 slots GetLfData writes, so the two must change together. Each
            // double is truncated toward zero by the cast, so 3.9 becomes 3.
            this.Nfield = (int)dataArray[0];
            this.Idseri = (int)dataArray[1];
            this.Ires = (int)dataArray[2];
            this.Ityori = (int)dataArray[3];
            this.Idref = (int)dataArray[4];
            this.Idnum = (int)dataArray[5];
            // Casting an int to an enum never validates it, so an undefined code is stored as is.
            this.Ityabs = (RefIdentNum)(int)dataArray[6];
            this.Ityord = (TypesOfValuesForOrdinate)(int)dataArray[7];
            this.Icomp = (int)dataArray[8];
            this.Absmin = (int)dataArray[9];
            this.Absmax = (int)dataArray[10];
            this.Lenser = (int)dataArray[11];
            this.Idlsta = (int)dataArray[12];
            this.Idlsto = (int)dataArray[13];
        }

        /// <inheritdoc/>
        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("Rdseries.InitializeSif()");
        }
    }
}
