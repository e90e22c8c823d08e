/*
 * Pairs an axis label with its distance; the debugger display shows both.
 */
using System.Windows;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    [System.Diagnostics.DebuggerDisplay("Label = {Label}, Distance={Distance}")]
    public class AxisEntry
    {
        public string Label { get; set; }
        public double Distance { get; set; }
    }
}
