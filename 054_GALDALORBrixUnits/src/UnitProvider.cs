/*
 * Holds a settable input unit and display unit for one quantity type, as the deprecated
 * implementation of the matching provider contract.
 */
using System;
namespace GALDALOR.Brix.Units
{
    [Obsolete("Please change to UnitSystem implementation.")]
    public class UnitProvider<TQuantity> : IUnitProvider<TQuantity> where TQuantity : Quantity, new()
    {
        /// <summary>
        /// Both arguments are stored as given, with no check for null.
        /// </summary>
        public UnitProvider(TQuantity inputUnit, TQuantity displayUnit)
        {
            InputUnit = inputUnit;
            DisplayUnit = displayUnit;
        }
        public TQuantity InputUnit { get; set; }
        public TQuantity DisplayUnit { get; set; }
    }
}
