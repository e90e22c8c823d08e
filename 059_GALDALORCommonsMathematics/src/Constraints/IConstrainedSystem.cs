/*
 * Contract for a system exposing parts, constraints and constraint variables, refreshed from one
 * configuration array.
 */
namespace GALDALOR.Commons.Mathematics.Constraints
{
    public partial interface IConstrainedSystem
    {
        IConstrainedSystemPart[] Parts { get; }
        IConstraint[] Constraints { get; }
        int[] ConstraintVariables { get; }
        void Update(double[] configuration);
    }
}
