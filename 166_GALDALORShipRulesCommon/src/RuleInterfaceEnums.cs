using System.Dynamic;
using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// This class is used to enable the rulebase enum classes directly when calling functions from, in particular, the Task Scripter.
    /// 
    /// To use make an instance of AllRulebases, for instance called "rules". Then to use a rulebase enum class MyClass, after  defining rules, do this:
    /// rules.RuleInterfaceEnumsList.MyClassType
    /// 
    /// The specific type MyClassType can be found by typing "RuleInterfaceEnumsList" after "rules." 
    /// </summary>
    public class RuleInterfaceEnums : DynamicObject
    {

        public RuleInterfaceEnums()
        {
            EnumTypes = null;
        }

        public List<string> EnumTypes { get; set; }

        public string InterfaceAssemblyName { get; set; }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            var errText = "Error could not find rule interface enum : " + binder.Name;
            try
            {
                // Creates a new RuleEnum on every read; member names are checked only when a value
                // is read from it.
                var type = DynamicTypeHelper.GetTypeFromOneAssembly(InterfaceAssemblyName, binder.Name);
                result = new RuleEnum { EnumType = type };
                return true;
            }
            catch
            {
                Console.WriteLine(errText);
                // Any failure in the lookup surfaces as ArgumentException.
                throw new ArgumentException(errText);
            }
        }
    }
}
