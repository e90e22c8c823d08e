/*
 * Copies values from objects of any class onto new TRuleInterface objects by reflection. The
 * source class's properties that carry a RuleInterfaceVisible attribute are collected once per
 * Build call. Each attribute's Name picks the TRuleInterface property, matched by exact name, that
 * receives the value. Build is deferred, so each enumeration creates fresh objects; BuildList
 * materializes them once.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class RuleInterfaceBuilder<TRuleInterface> where TRuleInterface : new()
    {
        struct PropertyWithAttribute
        {
            public System.Reflection.PropertyInfo Info { get; set; }
            public RuleInterfaceVisible RuleInterfaceAttribute { get; set; }
        }

        public static List<TRuleInterface> BuildList<TClass>(IEnumerable<TClass> classIntstances)
        {
            return Build(classIntstances).ToList();
        }

        public static IEnumerable<TRuleInterface> Build<TClass>(IEnumerable<TClass> classIntstances)
        {

            // Passing false reads attributes only as declared on each property; properties without
            // the attribute are skipped.
            PropertyWithAttribute[] instancePropertiesWithRuleInterfaceAttribute = typeof(TClass).GetProperties().
                Select(propertyInfo => new PropertyWithAttribute()
                {
                    Info = propertyInfo,
                    RuleInterfaceAttribute = (RuleInterfaceVisible)propertyInfo.GetCustomAttributes(typeof(RuleInterfaceVisible), false).FirstOrDefault()
                }).
                Where(b => b.RuleInterfaceAttribute != null).ToArray();

            Dictionary<string, System.Reflection.PropertyInfo> interfaceProperties =
                typeof(TRuleInterface).GetProperties().ToDictionary(b => b.Name, b => b);

            return classIntstances.Select(instance => GetRuleInterface(instance, instancePropertiesWithRuleInterfaceAttribute, interfaceProperties));
        }

        private static TRuleInterface GetRuleInterface<TClass>(TClass instance, PropertyWithAttribute[] instancePropertiesWithRuleInterfaceAttribute, Dictionary<string, System.Reflection.PropertyInfo> interfaceProperties)
        {
            TRuleInterface ruleInterface = new TRuleInterface();
            foreach (var item in instancePropertiesWithRuleInterfaceAttribute)
            {
                // Every attribute Name must match a public property of TRuleInterface, or the
                // dictionary lookup throws KeyNotFoundException; the value's type must be
                // assignable to that property.
                interfaceProperties[item.RuleInterfaceAttribute.Name].SetValue(ruleInterface, item.Info.GetValue(instance, null), null);
            }
            return ruleInterface;
        }
    }
}
