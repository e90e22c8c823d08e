using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Card with no fields of its own. It relies entirely on ElementWithLoadBase and the BEWAKIN
    /// name.
    /// </summary>
    [Serializable]
    public class Bewakin : ElementWithLoadBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Bewakin"/> class.
        /// </summary>
        public Bewakin()
            : base("BEWAKIN ")
        {
        }
    }
}
