using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Card with no fields of its own. It relies entirely on ElementWithLoadBase and the BEWALO1
    /// name.
    /// </summary>
    [Serializable]
    public class Bewalo1 : ElementWithLoadBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Bewalo1"/> class.
        /// </summary>
        public Bewalo1()
            : base("BEWALO1 ")
        {
        }
    }
}
