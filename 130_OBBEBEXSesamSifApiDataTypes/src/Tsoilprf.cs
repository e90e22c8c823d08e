using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Name strings TSOILPRF
    /// </summary>
    [Serializable()]
    public class Tsoilprf : Textref
    {
        /// <summary>
        /// TSOILPRF constructor
        /// </summary>
        /// <param name="textRefId"></param>
        /// <param name="gsname"></param>
        /// <param name="gstext"></param>
        public Tsoilprf(int textRefId, string gsname, string gstext = "") : base(textRefId, gsname, gstext, "TSOILPRF")
        {
        }
    } // class Tsoilprf
}
