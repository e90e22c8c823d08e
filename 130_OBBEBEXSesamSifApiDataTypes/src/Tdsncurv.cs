using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Text strings  TDSNCURV
    /// </summary>
    [Serializable()]
    public class Tdsncurv : Textref
    {
        /// <inheritdoc />
        public Tdsncurv(int textRefId, string gsname, string gstext = "") : base(textRefId, gsname, gstext, "TDSNCURV")
        {
        }
    } // class Tdsncurv
}
