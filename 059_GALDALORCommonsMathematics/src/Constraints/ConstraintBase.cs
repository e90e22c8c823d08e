/*
 * Derived constraints implement Update and set FunctionValue through the protected setter.
 */
namespace GALDALOR.Commons.Mathematics.Constraints
{
    public abstract class ConstraintBase : IConstraint
    {
        public IConstrainedSystem ConstrainedSystem { get; set; }
        public double FunctionValue { get; protected set; }

        public abstract void Update(double[] configuration);
    }
}
