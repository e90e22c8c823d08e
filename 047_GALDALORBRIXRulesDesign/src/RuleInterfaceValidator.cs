using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Validation of ruleInterface
    /// </summary>
    public abstract class RuleInterfaceValidator
    {
        /// <summary>
        /// Validate the given RuleInterface
        /// </summary>
        /// <param name="ruleInterface">The rule interface to validate</param>
        /// <returns>True if all types of the interface are valid</returns>
        public static bool ValidateRuleInterface(RuleInterface ruleInterface)
        {
            // Starts true and is only ever cleared, so every type is checked and logged even after
            // one fails.
            bool valid = true;

            // DateTime.Now is local time, so start and end stamps are not comparable across time
            // zones.
            LogUtility.Log(string.Format("Starting validation of rule interface {0} on {1}.",
                

                ruleInterface.Name, DateTime.Now),
                System.Diagnostics.TraceLevel.Verbose, ruleInterface, LogEventTypes.InterfaceEvent);

            // An interface with no types logs success and returns true.
            foreach (RuleInterfaceType ruleInterfaceType in ruleInterface.Types.Values)
            {
                // Detailed errors are logged inside ValidateInterfaceType; this adds one summary
                // line per failing type.
                if (!ValidateInterfaceType(ruleInterfaceType))
                {
                    valid = false;

                    LogUtility.Error(string.Format("ERROR: Invalid rule interface type {0} of rule interface {1}",
                      ruleInterfaceType.TypeName, ruleInterface.Name), ruleInterfaceType, LogEventTypes.InterfaceEvent); 
                }
            }


            LogUtility.Log(string.Format("Ending validation of rule interface {0} on {1}.",
                ruleInterface.Name, DateTime.Now),
                System.Diagnostics.TraceLevel.Verbose, ruleInterface, LogEventTypes.InterfaceEvent);

            // The overall outcome is logged once at Info or Error, apart from the Verbose start
            // and end lines.
            if (valid)
            {
                LogUtility.Log(string.Format("SUCCESS: Rule interface {0} validated OK.",
                    ruleInterface.Name), System.Diagnostics.TraceLevel.Info, ruleInterface, LogEventTypes.InterfaceEvent);
            }
            else
            {
                LogUtility.Error(string.Format("ERROR: Rule interface validation failed for interface {0}.",
                    ruleInterface.Name), ruleInterface, LogEventTypes.InterfaceEvent);
            }

            return valid;
        }//func


        /// <summary>
        /// Validate the given interface type
        /// </summary>
        /// <param name="type">The interface type to validate</param>
        /// <returns>True if the type is valid</returns>
        public static bool ValidateInterfaceType(RuleInterfaceType type)
        {
            // An unknown type kind still gets the name check, so it can fail only on its name.
            bool valid = true;
            
            // only classes and enums are validated in detail


            // if this is a class
            if (type is RuleInterfaceClass)
            {
                LogUtility.Log(string.Format("Class {0}...", type.TypeName), System.Diagnostics.TraceLevel.Verbose, type, LogEventTypes.InterfaceTypeEvent);
            }
            else if (type is RuleInterfaceEnum)
            {
                LogUtility.Log(string.Format("Enum {0}...", type.TypeName), System.Diagnostics.TraceLevel.Verbose, type, LogEventTypes.InterfaceTypeEvent);
            }
            else
            {
                // This warning is logged again below when the detail check is skipped, so unknown
                // types give two warnings.
                LogUtility.Log(string.Format("WARNING: Unable to validate RuleInterfaceType {0}. Unknown interface type", type.TypeName), System.Diagnostics.TraceLevel.Warning, type, LogEventTypes.InterfaceTypeEvent);
            }


            // check that the type name is a valid token and a valid type name
            if (string.IsNullOrEmpty(type.TypeName) ||
                !RulebaseValidator.IsValidToken(type.TypeName) ||
                !RulebaseValidator.IsValidTypeName(type.TypeName))
            {
                valid = false;

                // The message says class even when the failing type is an enum or of unknown kind.
                LogUtility.Error(string.Format("ERROR: Invalid type name for rule interface class {0}",type.TypeName), type, LogEventTypes.InterfaceTypeEvent);
            }

            
             // Name and detail checks are independent; a bad name does not stop the class or enum
             // checks from running.
             if (type is RuleInterfaceClass)
            {
                RuleInterfaceClass interfaceClass = type as RuleInterfaceClass;


                if (!_ValidateRuleInterfaceClass(interfaceClass))
                {
                    valid = false;

                    LogUtility.Error(string.Format("ERROR: Failed to validate rule interface class {0}",interfaceClass.TypeName), type, LogEventTypes.InterfaceTypeEvent);
                }
            }
            else if (type is RuleInterfaceEnum)
            {
                RuleInterfaceEnum interfaceEnum = type as RuleInterfaceEnum;

                if (!_ValidateRuleInterfaceEnum(interfaceEnum))
                {
                    valid = false;

                    LogUtility.Error(string.Format("ERROR: Failed to validate rule interface enum {0}",interfaceEnum.TypeName), type, LogEventTypes.InterfaceTypeEvent);
                }
            }
            else
            {
                LogUtility.Log(string.Format("WARNING: Unable to validate RuleInterfaceType {0}. Unknown interface type", type.TypeName), System.Diagnostics.TraceLevel.Warning, type, LogEventTypes.InterfaceTypeEvent);
            }


            return valid;
        }//func


        /// <summary>
        /// Validate that we have a valid rule interface enumeration
        /// </summary>
        /// <param name="interfaceEnum">The enumeration to validate</param>
        /// <returns>True if the enumeration is valid</returns>
        private static bool _ValidateRuleInterfaceEnum(RuleInterfaceEnum interfaceEnum)
        {
            bool valid = true;


            // An empty enum is invalid, but the loop below still runs with nothing to check.
            if (interfaceEnum.EnumValues.Count == 0)
            {
                valid = false;
                LogUtility.Error(string.Format("ERROR: Enum has no values: {0}",
                    interfaceEnum.TypeName), interfaceEnum, LogEventTypes.InterfaceTypeEvent);
            }//if

            // A list gives a linear Contains per symbol, so this check is quadratic in the symbol
            // count; fine for small enums.
            List<int> usedValues = new List<int>();

            // loop through the symbol names
            foreach (string symbolName in interfaceEnum.EnumValues.Keys)
            {
                // check validness of symbol name
                if (!RulebaseValidator.IsValidToken(symbolName))
                {
                    valid = false;

                    LogUtility.Error(string.Format("ERROR: Illegal symbol name {0} in enum {1}",
                        symbolName, interfaceEnum.TypeName), interfaceEnum, LogEventTypes.InterfaceTypeEvent);
                }

                // The first symbol with a given value is kept and each later one is reported, e.g.
                // A=1, B=1 flags only B.
                int value = interfaceEnum.EnumValues[symbolName];
                // Symbol names are dictionary keys and so already unique; only the values need
                // this check.
                if (usedValues.Contains(value))
                {
                    valid = false;

                    LogUtility.Error(string.Format("ERROR: Symbol {0} in enum {1} has a value that is already defined. Enum symbols must have unique values",
                        symbolName, interfaceEnum.TypeName), interfaceEnum, LogEventTypes.InterfaceTypeEvent);
                }
                else
                {
                    // Values from symbols with illegal names are still recorded, so a duplicate of
                    // them is reported too.
                    usedValues.Add(value);
                }

                
            }

           

            return valid;
        }//proc



        /// <summary>
        /// Validate that we have a valid rule interface class
        /// </summary>
        /// <param name="interfaceClass">The class to validate</param>
        /// <returns>True if the class is valid</returns>
        private static bool _ValidateRuleInterfaceClass(RuleInterfaceClass interfaceClass)
        {
            // A null or empty base class means no base and is accepted.
            bool valid = true;

            // check that the base class is a valid type name
            if (!string.IsNullOrEmpty(interfaceClass.BaseClass) && !RulebaseValidator.IsValidTypeName(interfaceClass.BaseClass))
            {
                // Only the form of the base name is checked; whether such a type exists or forms a
                // cycle is not checked here.
                valid = false;
                LogUtility.Error(string.Format("ERROR: Invalid base class {0} for rule interface class {1}",
                    interfaceClass.BaseClass, interfaceClass.TypeName), interfaceClass, LogEventTypes.InterfaceTypeEvent);
            }


            // no inheritance checks are done here

            // for each property in list of properties
            foreach (Vardec prop in interfaceClass.Properties.Values)
            {
                // is this a valid property?
                if (!RulebaseValidator.ValidateVariable(prop))
                {
                    // All properties are checked and each failure logged, not only the first.
                    valid = false;

                    LogUtility.Error(string.Format("ERROR: Property {0} of class {1} is invalid.",
                        prop.VarName, interfaceClass.TypeName), interfaceClass, LogEventTypes.InterfaceTypeEvent);
                }
            }


            // for each constant in the list of constants
            foreach (Vardec constant in interfaceClass.Constants.Values)
            {
                // is this a valid constant?
                if (!RulebaseValidator.ValidateVariable(constant))
                {
                    // Constants are validated as plain variables, so their DefaultValue is judged
                    // only as far as ValidateVariable does.
                    valid = false;

                    LogUtility.Error(string.Format("ERROR: Constant {0} of class {1} is invalid.",
                        constant.VarName, interfaceClass.TypeName), interfaceClass, LogEventTypes.InterfaceTypeEvent);

                }
            }


            return valid;
        }//proc

    }//class
}
