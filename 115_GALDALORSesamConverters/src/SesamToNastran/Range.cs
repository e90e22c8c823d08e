/*
 * Holds a pair of integer bounds, Start and End, without checking their order.
 */
namespace GALDALOR.Sesam.Converters.SesamToNastran
{
    public class Range
    {
        public int Start { get; set; }
        public int End { get; set; }
    }
}
