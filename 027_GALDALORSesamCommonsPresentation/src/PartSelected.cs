/*
 * Holds the selected parts as an integer array and has no behaviour of its own.
 */
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class PartSelected
    {
        public int[] SelectedParts { get; set; }
    }
}
