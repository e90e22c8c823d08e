namespace GALDALOR.Commons.Mathematics.Constraints
{
    /// <summary>
    /// A system built from parts whose variables share one global configuration vector, limited by
    /// constraints.
    /// </summary>
    public interface IConstrainedSystem
    {
        IConstrainedSystemPart[] Parts { get; }
        IConstraint[] Constraints { get; }
        int[] ConstraintVariables { get; }
        double[] Configuration { get; }
        void Update(double[] configuration);
        double FunctionValue { get; }
    }
}
