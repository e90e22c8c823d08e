namespace GALDALOR.Brix.Units
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines an object that maps dimensionless types to customized input types.
    /// </summary>
    public class UnitSystem : IUnitSystem
    {
        /// <summary>
        /// Stores the quantityType-input unit name mappings.
        /// </summary>
        private IDictionary<Type, string> _inputUnitNameMap;

        /// <summary>
        /// Stores the quantityType-display unit name mappings.
        /// </summary>
        private IDictionary<Type, string> _displayUnitNameMap;

        /// <summary>
        /// Stores the quantityType-customized input unit type mappings.
        /// </summary>
        private IDictionary<Type, Quantity> _inputUnitMap;

        /// <summary>
        /// Stores the quantityType-customized display unit type mappings.
        /// </summary>
        private IDictionary<Type, Quantity> _displayUnitMap;

        /// <summary>
        /// Initializes static members of the UnitSystem class.
        /// </summary>
        static UnitSystem()
        {
            // The SI system starts with no registrations, so every lookup on it falls back to the
            // defaults that each quantity type supplies.
            SI = new UnitSystem { Name = "SI" };
        }

        /// <summary>
        /// Gets the International System of Units.
        /// </summary>
        public static IUnitSystem SI { get; private set; }

        /// <summary>
        /// Initializes a new instance of the UnitSystem class.
        /// </summary>
        public UnitSystem()
        {
            // The unit instances and the unit names are held in separate maps, so a unit can be
            // registered without a name. The name lookup then derives the name from the unit
            // instance.
            _inputUnitMap = new Dictionary<Type, Quantity>();
            _displayUnitMap = new Dictionary<Type, Quantity>();

            _inputUnitNameMap = new Dictionary<Type, string>();
            _displayUnitNameMap = new Dictionary<Type, string>();
        }

        /// <summary>
        /// Gets or sets the name of this IUnitSystem.
        /// </summary>
        public string Name { get; set; }

        #region IUnitSystem members

        /// <summary>
        /// Gets the input unit of the specified type.
        /// </summary>
        /// <param name="quantityType">The quantity type.</param>
        /// <returns>The input unit instance.</returns>
        public Quantity GetInputUnit(Type quantityType)
        {
            // A registered unit always wins over the type's default. The key is the exact runtime
            // type, so a subclass does not inherit its base type's registration.
            if (_inputUnitMap.ContainsKey(quantityType))
            {
                return _inputUnitMap[quantityType];
            }

            // The fallback builds a throwaway instance, so quantityType needs a public
            // parameterless constructor, or Activator throws. A type that is not a Quantity yields
            // null here rather than an exception.
            Quantity default_input_unit = Activator.CreateInstance(quantityType) as Quantity;
            // The default instance's GetInputUnit consults Quantity.CurrentUnitSystem, not this
            // system. The default can therefore depend on whichever unit system is current on the
            // calling thread.
            return default_input_unit != null ? default_input_unit.GetInputUnit() : null;
        }

        /// <summary>
        /// Gets the input unit corresponding to the generic parameter.
        /// </summary>
        /// <typeparam name="TQuantity">The type of quantity.</typeparam>
        /// <returns>The input unit instance.</returns>
        public TQuantity GetInputUnit<TQuantity>() where TQuantity : Quantity, new()
        {
            Type quantityType = typeof(TQuantity);
            if (_inputUnitMap.ContainsKey(quantityType))
            {
                // The "as" cast returns null if a unit of another type was stored under this key.
                // The generic RegisterUnits overload makes that possible, because it keys by
                // TQuantity rather than by the instance's runtime type.
                return _inputUnitMap[quantityType] as TQuantity;
            }

            // Unlike the non-generic overload, the fallback here comes from
            // Quantity<TQuantity>.InputUnit, so the two overloads may disagree for unregistered
            // types.
            return Quantity<TQuantity>.InputUnit;
        } 

        /// <summary>
        /// Gets the display unit of the specified type.
        /// </summary>
        /// <param name="quantityType">The quantity type.</param>
        /// <returns>The display unit instance.</returns>
        public Quantity GetDisplayUnit(Type quantityType)
        {
            // Same lookup order as GetInputUnit: a registered display unit first, then the default
            // instance's own display unit.
            if (_displayUnitMap.ContainsKey(quantityType))
            {
                return _displayUnitMap[quantityType];
            }

            // Requires a public parameterless constructor on quantityType. A non-Quantity type
            // returns null instead of throwing.
            Quantity default_display_unit = Activator.CreateInstance(quantityType) as Quantity;
            return default_display_unit != null ? default_display_unit.GetDisplayUnit() : null;
        }

        /// <summary>
        /// Gets the display unit corresponding to the generic parameter.
        /// </summary>
        /// <typeparam name="TQuantity">The type of quantity.</typeparam>
        /// <returns>The display unit instance.</returns>
        public TQuantity GetDisplayUnit<TQuantity>() where TQuantity : Quantity, new()
        {
            Type quantityType = typeof(TQuantity);
            if (_displayUnitMap.ContainsKey(quantityType))
            {
                // Returns null if the stored unit is not a TQuantity, which can happen with the
                // generic RegisterUnits overload.
                return _displayUnitMap[quantityType] as TQuantity;
            }

            // The unregistered fallback uses Quantity<TQuantity>.DisplayUnit rather than a fresh
            // instance, so it may differ from the non-generic overload.
            return Quantity<TQuantity>.DisplayUnit;
        }

        /// <summary>
        /// Gets the input unit name of the specified type.
        /// </summary>
        /// <param name="quantityType">The quantity type.</param>
        /// <returns>The input unit name.</returns>
        public string GetInputUnitName(Type quantityType)
        {
            if (_inputUnitNameMap.ContainsKey(quantityType))
            {
                return _inputUnitNameMap[quantityType];
            }

            // there is no customized input unit name of
            // the specified quantityType. As a result,
            // we need to find it out by examining the
            // customized unit (dimensionless type) itself
            Quantity quantity = GetInputUnit(quantityType);
            // If the unit is null (no registration and no default), the result depends on how
            // UnitLookupCache.GetUnitName handles a null argument.
            return UnitLookupCache.GetUnitName(quantity);
        }

        /// <summary>
        /// Gets the display unit name of the specified type.
        /// </summary>
        /// <param name="quantityType">The quantity type.</param>
        /// <returns>The display unit name.</returns>
        public string GetDisplayUnitName(Type quantityType)
        {
            if (_displayUnitNameMap.ContainsKey(quantityType))
            {
                return _displayUnitNameMap[quantityType];
            }

            // there is no customized display unit name of
            // the specified quantityType. As a result,
            // we need to find it out by examining the
            // customized unit (dimensionless type) itself
            Quantity quantity = GetDisplayUnit(quantityType);
            // Same null caveat as GetInputUnitName when no display unit is found.
            return UnitLookupCache.GetUnitName(quantity);
        }

        /// <summary>
        /// Registers the customized input and display units.
        /// </summary>
        /// <param name="inputUnit">A customized input unit.</param>
        /// <param name="displayUnit">A customized display unit.</param>
        /// <exception cref="System.ArgumentException">Cannot register input and display units of different types</exception>
        public void RegisterUnits(Quantity inputUnit, Quantity displayUnit)
        {
            // Both units are keyed by one type, so differing runtime types would file one of them
            // under the wrong key. A null argument throws NullReferenceException here rather than
            // ArgumentException.
            if (inputUnit.GetType() != displayUnit.GetType())
            {
                string msg = string.Format("Cannot register input and display units of different types");
                throw new ArgumentException(msg);
            }

            Type quantity_type = inputUnit.GetType();
            // The input unit is stored before the check-free display registration, so an exception
            // from either call leaves the maps partly updated only if the second call throws.
            RegisterInputUnit(quantity_type, inputUnit);
            RegisterDisplayUnit(quantity_type, displayUnit);
        }

        /// <summary>
        /// Registers the customized input and display units.
        /// </summary>
        /// <typeparam name="TQuantity">The type of the quantity.</typeparam>
        /// <param name="inputUnit">The input unit.</param>
        /// <param name="displayUnit">The display unit.</param>
        public void RegisterUnits<TQuantity>(TQuantity inputUnit, TQuantity displayUnit) where TQuantity : Quantity
        {
            // The key is the static type TQuantity, not the runtime type. Passing a subclass
            // instance stores it under the base type, unlike the non-generic overload.
            Type quantity_type = typeof(TQuantity);
            RegisterInputUnit(quantity_type, inputUnit);
            RegisterDisplayUnit(quantity_type, displayUnit);
        }

        /// <summary>
        /// Registers the customized input unit.
        /// </summary>
        /// <param name="inputUnit">A customized input unit.</param>
        public void RegisterInputUnit(Quantity inputUnit)
        {
            // A null inputUnit throws NullReferenceException here.
            Type quantity_type = inputUnit.GetType();
            RegisterInputUnit(quantity_type, inputUnit);
        }

        /// <summary>
        /// Registers the customized input unit and its name.
        /// </summary>
        /// <param name="inputUnit">A customized input unit.</param>
        /// <param name="unitName">The name of this custom input unit.</param>
        public void RegisterInputUnit(Quantity inputUnit, string unitName)
        {
            // Registering a name does not validate it against the unit. A later re-registration
            // without a name keeps this stale name, because only the unit map is overwritten.
            Type quantity_type = inputUnit.GetType();
            RegisterInputUnit(quantity_type, inputUnit);
            RegisterInputUnitName(quantity_type, unitName);
        }

        /// <summary>
        /// Registers the customized display unit.
        /// </summary>
        /// <param name="displayUnit">A customized display unit.</param>
        public void RegisterDisplayUnit(Quantity displayUnit)
        {
            // A null displayUnit throws NullReferenceException here.
            Type quantity_type = displayUnit.GetType();
            RegisterDisplayUnit(quantity_type, displayUnit);
        }

        /// <summary>
        /// Registers the customized display unit and its name.
        /// </summary>
        /// <param name="displayUnit">A customized display unit.</param>
        /// <param name="unitName">The display unit name.</param>
        public void RegisterDisplayUnit(Quantity displayUnit, string unitName)
        {
            // As with input units, the name persists until replaced, even if a different unit is
            // registered later.
            Type quantity_type = displayUnit.GetType();
            RegisterDisplayUnit(quantity_type, displayUnit);
            RegisterDisplayUnitName(quantity_type, unitName);
        }
        #endregion

        /// <summary>
        /// Registers the name of the custom input unit.
        /// </summary>
        /// <param name="type">The quantity type.</param>
        /// <param name="unitName">The name of the custom input unit.</param>
        private void RegisterInputUnitName(Type type, string unitName)
        {
            // Re-registering overwrites the old value; duplicates never throw. The indexer setter
            // alone would behave the same.
            if (!_inputUnitNameMap.ContainsKey(type))
            {
                _inputUnitNameMap.Add(type, unitName);
            }
            else
            {
                _inputUnitNameMap[type] = unitName;
            }
        }

        /// <summary>
        /// Registers the name of the custom display unit.
        /// </summary>
        /// <param name="type">The quantity type.</param>
        /// <param name="unitName">The name of the custom display unit.</param>
        private void RegisterDisplayUnitName(Type type, string unitName)
        {
            // Last registration wins. Null names are stored, and a stored null still hides the
            // derived name, because lookups test ContainsKey.
            if (!_displayUnitNameMap.ContainsKey(type))
            {
                _displayUnitNameMap.Add(type, unitName);
            }
            else
            {
                _displayUnitNameMap[type] = unitName;
            }
        }

        /// <summary>
        /// Registers a custom input unit type instance.
        /// </summary>
        /// <param name="type">The type of the input unit.</param>
        /// <param name="inputUnit">A custom input unit type instance.</param>
        private void RegisterInputUnit(Type type, Quantity inputUnit)
        {
            // Last registration wins. A stored null unit is returned as-is, bypassing the default
            // fallback.
            if (!_inputUnitMap.ContainsKey(type))
            {
                _inputUnitMap.Add(type, inputUnit);
            }
            else
            {
                _inputUnitMap[type] = inputUnit;
            }
        }

        /// <summary>
        /// Registers a custom display unit type instance.
        /// </summary>
        /// <param name="type">The type of the display unit.</param>
        /// <param name="displayUnit">A custom display unit type instance.</param>
        private void RegisterDisplayUnit(Type type, Quantity displayUnit)
        {
            // Last registration wins. A stored null bypasses the default fallback.
            if (!_displayUnitMap.ContainsKey(type))
            {
                _displayUnitMap.Add(type, displayUnit);
            }
            else
            {
                _displayUnitMap[type] = displayUnit;
            }
        }
    }
}
