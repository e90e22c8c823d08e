/*
 * Declares a deprecated contract pairing an input unit and a display unit of one quantity type.
 */
using System;


namespace GALDALOR.Brix.Units
{
    [Obsolete("IUnitSystem should be used")]
    public interface IUnitProvider<TQuantity> where TQuantity : Quantity, new()
    {
        TQuantity InputUnit { get; set; }
        TQuantity DisplayUnit { get; set; }
    }
}
