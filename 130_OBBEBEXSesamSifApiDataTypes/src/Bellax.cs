using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Card with no fields of its own. It relies entirely on ElementWithLoadBase and the BELLAX
    /// name.
    /// </summary>
    [Serializable]
    public class Bellax : ElementWithLoadBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Bellax"/> class.
        /// </summary>
        public Bellax()
            : base("BELLAX  ")
        {
        }
    }
}
