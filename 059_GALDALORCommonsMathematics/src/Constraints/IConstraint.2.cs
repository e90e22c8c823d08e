namespace GALDALOR.Commons.Mathematics.Constraints
{
    /// <summary>
    /// A constraint on its owning system's configuration; Update refreshes FunctionValue.
    /// </summary>
    public interface IConstraint
    {
        IConstrainedSystem ConstrainedSystem { get; set; }
        void Update(double[] configuration);
        double FunctionValue { get; }
    }
}
