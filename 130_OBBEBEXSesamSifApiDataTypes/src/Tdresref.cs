using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Text reference to result cases TRESULT
    /// </summary>
    [Serializable()]
    public class Tdresref : Textref
    {
        /// <inheritdoc />
        public Tdresref(int textRefId, string gsname, string gstext = "") : base(textRefId, gsname, gstext, "TDRESREF")
        {
        }
    } // class Tdresref
}
