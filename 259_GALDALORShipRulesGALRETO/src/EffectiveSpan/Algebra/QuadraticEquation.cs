/*
 * Finds the real roots of a x² + b x + c = 0 and returns them as a list that is empty or holds one
 * or two values, with the linear case handled when a is zero.
 */
namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan.Algebra
{
    public class QuadraticEquation
    {
        public static List<double> Solve(double a, double b, double c)
        {
            if (a == 0 && b == 0)
            {
                return new List<double>();
            }

            if (a == 0)
            {
                return new List<double>() { -c / b };
            }
            var discriminant = (b * b) - (4 * a * c);
            if (discriminant < 0)
            {
                return new List<double>();
            }
            // A non-negative discriminant no larger than double.Epsilon counts as one double root.
            // Otherwise two roots come back with the + root first, e.g. Solve(1,-3,2) gives 2 then
            // 1.
            if (discriminant <= double.Epsilon)
            {
                return new List<double> { -b / (2 * a) };
            }
            var sqrtDisc = Math.Sqrt(discriminant);
            return new List<double>() { (-b + sqrtDisc) / (2 * a), (-b - sqrtDisc) / (2 * a) };
        }
    }
}
