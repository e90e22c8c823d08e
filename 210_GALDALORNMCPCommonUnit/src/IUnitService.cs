using System;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// This interface gives services to manipulate the Unit Service - constructs units, register unit, get unit 
    /// relative to quantity and so on. 
    /// We are using this interface to bootstraps the units in NMCP Software.
    /// </summary>
    public interface IUnitService
    {
        /// <summary>
        /// Gets the unit corresponding to the specified quantity.
        /// </summary>
        /// <param name="type">The type of the quantity.</param>
        /// <returns>The unit corresponding to the specified quantity: Length, Mass, etc</returns>
        Quantity GetUnit(Type type);

        /// <summary>
        /// Gets the unit corresponding to the specified quantity.
        /// </summary>
        /// <typeparam name="T">The type of the quantity.</typeparam>
        /// <returns>The unit corresponding to the specified quantity: Length, Mass, etc</returns>
        T GetUnit<T>() where T : Quantity;

        /// <summary>
        /// Uses the specified quantity to find its units and convert its amount value to the 
        /// specified desired units.
        /// </summary>
        /// <param name="quantity">The quanity.</param>
        /// <returns>The amount of the quantity if found; null otherwise.</returns>
        /// <example>
        /// <code>By example, if inches is the specified desired units, meters is the units found by the service 
        /// and 1 m is the amount of the the quantity then the return will 39.3 </code>
        /// </example>
        double? GetDisplayUnitAmount(Quantity quantity);

        /// <summary>
        /// Uses the specified quantity to find its units and convert its amount value to the 
        /// specified desired units.
        /// </summary>
        /// <param name="quantity">The quanity.</param>
        /// <returns>The amount of the quantity</returns>
        /// <example>
        /// <code>By example, if inches is the specified desired units, meters is the units found by the service 
        /// and 1 m is the amount of the the quantity then the return will 39.3 </code>
        /// </example>
        double GetDisplayUnitAmount2(Quantity quantity);

        /// <summary>
        /// Gets the name of the unit corresponding to the specified quantity.
        /// </summary>
        /// <param name="type">The type of the quantity.</param>
        /// <returns>The name of the unit corresponding to the specified quantity if found; null otherwise.</returns>
        string GetUnitName(Type type);

        /// <summary>
        /// Gets the name of the unit corresponding to the specified quantity.
        /// </summary>
        /// <typeparam name="T">The type of the quantity.</typeparam>
        /// <returns>The name of the unit corresponding to the specified quantity: Length, Mass, etc</returns>
        string GetUnitName<T>() where T : Quantity;

        /// <summary>
        /// Gets the full unit name for the specified quantity.
        /// </summary>
        /// <param name="quantity">The quantity.</param>
        /// <returns>The full unit name for the specified quantity. Returns null if not found.</returns>
        /// <example>
        /// <code>By example: [Q] => [field name] [unit1 name]-[unit2 name]</code>
        /// </example>
        string GetFullUnitName(Quantity quantity);

        /// <summary>
        /// Gets the full unit name for the specified quantity using the specified string format.
        /// </summary>
        /// <param name="quantity">The quantity.</param>
        /// <param name="stringFormat">Format of the string.</param>
        /// <returns>The full unit name for the specified quantity using the specified string format. Returns null if not found.</returns>
        /// <example>
        /// <code>
        /// By example: Suppose that the stringFormat is "Q [field name] U1 ([field name] U2)"
        /// then the Quantity.ToString() is "[input value] [field name] [unit1 name]-[unit2 name]"
        /// </code>
        /// </example>
        string GetFullUnitName(Quantity quantity, string stringFormat);

        /// <summary>
        /// Registers the desired unit for the specified type using its unit name as its key.
        /// </summary>
        /// <typeparam name="T">The type of units to register.</typeparam>
        /// <param name="desiredUnit">The desired unit.</param>
        void RegisterUnit<T>(T desiredUnit)
            where T : Quantity;

        /// <summary>
        /// Registers the desired unit for the specified type using the specified unit name.
        /// </summary>
        /// <typeparam name="T">The type of units to register.</typeparam>
        /// <param name="desiredUnit">The desired unit to register.</param>
        /// <param name="desiredUnitName">The name of the desired unit  to register.</param>
        void RegisterUnit<T>(T desiredUnit, string desiredUnitName)
            where T : Quantity;
    }
}
