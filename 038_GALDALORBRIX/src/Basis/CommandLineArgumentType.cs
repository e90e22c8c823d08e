/*
 * Combinable bit flags that set how often a command-line argument may appear.
 */
using System;

namespace GALDALOR.BRIX.Basis
{
    [Flags]
    public enum CommandLineArgumentType
    {
        Required    = 0x01,
        Unique      = 0x02,
        Multiple    = 0x04,

        /// <summary>
        /// Zero, so it sets no flag bit.
        /// </summary>
        AtMostOnce  = 0x00,
        LastOccurenceWins = Multiple,
        MultipleUnique = Unique | Multiple,
    }

}
