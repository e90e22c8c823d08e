namespace GALDALOR.NMCP.Common.MVVM
{
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Unit;

    /// <summary>
    /// Chart serie.
    /// </summary>
    public class Serie
    {
        /// <summary>
        /// Chart serie name.
        /// </summary>
        public string SerieName { get; set; }

        /// <summary>
        /// A new series is drawn two units wide unless a caller changes it.
        /// </summary>
        private short _lineWidth = 2;

        /// <summary>
        /// Chart serie X values.
        /// </summary>
        public Quantity[] X { get; set; }

        /// <summary>
        /// Chart serie Y values.
        /// </summary>
        public Quantity[] Y { get; set; }

        /// <summary>
        /// Gets or sets chart serie line width.
        /// </summary>
        public short LineWidth
        {
            get
            {
                return _lineWidth;
            }

            set
            {
                this._lineWidth = value;
            }
        }
    }
}
