namespace GALDALOR.Commons.Mathematics.Constraints
{
    /// <summary>
    /// A constraint on its owning system's configuration; Update refreshes FunctionValue.
    /// A constraint reports the current value of its function through FunctionValue.
    /// </summary>
    public interface IConstraint
    {
        IConstrainedSystem ConstrainedSystem { get; set; }
        double FunctionValue { get; }
        void Update(double[] configuration);
    }
}
