using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Administrative processing of pointer tables.
    /// </summary>
    public class PointerTableAdmin : IPointerTableAdmin
    {
        /// <summary>
        /// PointerTables
        /// </summary>
        public List<IPointerTableArray> PointerTableArrays { get; protected set; }

        /// <summary>
        /// PointerTables.
        /// </summary>
        protected List<IPointerTable> PointerTables { get; set; }
    }
}
