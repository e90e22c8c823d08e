using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Name strings TLOAD
    /// </summary>
    [Serializable()]
    public class Tdload : Textref
    {
        /// <inheritdoc />
        public Tdload(int textRefId, string gsname, string gstext = "") : base(textRefId, gsname, gstext, "TDLOAD  ")
        {
        }
    } // class Tdload
}
