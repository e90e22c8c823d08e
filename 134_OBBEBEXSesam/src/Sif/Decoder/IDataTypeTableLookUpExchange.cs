/*
 * Exposes integer increment lists for a table's first, second and third indexes.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    internal interface IDataTypeTableLookUpExchange
    {
        List<int> FirstIndexIncrements { get; }
        List<int> SecndIndexIncrements { get; }
        List<int> ThirdIndexIncrements { get; }
    }
}
