using System.Dynamic;
using System;


namespace GALDALOR.ShipRules.Common
{

    /// <summary>
    /// This class is used to enable the usage of rulebase enums directly when calling functions from, in particular, the Task Scripter.
    /// 
    /// To use make an instance of AllRulebases, for instance called "rules". Then to use a rulebase enum value MyEnum, after  defining rules, do this:
    /// rules.EnumTypes.MyClassType.MyEnum
    /// 
    /// The specific type MyEnum can be found by typing "EnumTypes" after "rules." 
    /// 
    /// Note that this does not work directly in C#, in that case you still need to use the MergeAllRulebases class
    /// </summary>
    public class RuleEnum : DynamicObject
    {
        public RuleEnum()
        {
            EnumType = null;
        }
        public Type EnumType { get; set; }  
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            string errText = "Error could not find rule enum member: " + binder.Name;
            try
            {
                int index = -1;
                // GetNames and GetValues use the same order, so an index into the names picks the
                // matching value. A null EnumType ends in the catch.
                string[] indices = Enum.GetNames(EnumType);
                for (int i = 0; i< indices.Length; i++)
                {
                    // The match is case-sensitive and does not stop at the first hit.
                    if (indices[i] == binder.Name)
                    {
                        index = i;
                    }
                }

                if (index >= 0)
                {
                    // The int[] cast succeeds only for int-backed enums; other underlying types
                    // end in the catch.
                    var indices2 = (int[])Enum.GetValues(EnumType);
                    result = Enum.ToObject(EnumType, indices2[index]);
                    return true;
                }
            } catch
            {
                Console.WriteLine(errText);
                throw new ArgumentException(errText);
            }
            // An unknown name returns false, so the binder raises its own member error.
            Console.WriteLine(errText);
            return false;
        }
    }
}
