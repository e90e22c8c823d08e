/*
 * Finds the calculation types in this assembly by reflection and filters them by a vessel's rule
 * category and rule edition. AllTaskCalculations scans the exported types once and caches the
 * result. AvailableCalculations filters that list through isValidCalc. The name helpers read each
 * type's public NAME constant to map between display names and types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GALDALOR.Nauticus.Hull.CsisModel;


namespace GALDALOR.Nauticus.Hull.Calculations
{
    public static class CalcLibrary
    {
        /// <summary>
        /// Null until the first call to AllTaskCalculations, then filled once and reused on every
        /// later call.
        /// </summary>
        private static List<Type> _allTaskCalculations;

        /// <summary>
        /// The list is built once and cached; only non-abstract types whose direct base is
        /// CalcBaseRuleService are included, so classes on CalcBaseRuleServiceWithCommonProperties
        /// and EditInSecSca are not.
        /// </summary>
        public static IEnumerable<Type> AllTaskCalculations()
        {
            if (_allTaskCalculations == null)
            {
                _allTaskCalculations = new List<Type>();
                Type basic = typeof(CalcBaseRuleService);

                foreach (Type t in Assembly.GetExecutingAssembly().GetExportedTypes())
                {
                    if (t.BaseType == basic && !t.IsAbstract)
                    {
                        _allTaskCalculations.Add(t);
                    }
                }
            }
            return _allTaskCalculations;
        }


        public static IEnumerable<Type> AvailableCalculations(CsisShipData shipData)
        {
            // Categories below DNVmax are raised to it, so every vessel is
            // matched at that level at least.
            RuleCategories ruleCat = (RuleCategories)csisShipDataDSF.GetRuleCategory(shipData.DataSet);
            if (ruleCat < RuleCategories.DNVmax)
                ruleCat = RuleCategories.DNVmax;
            // This is an iterator, so the category is read and the filtering runs only when the
            // caller enumerates the result, and again on each enumeration.
            foreach (Type t in AllTaskCalculations())
            {
                if (isValidCalc(t, ruleCat, shipData.RuleEdition))
                {
                    yield return t;
                }
            }
        }


        public static IEnumerable<string> AvailableCalculationNames(CsisShipData shipData)
        {
            var availableCalcs = AvailableCalculations(shipData);
            foreach (Type t in availableCalcs)
            {
                FieldInfo fi = t.GetField("NAME");
                yield return (string)fi.GetValue(null);
            }
        }

        /// <summary>
        /// Returns the first cached type whose NAME equals the given text by case-sensitive ordinal
        /// comparison, or null when none matches; no category or edition filter is applied here.
        /// </summary>
        public static Type GetTypeFromName(string name)
        {
            foreach (Type t in AllTaskCalculations())
            {
                FieldInfo fi = t.GetField("NAME");
                if (name == (string)fi.GetValue(null))
                {
                    return t;
                }
            }
            return null;
        }
        
        /// <summary>
        /// A type qualifies only if it has a constant VALID_RULE_SET equal to the category, which
        /// for a boxed value means the same enum type and value, and the edition lies within
        /// VALID_RULE_EDITION_MIN and VALID_RULE_EDITION_MAX inclusive; with min 2 and max 4,
        /// editions 2 to 4 pass and 5 fails.
        /// </summary>
        private static bool isValidCalc(Type typ, RuleCategories ruleCat, int edition)
        {
            FieldInfo rcfield = typ.GetField("VALID_RULE_SET");
            if (rcfield != null && rcfield.IsLiteral)
            {
                object value = rcfield.GetValue(null);
                if (ruleCat.Equals(value))
                {
                    int editionMin = (int)typ.GetField("VALID_RULE_EDITION_MIN").GetValue(null);
                    int editionMax = (int)typ.GetField("VALID_RULE_EDITION_MAX").GetValue(null);
                    if (edition >= editionMin && edition <= editionMax)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
