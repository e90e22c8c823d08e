using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Card with no fields of its own. It relies entirely on ElementWithLoadBase and the BEISTE
    /// name.
    /// </summary>
    [Serializable]
    public class Beiste : ElementWithLoadBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Beiste"/> class.
        /// </summary>
        public Beiste()
            : base("BEISTE  ")
        {
        }
    }
}
