using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Keeps the list of data group tables used by the DataGroupReader.
    /// </summary>
    public interface IDataGroupAdmin
    {
        /// <summary>
        /// Groups of tables. DataGroupTableSorted gives access to the same tables by name.
        /// </summary>
        List<List<IDataGroupTable>> DataGroupTables { get; }
        SortedDictionary<string, IDataGroupTable> DataGroupTableSorted { get; }
    }
}
