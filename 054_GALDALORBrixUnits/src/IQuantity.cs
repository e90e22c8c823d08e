namespace GALDALOR.Brix.Units
{
    /// <summary>
    /// A value measured in a unit; Amount is expressed in the quantity's base unit.
    /// </summary>
    public interface IQuantity
    {
        // ==================================================
        // Math member functions
        // ==================================================

        /// <summary>
        /// gets or sets the amount (this is the domain of the quantity)
        /// </summary>
        double Amount
        {
            // Amount holds the value in base units, so converting to another unit divides by that
            // unit's amount.
            get;
            set;
        }

        /// <summary>
        /// Multiply by a non-quantity amount
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        IQuantity Multiply(double amount);

        /// <summary>
        /// Multiply by another quantity
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        IQuantity Multiply(IQuantity q);

        /// <summary>
        /// Divide by another quantity (increasing its derived unit)
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        IQuantity Divide(IQuantity q);

        /// <summary>
        /// Raise unit to the power of n: example meters^n
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        IQuantity Pow(int n);
    }
}
