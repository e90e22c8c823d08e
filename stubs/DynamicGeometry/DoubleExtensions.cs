// Stand-in for the DynamicGeometry figure library: its comparison of two numbers within the library's precision.
namespace DynamicGeometry
{
    public static class DoubleExtensions
    {
        /// <summary>Whether the two numbers are the same within Math.Epsilon.</summary>
        public static bool EqualsWithPrecision(this double a, double b) => System.Math.Abs(a - b) < Math.Epsilon;
    }
}
