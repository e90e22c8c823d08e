/*
 * Loads rulebases through a RulebaseManager and generates CLR classes from them with
 * CodeGeneratorCLR. It creates one instance of each generated class, and callers then invoke
 * predicates, functions and public fields on those instances by name through reflection. Compiled
 * types and their instances sit in two dictionaries under the same class name. The predicate,
 * function, consequent and variable methods throw while no instance exists. The usual order is:
 * load rulebases, compile with Compile or CompileExtension (or BeginCompile followed by
 * CompileClass), then evaluate. Production rules are bound to Predicate delegates after
 * compilation and run through the manager's rulesets, while AddRuleset adds precompiled objects as
 * instances and rulesets with no type entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.Brix.Rules.Production;

namespace GALDALOR.BRIX.Rules.Runtime
{
	/// <summary>
	/// Implements a runtime inference used for loading, binding, compiling, and using rule knowledge bases.
	/// </summary>
	public class RuleEngine : IRuleEngine, IRulebaseCompiler
	{
		#region Fields
		/// <summary>
		/// _assemblyName is set by BeginCompile and CompileExtension, and CompileClass copies it
		/// into the generation context; _typeName records the class name last passed to
		/// CompileExtension.
		/// </summary>
		private string					_assemblyName;
		private string					_typeName;
		RulebaseManager					_rulebaseManager;
		private CodeGeneratorCLR		_codeGenerator;
		CompileOptions					_compileOptions;
		IRuleRuntimeServices			_runtimeServices;

		List<string>					_usingNamespaces;

		/// <summary>
		/// The compile methods add the class here and its single instance to _rulebaseInstances
		/// under the same key. AddRuleset fills only the instance dictionary, so lookups that start
		/// from this dictionary do not see precompiled instances.
		/// </summary>
		private Dictionary<string, Type> _rulebaseTypes;
		// Key is the fully qualified class name, value is an instance of the class
		private Dictionary<string, object> _rulebaseInstances;
		/// <summary>
		/// Holds the non-ruleset objects registered through AddRuleset.
		/// </summary>
		private List<object> _precompiledRulebaseInstances;
		/// <summary>
		/// Iteration cap passed to Ruleset.ExecuteRules by the goal-directed
		/// EvaluateProductionRules overload; the overload without a goal does not pass it.
		/// </summary>
		private int _maxIterations = 20;

		#endregion Fields

		/// <summary>
		/// Requires at least one compiled instance. It first merges every loaded rulebase's using
		/// namespaces into usingNamespaces, which is the engine's own list object, so the merged
		/// names stay in UsingNamespaces for later compiles. It then resolves each rule's fact type
		/// in one CLR scope and binds the eligible rules to Predicate&lt;T&gt; of that type.
		/// </summary>
		public void BindRulesForProduction()
		{
            if (_rulebaseInstances.Count == 0)
            {
                string msg = "Rulebase(s) must be compiled before production rules can be bound";
                LogUtility.Error(msg, null, LogEventTypes.RulebaseEvent);
                throw new System.InvalidOperationException(msg);
            }
			
            List<string> usingNamespaces = this._usingNamespaces;
            foreach (Rulebase rb in _rulebaseManager.Rulebases.Values)
			{
                if (rb.UsingNamespaces != null)
                {
                    foreach (string nsp in rb.UsingNamespaces)
                    {
                        if (!usingNamespaces.Contains(nsp))
                        {
                            usingNamespaces.Add(nsp);
                        }
                    }
                }
            }
			
			// One scope over the merged namespaces serves the type lookup of every rule.
			var scope = new Scope( TypeBindingScheme.CLR, null, usingNamespaces );
            System.Type predicateType = typeof(Predicate<>);

            foreach (Rulebase rb in _rulebaseManager.Rulebases.Values)
            {
                foreach (Rule rule in rb.Rules)
                {
                    // Get the predicate type that this rule is bound to
                    string typeName = rule.Consequent.Arguments[0].VarTypeName;
                    // The type name of the first consequent argument decides the fact type, and a
                    // rule whose name does not bind to a type is skipped. For example, a first
                    // argument typed Customer, once resolved, gives domainType
                    // Predicate<Customer>.
                    Type ruleFactType = Scope.TryBindType(scope, typeName);
                    if (ruleFactType != null)
                    {
                        Type domainType = predicateType.MakeGenericType(new System.Type[] { ruleFactType });
                        // Only public, active consequents with exactly one input argument and no
                        // output arguments fit a single-argument predicate, so every other rule is
                        // left unbound.
                        if (rule.Consequent.IsPublic && rule.IsActive && rule.Consequent.InArgs.Count == 1 && rule.Consequent.OutArgs.Count == 0)
                        {
                            rule.BindRule(this, domainType);
                        }
                    }
                }
            }
		}

		public int MaxIterations
		{
			get { return _maxIterations; }
			set { _maxIterations = value; }
		}

		/// <summary>
		/// Runs all of the manager's rulesets against data with the current execution options,
		/// passing no goal and no iteration cap.
		/// </summary>
		public void EvaluateProductionRules(object data)
        {
            Ruleset.ExecuteRules(_rulebaseManager, _rulebaseManager.Rulesets, data, ExecutionOptions);
		}

        /// <summary>
        /// Passes MaxIterations and goalFn to Ruleset.ExecuteRules along with data and the
        /// execution options.
        /// </summary>
        public void EvaluateProductionRules(object data, System.Func<object, bool> goalFn)
        {
            Ruleset.ExecuteRules(_rulebaseManager, _rulebaseManager.Rulesets, data, MaxIterations, goalFn, ExecutionOptions);
        }

        public void IncludeRuleset(IRuleset ruleset)
        {
            _rulebaseManager.IncludeRuleset(ruleset);
        }

        public void ExcludeRuleset(IRuleset ruleset)
        {
            _rulebaseManager.ExcludeRuleset(ruleset);
        }

        private ExecutionOptions _executionOptions;

		#region Construction
		/// ------------------------------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		/// ------------------------------------------------------------------------------------
		public RuleEngine()
		{
			// The execution services factory is static, so only an engine created while it is
			// unset registers its callback; later engines leave the existing factory in place.
			if (ExecutionServices.ExecutionServicesFactory == null)
				ExecutionServices.ExecutionServicesFactory = _CreateExecutionServices;

			_rulebaseManager = new RulebaseManager();
			_compileOptions = new CompileOptions();
			_executionOptions = new ExecutionOptions();

			_runtimeServices = new ExecutionServices();
			_usingNamespaces = new List<string>();
			_rulebaseTypes = new Dictionary<string, Type>();
			_rulebaseInstances = new Dictionary<string, object>();
			_precompiledRulebaseInstances = new List<object>();
		}
		#endregion Construction

		#region Public methods
		/// <summary>
		/// Factory callback: it marks this engine as the host of its runtime services and returns
		/// that same instance instead of creating a new one.
		/// </summary>
		private IRuleRuntimeServices _CreateExecutionServices()
		{
			_runtimeServices.Host = this;
			
			return _runtimeServices;
		}

		public IRuleRuntimeServices RuntimeServices
		{
			get { return _runtimeServices; }
			// The new services are written into the compiled classes' public RuntimeServices field
			// only once an instance exists, because SetVariable throws when nothing is compiled.
			set 
			{
				_runtimeServices = value;
				if (_rulebaseInstances.Count > 0)
					SetVariable("RuntimeServices", value);
			}
		}

        public ExecutionOptions ExecutionOptions
        {
            get { return _executionOptions; }
            private set { _executionOptions = value; }
        }

		/// ------------------------------------------------------------------------------------
		/// <summary>
		/// Get compilation options to adjust how the rules will be compiled.
		/// </summary>
		/// ------------------------------------------------------------------------------------
		public CompileOptions CompileOptions
		{
			get { return _compileOptions; }
		}

		/// ------------------------------------------------------------------------------------
		/// <summary>
		/// Loads a rulebase from an XML path on the file system. 
		/// </summary>
		/// ------------------------------------------------------------------------------------
		public Rulebase LoadRulebaseFromFile(string path)
		{
			return _rulebaseManager.LoadRulebaseFromFile(path);
		}

		public List<Rulebase> LoadRulebasesFromFile(string path)
		{
			return _rulebaseManager.LoadRulebasesFromFile(path);
		}

		public Rulebase LoadRulebaseFromXml(XmlDocument ruleXml)
		{
			return _rulebaseManager.LoadRulebaseFromXml(ruleXml);
		}

		public List<Rulebase> LoadRulebasesFromText(string rulebaseText)
		{
			return _rulebaseManager.LoadRulebasesFromText(rulebaseText);
		}

		public bool ValidateAllLoadedRulebases(bool forceValidation)
		{
			return _rulebaseManager.ValidateAllRulebases(forceValidation);
		}



		/// ------------------------------------------------------------------------------------
		/// <summary>
		/// Compiles the inference rules
		/// </summary>
		/// <param name="assemblyName">Name of the assembly that will contain the rules</param>
		/// <param name="typeName">Type name that identifies the kinds of rules in the assembly</param>
		/// ------------------------------------------------------------------------------------
		public object Compile(string assemblyName, string typeName)
		{
			// Passes false for extending, so this overload starts a fresh compilation and discards
			// earlier compiled classes.
			return this.Compile( assemblyName, typeName, false );
		}
		
		public object Compile( string assemblyName, string typeName, bool addTypeToExistingRuleAssemblyIfExists )
		{
			// The success of the CodeDom compilation depends largely upon the consistency and
			// correctness of all rules in each rulebase.

			// Before CodeDom begins, each expression is type checked against the
			// 		types in the "signature factor list." This list consists of all known "fact" objects
			// 		that are typical arguments to each rule's predicate expression.
			Type parentType = null;
			// Interfaces are collected from every rulebase, but the parent class comes from the
			// first rulebase that names one; a class named by a later rulebase does not replace
			// it. With no interfaces, null is passed instead of an empty array.
			List<Type> interfaceTypes = new List<Type>();
			foreach (Rulebase rb in _rulebaseManager.Rulebases.Values)
			{
				// This is reset for each rulebase, so _GetBaseTypes rejects two classes within one
				// rulebase but not different classes named by different rulebases.
				Type processType = null;
				_GetBaseTypes(rb, interfaceTypes, ref processType);
				if ((processType != null) && (parentType == null))
				{
					parentType = processType;
				}
			}
			var interfaceTypeArray = interfaceTypes.Count > 0 ? interfaceTypes.ToArray() : null;
			return this.CompileExtension( assemblyName, typeName, parentType, interfaceTypeArray, addTypeToExistingRuleAssemblyIfExists );
		}
		
		/// <summary>
		/// Resets compilation with a new generator that has no parent or interfaces, and empties
		/// both dictionaries, so earlier compiled classes can no longer be reached by name.
		/// CompileClass needs this call first.
		/// </summary>
		public void BeginCompile( string assemblyName )
		{
			this._assemblyName = assemblyName;
			this._codeGenerator = new CodeGeneratorCLR( null, null );
			this._rulebaseTypes.Clear();
			this._rulebaseInstances.Clear();
		}
		
		/// <summary>
		/// True once BeginCompile or CompileExtension has created a generator; CompileExtension
		/// uses it to choose between extending the assembly and starting over.
		/// </summary>
		public bool HasRuleAssembly
		{
			get { return this._codeGenerator != null; }
		}
		
		/// <summary>
		/// Resolves the named rulebase's own base class and interfaces, then compiles it; returns
		/// null when no loaded rulebase has that name.
		/// </summary>
		public Type CompileClass( string rulebaseName, string className)
		{
			Type compiledType = null;
			Rulebase rulebase = this._rulebaseManager.GetRulebase( rulebaseName );
			if( rulebase != null )
			{
				Type baseType = null;
				List<Type> interfaceTypes = new List<Type>();
				_GetBaseTypes( rulebase, interfaceTypes, ref baseType );
				compiledType = this.CompileClass( rulebaseName, className, baseType, interfaceTypes.ToArray() );
			}
			return compiledType;
		}
		
		/// <summary>
		/// Binds each base type name in the rulebase's namespaces and sorts the result. Interfaces
		/// are appended to interfaceTypes, and the first class fills baseType while it is still
		/// null. A second class, or a type that is neither class nor interface (a struct, for
		/// example), is logged and throws ApplicationException. When BindType returns null, the
		/// name is skipped.
		/// </summary>
		private void _GetBaseTypes( Rulebase rulebase, List<Type> interfaceTypes, ref Type baseType )
		{
			string rulebaseName = rulebase.ClassName;
			
			var scope = new Scope( TypeBindingScheme.CLR, null, rulebase.UsingNamespaces );
			foreach( string baseTypeName in rulebase.BaseTypes )
			{
				var processType = Scope.BindType( scope, baseTypeName );
				if( processType != null )
				{
					if( processType.IsInterface )
					{
						interfaceTypes.Add( processType );
					}
					else if( processType.IsClass && baseType == null )
					{
						baseType = processType;
					}
					else
					{
						if( processType.IsClass )
						{ 
					        string errorMsg = string.Format("Unable to derive rulebase class from more than one class: rulebase {0} derives from multiple classes", rulebaseName);
							LogUtility.Error(errorMsg, rulebase, LogEventTypes.RulebaseEvent);
							throw new ApplicationException(errorMsg);
						}
						string msg = string.Format("rulebase {0} derives from a type {1} that is not a class or an interface", rulebaseName, baseTypeName);
						LogUtility.Error(msg, rulebase, LogEventTypes.RulebaseEvent);
						throw new ApplicationException(msg);
					}
				}
			}
		}
		
		/// <summary>
		/// Compiles one rulebase as a class into the assembly started by BeginCompile; without that
		/// call it logs an error and returns null. The class is generated, registered and
		/// instantiated under className, so compiling the same className twice throws from
		/// Dictionary.Add.
		/// </summary>
		public Type CompileClass( string rulebaseName, string className, Type parentType, Type[] interfaceTypes )
		{
			object instance = null;
			Type rulebaseType = null;

			if( _codeGenerator == null )
			{
				LogUtility.Error("RuleEngine has not been initialized for code generation. Call BeginCompile prior to calling CompileClass", null, LogEventTypes.RulebaseEvent);
				return null;
			}
			// Each call builds a new context and hands it to the shared generator, so parent type,
			// interfaces, namespaces and options are set afresh per class, with engine-wide
			// namespaces added before the rulebase's own.
			var ctx = new CodeGenContextCLR( parentType, interfaceTypes );
			if( this._usingNamespaces.Count > 0 )
			{
				foreach( string nsp in this.UsingNamespaces )
					ctx.AddUsingNamespace( nsp );
			}
			if( !string.IsNullOrEmpty( this.RulebaseAssemblyDirectory ) )
				ctx.AssemblyDirectory = this.RulebaseAssemblyDirectory;

			ctx.CompileOptions = CompileOptions;
			// These messages say whether generated code will contain trace calls, and they appear
			// only at the Info trace level.
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo && ctx.CompileOptions.EmitTraceCode, "Trace code will be emitted." );
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo && !ctx.CompileOptions.EmitTraceCode, "Trace code will not be emitted." );
			
			ctx.AssemblyName = this._assemblyName;
			ctx.ClassName = className;

			this._codeGenerator.CodeGenContext = ctx;
			Rulebase rulebase = this._rulebaseManager.GetRulebase( rulebaseName );
			if( rulebase != null )
			{
				if( rulebase.UsingNamespaces != null && rulebase.UsingNamespaces.Count > 0 )
				{
					foreach(string nsp in rulebase.UsingNamespaces)
						ctx.AddUsingNamespace( nsp );
				}
				this._codeGenerator.Generate( rulebase );
				
				rulebaseType = ctx.RulebaseClass;
				this._rulebaseTypes.Add( className, rulebaseType );
				Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "Rule assembly " + this._assemblyName + " compiled OK. Generated rule class " + className );

				// Instantiate a new instance of the rule class
				Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "Instantiating rule class..." );
				// The generated class needs a public parameterless constructor, and this one
				// instance serves every later call made under this class name.
				instance = Activator.CreateInstance( rulebaseType );
				this._rulebaseInstances.Add( className, instance );
				Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "BRIX Rule compilation completed " + DateTime.Now );
			}
			return rulebaseType;
		}

		public object CompileExtension( string assemblyName, string typeName, Type parentType, Type[] interfaceTypes )
		{
			return this.CompileExtension( assemblyName, typeName, parentType, interfaceTypes, true );
		}

		/// <summary>
		/// When not extending, or when no generator exists yet, BeginCompile clears earlier classes
		/// and its generator is replaced by one carrying parentType and interfaceTypes. Otherwise a
		/// new generator is built from the existing one, so the new class joins the same assembly
		/// and earlier classes stay registered. The whole manager, not a single rulebase, is passed
		/// to Generate.
		/// </summary>
		public object CompileExtension( string assemblyName, string typeName, Type parentType, Type[] interfaceTypes, bool addTypeToExistingRuleAssemblyIfExists )
		{
			if( !addTypeToExistingRuleAssemblyIfExists || !this.HasRuleAssembly )
			{
				this.BeginCompile( assemblyName );
				this._assemblyName = assemblyName;
				this._typeName = typeName;
				this._codeGenerator = new CodeGeneratorCLR( parentType, interfaceTypes );
			}
			else if( this._codeGenerator != null )
			{
				this._codeGenerator = new CodeGeneratorCLR( this._codeGenerator, parentType, interfaceTypes );
			}

			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "BRIX Rule compilation started " + DateTime.Now.ToString() );
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "Compiling rule assembly " + assemblyName + ". Generating rule class " + typeName );

			var ctx = this._codeGenerator.CodeGenContext as CodeGenContextCLR;
			if( this._usingNamespaces.Count > 0 )
			{
				foreach( string nsp in this.UsingNamespaces )
					ctx.AddUsingNamespace( nsp );
			}
			foreach( var rb in this.Rulebases )
			{
				if( rb.UsingNamespaces != null && rb.UsingNamespaces.Count > 0 )
				{
					foreach( string nsp in rb.UsingNamespaces )
						ctx.AddUsingNamespace( nsp );
				}
			}

            // Type lookup caches are initialised from the context's namespaces once the engine's
            // and every rulebase's namespaces have been added to it.
            Scope.InitializeTypeLookupCaches(ctx.UsingNamespaces);
            ctx.CompileOptions = CompileOptions;
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo && ctx.CompileOptions.EmitTraceCode, "Trace code will be emitted." );
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo && !ctx.CompileOptions.EmitTraceCode, "Trace code will not be emitted." );
			
			if( !string.IsNullOrEmpty( this.RulebaseAssemblyDirectory ) )
				ctx.AssemblyDirectory = this.RulebaseAssemblyDirectory;

			ctx.AssemblyName = assemblyName;
			ctx.ClassName = typeName;
			this._codeGenerator.Generate( this._rulebaseManager );
			
			Type rulebaseType = ctx.RulebaseClass;
			// Registered under typeName. When extending an existing assembly, the earlier entries
			// were not cleared, so reusing a typeName throws from Dictionary.Add.
			this._rulebaseTypes.Add( typeName, rulebaseType );
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "Rule assembly " + assemblyName + " compiled OK. Generated rule class " + typeName );

			// Instantiate a new instance of the rule class
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "Instantiating rule class..." );
			object instance = Activator.CreateInstance( rulebaseType );
			this._rulebaseInstances.Add( typeName, instance );
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "Rule class instantiated OK" );
			Trace.WriteLineIf( CodeGenerator.TraceSwitch.TraceInfo, "BRIX Rule compilation completed " + DateTime.Now );

            // With BindRulesForProduction set in the compile options, production rules are bound
            // right after the instance is registered, since that method needs a compiled instance.
            if (this.CompileOptions.BindRulesForProduction)
                this.BindRulesForProduction();

			return instance;
		}

		/// <summary>
		/// Tries the compiled instances in dictionary order and returns a delegate for the first
		/// whose method named consequentName matches delegateType. The match is case-sensitive, and
		/// CreateDelegate returns null instead of throwing, so the next instance is tried. Throws
		/// when nothing is compiled or no instance matches.
		/// </summary>
		public Delegate BindConsequent(string consequentName, Type delegateType)
		{
			Delegate consequentDelegate = null;
			if (_rulebaseInstances.Count == 0)
			{
				string errorMsg = string.Format("ERROR: Unable to bind consequent {0}. Rulebase has not been compiled", consequentName);
				LogUtility.Error(errorMsg, null, LogEventTypes.OtherEvent);
				throw new ApplicationException(errorMsg);
			}
			foreach (object instance in _rulebaseInstances.Values)
			{
				consequentDelegate = Delegate.CreateDelegate(delegateType, instance, consequentName, false, false);
				if (consequentDelegate != null)
					break;
			}
			if (consequentDelegate == null)
				throw new ApplicationException(string.Format("No delegate for consequent {0} found", consequentName));
			return consequentDelegate;
		}

		/// <summary>
		/// The same binding, restricted to the instance registered under className.
		/// </summary>
		public Delegate BindConsequent(string className, string consequentName, Type delegateType)
		{
			Delegate consequentDelegate = null;
			if (_rulebaseInstances.Count == 0)
			{
				string errorMsg = string.Format("ERROR: Unable to bind consequent {0}. Rulebase has not been compiled", consequentName);
				LogUtility.Error(errorMsg, null, LogEventTypes.OtherEvent);
				throw new ApplicationException(errorMsg);
			}

			object instance = GetRulebaseInstance(className);

			consequentDelegate = Delegate.CreateDelegate(delegateType, instance, consequentName, false, false);
			if (consequentDelegate == null)
				throw new ApplicationException(string.Format("No delegate for consequent {0} found", consequentName));
			return consequentDelegate;
		}

		/// ------------------------------------------------------------------------------------
		/// <summary>
		/// Evaluates the specified condition rule and returns true/false.
		/// </summary>
		/// <returns>bool</returns>
		/// ------------------------------------------------------------------------------------
		public bool EvaluatePredicate(string predicateString, object[] args)
		{
			// Finds the first compiled class, in _rulebaseTypes order, with a public method named
			// predicateString and invokes it on that class's instance with args. The method must
			// return bool or the final cast throws, and instances added by AddRuleset are not
			// searched because they have no type entry.
			if (_rulebaseInstances.Count == 0)
			{
				throw new ApplicationException("Rules have not been compiled yet");
			}
			// Before each evaluation, the current services are written into the first compiled
			// class that declares a RuntimeServices member.
			if (_rulebaseInstances.Count > 0 && _runtimeServices != null)
				SetVariable("RuntimeServices", _runtimeServices);

			MethodInfo method = null;
			object instance = null;
			foreach (string key in _rulebaseTypes.Keys)
			{
				Type ruleClass = _rulebaseTypes[key];
				// GetMethod(string) returns only public methods, so non-public rule methods cannot
				// be evaluated this way.
				method = ruleClass.GetMethod(predicateString);
				if (method != null)
				{
					instance = _rulebaseInstances[key];
					break;
				}
			}

			object rslt = null;
			if (method != null && instance != null)
			{
                // The state reads Executing while the predicate runs and is set back to Idle once
                // it returns.
                if (_runtimeServices != null)
                    _runtimeServices.State = RuleExecutionState.Executing;

                // Any argument that supplies an IRuleBinder service gets this rulebase instance as
                // its Rules before the call.
                _BindDataToRules(instance, args);

				try
				{
					rslt = method.Invoke(instance, args);
				}
				catch (TargetInvocationException ex)
				{
					// Reflection wraps exceptions thrown by the invoked method; rethrowing the
					// inner exception lets callers catch the rule's own exception type.
					Exception inner = ex.InnerException;
					if (inner != null)
						throw inner;
					throw;
				}

                if (_runtimeServices != null)
                    _runtimeServices.State = RuleExecutionState.Idle;
			}
			else
			{
				string errorMsg = "No public predicate " + predicateString + " found in the rulebase";
				LogUtility.Error(errorMsg, null, LogEventTypes.OtherEvent);
				throw new ApplicationException(errorMsg);
			}

			// Trace output is flushed and the trace listeners are closed after each evaluation.
			Trace.Flush();
			Trace.Close();

			return (bool)rslt;
		}

		/// <summary>
		/// For each argument that implements IServiceProvider, asks it for an IRuleBinder and, when
		/// one comes back, points it at the rulebase instance; other arguments are left as they
		/// are.
		/// </summary>
		private void _BindDataToRules(object rulebaseInstance, object[] args)
		{
			// Set the rules automatically if the user hasn't passed that service into the method
			foreach (var arg in args)
			{
				if (arg is IServiceProvider)
				{
					var serviceProvider = arg as IServiceProvider;
					var binder = serviceProvider.GetService(typeof(IRuleBinder)) as IRuleBinder;
					if (binder != null)
						binder.Rules = rulebaseInstance;
				}
			}
		}

		/// <summary>
		/// Looks up only the compiled type of className, and an unknown class or missing method
		/// throws ApplicationException. This overload does not unwrap exceptions, so those thrown
		/// by the predicate reach the caller wrapped in TargetInvocationException.
		/// </summary>
		public bool EvaluatePredicate(string className, string predicateString, object[] args)
		{
			if (_rulebaseInstances.Count == 0)
			{
				throw new ApplicationException("Rules have not been compiled yet");
			}
			if (_rulebaseInstances.Count > 0 && _runtimeServices != null)
				SetVariable("RuntimeServices", _runtimeServices);

			MethodInfo method = null;
			object instance = null;
			Type ruleClass = GetRulebaseClass(className);
			if (ruleClass != null)
			{
				method = ruleClass.GetMethod(predicateString);
				if (method != null)
				{
					instance = _rulebaseInstances[className];
				}
			}


			object rslt = null;
			if (method != null)
			{
				if (_runtimeServices != null)
					_runtimeServices.State = RuleExecutionState.Executing;

                _BindDataToRules(instance, args);
				rslt = method.Invoke(instance, args);

				if (_runtimeServices != null)
					_runtimeServices.State = RuleExecutionState.Idle;
			}
			else
			{
				throw new ApplicationException("No public predicate " + predicateString + " found in the rulebase");
			}

			Trace.Flush();
			Trace.Close();

			return (bool)rslt;
		}

		/// <summary>
		/// Uses the same search as EvaluatePredicate but returns the method's result as object
		/// without a bool cast. It does not change the runtime state or bind IRuleBinder arguments.
		/// </summary>
		public object EvaluateFunction(string predicateString, object[] args)
		{
			if (_rulebaseInstances.Count == 0)
			{
				throw new ApplicationException("Rules have not been compiled yet");
			}
			if (_rulebaseInstances.Count > 0 && _runtimeServices != null)
				SetVariable("RuntimeServices", _runtimeServices);

			MethodInfo method = null;
			object instance = null;
			foreach (string key in _rulebaseTypes.Keys)
			{
				Type ruleClass = _rulebaseTypes[key];
				method = ruleClass.GetMethod(predicateString);
				if (method != null)
				{
					instance = _rulebaseInstances[key];
					break;
				}
			}

			object rslt = null;
			if (method != null)
			{
				rslt = method.Invoke(instance, args);
			}
			else
			{
				throw new ApplicationException("No public predicate " + predicateString + " found in the rulebase");
			}

			Trace.Flush();
			Trace.Close();

			return rslt;
		}

		/// <summary>
		/// Casts the result to T; a null result with a value-type T throws on unboxing.
		/// </summary>
		public T EvaluateFunction<T>(string predicateString, object[] args)
		{
			return (T)this.EvaluateFunction(predicateString, args);
		}

		/// <summary>
		/// Sets a public instance field on the first compiled class, in dictionary order, that has
		/// any public member of that name, then stops. The member must be a field, since only
		/// SetField is requested. Keys without a compiled type, such as objects added by
		/// AddRuleset, are skipped.
		/// </summary>
		public void SetVariable(string variableName, object value)
		{
			if (_rulebaseInstances.Count == 0)
			{
				throw new ApplicationException("Rules have not been compiled yet");
			}
			foreach (string key in _rulebaseInstances.Keys)
			{
				Type type = GetRulebaseClass(key);
				if (type == null)
					continue;
				object instance = GetRulebaseInstance(key);
				MemberInfo[] members = type.GetMember(variableName);
				if (members.GetLength(0) > 0)
				{
					type.InvokeMember(variableName, BindingFlags.SetField | BindingFlags.Public | BindingFlags.Instance, null, instance, new object[] { value });
					break;
				}
			}
		}

		/// <summary>
		/// Sets the field only on the instance of className; an unknown class or missing member is
		/// ignored without error.
		/// </summary>
		public void SetVariable(string className, string variableName, object value)
		{
			if (_rulebaseInstances.Count == 0)
			{
				throw new ApplicationException("Rules have not been compiled yet");
			}
			Type type = GetRulebaseClass(className);
			if (type != null)
			{
				object instance = GetRulebaseInstance(className);
				MemberInfo[] members = type.GetMember(variableName);
				if (members.GetLength(0) > 0)
				{
					type.InvokeMember(variableName, BindingFlags.SetField | BindingFlags.Public | BindingFlags.Instance, null, instance, new object[] { value });
				}
			}
		}

		/// <summary>
		/// Reads the field from the first compiled class that declares a member of that name, and
		/// returns null when none does.
		/// </summary>
		public object GetVariable(string variableName)
		{
			if (_rulebaseInstances.Count == 0)
			{
				throw new ApplicationException("Rules have not been compiled yet");
			}
			object rslt = null;
			foreach (string key in _rulebaseInstances.Keys)
			{
				Type type = GetRulebaseClass(key);
				if (type == null)
					continue;
				object instance = GetRulebaseInstance(key);
				MemberInfo[] members = type.GetMember(variableName);
				if (members.GetLength(0) > 0)
				{
					rslt = type.InvokeMember(variableName, BindingFlags.GetField | BindingFlags.Public | BindingFlags.Instance, null, instance, new object[] { });
					break;
				}
			}

			return rslt;
		}

		/// <summary>
		/// Returns null when className has not been compiled or has no such member.
		/// </summary>
		public object GetVariable(string className, string variableName)
		{
			if (_rulebaseInstances.Count == 0)
			{
				throw new ApplicationException("Rules have not been compiled yet");
			}
			object rslt = null;
			Type type = GetRulebaseClass(className);
			if (type != null)
			{
				object instance = GetRulebaseInstance(className);
				MemberInfo[] members = type.GetMember(variableName);
				if (members.GetLength(0) > 0)
				{
					rslt = type.InvokeMember(variableName, BindingFlags.GetField | BindingFlags.Public | BindingFlags.Instance, null, instance, new object[] { });
				}
			}

			return rslt;
		}

		/// ------------------------------------------------------------------------------------
		/// <summary>
		/// Manager holding the loaded rulebases.
		/// </summary>
		/// ------------------------------------------------------------------------------------
		public RulebaseManager RulebaseManager
		{
			get { return _rulebaseManager; }
		}

		/// <summary>
		/// Live view of the manager's loaded rulebases; CompileExtension walks it to collect using
		/// namespaces.
		/// </summary>
		public ICollection<Rulebase> Rulebases
		{
			get { return _rulebaseManager.Rulebases.Values; }
		}

		/// ------------------------------------------------------------------------------------
		/// <summary>
		/// Directory where generated rulebase assemblies will be placed.
		/// </summary>
		/// ------------------------------------------------------------------------------------
		public string RulebaseAssemblyDirectory { get; set; }

		/// <summary>
		/// Writes the generated assembly through the current generator; before any compilation it
		/// only logs a warning.
		/// </summary>
		public void SaveAssemblyToFile(string assemblyPath)
		{
			if (_codeGenerator != null)
				_codeGenerator.SaveAssemblyToFile(assemblyPath);
			else
				LogUtility.Log("Cannot save assembly because no assembly has yet been compiled", TraceLevel.Warning);
		}

		/// <summary>
		/// Passes null type names, so every exported type in the assembly is added.
		/// </summary>
		public bool LoadPrecompiledRulebaseAssemblyFromFile( string assemblyName )
		{
			return this.LoadPrecompiledRulebaseAssemblyFromFile( assemblyName, null );
		}

		/// <summary>
		/// Load a precompiled rule assembly
		/// </summary>
		/// <param name="assemblyName">DLL name of the precompiled rule ASSEMBLY</param>
		/// <param name="typeNames">Fully qualified class names of the generated rule classes</param>
		/// <returns>True if the load was successful</returns>
		public bool LoadPrecompiledRulebaseAssemblyFromFile(string assemblyName, IEnumerable<string> typeNames)
		{
			// The name is first tried as an assembly display name with Assembly.Load, then as a
			// file path with LoadFrom. Load exceptions are swallowed, and false is returned when
			// both attempts fail.
			Assembly asm = null;

			try
			{
				asm = Assembly.Load(assemblyName);
			}
			catch (Exception) { }

			if (asm == null)
			{
				try
				{
					asm = Assembly.LoadFrom(assemblyName);
				}
				catch (Exception) { }
			}
			if (asm == null)
				return false;

			// Null typeNames means every exported type is added as a ruleset, so each one must be
			// creatable with a parameterless constructor.
			if (typeNames == null)
				typeNames = asm.GetExportedTypes().Select(t => t.FullName);

			foreach (string typeName in typeNames)
			{
				var exportedType = asm.GetType(typeName);
				// A listed name that is missing from the assembly throws RuleException instead of
				// returning false, and types added before it stay registered.
				if (exportedType == null)
				{
					string msg = String.Format("Type {0} not found in assembly {1}", typeName, assemblyName);
					LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
					throw new RuleException(msg);
				}
				this.AddRuleset(exportedType);
			}

            return true;
		}

		/// <summary>
		/// Instantiates t with its parameterless constructor, and includes an IRuleset
		/// implementation directly. Any other object is registered under its full type name, where
		/// a duplicate throws. It is then passed to a new Ruleset's BindRuleMethodsForProduction,
		/// and that ruleset is included and the object recorded as precompiled.
		/// </summary>
		public void AddRuleset(Type t)
		{
            var ruleInstance = Activator.CreateInstance(t);

            if (ruleInstance is IRuleset)
            {
                this.IncludeRuleset(ruleInstance as IRuleset);
                return;
            }
            _rulebaseInstances.Add(t.FullName, ruleInstance);

            var rs = new Ruleset();
            rs.BindRuleMethodsForProduction(ruleInstance);
            this.IncludeRuleset(rs);
            this._precompiledRulebaseInstances.Add(ruleInstance);
		}
        /// <summary>
        /// Same steps as AddRuleset(Type) for an existing object, registered under the full name of
        /// its runtime type.
        /// </summary>
        public void AddRuleset(object instanceOfRuleClass)
        {
            if (instanceOfRuleClass is IRuleset)
            {
                this.IncludeRuleset(instanceOfRuleClass as IRuleset);
                return;
            }
            _rulebaseInstances.Add(instanceOfRuleClass.GetType().FullName, instanceOfRuleClass);

            var rs = new Ruleset();
            rs.BindRuleMethodsForProduction(instanceOfRuleClass);
            this.IncludeRuleset(rs);
            this._precompiledRulebaseInstances.Add(instanceOfRuleClass);
        }

        /// <summary>
        /// A live list: names added here apply to the next compilation, and BindRulesForProduction
        /// adds rulebase namespaces to it.
        /// </summary>
        public IList<string> UsingNamespaces
		{
			get { return this._usingNamespaces; }
		}

		/// <summary>
		/// Reads and writes the static code generator trace switch, so the level is shared by every
		/// engine.
		/// </summary>
		public TraceLevel TraceLevel
		{
			get { return GALDALOR.BRIX.Rules.CodeGen.CodeGenerator.TraceSwitch.Level; }
			set { GALDALOR.BRIX.Rules.CodeGen.CodeGenerator.TraceSwitch.Level = value; }
		}

		/// <summary>
		/// Exposes the live instance dictionary, keyed by class name.
		/// </summary>
		public Dictionary<string, object> RuleclassInstances
		{
			get { return this._rulebaseInstances; }
		}

		/// <summary>
		/// Returns null instead of throwing for an unknown name; the class-specific evaluation and
		/// variable methods rely on that.
		/// </summary>
		public Type GetRulebaseClass(string className)
		{
			return this._rulebaseTypes.ContainsKey(className) ?
				this._rulebaseTypes[className] : null;
		}

		public object GetRulebaseInstance(string className)
		{
			return this._rulebaseInstances.ContainsKey(className) ?
				this._rulebaseInstances[className] : null;
		}

		public Rulebase LoadRulebaseFromScriptFile(string scriptPath)
		{
			return this._rulebaseManager.LoadRulebaseFromScriptFile(scriptPath);
		}
		
		public Rulebase LoadRulebaseFromScript(string scriptPath)
		{
			return this._rulebaseManager.LoadRulebaseFromScript(scriptPath);
		}

        /// <summary>
        /// Static pass-through to the assembly filter that Scope uses for type resolution, so
        /// setting it affects every engine.
        /// </summary>
        public static Func<System.Reflection.AssemblyName,bool> TypeResolutionAssemblyFilter
        {
            get { return GALDALOR.BRIX.Rules.CodeGen.Scope.AssemblyFilter; }
            set { GALDALOR.BRIX.Rules.CodeGen.Scope.AssemblyFilter = value; }
        }
		#endregion
	}
}
