/*
 * Lets a script call one rule method by assigning its parameters as dynamic properties: each
 * assignment stores the value and, once every input has been set, invokes the rule through the
 * client's rule service and raises PropertyChanged for each out parameter. Reflection data for a
 * method is computed once and shared in a static cache, while argument values and set flags belong
 * to each binding. Input objects that raise PropertyChanged are subscribed to, so a change inside
 * them re-runs the rule. Reading a property returns the stored argument, and reading an out
 * parameter before the first run throws.
 */
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// This class is used internally in the RuleService module to handle the intricacies of 
    /// directly calling rule functions from C#
    /// </summary>
    public class RuleBinding : DynamicObject, INotifyPropertyChanged
    {
        private ParameterInfo[] _parameters;
        public ParameterInfo[] Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }
        private object[] _arguments;
        private RuleInprocClient _client;
        private MethodInfo _ruleMethodInfo;
        private Dictionary<string, int> _parameterIndexCache;
        private HashSet<string> _outParameterNames;
        private bool _isExecuting = false;
        private bool _hasExecuted = false;

        public bool RuleReturnValue { get; set; }


        /// <summary>
        /// Shared by all bindings and guarded by locking on the dictionary itself; the build in
        /// GetMetadata runs outside the lock, so two threads may build the same entry and the later
        /// store wins with equivalent data.
        /// </summary>
        private static readonly Dictionary<MethodInfo, RuleMethodMetadata> MetadataCache
            = new Dictionary<MethodInfo, RuleMethodMetadata>();

        private sealed class RuleMethodMetadata
        {
            public ParameterInfo[] Parameters;
            public Dictionary<string, int> ParameterIndexCache;
            public HashSet<string> OutParameterNames;
            public List<ParameterInfo> OutParameters;
            public bool[] MemberSetTemplate;
            public Type[] ParameterTypes;
        }

        private static RuleMethodMetadata GetMetadata(MethodInfo ruleMethodInfo)
        {
            lock (MetadataCache)
            {
                if (MetadataCache.TryGetValue(ruleMethodInfo, out var cached))
                    return cached;
            }

            var parameters = ruleMethodInfo.GetParameters();

            var metadata = new RuleMethodMetadata
            {
                Parameters = parameters
            };

            int n = parameters.Length;
            metadata.ParameterIndexCache = new Dictionary<string, int>(n, StringComparer.InvariantCulture);
            metadata.OutParameterNames = new HashSet<string>(StringComparer.InvariantCulture);
            metadata.OutParameters = new List<ParameterInfo>();
            metadata.MemberSetTemplate = new bool[n];
            metadata.ParameterTypes = new Type[n];

            for (int i = 0; i < n; ++i)
            {
                var parameter = parameters[i];
                metadata.ParameterIndexCache[parameter.Name] = i;

                if (parameter.IsOut)
                {
                    metadata.OutParameters.Add(parameter);
                    metadata.OutParameterNames.Add(parameter.Name);
                    // Out parameters start as already set, so only inputs gate execution; for
                    // (double a, double b, out double c) the template is [false, false, true].
                    metadata.MemberSetTemplate[i] = true;
                }

                metadata.ParameterTypes[i] =
                    DynamicTypeHelper.GetTypeFromAssemblies(parameter.ParameterType.FullName);
            }

            lock (MetadataCache)
            {
                MetadataCache[ruleMethodInfo] = metadata;
            }

            return metadata;
        }

        private List<ParameterInfo> _outParameters = new List<ParameterInfo>();
        private List<bool> _memberSet = new List<bool>();
        private HashSet<object> _subscribedObjects = new HashSet<object>();
        
        public RuleBinding(MethodInfo ruleMethodInfo, RuleInprocClient client)
        {
            _ruleMethodInfo = ruleMethodInfo;
            _client = client;
            RuleFunctionName = ruleMethodInfo.Name;

            var metadata = GetMetadata(ruleMethodInfo);

            Parameters = metadata.Parameters;
            _parameterIndexCache = metadata.ParameterIndexCache;
            _outParameterNames = metadata.OutParameterNames;
            _outParameters = metadata.OutParameters;

            // Copied per binding, because these flags change as properties are assigned and must
            // not leak into the shared template.
            _memberSet = new List<bool>(metadata.MemberSetTemplate);

            _arguments = new object[metadata.ParameterTypes.Length];
            for (int k = 0; k < metadata.ParameterTypes.Length; k++)
            {
                var t = metadata.ParameterTypes[k];
                if (t == typeof(string))
                {
                    // Strings get an empty default; every other resolved type must be a value type
                    // or have a public parameterless constructor, or Activator.CreateInstance
                    // throws.
                    _arguments[k] = "";
                }
                else
                {
                    _arguments[k] = Activator.CreateInstance(t);
                }
            }
        }
        public string RuleFunctionName { get; private set; }

        public override string ToString()
        {
            if (_ruleMethodInfo != null && !string.IsNullOrWhiteSpace(_ruleMethodInfo.Name))
                return _ruleMethodInfo.Name;
            return base.ToString();
        }
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            if (_parameterIndexCache.TryGetValue(binder.Name, out var i))
            {
                if (!_parameters[i].IsOut)
                {
                    // The set guards against subscribing the same object twice, which would run
                    // the rule once per subscription on each change.
                    if (value is INotifyPropertyChanged npcValue && _subscribedObjects.Add(npcValue))
                    {
                        npcValue.PropertyChanged += propChangedObject_PropertyChanged;
                    }
                }

                _arguments[i] = value;
                _memberSet[i] = true;
                ExecuteRule();
                return true;
            }

            // Returning false makes the dynamic binder report a failed member assignment to the
            // caller.
            Console.WriteLine("Error, Member not found: " + binder.Name);
            return false;
        }

        private void propChangedObject_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Skipped while a run is in progress, so a rule that changes its own input objects
            // does not re-enter itself.
            if (!_isExecuting) ExecuteRule();
        }
        private void ExecuteRule()
        {
            // With the example template, setting a gives [true, false, true] and returns here;
            // setting b completes the flags and the rule runs.
            foreach (bool set in _memberSet)
            {
                if (!set) return;
            }

            _isExecuting = true;
            RuleReturnValue = _client.RuleService.InvokeRule(_ruleMethodInfo, _arguments);
            _isExecuting = false;

            foreach (var outParam in _outParameters)
            {
                // Listeners are told about every out parameter after each run, whether or not its
                // value changed.
                RaisePropertyChanged(outParam.Name);
            }

            _hasExecuted = true;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;

            if (!_parameterIndexCache.TryGetValue(binder.Name, out var i))
            {
                throw new Exception($"'{binder.Name}' is not a parameter of '{RuleFunctionName}'");
            }

            // An out parameter holds only its constructor default until the rule has run at least
            // once, so reading it earlier is refused.
            if (_outParameterNames.Contains(binder.Name) && !_hasExecuted)
            {
                throw new Exception($"Missing parameter to {this}");
            }

            result = _arguments[i];
            return true;
        }



        public event PropertyChangedEventHandler? PropertyChanged;

        protected void RaisePropertyChanged(string pname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pname));
        }
    }
}
