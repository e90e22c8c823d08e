/*
 * Decodes every super element's pointer table, then its array of pointers, in two passes, so
 * PointerTables and PointerTableArrays line up by index with the results list. Each Create call
 * seeks on its own, so the second pass does not depend on where the first pass left the stream. An
 * empty results list leaves both lists empty, and calling again replaces them.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using SifApi.Core;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Create in order to read.
    /// </summary>
    public class PointerTableReader : PointerTableAdmin, IPointerTableReader
    {
        /// <summary>
        /// Create.
        /// Triggered when reading.
        /// </summary>
        /// <param name="sinFileStream"></param>
        /// <param name="results"></param>
        /// <param name="nspi"></param>
        public void Create(ref Stream sinFileStream, List<IResultsHeader> results, int nspi)
        {
            PointerTables = new List<IPointerTable>();

            foreach (IResultsHeader result in results)
            {
                var pointerTable = PointerTableFactory.CreateReader();
                pointerTable.Create(ref sinFileStream, result, nspi);
                PointerTables.Add(pointerTable);
            }

            PointerTableArrays = new List<IPointerTableArray>();

            foreach (var pointerTable in PointerTables)
            {
                var pointerTableArray = new PointerTableArray();
                pointerTableArray.Create(ref sinFileStream, pointerTable, nspi);
                PointerTableArrays.Add(pointerTableArray);
            }
        }
    }
}
