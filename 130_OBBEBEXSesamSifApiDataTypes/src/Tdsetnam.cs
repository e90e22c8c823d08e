using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// TSETNAM strings
    /// </summary>
    [Serializable()]
    public class Tdsetnam : Textref
    {
        /// <inheritdoc />
        public Tdsetnam(int textRefId, string gsname, string gstext = "") : base(textRefId, gsname, gstext, "TDSETNAM")
        {
        }
    } // class Tdsetnam
}
