namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    [Serializable]
    public class Iend : Card
    {
        #region Constructors

        /// <summary>
        /// Cont stays 0 until initialised from data.
        /// </summary>
        public Iend() : base("IEND    ")
        {

        }

        /// <summary>
        /// </summary>
        /// <param name="dataArray">Header data for an iend card.</param>
        /// <param name="isSifFormattedData">True if the data array is sif data. False if the data array is from a load format file (lf)</param>
        public Iend(double[] dataArray, bool isSifFormattedData = true)
            : this()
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
        public int Cont
        {
            get;
            private set;
        }

        /// <summary>
        /// Five fields: the count, Cont and three zero fills; the SIF array drops the count.
        /// </summary>
        public override double[] GetLfData() => new[] { 5d, Cont, 0d, 0d, 0d };

        public override double[] GetSifDataArray() => new[] { Cont, 0d, 0d, 0d };

        #region Methods

        /// <summary>
        /// Index 0 holds the field count in load format, so Cont is read from index 1.
        /// </summary>
        public sealed override void Initialize(double[] dataArray)
        {
            Cont = (int)dataArray[1];
        }

        public sealed override void InitializeSif(double[] dataArray)
        {
            Cont = (int)dataArray[0];
        }
        #endregion
    }
}
