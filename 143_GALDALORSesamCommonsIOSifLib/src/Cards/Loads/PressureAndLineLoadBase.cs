namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads
{
    /// <summary>
    /// Shared layout for pressure and line loads: nine header fields, then the values from a start
    /// index each card chooses.
    /// </summary>
    public abstract class PressureAndLineLoadBase : ElementWithLoadBase
    {
        /// <summary>
        /// 0=Real load
        /// 1=Complex load
        /// </summary>
        public int Complx { get; private set; }

        /// <summary>
        /// 1..Ndof
        /// If Complx=0 the load is defined for
        /// the real load component (special case with complex       
        /// normal mode results)
        /// </summary>
        public double[] Iload { get; private set; }

        public int Intno { get; private set; }

        /// <summary>
        ///  Load-direction
        /// 0: local coordinate system
        /// 1: cylindrical coordinate system and global systems based on the contravariant
        /// base and the covariant base (00, 01)
        /// 10: cylindrical coordinate system and local systems based on the contravariant
        /// base and the covariant base (10, 11)
        /// -1: Global field defined by a vector
        /// </summary>
        public int Layer { get; private set; }

        public int Lotyp { get; protected set; }

        public int Ndof { get; private set; }

        /// <summary>
        /// <p>
        /// 1..Ndof
        /// Component in the direction indicated by IDOF (3.1.16)
        /// </p>
        /// Real component
        /// </summary>
        public double[] Rload { get; private set; }

        public int Side { get; protected set; }

        protected double[] GetDataArray(int rloadStartAtIndex)
        {
            // The size is start plus Ndof times 1 or 2; start 9 with 4 complex values gives 17.
            double[] dataArray = new double[rloadStartAtIndex + Rload.Length*(Complx + 1)];

            dataArray[0] = dataArray.Length;
            dataArray[1] = Llc;
            dataArray[2] = Lotyp;
            dataArray[3] = Complx;
            dataArray[4] = Layer;
            dataArray[5] = Elno;
            dataArray[6] = Ndof;
            dataArray[7] = Intno;
            // Field 8 is Side; cards that start values at 9 keep it there.
            dataArray[8] = Side;

            // Complex values are interleaved, so real and imaginary values each step by 2.
            int increment = Complx == 0 ? 1 : 2;
            for (int i = 0; i < Ndof; i++)
                dataArray[rloadStartAtIndex + i*increment] = Rload[i];

            if (Complx == 1)
            {
                for (int i = 0; i < Ndof; i++)
                    dataArray[rloadStartAtIndex + 1 + i*increment] = Iload[i];
            }
            return dataArray;
        }

        /// <summary>
        /// Callers run the base Initialize first so the Llc and Elno setters have a Data array.
        /// </summary>
        protected void Initialize(double[] dataArray, int rloadStartAtIndex)
        {
            Llc = (int) dataArray[1];
            Lotyp = (int) dataArray[2];
            Complx = (int) dataArray[3];
            Layer = (int) dataArray[4];
            Elno = (int) dataArray[5];
            Ndof = (int) dataArray[6];
            Intno = (int) dataArray[7];
            Side = (int) dataArray[8];

            int increment = Complx == 0 ? 1 : 2;

            Rload = new double[Ndof];

            for (int i = 0; i < Ndof; i++)
                Rload[i] = dataArray[rloadStartAtIndex + i*increment];

            // Iload stays null unless Complx is exactly 1.
            if (Complx == 1)
            {
                Iload = new double[Ndof];
                for (int i = 0; i < Ndof; i++)
                    Iload[i] = dataArray[rloadStartAtIndex + 1 + i*increment];
            }
        }
    }
}
