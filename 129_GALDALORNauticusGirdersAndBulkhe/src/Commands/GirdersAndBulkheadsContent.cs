/*
 * Bit flags that choose which parts to import; All (3) equals MainStructuralArrangement (1) plus
 * YZGrid (2).
 */
using System;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Commands
{
    [Flags]
    public enum GirdersAndBulkheadsContent
    {
        None = 0,
        MainStructuralArrangement = 1,
        YZGrid = 2,
        All = 3,
    }
}
