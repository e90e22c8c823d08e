/*
 * Declares a unit system that reports, for each quantity type, the unit used for input and for
 * display, plus their names.
 */
namespace GALDALOR.Brix.Units
{
    using System;

    public interface IUnitSystem
    {
        Quantity GetInputUnit(Type quantityType);
        /// <summary>
        /// Generic overloads require a Quantity subclass with a public parameterless constructor.
        /// </summary>
        TQuantity GetInputUnit<TQuantity>() where TQuantity : Quantity, new();
        Quantity GetDisplayUnit(Type quantityType);
        TQuantity GetDisplayUnit<TQuantity>() where TQuantity : Quantity, new();
        string GetInputUnitName(Type quantityType);
        string GetDisplayUnitName(Type quantityType);
    }
}
