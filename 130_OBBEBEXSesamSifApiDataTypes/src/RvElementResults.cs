namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using OBBEBEX.Sesam.SifApi.Core;

    using System;
    using System.Diagnostics;

    /// <summary>
    /// This data type defines the element results. It is used by RDENFOR, RDSTRAIN,
    /// RDSTRESS, RRF*LSTA and RRF*RSTA.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Ires = {Ires}   Iielno = {Iielno}   Irpalt = {Irpalt}   Idresult = {Idresult}   Icompl = {Icompl}   Nsp = {Nsp}   Lenrec = {Lenrec}")]
    public class RvElementResults : RvPointValuesBase
    {
        /// <summary> Initializes a new instance of the <see cref="RvElementResults"/> class. </summary>
        public RvElementResults(string name)
            : base(name)
        {
            this.Icompl = 0;
            this.Nsp = 0;
            this.Lenrec = 0;
            this.imagTransformedIsNotCreated = true;
            this.realTransformedIsNotCreated = true;
            // The key (-1, -1) marks a result with no Rdpoints link yet.
            this.RdpointsKey = new ComparablePair<int>(-1, -1);
        }

        /// <param name="nsp"> The number of points in the element. </param>
        /// <param name="lenrec"> The length of the RdElementResults Record. </param>
        /// <param name="name"> The name of the DataType. </param>
        public RvElementResults(int nsp, int lenrec, string name)
            : base(name)
        {
            this.Icompl = 0;
            this.Nsp = nsp;
            this.Lenrec = lenrec;
            this.imagTransformedIsNotCreated = true;
            this.realTransformedIsNotCreated = true;
            this.RdpointsKey = new ComparablePair<int>(-1, -1);
        }

        /// <param name="icompl"> The complex flag. </param>
        /// <param name="nsp"> The number of points in the element. </param>
        /// <param name="lenrec"> The length of the RdElementResults Record. </param>
        /// <param name="name"> The name of the DataType. </param>
        public RvElementResults(int icompl, int nsp, int lenrec, string name)
            : base(name)
        {
            this.Icompl = icompl;
            this.Nsp = nsp;
            this.Lenrec = lenrec;
            this.imagTransformedIsNotCreated = true;
            this.realTransformedIsNotCreated = true;
            this.RdpointsKey = new ComparablePair<int>(-1, -1);
        }

        /// <summary> Initializes a new instance of the <see cref="RvElementResults"/> class. </summary>
        public RvElementResults(Rdpoints rdpoints, RdElementResults rdstress, string name, bool complx = false)
            : base(name)
        {
            this.Rdpoints_ = rdpoints;
            this.Nsp = rdpoints.Nrp;
            this.Lenrec = rdstress.NumStrCmp;
            this.Icompl = complx ? 1 : 0;
            this.imagTransformedIsNotCreated = true;
            this.realTransformedIsNotCreated = true;
            // The key is taken from the Rdpoints card, not from data.
            this.RdpointsKey = new ComparablePair<int>(this.Rdpoints_.Iielno, this.Rdpoints_.Irpalt);
        }

        /// <summary> Initializes a new instance of the <see cref="RvElementResults"/> class. </summary>
        public RvElementResults(double[] dataArray, string name)
            : base(name)
        {
            // Reads only the 5 header slots; Nsp and Lenrec stay unset and no values are filled.
            this.Nfield = (int)dataArray[0];
            this.Ires = (int)dataArray[1];
            this.Iielno = (int)dataArray[2];
            this.Irpalt = (int)dataArray[3];
            this.Idresult = (int)dataArray[4];
            this.RdpointsKey = new ComparablePair<int>(this.Iielno, this.Irpalt);
        }

        /// <param name="complex"> The complex flag. </param>
        /// <param name="dataArray"> The Sif data bulk for a Rvstress card. </param>
        /// <param name="rdpoints"> The rdpoints. </param>
        /// <param name="rdielcor"> The rdielcor. </param>
        /// <param name="rdElementResults"> The rdElementResults. </param>
        /// <param name="name"> The name of the DataType. </param>
        public RvElementResults(bool complex, double[] dataArray, Rdpoints rdpoints, Rdielcor rdielcor, RdElementResults rdElementResults, string name)
            : base(name)
        {
            this.Rdpoints_ = rdpoints;
            this.Rdielcor_ = rdielcor;
            this.RdElementResults_ = rdElementResults;
            this.Nsp = rdpoints.Nrp;
            this.Lenrec = rdElementResults.NumStrCmp;
            this.Icompl = complex ? 1 : 0;
            this.imagTransformedIsNotCreated = true;
            this.realTransformedIsNotCreated = true;
            // Nsp, Lenrec and Icompl must be set before Initialize, because its length check uses
            // them.
            this.Initialize(dataArray);
            // The key is built after Initialize so it uses the element and point values just read.
            this.RdpointsKey = new ComparablePair<int>(this.Iielno, this.Irpalt);
        }

        /// <summary> Gets the Rdpoints. </summary>
        public Rdpoints Rdpoints_ { get; }

        /// <summary> Gets the Rdielcor. </summary>
        public Rdielcor Rdielcor_ { get; }

        /// <returns> The Rdpcomps_. </returns>
        public RdElementResults RdElementResults_ { get; }

        /// <summary> Gets the Rdpoints Key - Iielno, Irpalt. </summary>
        public ComparablePair<int> RdpointsKey { get; }

        /// <param name="complex"> The complex flag. </param>
        /// <param name="nsp"> The number of points in the element. </param>
        /// <param name="lenrec"> The length of the RdElementResults Record. </param>
        /// <param name="dataArray"> The Sif data bulk for a Rvstress card. </param>
        /// <param name="name"> The name of the DataType. </param>
        public RvElementResults(bool complex, int nsp, int lenrec, double[] dataArray, string name)
            : base(name)
        {
            this.Icompl = complex ? 1 : 0;
            this.Nsp = nsp;
            this.Lenrec = lenrec;
            this.imagTransformedIsNotCreated = true;
            this.realTransformedIsNotCreated = true;
            // Initialize depends on the counts set just above, so this order must be kept.
            this.Initialize(dataArray);
            this.RdpointsKey = new ComparablePair<int>(this.Iielno, this.Irpalt);
        }

        /// <inheritdoc/>
        public sealed override void Initialize(double[] dataArray)
        {
            this.Nfield = (int)dataArray[0];
            this.Ires = (int)dataArray[1];
            this.Iielno = (int)dataArray[2];
            this.Irpalt = (int)dataArray[3];
            // Header is 5 slots: field count, Ires, Iielno, Irpalt and Idresult.
            this.Idresult = (int)dataArray[4];

            // we must have a minimum of ==> '5 + NSP * LENREC * (ICOMPL + 1)' values, otherwise we can't continue with valid data for this card.
            if (this.Nfield < 5 + (this.Nsp * this.Lenrec * (this.Icompl + 1)))
            {
                throw new InvalidOperationException("RvElementResults.Initialize -- Invalid data -- Element results are not complete.");
            }

            this.FillRealAndComplex(dataArray);
        }
    }
}
