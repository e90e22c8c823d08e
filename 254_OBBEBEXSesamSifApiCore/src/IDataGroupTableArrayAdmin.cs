/*
 * Binds an IDataGroupTable with SetDataGroupTable, then lists its data groups from a SIN stream as
 * ISifCards.
 */
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface IDataGroupTableArrayAdmin
    {
        bool FirstTime { get; }
        void SetDataGroupTable(IDataGroupTable dataGroupTable);
        List<ISifCard> ListOfDataGroups(Stream sinFileStream);
    }
}
