namespace GALDALOR.Brix.Units
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Globalization;
    
    /// <summary>
    /// A static registry of named unit instances, filled by reflection over public static fields
    /// that carry a UnitName attribute.
    /// </summary>
    public static class UnitLookupCache
    {
        /// <summary>
        /// This dictionary is used to lookup units using a full retaleted name (based on type and name of unit)
        /// </summary>
        private static Dictionary<string, Quantity> _unitLookup;
        /// <summary>
        /// Inverse lookup from the declared quantity convert to a unit name. 
        /// </summary>
        private static Dictionary<Quantity, string> _unitLookupInverse;
        /// <summary>
        /// List of types derived from Quantity.
        /// Types are used to find base unit types.
        /// </summary>
        private static List<Type> _quantityTypes;
        /// <summary>
        /// List of base Quantity units
        /// </summary>
        private static List<Quantity> _baseUnits;
        /// <summary>
        /// This lookup can map from derived quantity attribute to the base quantities. 
        /// </summary>
        private static ILookup<DerivedQuantityAttribute, Quantity> _quantityLookupByUnitAttributes;
        /// <summary>
        /// This lookup can be used to find quanities based on their 
        /// shorter unit names (no unit type prefix). 
        /// </summary>
        private static ILookup<string, Quantity> _quantityLookupByUnitName;
        /// <summary>
        /// Returns an enumerator of all base units
        /// </summary>
        public static IEnumerable<Quantity> BaseUnits
        {
            get
            {
                InitializeUnitLookupCache();
                return _baseUnits;
            }
        }

        /// <summary>
        /// Called to force initialization of the unit lookup cache. 
        /// </summary>
        public static void InitializeUnitLookupCache()
        {
            // The cache is built once on first use; later calls do nothing while the unit table is
            // non-null.
            if (null == _unitLookup)
            {
                _unitLookup = new Dictionary<string, Quantity>();
                _unitLookupInverse = new Dictionary<Quantity, string>();
                // Initialize from our own assembly at a minimum
                InitializeUnitLookup(Assembly.GetExecutingAssembly());
            }
        }

        /// <summary>
        /// Refreshes the quantity lookup which is based on all the registered units
        /// </summary>
        private static void RefreshQuantityLookup()
        {
            // Each quantity type with a DerivedQuantity attribute contributes its base unit,
            // grouped under that attribute.
            List<KeyValuePair<DerivedQuantityAttribute, Quantity>> kvList = new List<KeyValuePair<DerivedQuantityAttribute, Quantity>>();
            // Reset base units
            _baseUnits = new List<Quantity>();
            foreach (var type in _quantityTypes)
            {
                // Get the derived quantity attribute applied to this type. 
                Object[] attributes = type.GetCustomAttributes(typeof(DerivedQuantityAttribute), false);
                if (attributes.Length > 0)
                {
                    DerivedQuantityAttribute dqa = attributes[0] as DerivedQuantityAttribute;
                    // There is a derived quantity attributes on this type
                    // Find the base unit of this type
                    attributes = type.GetCustomAttributes(typeof(BaseUnitAttribute), false);
                    // A type with DerivedQuantity but no BaseUnit attribute makes this index out
                    // of range.
                    BaseUnitAttribute bua = attributes[0] as BaseUnitAttribute;
                    // Look up the registered unit instance for the base unit name
                    Quantity q = LookupUnit(bua.BaseUnit, type);
                    kvList.Add(new KeyValuePair<DerivedQuantityAttribute, Quantity>(dqa, q));
                    _baseUnits.Add(q);
                }
            }
            // Once the name/type for quantities have been created, we can create a 
            // reverse lookup
            _quantityLookupByUnitAttributes = kvList.ToLookup(p => p.Key, p => p.Value);
            // We can also build a lookup that lets us find quantities using unit names
            RefreshQuantityLookupByUnitName();
        }

        /// <summary>
        /// Rebuilds the lookup of registered units by their unit names
        /// </summary>
        private static void RefreshQuantityLookupByUnitName()
        {
            // Units with the same short name in different quantity types fall under one key; the
            // lookup is rebuilt after each registration.
            _quantityLookupByUnitName = _unitLookup.ToLookup(q => GetUnitName(q.Value), q => q.Value);
        }

        /// <summary>
        /// Initializes the unit lookup cache from a current assembly.
        /// </summary>
        /// <param name="assembly"></param>
        public static void InitializeUnitLookup(Assembly assembly)
        {
            // Types from every scanned assembly accumulate, so scanning the same assembly twice
            // adds its types again and rethrows on duplicate unit names.
            if (null == _quantityTypes)
            {
                _quantityTypes = new List<Type>();
            }
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.IsSubclassOf(typeof(Quantity)))
                {
                    InitializeUnitLookup(type);
                    _quantityTypes.Add(type);
                }
            }
            // The dimension lookup is rebuilt only after all types of this assembly are
            // registered, so base units can be found.
            RefreshQuantityLookup();
        }

        /// <summary>
        /// Initializes the internal dictionary of available units, based on the type's static
        /// fields, which should be of the same type
        /// </summary>
        /// <param name="type"></param>
        private static void InitializeUnitLookup(Type type)
        {
            // Only public static fields are read; reading their values runs the type's static
            // constructor, which creates the unit instances.
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (FieldInfo field in fields)
            {
                if (field.FieldType.IsSubclassOf(typeof(Quantity)))
                {
                    // Memebers must be sub classes of Quantity to be considered. 
                    Object[] attributes = field.GetCustomAttributes(typeof(UnitNameAttribute), true);
                    // Check to make sure we are dealing with the member attribute
                    if ((null != attributes) && (attributes.Length > 0))
                    {
                        UnitNameAttribute unitNameAttribute = attributes[0] as UnitNameAttribute;
                        Object unitObj = field.GetValue(null);
                        // register the unit, note that if this is called twice
                        // using the same instance it would result in an exception
                        // being thrown.
                        RegisterUnit(unitObj as Quantity, unitNameAttribute.UnitName);
                    }
                }
            }
        }


        /// <summary>
        /// Registers a unit by expressing the unit in terms of a fully qualified 
        /// type name plus a unit. The type is looked up in the executing assembly.
        /// </summary>
        /// <param name="unitType">Fully qualified type name including namespace</param>
        /// <param name="unitName">A unique new name for the unit</param>
        /// <param name="factor">The factor used to convert from base unit to declared unit</param>
        /// <returns></returns>
        public static Quantity RegisterUnit(string unitType, string unitName, double factor)
        {
            // Only the executing assembly is searched, so types in other assemblies cannot be
            // registered through this overload.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Type type = executingAssembly.GetType(unitType);
            // If we could not successfully lookup a type...
            if (null == type)
            {
                throw new InvalidOperationException(string.Format("Unit type {0} not found", unitType));
            }
            return RegisterUnit(type, unitName, factor);
        }
        /// <summary>
        /// Registers a unit to be looked up by the specified type and factor relative to the 
        /// corresponding base unit of the specified type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="factor"></param>
        /// <returns></returns>
        public static Quantity RegisterUnit(Type type, string name, double factor)
        {
            // The type needs a public parameterless constructor; a type that is not a Quantity
            // yields null and nothing is registered.
            Quantity q = Activator.CreateInstance(type) as Quantity;
            if (null == q)
            {
                return null;
            }
            q.Amount = factor;
            return RegisterUnit(q, name);
        }

        public static T RegisterUnit<T>(string name, double factor) where T : Quantity
        {
            return RegisterUnit(typeof(T), name, factor) as T;
        }

        public static void RegisterUnit<T>(string name, T unit) where T : Quantity
        {
            RegisterUnit(unit, name);
        }

        /// <summary>
        /// A duplicate name in the same type throws; the same instance under a second name throws
        /// from the inverse dictionary.
        /// </summary>
        private static Quantity RegisterUnit(Quantity unit, string name)
        {
            // Keys in the unit table are fully qualified
            // so, this wouldn't be an issue if 2 units with the same
            // name are declared in different quantities
            InitializeUnitLookupCache();

            Type type = unit.GetType();
            // The key is the full type name followed by the unit name, for example the Velocity
            // type name then ".km/h".
            string key = string.Format("{0}.{1}", type, name);
            // If key has already been registered reject this
            // registration. 
            if (_unitLookup.ContainsKey(key))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unit {0}.{1} already registered", type, name));
            }
            _unitLookup.Add(key, unit);
            // Used for reverse lookup to obtain name of unit
            _unitLookupInverse.Add(unit, name);
            // Each registration rebuilds the short-name lookup, so registering n units costs time
            // proportional to n squared.
            RefreshQuantityLookupByUnitName();
            return unit;
        }

        public static string GetUnitName(Quantity unit)
        {
            InitializeUnitLookupCache();
            // An unregistered instance, including a prefixed unit from FindPrefixedUnit, has no
            // name and returns null.
            if (!_unitLookupInverse.ContainsKey(unit))
            {
                return null;
            }
            return _unitLookupInverse[unit];
        }

        /// <summary>
        /// This does not initialize the cache, so it must only run after InitializeUnitLookupCache.
        /// </summary>
        public static Quantity LookupUnit(string unit, Type type)
        {
            string key = string.Format("{0}.{1}", type, unit);
            if (!_unitLookup.ContainsKey(key))
            {
                return null;
            }
            return _unitLookup[key];
        }

        /// <summary>
        /// This method can be used to retrieve all units of the specified type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Dictionary<string, Quantity> GetUnits(Type type)
        {
            // Types are compared exactly, so units of subclasses of the given type are not
            // included.
            InitializeUnitLookupCache();
            Dictionary<string, Quantity> unitsOfType = new Dictionary<string, Quantity>();
            foreach (KeyValuePair<string, Quantity> kvp in _unitLookup)
            {
                if (kvp.Value.GetType() == type)
                {
                    unitsOfType.Add(kvp.Key, kvp.Value);
                }
            }
            return unitsOfType;
        }

        /// <summary>
        /// Finds a unit of measurement by just using the unit name. 
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Quantity FindUnit(string unit)
        {
            // When several quantity types share the short name, the first one in the lookup is
            // returned.
            InitializeUnitLookupCache();
            // Lookup is based on the unit name, wihtout any type prefix
            if(_quantityLookupByUnitName.Contains(unit)) {
                return _quantityLookupByUnitName[unit].First();
            }
            return null;
        }

        /// <summary>
        /// Finds a unit of measurement by unit name and generic type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Quantity FindUnit<T>(string unit)
        {
            return FindUnit(unit, typeof(T));
        }

        /// <summary>
        /// Finds a unit of measurement by unit name and type, allowing
        /// a decimal prefix in front of a registered unit name
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Quantity FindUnit(string unit, Type type)
        {
            InitializeUnitLookupCache();

            // First check if unit is prefix free
            Quantity prefixFreeUnit = LookupUnit(unit, type);
            if (null != prefixFreeUnit)
            {
                return prefixFreeUnit;
            }
            // If a unit was not found based on the direct unit name, we try to find units that
            // have a decimal symbol attached
            return FindPrefixedUnit(unit, type);
        }

        /// <summary>
        /// Queries the unit cache lookup for quantities having a certain mechanical dimension
        /// characterized by a <see cref="DerivedQuantityAttribute"/> .
        /// </summary>
        /// <param name="dqa"></param>
        /// <returns></returns>
        public static IEnumerable<Quantity> FindUnits(DerivedQuantityAttribute dqa)
        {
            InitializeUnitLookupCache();
            // Matching uses the attribute's Equals, so dimensions are grouped by value rather than
            // by attribute instance.
            IGrouping<DerivedQuantityAttribute, Quantity> group =
                _quantityLookupByUnitAttributes.Where(grouping => grouping.Key.Equals(dqa))
                .FirstOrDefault();
            // In the case there is no such attribute, just return nothing
            if (null == group)
            {
                yield break;
            }
            // Found quantities with this attribute type. 
            foreach (Quantity quantity in group)
            {
                yield return quantity;
            }
        }

        /// <summary>
        /// Every split point is tried, shortest prefix first; "km/h" tries "k" with "m/h" before
        /// "km" with "/h".
        /// </summary>
        private static Quantity FindPrefixedUnit(string unit, Type type)
        {
            // Starting at 1 keeps the suffix non-empty and the prefix at least one character.
            for (int i = 1; i < unit.Length; i++)
            {
                string prefix = unit.Substring(0, i);
                string suffixUnit = unit.Substring(i);
                double prefixFactor = GetPrefixValue(prefix);
                if (0 != prefixFactor)
                {
                    Quantity suffix = LookupUnit(suffixUnit, type);
                    if (null != suffix)
                    {
                        // A new unregistered instance is returned, so the registered unit's amount
                        // is never scaled.
                        Quantity q = Activator.CreateInstance(suffix.GetType()) as Quantity;
                        if (null == q)
                        {
                            return null;
                        }
                        // Set the amount, adjusting it with decimal factor
                        q.Amount = suffix.Amount * prefixFactor;
                        return q;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Zero means no prefix, which is safe because no real prefix equals zero.
        /// </summary>
        private static double GetPrefixValue(string prefix)
        {
            switch (prefix)
            {
                case "Y": // yotta
                    return 1e24;
                case "Z": // zetta
                    return 1e21;
                case "E": // exa
                    return 1e18;
                case "P": // peta
                    return 1e15;
                case "T": // tera
                    return 1e12;
                case "G": // giga
                    return 1e9;
                case "M": // mega
                    return 1e6;
                case "k": // kilo
                    return 1e3;
                case "h": // hecto
                    return 1e2;
                case "da": // deka
                    return 1e1;
                case "d": // deci
                    return 1e-1;
                case "c":
                    return 1e-2;
                case "m":
                    return 1e-3;
                // Only the micro sign matches here; a Greek small letter mu is a different
                // character and is not recognized.
                case "µ":
                    return 1e-6;
                case "n":
                    return 1e-9;
                case "p":
                    return 1e-12;
                case "f":
                    return 1e-15;
                case "a":
                    return 1e-18;
                case "z":
                    return 1e-21;
                case "y":
                    return 1e-24;
            }
            // Unknown prefixes, including multi-letter strings other than "da", return 0.
            return 0;
        }
    }
}
