namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System;

    /// <summary>
    /// Sesam Result "RSUM....". The use of CSUM cards in load and response
    /// combinations will cause summation of data given on RSUM... cards. Cards are
    /// used during restart runs.
    /// </summary>
    [Serializable]
    public class Rsumreac : Rsum
    {
        /// <summary> Initializes a new instance of the <see cref="Rsumreac"/> class. </summary>
        public Rsumreac()
            : base("RSUMREAC")
        {
            // Defaults to real data (0).
            this.Icompl = 0;
        }

        /// <param name="icompl"> The complex flag.
        /// RCVCOMC card: = 0 for REAL, =1 for COMPLX part of structure.
        /// RCVSEP card with XTYPE= REAL: =0, XTYPE= COMPLX: =1, X&amp;Y with COMBI: = 2
        /// RADCYCLE/RSEAEVA: =2. </param>
        public Rsumreac(int icompl)
            : base("RSUMREAC")
        {
            this.Icompl = icompl;
        }
    }
}
