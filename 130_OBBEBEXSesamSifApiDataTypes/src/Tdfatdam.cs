using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Name strings TFATDAM
    /// </summary>
    [Serializable()]
    public class Tdfatdam : Textref
    {
        /// <inheritdoc />
        public Tdfatdam() : base(-1, "", "", "TDFATDAM")
        {
        }

        /// <inheritdoc />
        public Tdfatdam(int textRefId, string gsname, string gstext = "") : base(textRefId, gsname, gstext, "TDFATDAM")
        {
        }
    } // class Tdfatdam
}
