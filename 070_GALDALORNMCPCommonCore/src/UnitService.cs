using System;
using System.Collections.Generic;
using System.Reflection;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Helper class containing the Quantity and the unit for easier referencing within
    /// the dictionary.
    /// </summary>
    internal class QuantityUnitPair
    {
        public QuantityUnitPair(Quantity quantity, string unit)
        {
            Quantity = quantity;
            Unit = unit;
        }

        public Quantity Quantity { get; set; }
        public string Unit { get; set; }
    }


    /// <summary>
    /// Registrations live in a per-instance dictionary, so each UnitService instance keeps its own
    /// choices; only the UnitLookupCache entries made by RegisterUnit are shared by every instance.
    /// </summary>
    public class UnitService : IUnitService
    {
        /// <summary>
        /// Registered unit dictionary which holds the information about which unit to be used
        /// for a certain quantity
        /// </summary>
        private readonly IDictionary<Type, QuantityUnitPair> _registeredUnits = new Dictionary<Type, QuantityUnitPair>();

        /// <summary>
        /// The static constructor runs once per AppDomain, before first use of the type, so the
        /// unit library is loaded before any method here queries UnitLookupCache.
        /// </summary>
        static UnitService()
        {
            // This will ensure the Brix Unit library is loaded into the application, which is needed
            // for the UnitLookupCache methods to find the units in the system.
            UnitLoader.Load();
        }

        /// <summary>
        /// Register a desired unit for a certain unit type. This will determine what unit
        /// is going to be used for representation for a certain quantity type through all
        /// the applications. 
        ///
        /// Example:
        /// RegisterUnit(Inch.Instance, &quot;in&quot;);
        ///
        /// For Inch, the default registered unit would be in with format specification.
        /// 
        /// Also note that this will add the unit to the UnitLookupCache with the specified
        /// desired unit name if not already exist.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="desiredUnit"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public void RegisterUnit<T>(T desiredUnit, string unit) where T : Quantity
        {
            // The null check comes before any dictionary or cache change, so a failed call leaves
            // the registration state untouched.
            if (desiredUnit == null)
            {
                throw new ArgumentNullException("desiredUnit");
            }
            // An empty name is rejected the same way as null, both as ArgumentNullException, so a
            // registered pair always has a non-empty Unit.
            if (string.IsNullOrEmpty(unit))
            {
                throw new ArgumentNullException("unit");
            }
            // The key is the static type argument T, not desiredUnit.GetType(); calling with T as
            // a base quantity type registers under that base type, and lookups by a concrete
            // runtime type will not find it.
            Type type = typeof(T);
            var pair = new QuantityUnitPair(desiredUnit, unit);
            // Registering the same type again replaces the earlier pair, so the last call wins for
            // both unit and name.
            if (!_registeredUnits.ContainsKey(type))
            {
                _registeredUnits.Add(type, pair);
            }
            else
            {
                _registeredUnits[type] = pair;
            }

            // If lookup cache does not exist yet, register it, otherwise it will throw
            // an ALREADY REGISTERED ERROR (even though it has the same name/identifier
            // no biggie, just don't get confused in the code here).
            if (UnitLookupCache.FindUnit<T>(unit) == null)
            {
                // Cache registration happens after the dictionary update; if it throws, the
                // dictionary already holds the new pair.
                UnitLookupCache.RegisterUnit(unit, desiredUnit);
            }
        }

        /// <summary>
        ///     Registers the desired unit using its name from the UnitLookupCache.
        /// </summary>
        /// <typeparam name="T">The quantity type</typeparam>
        /// <param name="desiredUnit">The desiredunit</param>
        public void RegisterUnit<T>(T desiredUnit) where T : Quantity
        {
            // Find and register the correct unit with specified format


            RegisterUnit<T>(desiredUnit, UnitLookupCache.GetUnitName(desiredUnit));
        }

        /// <summary>
        /// Gets the unit for a corresponding quantity type.
        ///
        /// If a unit has been registered for the type, that unit is returned;
        /// otherwise the default input unit of the type is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetUnit<T>() where T : Quantity
        {
            // The cast succeeds only if the stored or InputUnit value is a T; a null from
            // GetInputUnit passes through as null.
            var type = typeof(T);
            return (T)GetUnit(type);
        }


        /// <summary>
        /// Gets the unit for a corresponding quantity type.
        /// 
        /// If a unit has been registered for the type, that unit is returned;
        /// otherwise the default input unit of the type is returned.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Quantity GetUnit(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // The lookup matches the exact Type only; subclasses or base types of a registered
            // type fall back to their own InputUnit.
            if (_registeredUnits.ContainsKey(type))
            {
                var registeredUnit = _registeredUnits[type].Quantity;
                if (registeredUnit != null)
                {
                    return registeredUnit;
                }
            }
            // Returns null when the type has no public static InputUnit property holding a
            // Quantity.
            return GetInputUnit(type);
        }


        /// <summary>
        /// Gets a double in the currently specifed UnitService unit.
        /// 
        /// For example, if Inch has been registered as the unit for a
        /// length quantity, the returned value will be a double value in
        /// inches instead of the normal value of meters.
        /// </summary>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public double? GetDisplayUnitAmount(Quantity quantity)
        {
            if (quantity == null)
            {
                throw new ArgumentNullException("quantity");
            }

            // The runtime type is used, so a quantity passed as a base type is converted by the
            // registration of its concrete type.
            Type type = quantity.GetType();
            Quantity desiredUnit = GetUnit(type);
            // If GetUnit yields null, this passes null as the target unit to ConvertTo.
            return quantity.ConvertTo(desiredUnit);
        }

        /// <summary>
        ///     Gets a double in the currently specifed UnitService unit.
        ///     
        ///     NULL return 0;
        /// </summary>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public double GetDisplayUnitAmount2(Quantity quantity)
        {
            if (quantity == null)
            {
                // Null input gives 0 here instead of an exception, so a 0 result does not
                // distinguish a zero amount from a missing quantity.
                return 0;
            }

            Type type = quantity.GetType();
            Quantity desiredUnit = GetUnit(type);
            return quantity.ConvertTo(desiredUnit);
        }


        /// <summary>
        /// Gets the unit name corresponding to a Quantity's unit type.  This can be 
        /// defaulted to a registered unit or the default unit for 
        /// the passed unit type.
        /// 
        /// For example, if Inch has been registered with the name &quot;in&quot;
        /// for a quantity type, the returned name would be &quot;in&quot;.
        /// 
        /// If the user does not register a unit for the passed type, the
        /// display name of the default input unit is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public string GetUnitName<T>() where T : Quantity
        {
            Type type = typeof(T);
            return GetUnitName(type);
        }


        /// <summary>
        /// Gets the unit name corresponding to a Quantity's unit type.  This can be 
        /// defaulted to a registered unit or the default unit for 
        /// the passed unit type.
        /// 
        /// For example, if Inch has been registered with the name &quot;in&quot;
        /// for a quantity type, the returned name would be &quot;in&quot;.
        /// 
        /// If the user does not register a unit for the passed type, the
        /// display name of the default input unit is returned.
        /// </summary>
        /// <returns></returns>
        public string GetUnitName(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (_registeredUnits.ContainsKey(type))
            {
                string registeredUnit = _registeredUnits[type].Unit;
                // A null or empty stored name falls through to the input unit's display name,
                // though RegisterUnit never stores an empty one.
                if (!string.IsNullOrEmpty(registeredUnit))
                {
                    return registeredUnit;
                }
            }

            var unit = GetInputUnit(type);
            if (unit == null)
            {
                // Returns an empty string, not null, when the type has no InputUnit.
                return string.Empty;
            }
            return unit.GetDisplayUnitName();
        }




        /// <summary>
        /// Gets the display value of the quantity in its current unit, followed by the unit name
        /// </summary>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public string GetFullUnitName(Quantity quantity)
        {
            return GetFullUnitName(quantity, string.Empty);
        }


        /// <summary>
        ///     Gets the display value of the quantity in its current unit, formatted
        ///     with the given format string and followed by the unit name.
        /// </summary>
        /// <param name="quantity"></param>
        /// <param name="stringFormat"></param>
        /// <returns></returns>
        public string GetFullUnitName(Quantity quantity, string stringFormat)
        {
            // Put the name together for the display
            string displayValue = quantity.ToString();
            // This throws ArgumentNullException for a null quantity, after quantity.ToString() has
            // already been called on it above.
            var maybeDisplayValue = GetDisplayUnitAmount(quantity);
            if (maybeDisplayValue.HasValue)
            {
                // Example: an amount of 2.5 with format "F2" and registered name "in" gives "2.50
                // in"; an empty format uses the default double formatting. Otherwise
                // quantity.ToString() is kept.
                displayValue = maybeDisplayValue.Value.ToString(stringFormat) + " " + GetUnitName(quantity.GetType());
            }
            return displayValue;
        }

        /// <summary>
        /// Gets the default Brix API unit given a certain Quantity Type.
        /// </summary>
        /// <param name="unitType"></param>
        /// <returns></returns>
        private static Quantity GetInputUnit(Type unitType)
        {
            if (unitType == null)
            {
                throw new ArgumentNullException("unitType");
            }
            // FlattenHierarchy lets InputUnit be found when it is declared as a public static
            // property on a base class of unitType.
            var prop = unitType.GetProperty("InputUnit", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            if (prop != null)
            {
                // A property that exists but holds a non-Quantity value is treated the same as a
                // missing one and yields null.
                var unit = prop.GetValue(null, null) as Quantity;
                if (unit != null)
                {
                    return unit;
                }
            }
            return null;
        }



    }


}
