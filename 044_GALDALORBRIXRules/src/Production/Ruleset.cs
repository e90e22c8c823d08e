using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.Brix.Rules.Production
{
    internal class ProductionState
    {
        internal ProductionState(int size)
        {
            Firings = new bool[size];
            Productions = new List<string>();
            // The array is already all false and the list empty, so this Reset only applies the
            // same starting state explicitly.
            Reset();
        }
        internal bool[] Firings { get; private set; }
        internal List<String> Productions { get; set; }

        internal void Reset()
        {
            for (var i = 0; i < Firings.Length; i++)
            {
                Firings[i] = false;
            }

            Productions.Clear();
        }

        internal int ProductionCount 
        {
            get 
            {
                return Productions.Count;
            }
        }

        public override bool Equals(object obj)
        {
            var result = true;

            if (obj is ProductionState)
            {
                var state = obj as ProductionState;

                // Only the firing flags are compared; the logged productions play no part in
                // equality.
                if (state.Firings.Length != Firings.Length)
                {
                    return false;
                }

                for (int i = 0; i < state.Firings.Length; i++)
                {
                    if (Firings[i] != state.Firings[i])
                    {
                        return false;
                    }
                }                          
            }
            else
            {
                result = false;
            }
            return result;
        }
        
        public override int GetHashCode()
        {
            if (Firings == null)
            {
                return 0;
            }

            // The hash is based on the array reference, not its contents, so two states that are
            // Equal can have different hash codes.
            return Firings.GetHashCode();
        }

        internal void LogProduction(string propertyName)
        {
            Productions.Add ( propertyName);
        }
    }

    /// <summary>
    ///     Represents a ruleset that may be executed against a data object.
    /// </summary>
    public class Ruleset : IRuleset
    {
        public const int DefaultMaxIterations = 20;
        public ExecutionOptions ExecutionOptions { get; set;  } 

        readonly List<IRule> _rules;
        int _maxIterations = DefaultMaxIterations;
        ProductionState _lastProductionState;

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Constructs a new, empty ruleset.
        /// </summary>
        public Ruleset()
        {
            _rules = new List<IRule>();
            ExecutionOptions = new ExecutionOptions();
        } // end of constructor

        /// <summary>
        /// Binds all rule methods to the rule set.
        /// </summary>
        /// <param name="o">
        /// An instance of the object on the rulemethods should be executed.
        /// </param>
        public void BindRuleMethodsForProduction(object o)
        {
            // Any public instance method that returns bool and takes one parameter becomes a rule,
            // including those inherited from base types other than Object.
            IEnumerable<MethodInfo> methodList = o.GetType().GetMethods().Where(
                m => m.IsPublic && 
                    m.ReturnType.Equals(
                    typeof(bool)) && 
                    m.GetParameters().Length == 1 && 
                    !m.IsStatic && 
                    !m.DeclaringType.Equals(typeof(System.Object)));

            foreach (var method in methodList)
            {
                AddRulePlaceholder(o, method);
            } // foreach   
        }

        /// <summary>
        /// Determines how many iterations the Ruleset should execute before
        /// stopping (DefaultMaxIterations by default). The ruleset may stop
        /// earlier when the rule iteration converges (e.g., no more rules fire).
        /// </summary>
        /// <remarks>
        /// This value should only be set when rule semantics dictates that
        /// the firing of one pass through the ruleset needs to be
        /// truncated to a fixed number when reconciling the firing
        /// of multiple rulesets. E.g., RuleA's firing is predicated on
        /// RuleB and RuleB is a contradictory rule to RuleC. You would
        /// want to set Ruleset_A's MaxIteration value to 1 (one) to
        /// ensure that it's convenient, not authoritative.
        /// </remarks>
        public int MaxIterations
        {
            get
            {
                return _maxIterations;
            }
            set
            {
                _maxIterations = value;
            }
        } // end of MaxIterations property


        /// <summary>
        /// Access rules contained within this Ruleset.
        /// </summary>
        public IEnumerable<IRule> Rules
        {
            get
            {
                foreach(var r in _rules)
                {
                    yield return r;
                }
            }
        }
        #region code generation specific members
                    
        public virtual Ruleset AddRule(Rule rule)
        {
            // Only concrete Rule objects get a back-reference to this ruleset; the IRule overload
            // adds the rule without one.
            rule.Ruleset = this;
            _rules.Add(rule);
            return this;
        } 

        public virtual Ruleset AddRule(IRule rule)
        {
            _rules.Add ( rule );
            return this;
        } // end of AddRule method

        public virtual Ruleset AddRule<TData>(Predicate<TData> ruleMethod, string premiseDeclaration, IEnumerable<string> actionDeclarations)
        {
            AddRule(new RulePlaceholder<TData>(this, ruleMethod, premiseDeclaration, actionDeclarations));
            return this;
        }

        void AddRulePlaceholder ( object ruleset, MethodInfo method )
        {
            if ( method != null && method.IsPublic && method.GetParameters().Length==1)
            {
                var methodArg = method.GetParameters()[0];

                Type predType = typeof(Predicate<>);

                Type typedPredType = predType.MakeGenericType(new Type[] { methodArg.ParameterType});

                var placeholder = new RulePlaceholder()
                {
                    RuleDelegate = Delegate.CreateDelegate(typedPredType, ruleset, method.Name, false, false),
                    ArgumentType = methodArg.ParameterType
                };

                _rules.Add(placeholder);
            }            
        }
        #endregion 
        
        /// <summary>
        /// Executes all rules contained within this Ruleset, until
        /// no more rules are selected for firing (convergence)
        /// or a specific goal or max iterations is reached.
        /// </summary>        
        public void Execute(object data)
        {
            ProductionContext prodContext = _InitializeProductionState();
            _Execute(null, _rules, prodContext, data, _maxIterations, SolutionGoal, ExecutionOptions);
            // RuleFirings throws NullReferenceException until Execute has run once, because this
            // field starts out null.
            _lastProductionState = prodContext.State;            
        }                          
        
        public static void ExecuteRules(IRuleDependencyManager depManager, IEnumerable<IRuleset> rulesets, object  data, int maxIterations, Func<object, bool> solutionGoalFn, ExecutionOptions options)
        {
            var allRules = new List<IRule>();

            foreach(var ruleset in rulesets)
            {
                allRules.AddRange(ruleset.Rules);
            }

            // The static path has no instance Callback, so no per-iteration callback runs here.
            var prodContext = InitializeProductionState(allRules);

            _Execute(depManager, allRules, prodContext, data, maxIterations, solutionGoalFn, options);
    
        }

        public static void ExecuteRules(IRuleDependencyManager depManager, IEnumerable<IRuleset> rulesets,object data, ExecutionOptions options)
        {
            ExecuteRules(depManager, rulesets, data, DefaultMaxIterations, null, options);
        }

        public static void ExecuteRules(IEnumerable<IRuleset> rulesets, object data, ExecutionOptions options)
        {
            ExecuteRules(null, rulesets, data, DefaultMaxIterations, null, options);
        }


        /// <summary>
        /// Retrieves information about the rule firings from the last execution.
        /// </summary>
        public bool[] RuleFirings
        {
            // The states swap on every pass, so this holds the flags for the pass that ended the
            // loop.
            get { return _lastProductionState.Firings; }
        }

        /// <summary>
        /// Gets or sets a function that allows the Ruleset to determine
        /// whether the target processing goal has been met.
        /// </summary>
        public Func<object, bool> SolutionGoal { get; set; }

        /// <summary>
        /// Gets or sets a function that allows the application
        /// wishes to interrupt rule execution to do routine processing
        /// and/or provide a "user experience" between iterations.
        /// </summary>
        public Action<Object> Callback { get; set; }  


        /// <summary>
        /// Executes the rules
        /// </summary>
        /// <param name="dependencyManager">Optional manager used to re-activate dependent rules.</param>
        /// <param name="selectedRules">The rules to execute.</param>
        /// <param name="prodContext">The production context that tracks rule firings.</param>
        /// <param name="data">The data the rules are applied to.</param>
        /// <remarks>
        /// This method provides a rudimentary forward-chaining implementation.
        /// </remarks>
        static void _Execute(IRuleDependencyManager dependencyManager, List<IRule> selectedRules, ProductionContext prodContext, object data, int maxIterations, Func<object, bool> goalFn, ExecutionOptions options)
        {
            var callback = prodContext.Callback;

            var ruleSwitches = new bool[selectedRules.Count];

            var nIterations = 0;

            var npc = data as INotifyPropertyChanged;
            PropertyChangedEventHandler handler = null;

            // subscribe to property changed events to log productions
            if (data is INotifyPropertyChanged)
            {
                // The handler is removed when the run ends, so each context logs only its own run.
                handler = (o, e) =>
                {
                    prodContext.LogProduction(e.PropertyName);

                    if (options.Chaining == ExecutionOptions.ChainingOptions.ChainOnDependencies &&
                        dependencyManager != null)
                    {
                        // Only the first member with that name is used, so among overloads the
                        // others get no dependency lookup.
                        var members = string.IsNullOrEmpty(e.PropertyName) ? new MemberInfo[0] : o.GetType().GetMember(e.PropertyName);

                        if (members.Length > 0)
                        {
                            var memberInfo = members[0];

                            var dependencies = dependencyManager.GetRuleDependenciesByMemberInfo(memberInfo).Where(
                                d => d.DependencyType == RuleDependencyType.PropertyGet);

                            foreach (var dependency in dependencies)
                            {
                                // Only rules that read the changed property are switched back on;
                                // they are picked up on the next pass.
                                dependency.Rule.IsActive = true;
                            }
                        }
                    }                    
                };
                npc.PropertyChanged += handler;

            }
            else
            {
                if (options.Chaining == ExecutionOptions.ChainingOptions.ChainOnDependencies )
                {
                    // This changes the caller's options object for all later runs, not only this
                    // one.
                    options.Chaining = ExecutionOptions.ChainingOptions.Iterate;
                }
            }
            // If the goal already holds for the data, no rule is run at all.
            var solution = goalFn != null ? goalFn(data) : false;

            while ( !solution )
            {

                Action<int> executeRule = null;

                nIterations++;

                var rulesTriggered = false;

                if (!options.Paralellize)
                {
                    for (var i = 0; i < selectedRules.Count; i++)
                    {
                        #region dependency manager
                        if (nIterations == 1 && options.Chaining == ExecutionOptions.ChainingOptions.ChainOnDependencies)
                        {                           
                            // On the first pass each rule's active flag is saved so it can be
                            // restored when the run ends.
                            ruleSwitches[i] = selectedRules[i].IsActive;
                        }
                        #endregion

                        var rule = selectedRules[i];

                        if (rule.IsActive)
                        {
                            if (options.Chaining == ExecutionOptions.ChainingOptions.ChainOnDependencies)
                            {
                                // Under dependency chaining a rule turns itself off before it
                                // runs, so it runs again only if a property it reads changes.
                                rule.IsActive = false;
                            }

                            var fired = _ExecuteRule(rule, data);

                            rulesTriggered |= fired;
                            // Only rules that ran update their slot; a slot for a skipped rule
                            // keeps the value it had after the last Reset.
                            prodContext.State.Firings[i] = fired;
                        }
                    }
                }
                else
                {
                    executeRule = (i) =>
                    {
                        var rule = selectedRules[i];

                        #region dependency manager
                        if (nIterations == 1 && options.Chaining == ExecutionOptions.ChainingOptions.ChainOnDependencies)
                        {
                            ruleSwitches[i] = rule.IsActive;
                        }
                        #endregion 

                        if (!rule.IsActive)
                        {
                            return;
                        }

                          if (options.Chaining == ExecutionOptions.ChainingOptions.ChainOnDependencies)
                          {
                              rule.IsActive = false;
                          }

                          var fired = _ExecuteRule(rule, data);

                          if (fired)
                          {
                              // Several threads write this captured flag, but since each write
                              // only sets it to true the result does not depend on their order.
                              rulesTriggered = true;
                          }
                          prodContext.State.Firings[i] = fired;
                        
                    };

                    // Rules in a parallel pass can run in any order against the same data object.
                    Parallel.For(0, selectedRules.Count, executeRule);

                }

                if (!rulesTriggered ||
                    (goalFn == null && nIterations > 1 && prodContext.HasConverged()) ||
                    options.Chaining == ExecutionOptions.ChainingOptions.NoChaining || 
                    nIterations >= maxIterations)
                {
                    break;
                }

                // The goal is checked after the break test, so meeting it ends the loop before the
                // next pass begins.
                solution = goalFn != null ? goalFn(data) : false;

                // The states are not swapped once the goal is met, so RuleFirings keeps this
                // pass's firings.
                if (!solution)
                {
                    _SwitchProductionState ( prodContext );
                }

                if (callback != null)
                {
                    callback(data);
                }

            } // end of while

            if (options.Chaining == ExecutionOptions.ChainingOptions.ChainOnDependencies)
            {
                for (var i = 0; i < selectedRules.Count; i++)
                {                                        
                    // The saved flags are put back so the next run starts with the same active
                    // rules as this one.
                    selectedRules[i].IsActive = ruleSwitches[i];
                }
            }

            if (handler != null)
            {
                npc.PropertyChanged -= handler;
            }
        } // end of _Execute method

        ProductionContext _InitializeProductionState()
        {
            var size = _rules.Count;

            return new ProductionContext(size) { Callback = Callback };            
        }

        static ProductionContext InitializeProductionState(List<IRule> rules)
        {
            var size = rules.Count;

            return new ProductionContext(size);
        }

        static void _SwitchProductionState(ProductionContext context)
        {
            context.NextIteration();
        }

        class ProductionContext
        {
            internal ProductionState State;
            ProductionState _recentState;            
            bool _isLoggingProductions;
            internal Action<object> Callback;
            readonly List<String> _newProductions;
 
            internal ProductionContext(int nRules)
            {
                
                State = new ProductionState(nRules);
                _recentState = new ProductionState(nRules);
                _newProductions = new List<string>();
                
            }

            internal void NextIteration()
            {
                // swap states
                var temp = State;
                // Swapping the two states keeps the last pass in _recentState, for HasConverged to
                // compare with the pass now starting.
                State = _recentState;
                _recentState = temp;

                // clear data in trailing state                         
                State.Reset();

                // Productions logged during the pass just finished become the new state's list, so
                // the next LogProduction treats them as already seen.
                State.Productions.AddRange(_newProductions);

                _newProductions.Clear();
            }

            internal bool HasConverged()
            {
                if (!_isLoggingProductions)
                {
                    return State.Equals(_recentState);    
                }

                // Once any property change has been logged, a pass also counts as converged only
                // if no new property names appeared during it.
                return State.Equals(_recentState) && _newProductions.Count == 0;
            }

            internal void LogProduction(string production)
            {
                _isLoggingProductions = true;

                // A name already seen in the previous pass is not counted as new, so changing the
                // same property each pass does not keep the loop going.
                lock (_newProductions)
                {
                    if (!_recentState.Productions.Contains(production))
                    {
                        _newProductions.Add(production);    
                    }
                }                
            }
        }

        /// <summary>
        ///     Run a single rule against a target object.
        /// </summary>
        /// <param name="rule">The rule to execute.</param>
        /// <param name="data">The target object.</param>
        /// <returns>True if the rule fired.</returns>
        static bool _ExecuteRule(IRule rule, object data)
        {            
            var result = rule.Execute(data);

            return result;
        }        
    } // end of Ruleset class
} // end of namespace
