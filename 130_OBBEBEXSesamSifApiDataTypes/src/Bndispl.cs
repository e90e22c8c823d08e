using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// SIF-card description:
    /// BNDISPL  c (Node displacement)
    /// 
    /// LLC    NODENO    NDOF    FIX    DISPL  (ILOAD)
    /// </summary>
    [Serializable]
    public class Bndispl : NodeWithLoadCard
    {
        /// <summary>
        /// Card with no fields of its own. All reading and writing comes from NodeWithLoadCard.
        /// </summary>
        public Bndispl()
            : base("BNDISPL ")
        { }
    }
}
