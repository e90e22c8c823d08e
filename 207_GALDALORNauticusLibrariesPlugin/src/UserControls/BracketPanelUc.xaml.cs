/*
 * Bit flags for bracket shape options; each is a distinct power of two, so values combine.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    [Flags]
    internal enum BracketCombinations
    {
        Straight = 1,
        Curved = 2,
        KeyToe = 4,
        HeelStraight = 8,
        HeelKey = 16
    }
}
