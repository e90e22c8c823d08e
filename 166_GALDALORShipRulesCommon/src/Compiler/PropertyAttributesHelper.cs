/*
 * Reads and edits the attributes of a rule interface property, each stored as an expression of the
 * form Name(value). A shared regex splits an expression into its name and value, and
 * PrepareExpression builds one. The lookup, set, remove and search helpers all work on a
 * property's PropertyAttributes list. ValidateAttributes filters that list against the public
 * properties of a metadata type, and IsNumericalType classifies type names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.ShipRules.Common.Compiler
{
    /// <summary>
    /// Class contain RuleInterfaceClass Property Attributes and manipulation functions.
    /// </summary>
    public class PropertyAttributesHelper
    {
        /// <summary>
        /// Group 1 takes the text up to the first '(' and group 2 takes everything up to the last
        /// ')': "Min(0)" yields "Min" and "0", and "MD_Unit(kg (SI))" yields "MD_Unit" and "kg
        /// (SI)".
        /// </summary>
        private static readonly Regex propertyAttributePattern = new Regex(@"(.+?)\((.*)\)");

        public const string metaDataPrefix = "MD_";

        public static RuleInterfaceClass.PropertyAttribute GetPropertyAttribute(RuleInterfaceClass.Property property, string attributeName)
        {
            return property.PropertyAttributes.FirstOrDefault(attribute => GetPropertyAttributeName(attribute) == attributeName);
        }

        public static string GetPropertyAttributeValue(RuleInterfaceClass.Property property, string attributeName)
        {
            // Returns the value part of the first attribute whose name matches, or an empty string
            // when none does; ClassBuilder relies on that for absent Min and Max.
            var patternMatch = property.PropertyAttributes.Select(attribute => GetPropertyAttributePatternMatchingCollection(attribute.Expression)).FirstOrDefault(a => a[1].ToString() == attributeName);
            if (patternMatch == null)
            {
                return string.Empty;
            }

            return patternMatch[2].ToString();
        }

        public static string GetPropertyAttributeName(RuleInterfaceClass.PropertyAttribute attribute)
        {
            // Expressions are expected in Name(value) form; for one that does not match, the parse
            // returns null, and indexing it throws NullReferenceException.
            return GetPropertyAttributePatternMatchingCollection(attribute.Expression)[1].ToString();
        }

        private static GroupCollection GetPropertyAttributePatternMatchingCollection(string propertyAttributeExpression)
        {
            var patternMatch = propertyAttributePattern.Match(propertyAttributeExpression);
            if (!patternMatch.Success || patternMatch.Groups.Count != 3)
            {
                return null;
            }

            return patternMatch.Groups;
        }

        public static List<string> FindAttributeExpressionsWithString(RuleInterfaceClass.Property property, string stringToFind)
        {
            return FindAttributesWithString(property, stringToFind).Select(element => element.Expression).ToList();
        }

        public static void SetPropertyAttribute(RuleInterfaceClass.Property property, string attributeName, string attributeValue)
        {
            // Setting replaces rather than duplicates: the first attribute with that name is
            // removed before the new one is added, and a blank value leaves it removed. A null
            // value throws at Trim.
            var existingAttribute = GetPropertyAttribute(property, attributeName);

            if (existingAttribute != null)
            {
                property.PropertyAttributes.Remove(existingAttribute);
            }

            if (string.IsNullOrWhiteSpace(attributeValue.Trim()))
            {
                return;
            }
            property.PropertyAttributes.Add(new RuleInterfaceClass.PropertyAttribute { Expression = PrepareExpression(attributeName.Trim(), attributeValue.Trim()) });
        }

        public static void RemovePropertyAttribute(RuleInterfaceClass.Property property, string attributeName)
        {
            var existingAttribute = GetPropertyAttribute(property, attributeName);
            if (existingAttribute != null)
            {
                property.PropertyAttributes.Remove(existingAttribute);
            }
        }

        public static List<RuleInterfaceClass.PropertyAttribute> FindAttributesWithString(RuleInterfaceClass.Property property, string stringToFind)
        {
            // Matching is a substring test anywhere in the expression, so a search for MD_ also
            // finds it inside a value. ToList returns a separate list, which lets
            // FindAndRemoveAttributes remove items from PropertyAttributes while looping over the
            // result.
            return property.PropertyAttributes.Where(attr => attr.Expression.Contains(stringToFind)).ToList();
        }

        public static void FindAndRemoveAttributes(RuleInterfaceClass ruleClass, string stringToFind)
        {
            foreach (var ruleProperty in ruleClass.Properties)
            {
                var foundAttributes = FindAttributesWithString(ruleProperty.Value, stringToFind);

                foreach (var foundAttribute in foundAttributes)
                {
                    ruleProperty.Value.PropertyAttributes.Remove(foundAttribute);
                }
            }
        }

        public static void ValidateAttributes(Type metaDataType, RuleInterfaceClass.Property property, bool validateMetadataOnly)
        {
            if (metaDataType == null)
            {
                return;
            }

            // The allowed names are MD_ plus each public property name of the type. An attribute
            // survives if its name is one of these, and with validateMetadataOnly also if its name
            // does not start with MD_. For a type with a Unit property, Min(0), MD_Unit(kg) and
            // MD_Old(x) become Min(0) and MD_Unit(kg) when the flag is true, and only MD_Unit(kg)
            // when it is false.
            List<string> metadataNames = metaDataType.GetProperties().Select(metadataProperty => metaDataPrefix + metadataProperty.Name).ToList();

            property.PropertyAttributes = property.PropertyAttributes.Where(attribute =>
            {
                string propertyAttributeName = GetPropertyAttributeName(attribute);
                return metadataNames.Contains(propertyAttributeName) || ((validateMetadataOnly) && (!propertyAttributeName.StartsWith(metaDataPrefix)));
            }).ToList();
        }

        public static bool IsNumericalType(string type)
        {
            // Only the last dot segment is compared, case-insensitively, against C# keyword names:
            // "System.Double" gives "double" and counts as numeric, but "System.Int32" gives
            // "int32" and does not.
            switch (type.Split('.').Last().ToLower())
            {
                case "int":
                case "uint":
                case "long":
                case "byte":
                case "short":
                case "ulong":
                case "sbyte":
                case "float":
                case "ushort":
                case "double":
                case "decimal":
                    return true;
                default:
                    return false;
            }
        }

        private static string PrepareExpression(string name, string value)
        {
            // Builds the Name(value) form that the regex splits again, so "Min" and "0" give
            // "Min(0)".
            return string.Format("{0}({1})", name, value);
        }
    }
}
