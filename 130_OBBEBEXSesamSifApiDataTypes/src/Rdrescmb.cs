using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    //
    // $RESCMB - defines combination of results
    //

    /// <summary>
    /// RDRESCMB  Definition of results case combination
    /// </summary>
    [Serializable]
    public class Rdrescmb : RCombinationCard
    {
        public Rdrescmb()
            : base("RDRESCMB")
        {
        }

        /// <summary>
        /// Result case combination indices 
        /// </summary>
        public int[] Iress
        {
            // Reads the combination indices held by the base card.
            get { return Id; }
        }

        /// <summary>
        /// Number of result cases in combination 
        /// </summary>
        public int Nres
        {
            get { return Num; }
        }
    }
}
