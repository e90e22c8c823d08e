using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Card with no fields of its own. It relies entirely on ElementWithLoadBase and the BEUVLO
    /// name.
    /// </summary>
    [Serializable]
    public class Beuvlo : ElementWithLoadBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Beuvlo"/> class.
        /// </summary>
        public Beuvlo()
            : base("BEUVLO  ")
        {
        }
    }
}
