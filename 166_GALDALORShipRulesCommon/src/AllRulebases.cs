using System;
using GALDALOR.ShipRules.Common;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// This class is the main entry point for calling functions directly in the rule base. 
    /// Create an instance, here called "rules", and use as "rules.CmSupportedRules(props)" to 
    /// call the function defined with name "CmSupportedRules" in the rulebase.
    /// 
    /// To get Intellisense to work you have to first call "rules.TaskReviewsList"  or "rules.GetFunctionNames"  or 
    /// "rules.FunctionNames" to generate an internal list.  
    /// 
    /// You must supply correct parameters in that call.
    /// </summary>
    public class AllRulebases : DynamicObject
    {
        private RuleInprocClient _client;
        private List<string> _functionNames = new List<string>();

        public AllRulebases(RuleInprocClient client)
        {
            _client = client;
        }
        public List<string> FunctionNames
        {
            get { return _functionNames; }
            set { _functionNames = value; }
        }
        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = false;
            try
            {
                // A call without arguments is not sent to the client; it reports success with the
                // result false.
                if (args.Length > 0)
                {
                    result = _client.EvaluateRule(binder.Name, args);
                    return true;
                }
            }
            catch
            {
                throw new ArgumentException("Error evaluating rule: " + binder.Name);
            }
           
            return true;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            // Every read creates a new RuleBinding, so two reads of the same name do not share
            // bound arguments.
            MethodInfo m = _client.RuleService.GetRuleMethodInfo(binder.Name);
            if (m != null)
            {
                result = new RuleBinding(m, _client);
            }
            // Always true, so an unknown rule name gives null instead of a binder error.
            return true;
        }
    }
}
