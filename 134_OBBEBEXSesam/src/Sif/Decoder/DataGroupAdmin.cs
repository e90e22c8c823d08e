/*
 * Base class holding three views of decoded data group tables: nested lists, a flat list and a
 * name-keyed sorted dictionary. Each stays null until a derived reader assigns it through the
 * protected setters.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.Collections.Generic;
    using SifApi.Core;

    public class DataGroupAdmin : IDataGroupAdmin
    {
        public List<List<IDataGroupTable>> DataGroupTables
        {
            get;
            protected set;
        }

        public List<IDataGroupTable> DataGroupTable
        {
            get;
            protected set;
        }

        public SortedDictionary<string, IDataGroupTable> DataGroupTableSorted
        {
            get;
            protected set;
        }
    }
}
