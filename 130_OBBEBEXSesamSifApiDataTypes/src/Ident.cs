namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    [Serializable]
    public class Ident : Card
    {
        #region Constructors

        /// <summary>
        /// Name is padded to eight characters, the fixed card name width.
        /// </summary>
        public Ident() : base("IDENT   ")
        {
            // Defaults describe a static file whose model holds materials, elements and geometry.
            Seltyp = 1; // static SIF
            Slevel = 1; // level is materials, elements and geometry
            Selmod = 3; // model contains global Cartesian coordinates _and_
            // either material and geometry numbers or directly
            // material constants ang geometry parameter items
        }

        /// <summary>
        /// </summary>
        /// <param name="dataArray">Header data for an ident card.</param>
        /// <param name="isSifFormattedData">True if the data array is sif data. False if the data array is from a load format file (lf)</param>
        public Ident(double[] dataArray, bool isSifFormattedData = true)
            : base("IDENT   ")
        {
            if (isSifFormattedData)
            {
                InitializeSif(dataArray);
            }
            else
            {
                Initialize(dataArray);
            }
        }

        #endregion

        #region IIdent Implementation

        public int Selmod { get; private set; }

        public int Seltyp { get; private set; }

        public int Slevel { get; private set; }
        #endregion


        #region Public methods


        /// <summary>
        /// Load format starts with the field count, 4, followed by the three values.
        /// </summary>
        public override double[] GetLfData() => new[] { 4d, Slevel, Seltyp, Selmod };


        /// <summary>
        /// SIF format omits the count, so the same values start at index 0.
        /// </summary>
        public override double[] GetSifDataArray() => new double[] { Slevel, Seltyp, Selmod };


        /// <summary>
        /// Load-format arrays carry the count in index 0, so values start at index 1.
        /// </summary>
        public sealed override void Initialize(double[] dataArray)
        {
            Slevel = (int)dataArray[1];
            Seltyp = (int)dataArray[2];
            Selmod = (int)dataArray[3];
        }

        public sealed override void InitializeSif(double[] dataArray)
        {
            Slevel = (int)dataArray[0];
            Seltyp = (int)dataArray[1];
            Selmod = (int)dataArray[2];
        }
        #endregion

    }
}
