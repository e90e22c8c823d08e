/*
 * Builds one rulebase class at run time with Reflection.Emit, turning rules and functions into IL
 * methods on a shared TypeBuilder. The constructor resolves reflection handles for later emitted
 * calls and adds a public runtime-services field plus a parameterless constructor that fills it.
 * Define methods create signatures, made virtual overrides when a parent interface or class has a
 * matching method. Emit methods then write bodies: pre-actions, premise and true or false actions,
 * each optionally wrapped in a catch that reports, logs and rethrows. Front methods chain per-rule
 * back methods, and Complete bakes the type, so it must come last.
 */
#region File Header .NET Source


#region Imports
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules; 
using System.Xml.Serialization;
#endregion

#endregion

namespace GALDALOR.BRIX.Rules.CodeGen
{
    /// <summary>
    /// One instance owns the TypeBuilder for a single rulebase class, and every Define and Emit
    /// call adds to it. Field builders are registered in the context's GlobalScope so that emitted
    /// bodies can find them by name.
    /// </summary>
    internal class ClassBuilderCLR : RulebaseClassBuilder
    {
        private String _className;
        private String _assemblyName;
        /// <summary>
        /// _typeBuilder receives every field and method; _rulebaseType is set only once Complete
        /// has created the type.
        /// </summary>
        private TypeBuilder _typeBuilder;
        private Type _rulebaseType;
        /// <summary>
        /// _failMethod, _enterPredicateMethod and _leavePredicateMethod hold the Fail, EnterRule
        /// and ExitRule methods of IRuleRuntimeServices, and the two getter handles read its
        /// ServiceLevel and Logging properties. All are resolved once in the constructor and reused
        /// at every emitted call site.
        /// </summary>
        private MethodInfo _failMethod;
        private MethodInfo _enterPredicateMethod;
        private MethodInfo _leavePredicateMethod;
        private MethodInfo _getCurrentMethodMethod;
        private MethodInfo _serviceLevelGetMethod;
        private MethodInfo _rtsLoggingGetMethod;

        /// <summary>
        /// Log and Error overloads of ILogging that take one string, used for condition traces and
        /// exception traces.
        /// </summary>
        private MethodInfo _rtsLogMethod;
        private MethodInfo _rtsErrorMethod;

        /// <summary>
        /// Getters for Exception.Message and Exception.StackTrace, called on the caught exception
        /// inside emitted catch blocks.
        /// </summary>
        private MethodInfo _exceptionMessageGetMethod;
        private MethodInfo _exceptionStackTraceGetMethod;

        /// <summary>
        /// Holds the RuleExecutionException constructor taking four strings and an inner Exception,
        /// which emitted catch blocks call to wrap the caught exception.
        /// </summary>
        private ConstructorInfo _applicationExceptionConstructor;
        /// <summary>
        /// Resolves every reflection handle first, then registers the runtime-services field, and
        /// only then adds the default constructor. The order matters because that constructor looks
        /// the field up in GlobalScope by name and would not find it earlier.
        /// </summary>
        public ClassBuilderCLR(CodeGenContextCLR codeGenContext, TypeBuilder typeBuilder) :
            base(TypeBindingScheme.CLR)
        {
            _typeBuilder = typeBuilder;
            _className = codeGenContext.ClassName;
            _assemblyName = codeGenContext.AssemblyName;
            var rtsType = typeof(IRuleRuntimeServices);
            // GetProperty returns null when no such property exists, and the GetGetMethod call on
            // it would then throw, so the interface must expose ServiceLevel and Logging for
            // construction to succeed.
            var serviceLevelGetMethodInfo = rtsType.GetProperty("ServiceLevel");
            _serviceLevelGetMethod = serviceLevelGetMethodInfo.GetGetMethod();
            _failMethod = rtsType.GetMethod("Fail");

            _enterPredicateMethod = rtsType.GetMethod("EnterRule");
            _leavePredicateMethod = rtsType.GetMethod("ExitRule");
            _getCurrentMethodMethod = typeof(System.Reflection.MethodBase).GetMethod("GetCurrentMethod");
            var loggingGetMethodInfo = rtsType.GetProperty("Logging");

            _rtsLoggingGetMethod = loggingGetMethodInfo.GetGetMethod();
            // The single-string signature selects the Log(string) and Error(string) overloads, so
            // other overloads of these names on ILogging are not matched.
            var loggingParamTypes = new Type[1] { typeof(String) };

            _rtsLogMethod = typeof(GALDALOR.BRIX.Rules.Runtime.ILogging).GetMethod("Log", loggingParamTypes);
            _rtsErrorMethod = typeof(GALDALOR.BRIX.Rules.Runtime.ILogging).GetMethod("Error", loggingParamTypes);

            var exceptionMessageGetProperty = typeof(System.Exception).GetProperty("Message");
            _exceptionMessageGetMethod = exceptionMessageGetProperty.GetGetMethod();
            var exceptionStackTraceGetProperty = typeof(System.Exception).GetProperty("StackTrace");
            _exceptionStackTraceGetMethod = exceptionStackTraceGetProperty.GetGetMethod();
            // The parameter list must match exactly, four strings followed by an Exception;
            // GetConstructor returns null otherwise.
            _applicationExceptionConstructor = typeof(GALDALOR.BRIX.Rules.Runtime.RuleExecutionException).GetConstructor(
                new Type[] { typeof(String), typeof(String), typeof(String), typeof(String), typeof(System.Exception) });
            // Registers the field that holds the runtime services; every emitted trace and fail
            // helper loads it through GlobalScope with ldarg.0 and ldfld.
            DefineProperty(codeGenContext, RuntimeServicesPropertyName,
                new CodeGenTypeCLR(typeof(IRuleRuntimeServices)),
                FieldAttributes.Public,
                "Rules runtime services instance");
            _AddDefaultConstructor(codeGenContext, typeBuilder);
        }

        /// <summary>
        /// Emits a public parameterless constructor that first runs the parent's parameterless
        /// constructor and then stores the result of ExecutionServices.CreateExecutionServices in
        /// the runtime-services field, so each new instance starts with services attached.
        /// </summary>
        private void _AddDefaultConstructor(CodeGenContextCLR codeGenContext, TypeBuilder classBuilder)
        {

            Type[] constructorParameters = new Type[0];
            ConstructorBuilder ctorBuilder = classBuilder.DefineConstructor(
                MethodAttributes.Public,
                CallingConventions.Standard,
                constructorParameters);
            ILGenerator ctorIL = ctorBuilder.GetILGenerator();
            // The this reference pushed here is consumed by the base constructor call below.
            ctorIL.Emit(OpCodes.Ldarg_0);
            // Has to call parent class constructor

            Type parentType = codeGenContext.ParentType ?? typeof(object);

            // The binding flags include NonPublic, so a protected or private parameterless
            // constructor on the parent is also found. When no parent type is set, System.Object's
            // constructor is used.
            ConstructorInfo constructorMethodInfo = parentType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[0], null);
            ctorIL.Emit(OpCodes.Call, constructorMethodInfo);

            // Initialize the runtime services field
            FieldInfo rulesRuntimeServicesFieldInfo = codeGenContext.GlobalScope.GetFieldInfo(RulebaseClassBuilder.RuntimeServicesPropertyName);
            // A second this reference is needed because the base call consumed the first; stfld
            // takes the object and then the value returned by CreateExecutionServices.
            ctorIL.Emit(OpCodes.Ldarg_0);
            MethodInfo ctorExecutionServiceInfo = typeof(ExecutionServices).GetMethod("CreateExecutionServices");
            ctorIL.EmitCall(OpCodes.Call, ctorExecutionServiceInfo, null);
            ctorIL.Emit(OpCodes.Stfld, rulesRuntimeServicesFieldInfo);

            ctorIL.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Must be the last call, because CreateType finalizes the TypeBuilder and no field or
        /// method can be added afterwards. The created type is published on the context before the
        /// rulebase manager assembles its member-access records and before the type is cached in
        /// Scope.
        /// </summary>
        public override void Complete(CodeGenContext cgContext)
        {

            CodeGenContextCLR clrContext = cgContext as CodeGenContextCLR;

            this._rulebaseType = _typeBuilder.CreateType();
            clrContext.RulebaseClass = this._rulebaseType;
            // Without a rulebase manager, the dependency records gathered in
            // EmitConsequentMethodBody and EmitFunctionMethodBody are not assembled here.
            if (this.RulebaseManager != null)
            {
                this.RulebaseManager.AssembleRuleMemberAccessRecordsFromRules();
            }

            GALDALOR.BRIX.Rules.CodeGen.Scope.CacheDynamicType(_rulebaseType);
        }

        /// <summary>
        /// Backs a named value with a plain field rather than a property. The field builder is
        /// recorded in the global scope under the same name, which is how later lookups such as
        /// GetFieldInfo(RuntimeServicesPropertyName) find it.
        /// </summary>
        protected override void DefineProperty(CodeGenContext cgContext, string name, CodeGenType propertyType, FieldAttributes propertyAttributes, string propertyDescription)
        {
            CodeGenContextCLR clrContext = cgContext as CodeGenContextCLR;
            CodeGenTypeCLR propertyTypeCLR = propertyType as CodeGenTypeCLR;
            // FieldAttributes.Public is used whatever propertyAttributes holds, and the
            // description is not stored.
            System.Reflection.Emit.FieldBuilder fb = _typeBuilder.DefineField(name, propertyTypeCLR.Type, FieldAttributes.Public);
            clrContext.GlobalScope.SetFieldInfo(name, fb);
        }

        /// <summary>
        /// Declares the method for a rule. The return type is always bool, and the parameters come
        /// from the type list built by BuildArglist or BuildBackmethodArglist. When a rule is
        /// given, it is tagged with the method name.
        /// </summary>
        internal override RuleMethodBuilder DefineRuleMethod(CodeGenContext cgContext, string methodName, FunctionalObject rule, NamedConsequent cons,
            MethodAttributes methodAttribs, Typelist arglist)
        {
            if (rule != null)
            {
                rule.MethodName = methodName;
            }
            TypelistCLR typelistCLR = arglist as TypelistCLR;
            CodeGenContextCLR clrContext = cgContext as CodeGenContextCLR;

            // Interfaces and parent type come from the context; either may be null, and a null
            // value skips that search.
            Type[] inheritedInterfaceTypes = clrContext.InterfaceTypes;
            Type  baseRuleType = clrContext.ParentType;

            // Maintain one or more parent method infos

            MethodInfo parentMethodInfo = null;
            List<MethodInfo> parentMethods = null;
            MethodInfo parentClassMethodInfo = null;

            bool hasParentMethod = false;
            // Each inherited interface that declares a method with this name and exactly these
            // parameter types contributes an override target. For example, an interface with bool
            // Check(int) matches a rule method Check that takes one int.
            if (inheritedInterfaceTypes != null)
            {
                parentMethods = new List<MethodInfo>();
                foreach (Type inheritedInterface in inheritedInterfaceTypes)
                {
                    parentMethodInfo = inheritedInterface.GetMethod(methodName, typelistCLR.Types);
                    if (parentMethodInfo != null)
                    {
                        parentMethods.Add(parentMethodInfo);
                        hasParentMethod = true;
                    }
                }
            }
            // The parent class is searched the same way, and a match there also forces the new
            // method to be virtual.
            if (baseRuleType != null)
            {
                parentClassMethodInfo = baseRuleType.GetMethod(methodName, typelistCLR.Types);
                if (parentClassMethodInfo != null)
                {
                    hasParentMethod = true;
                }
            }

            MethodBuilder methodBuilder = null;
            System.Type retType = typeof(bool);
            // With no matching parent method, the caller's attributes are used as they are.
            // Otherwise Virtual is added, which a method needs before DefineMethodOverride can map
            // it onto interface or base-class methods.
            if (!hasParentMethod)
            {
                methodBuilder = _typeBuilder.DefineMethod(methodName, methodAttribs, retType, typelistCLR.Types);
            }
            else
            {
                // DefineMethodOverride is applied for every matching interface method and for the
                // base-class method, so one method body can satisfy several of them at once.
                methodBuilder = _typeBuilder.DefineMethod(methodName,
                                methodAttribs | MethodAttributes.Virtual,
                                retType,
                                typelistCLR.Types);

                if (parentMethods != null)
                {
                    foreach (MethodInfo inheritedMethodInfo in parentMethods)
                    {
                        _typeBuilder.DefineMethodOverride(methodBuilder, inheritedMethodInfo);
                    }
                }
                if (parentClassMethodInfo != null)
                {
                    _typeBuilder.DefineMethodOverride(methodBuilder, parentClassMethodInfo);
                }
            }
            // The builder is wrapped together with its parameter types, rule and consequent so
            // that the Emit methods can later reach both the MethodBuilder and the rule data.
            MethodBuilderCLR methodBuilderCLR = new MethodBuilderCLR(methodName, methodBuilder, typelistCLR, rule, cons);
            return methodBuilderCLR;
        }



        /// <summary>
        /// Uses the same parent-method search and override mapping as DefineRuleMethod. The only
        /// difference is the return type, which is bound from the consequent's declared type
        /// instead of being fixed to bool.
        /// </summary>
        internal override RuleMethodBuilder DefineFunctionMethod(CodeGenContext cgContext, string methodName, FunctionalObject rule, NamedConsequent cons,
            MethodAttributes methodAttribs, Typelist arglist)
        {
            if (rule != null)
            {
                rule.MethodName = methodName;
            }
            TypelistCLR typelistCLR = arglist as TypelistCLR;
            CodeGenContextCLR clrContext = cgContext as CodeGenContextCLR;

            Type[] inheritedInterfaceTypes = clrContext.InterfaceTypes;
            Type baseRuleType = clrContext.ParentType;

            // Maintain one or more parent method infos

            MethodInfo parentMethodInfo = null;
            List<MethodInfo> parentMethods = null;
            MethodInfo parentClassMethodInfo = null;

            bool hasParentMethod = false;
            if (inheritedInterfaceTypes != null)
            {
                parentMethods = new List<MethodInfo>();
                foreach (Type inheritedInterface in inheritedInterfaceTypes)
                {
                    parentMethodInfo = inheritedInterface.GetMethod(methodName, typelistCLR.Types);
                    if (parentMethodInfo != null)
                    {
                        parentMethods.Add(parentMethodInfo);
                        hasParentMethod = true;
                    }
                }
            }
            if (baseRuleType != null)
            {
                parentClassMethodInfo = baseRuleType.GetMethod(methodName, typelistCLR.Types);
                if (parentClassMethodInfo != null)
                {
                    hasParentMethod = true;
                }
            }

            MethodBuilder methodBuilder = null;
            // The type name is resolved against this builder's Scope. A name that cannot be bound
            // gives null, which is logged against the rule and turned into an ApplicationException
            // before any method is defined.
            Type retType = GALDALOR.BRIX.Rules.CodeGen.Scope.BindType(this.Scope, cons.Type);
            if ( retType == null ) 
            {
                String msg = string.Format("Unknown return type {0} of method {1}.", cons.Type, cons.Name);
                LogUtility.Error(msg, rule, LogEventTypes.RuleEvent);
                throw new System.ApplicationException(msg);
            }

            if (!hasParentMethod)
            {
                methodBuilder = _typeBuilder.DefineMethod(methodName, methodAttribs, retType, typelistCLR.Types);
            }
            else
            {
                methodBuilder = _typeBuilder.DefineMethod(methodName,
                                methodAttribs | MethodAttributes.Virtual,
                                retType,
                                typelistCLR.Types);

                if (parentMethods != null)
                {
                    foreach (MethodInfo inheritedMethodInfo in parentMethods)
                    {
                        _typeBuilder.DefineMethodOverride(methodBuilder, inheritedMethodInfo);
                    }
                }
                if (parentClassMethodInfo != null)
                {
                    _typeBuilder.DefineMethodOverride(methodBuilder, parentClassMethodInfo);
                }
            }
            MethodBuilderCLR methodBuilderCLR = new MethodBuilderCLR(methodName, methodBuilder, typelistCLR, rule, cons);
            return methodBuilderCLR;
        }

        /// <summary>
        /// Maps each declared consequent parameter to a CLR type in declaration order, so a
        /// consequent with two parameters gives a two-element type list. DefineRuleMethod and
        /// DefineFunctionMethod use this list for their signatures.
        /// </summary>
        internal override Typelist BuildArglist(CodeGenContext cgContext, NamedConsequent cons)
        {
            System.Collections.ICollection consequentParameters = cons.Arguments;
            int numberOfParameters = consequentParameters.Count;
            Type[] types = new Type[numberOfParameters];
            int ctr = 0;
            // A temporary scope carrying the context's using namespaces is created only when there
            // are any; otherwise BindType is called with a null scope.
            Scope tmpScope = null;
            if (cgContext.UsingNamespaces.Count > 0)
            {
                tmpScope = new GALDALOR.BRIX.Rules.CodeGen.Scope();
                tmpScope.UsingNamespaces.AddRange(cgContext.UsingNamespaces);
            }
            foreach (Vardec param in consequentParameters)
            {
                types[ctr] = CodeGenTypeCLR.BindType(tmpScope, param);
                ctr++;
            }
            TypelistCLR arglist = new TypelistCLR(types);
            return arglist;
        }

        /// <summary>
        /// For a function definition, the back method gets one extra trailing by-reference
        /// parameter of the function's type, meant to receive the result. For example, a function
        /// with two parameters produces three types, the last being the by-ref form of its type.
        /// Any other consequent gets the same list as BuildArglist.
        /// </summary>
        internal override Typelist BuildBackmethodArglist(CodeGenContext cgContext, NamedConsequent cons)
        {
            Typelist arglist = null;
            if (cons.IsFunctionDef)
            {
                System.Collections.ICollection consequentParameters = cons.Arguments;
                int numberOfParameters = consequentParameters.Count;
                // The array is sized one larger than the parameter count to leave room for the
                // result slot filled after the loop.
                Type[] types = new Type[numberOfParameters + 1];
                int ctr = 0;
                Scope tmpScope = null;
                if (cgContext.UsingNamespaces.Count > 0)
                {
                    tmpScope = new GALDALOR.BRIX.Rules.CodeGen.Scope();
                    tmpScope.UsingNamespaces.AddRange(cgContext.UsingNamespaces);
                }
                foreach (Vardec param in consequentParameters)
                {
                    types[ctr] = CodeGenTypeCLR.BindType(tmpScope, param);
                    ctr++;
                }

                // Add a 'result' parameter for the function to fill

                types[ctr] = CodeGenTypeCLR.BindType(tmpScope, cons.Type + "&");
                arglist = new TypelistCLR(types);
            }
            else
            {
                arglist = BuildArglist(cgContext, cons);
            }
            return arglist;
        }

        /// <summary>
        /// Writes the body of a rule method: the shared body, an optional exit trace, then a return
        /// of local 0, which holds the premise result. Afterwards the dependency records collected
        /// while compiling the rule are copied to the rule's own scope.
        /// </summary>
        internal override void EmitConsequentMethodBody(
            CodeGenContext cgContext,
            NamedConsequent consequent,
            RuleMethodBuilder ruleMethodBuilder,
            FunctionalObject rule)
        {
            CodeGenContextCLR clrContext = cgContext as CodeGenContextCLR;
            MethodBuilderCLR methodBuilderCLR = ruleMethodBuilder as MethodBuilderCLR;
            MethodBuilder methodBuilder = methodBuilderCLR.MethodBuilder;
            MethodAttributes methodAttributes = methodBuilder.Attributes;
            ILGenerator methodIL = methodBuilder.GetILGenerator();
            IEmitter emitter = new Emitter(_typeBuilder, methodIL, methodAttributes);
            // A fresh Scope is built for each method from the rule's scope and the using
            // namespaces; the member-access records it gathers are what gets copied back at the
            // end.
            Scope ruleScope = new Scope(TypeBindingScheme.CLR, rule.Scope, clrContext.UsingNamespaces);

            _EmitCommonFunctionalObjectBody(clrContext, ruleScope, methodBuilder, methodIL, rule, consequent, emitter);


            // The leave trace is emitted after the whole common body, so it reports final variable
            // values and the premise result.
            if (clrContext.CompileOptions.EmitTraceCode)
            {
                _EmitLeaveTrace(rule, consequent, methodBuilder, methodIL, clrContext, ruleScope);
            }
            // The premise result sits in local 0 after the common body, so the method returns the
            // premise outcome and not whether any action ran.
            methodIL.Emit(OpCodes.Ldloc_0);
            methodIL.Emit(OpCodes.Ret);

            // Code is now gathered, update rulebase for field accesses

            // Since we have now seen every action and condition in every rule, we can piggyback, collecting RulebaseMemberAccessRecords
            // to send information back to the rulebase about which rules or which fields need recompilation if certain global fields
            // change.

 
            if (rule.Scope is ICLRScope && ruleScope.MemberAccessRecords.Count > 0)
            {
                // Each record is stamped with the rule that produced it before being added, so the
                // rulebase can tell which rule depends on which member. Nothing is copied when the
                // rule's scope is not an ICLRScope or when no records were gathered.
                ICLRScope ruleCLRScope = (Object)rule.Scope as ICLRScope;
                foreach (RuleDependencyRecord r in ruleScope.MemberAccessRecords)
                {
                    r.Rule = rule; 
                    ruleCLRScope.MemberAccessRecords.Add(r);
                }
            }

        }

        /// <summary>
        /// Emits IL for body of a rule method, as well as backMethods
        /// 
        /// </summary>
        private void _EmitCommonFunctionalObjectBody(CodeGenContextCLR clrContext, Scope scope,
                                                    MethodBuilder methodBuilder, ILGenerator methodIL,
                                                    FunctionalObject rule, NamedConsequent consequent,
                                                    IEmitter emitter)
        {


            // trueLabel is the branch target for a false premise and starts the false actions;
            // exitLabel follows them and is reached by the true path after its own actions.
            Label trueLabel = methodIL.DefineLabel();
            Label exitLabel = methodIL.DefineLabel();

            // The scope of this rule can now be gleaned from it's parameters

            foreach (Vardec param in consequent.Arguments)
            {
                // Parameters are registered before variable binding so that names used in actions
                // and the premise resolve to method arguments.
                scope.AddParameter(param.VarName, param.VarTypeName, param.Attributes);
            }


            // Initialize the out parameters to a default value

            if (clrContext.CompileOptions.InitializeOutParameters)
            {
                // Emitted at the very start of the body, ahead of flags and actions, so out
                // parameters hold a default even when a later branch never assigns them.
                _EmitOutParameterInitialization(methodIL, consequent, scope);
            }

            // The per-method scope is given the global field, method and method-builder tables, so
            // lookups from actions see everything already defined on the class.
            scope.FieldInfoTable = clrContext.GlobalScope.FieldInfoTable;
            scope.MethodInfoTable = clrContext.GlobalScope.MethodInfoTable;
            scope.MethodArgumentsTable = clrContext.GlobalScope.MethodArgumentsTable;
            scope.MethodBuilderTable = clrContext.GlobalScope.MethodBuilderTable;

            scope.InterfaceTypes = clrContext.InterfaceTypes;
            scope.ParentType = clrContext.ParentType;

            // Generate the 'type checked' code, where the variable declarations in this rule/function affect the next, providing type informaiton

            // Pass 1 -- Go through the variables table, create instances of the scope, then bind the scope to the rule where we see type information

            VarTable vt = scope.TypedVariableList;
            // Binding declares the method's locals through the emitter. The code below writes
            // locals 0, 1 and 2 by index without declaring them, so those slots must already exist
            // once this call has run.
            vt.BindVariables(emitter);

            // Each rule has its own execution-flag field, looked up by a name derived from the
            // rulebase and rule names. It is set to true on entry, before any condition runs, so
            // it records that the rule started even if the premise is false or throws.
            FieldInfo rulesExecutionFlag = clrContext.GlobalScope.GetFieldInfo(RulebaseClassBuilder.GetRuleExecutionFlagName(rule.Rulebase.Name, rule.Name));

            // Note that this indicates rule has started.

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldc_I4_1);
            methodIL.Emit(OpCodes.Stfld, rulesExecutionFlag);

            methodIL.Emit(OpCodes.Ldc_I4_0);
            methodIL.Emit(OpCodes.Stloc_0); // Overall rule result is in this variable, initialized to false
            // With tracing on, the enter-trace call is emitted instead, and local 1 is not written
            // here.
            if (clrContext.CompileOptions.EmitTraceCode)
            {
                _EmitEnterTrace(rule, consequent, methodBuilder, methodIL, clrContext);
            }
            else
            {
                methodIL.Emit(OpCodes.Ldc_I4_0);
                methodIL.Emit(OpCodes.Stloc_1); // Trace flag = false
            }

            methodIL.Emit(OpCodes.Ldc_I4_0);
            methodIL.Emit(OpCodes.Stloc_2); // tmpResult = false


            // Instantiate arrays, if any...

            foreach (Vardec v in rule.Variables)
            {
                // Only variables declared as arrays get an instance here; other variables keep
                // whatever the binding step gave them.
                if (v.DefinedArray)
                {
                    if (scope.TypedVariableList.HasVariable(v.VarName))
                    {
                        // The bound type may be either the array type itself or its element type,
                        // so both cases are reduced to the element type that newarr needs; an
                        // int[] variable gives Int32.
                        var t = scope.TypedVariableList.TypeOfVariable(v.VarName) as Type;
                        Type baseType = null;
                        if (t.IsArray)
                        {
                            // Need the array's elemental type to create an instance of it
                            baseType = t.GetElementType();
                        }
                        else
                        {
                            baseType = t;
                        }
                        // A one-dimensional array is allocated with its first declared dimension.
                        // A variable declared with ten elements emits ldc.i4 10 and newarr Int32,
                        // then stores the array in the variable's local. Any other rank stops
                        // compilation with an exception.
                        if (v.ArrayRank == 1)
                        {
                            LocalBuilder l = scope.TypedVariableList.GetLocal(v.VarName);
                            methodIL.Emit(OpCodes.Ldc_I4, v.ArrayDimensions[0]);
                            methodIL.Emit(OpCodes.Newarr, baseType);
                            methodIL.Emit(OpCodes.Stloc, l);
                        }
                        else
                        {
                            throw new ApplicationException(rule.Name + ": multi-dimensional array not implemented yet");
                        }
                    }
                    else
                    {
                        // A declared array whose name the typed variable list does not contain
                        // cannot be allocated, so compilation stops.
                        string msg = "Could not determine the type of variable " + v.VarName;
                        throw new ApplicationException(msg);
                    }

                }
            }

            // Emit pre-actions

            List<Action> preActions = rule.PreActions;



            // The try block around the pre-actions is opened only when there is at least one
            // pre-action and exception handling is requested. The matching catch below tests the
            // same condition, so each begin is paired with an end.
            if (preActions.Count > 0 && clrContext.CompileOptions.EmitExceptionHandling)
            {
                methodIL.BeginExceptionBlock();
            }
            // One Exception local is declared whatever the options are, and each catch block below
            // stores into it.
            LocalBuilder exceptionLocal = methodIL.DeclareLocal(typeof(System.Exception));
            foreach (Action a in preActions)
            {
                // Each action is compiled in order, and any values it leaves on the stack are
                // popped, so the next action and the end of the try block start with an empty
                // stack.
                a.Compile(scope, emitter);
                ClearStack(emitter);
            }
            if (preActions.Count > 0 && clrContext.CompileOptions.EmitExceptionHandling)
            {
                string errorMsg = String.Format("***ERROR***: Exception when executing preactions in rule {0}. Check inner exception for details", rule.Name);
                _EmitExceptionCatchBlock(rule, "PreActions", errorMsg, methodIL, clrContext, exceptionLocal, scope);
            }

            // Emit each condition in turn

            PredicateCompiler pc = PredicateCompiler.NewCompiler(rule.Premise as Predicate);
            if (clrContext.CompileOptions.EmitExceptionHandling)
            {
                // The premise gets its own try block whenever exception handling is on, even when
                // the rule has no actions.
                methodIL.BeginExceptionBlock();
            }

            // Emit IL for the predicate

            try
            {
                // Errors raised by the predicate compiler are rethrown as a RuleException that
                // names the rule, with the inner exception's message added when there is one.
                pc.Compile(clrContext, scope, emitter);
            }
            catch (Exception ex)
            {
                string errorMsg = "Error while compiling the premise in rule " + rule.Name;
                if (ex.InnerException != null)
                {
                    errorMsg += "\r\nDetails: " + ex.InnerException.Message;
                }
                throw new RuleException(errorMsg, ex);
                
            }

            // The predicate leaves its boolean outcome on the stack. Storing it in local 0 also
            // makes it the value returned by EmitConsequentMethodBody and the value read by the
            // result and leave traces.
            methodIL.Emit(OpCodes.Stloc_0); // Stash the result
            // We should have nothing on the stack, clear it
            if (emitter.StackCounter > 0)
            {
                // Any count the emitter still reports is removed from its bookkeeping, so it is
                // zero before the catch block or the branch below.
                emitter.Pop(emitter.StackCounter);
            }

            if (clrContext.CompileOptions.EmitExceptionHandling)
            {
                string errorMsg = String.Format("***ERROR***: Exception when executing premise in rule {0}. Check inner exception for details", rule.Name);
                _EmitExceptionCatchBlock(rule, "Premise", errorMsg, methodIL, clrContext, exceptionLocal, scope);
            }

            // The result trace runs after the premise try block has been closed, and it reads
            // local 0.
            if (clrContext.CompileOptions.EmitTraceCode)
            {
                _EmitResultTrace(methodIL, clrContext);
            }

            // A false premise jumps past the true actions to trueLabel, while a true premise falls
            // through into them.
            methodIL.Emit(OpCodes.Ldloc_0);
            methodIL.Emit(OpCodes.Brfalse, trueLabel);


            // Emit the true actions

            List<Action> trueActions = rule.TrueActions;

            // The true actions get their own optional try block under the same count-and-option
            // rule as the pre-actions.
            if (trueActions.Count > 0 && clrContext.CompileOptions.EmitExceptionHandling)
            {
                methodIL.BeginExceptionBlock();
            }
            foreach (Action a in trueActions)
            {
                a.Compile(scope, emitter);
                ClearStack(emitter);
            }
            if (trueActions.Count > 0 && clrContext.CompileOptions.EmitExceptionHandling)
            {
                string errorMsg = String.Format("***ERROR***: Exception when executing trueactions in rule {0}. Check inner exception for details", rule.Name);
                _EmitExceptionCatchBlock(rule, "TrueActions", errorMsg, methodIL, clrContext, exceptionLocal, scope);
            }
            // After the true actions, the false actions are skipped. This branch sits outside the
            // try block, which has already been closed.
            methodIL.Emit(OpCodes.Br, exitLabel);

            // Emit the false actions
            methodIL.MarkLabel(trueLabel);

            // Emit the false actions:
            List<Action> falseActions = rule.FalseActions;

            // The false actions mirror the true ones, with their own optional try block and a
            // catch reported as FalseActions.
            if (falseActions.Count > 0 && clrContext.CompileOptions.EmitExceptionHandling)
            {
                methodIL.BeginExceptionBlock();
            }
            foreach (Action a in falseActions)
            {
                a.Compile(scope, emitter);
                ClearStack(emitter);
            }
            if (falseActions.Count > 0 && clrContext.CompileOptions.EmitExceptionHandling)
            {
                string errorMsg = String.Format("***ERROR***: Exception when executing falseactions in rule {0}. Check inner exception for details", rule.Name);
                _EmitExceptionCatchBlock(rule, "FalseActions", errorMsg, methodIL, clrContext, exceptionLocal, scope);
            }
            // Both paths meet here with an empty stack; the caller then emits the leave trace and
            // the return.
            methodIL.MarkLabel(exitLabel);

        }

        /// <summary>
        /// Writes a default value through each out parameter's pointer. Value types with a public
        /// parameterless constructor get a newly constructed value, the listed primitive types get
        /// zero, decimal gets a value built from 0, and reference types get null. Any other value
        /// type is logged and stops compilation.
        /// </summary>
        private void _EmitOutParameterInitialization(ILGenerator methodIL, NamedConsequent consequent, Scope scope)
        {
            foreach (Vardec vd in consequent.OutArgs)
            {
                // The parameter's position in the scope is its zero-based index, and the IL
                // argument number is one higher because argument 0 is this. For an out double at
                // index 2, this emits ldarg 3, ldc.r8 0 and stind.r8.
                int index = scope.IndexOfParameter(vd.VarName);
                // memberType below is the pointed-to type whenever the parameter type is by-ref; a
                // non-by-ref type is used as it is.
                ParameterDeclaration pd = scope.Parameters[index];
                methodIL.Emit(OpCodes.Ldarg, index + 1); // loads arg 'index'
                // Init to default
                Type memberType = (pd.ParamType.IsByRef && pd.ParamType.HasElementType) ? pd.ParamType.GetElementType() : pd.ParamType;
                if (memberType.IsValueType)
                {
                    // A value type that declares a public parameterless constructor is built with
                    // newobj and copied through the pointer with stobj. Otherwise the fixed list
                    // of primitive cases below is tried in order.
                    ConstructorInfo constructorInfo = memberType.GetConstructor(Type.EmptyTypes);
                    if (constructorInfo != null)
                    {
                        methodIL.Emit(OpCodes.Newobj, constructorInfo); // Will be returned to out var
                        methodIL.Emit(OpCodes.Stobj, memberType);
                    }
                    else if (memberType.Equals(typeof(int)) || memberType.IsEnum)
                    {
                        // Enums share the int case and are written with a 4-byte store.
                        methodIL.Emit(OpCodes.Ldc_I4_0);
                        OpCode i = OpCodes.Stind_I4;
                        methodIL.Emit(i);
                    }
                    else if (memberType.Equals(typeof(Int64)))
                    {
                        methodIL.Emit(OpCodes.Ldc_I8, (Int64)0);
                        OpCode i = OpCodes.Stind_I8;
                        methodIL.Emit(i);
                    }
                    else if (memberType.Equals(typeof(Double)))
                    {
                        methodIL.Emit(OpCodes.Ldc_R8, (Double)0);
                        OpCode i = OpCodes.Stind_R8;
                        methodIL.Emit(i);
                    }
                    else if (memberType.Equals(typeof(bool)))
                    {
                        // A bool is written as a single zero byte.
                        methodIL.Emit(OpCodes.Ldc_I4_0);
                        OpCode i = OpCodes.Stind_I1;
                        methodIL.Emit(i);
                    }
                    else if (memberType.Equals(typeof(Int16)) || memberType.Equals(typeof(char)))
                    {
                        // Int16 and char are both 2 bytes wide, so they share stind.i2.
                        methodIL.Emit(OpCodes.Ldc_I4_0);
                        OpCode i = OpCodes.Stind_I2;
                        methodIL.Emit(i);
                    }
                    else if (memberType.Equals(typeof(float)))
                    {
                        methodIL.Emit(OpCodes.Ldc_R4, (float)0);
                        OpCode i = OpCodes.Stind_R4;
                        methodIL.Emit(i);
                    }
                    else if (memberType.Equals(typeof(decimal)))
                    {
                        // Special case, no stind opcode, special constructor
                        ConstructorInfo ctor = memberType.GetConstructor(new Type[] { typeof(int) });
                        // The Int32 constructor is given 0, and stobj copies the resulting decimal
                        // into the caller's variable.
                        methodIL.Emit(OpCodes.Ldc_I4, 0);
                        methodIL.Emit(OpCodes.Newobj, ctor);
                        methodIL.Emit(OpCodes.Stobj, memberType);
                    }
                    else
                    {
                        // Don't know how to default this thing...
                        String msg = string.Format("Unable to assign default value of type {0} to out parameter {1}", vd.VarTypeName, vd.VarName);
                        // Value types not covered above, such as byte or a struct without a
                        // parameterless constructor, end compilation here after logging.
                        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                        throw new ApplicationException(msg);
                    }
                }
                else
                {
                    // Reference-typed out parameters are set to null through the pointer.
                    methodIL.Emit(OpCodes.Ldnull); // loads null
                    methodIL.Emit(OpCodes.Stind_Ref);
                }
            }
        }


        /// <summary>
        /// Emits one pop for each value the emitter still counts and decrements its counter each
        /// time, keeping the real IL stack and the emitter's count in step.
        /// </summary>
        private static void ClearStack(IEmitter emitter)
        {
            while (emitter.StackCounter > 0)
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
                emitter.Pop(1);
            }
        }

        /// <summary>
        /// Emits the entry method of a consequent that several rules define. It calls each rule's
        /// back method in list order with its own arguments and stops at the first one that returns
        /// true. With three rules where the second returns true, the third is never called and true
        /// is returned. If every rule returns false, the last result, false, is returned, and with
        /// no rules local 0 stays false.
        /// </summary>
        internal override void EmitConsequentFrontMethodBody(
            CodeGenContext cgContext,
            NamedConsequent cons,
            RuleMethodBuilder ruleMethodBuilder,
            List<FunctionalObject> rules,
            List<RuleMethodBuilder> backMethods)
        {
            MethodBuilderCLR methodBuilderCLR = ruleMethodBuilder as MethodBuilderCLR;
            MethodBuilder methodBuilder = methodBuilderCLR.MethodBuilder;
            MethodAttributes methodAttributes = methodBuilder.Attributes;
            ILGenerator methodIL = methodBuilder.GetILGenerator();
            IEmitter emitter = new Emitter(_typeBuilder, methodIL, methodAttributes);

            Label loopFinishLabel = methodIL.DefineLabel(); // A jump target representing the point to (successfully) exit the 'rule'

            methodIL.DeclareLocal(typeof(bool)); // The result variable
            methodIL.DeclareLocal(typeof(bool)); // "done" flag
            methodIL.Emit(OpCodes.Ldc_I4_0);
            methodIL.Emit(OpCodes.Stloc_0); // Result is in loc 0
            // The done flag is true from the start and is never changed, so the and below reduces
            // to the back method's own result.
            methodIL.Emit(OpCodes.Ldc_I4_1);
            methodIL.Emit(OpCodes.Stloc_1); // "done" flag set to true to prompt loop to exit

            // Generate loop for each time a rule methods must fire

            int iteration = 1;    // What number rule are we calling
            string rulebaseFunctionName = cons.Name;

            foreach (Rule rule in rules)
            {
                string backMethodName = rulebaseFunctionName + "_Sub" + iteration.ToString();
                // backMethods must line up with rules: the n-th rule uses the n-th back method,
                // and a shorter list throws when it is indexed.
                RuleMethodBuilder backMethod = backMethods[iteration - 1];
                MethodBuilderCLR methodBuilderCLR2 = backMethod as MethodBuilderCLR;
                MethodBuilder backMethodBuilder = methodBuilderCLR2.MethodBuilder;


                // The back method is called on the same instance with the front method's arguments
                // unchanged, so its leading parameters must match the consequent's.
                methodIL.Emit(OpCodes.Ldarg_0);

                // This counts from 1 because argN = the Nth argument, argument 0 is the object itself
                int argCount = cons.Arguments.Count;
                for (int ctr = 1; ctr <= argCount; ctr++)
                {
                    methodIL.Emit(OpCodes.Ldarg, ctr);
                }
                methodIL.EmitCall(OpCodes.Call, backMethodBuilder, null);
                methodIL.Emit(OpCodes.Stloc_0); // Stash the result
                // Reloads the stored result together with the done flag; their bitwise and decides
                // whether to leave the loop early.
                methodIL.Emit(OpCodes.Ldloc_0);
                methodIL.Emit(OpCodes.Ldloc_1);
                methodIL.Emit(OpCodes.And);
                methodIL.Emit(OpCodes.Brtrue, loopFinishLabel);
                iteration++;
            }
            // Reached either early on the first true result or after the last back method, with
            // local 0 holding the value to return.
            methodIL.MarkLabel(loopFinishLabel);
            methodIL.Emit(OpCodes.Ldloc_0);
            methodIL.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// The front method of a function defined by several rules calls the rules' back methods in
        /// order with its own arguments and returns the first result that is not null; a value-type
        /// result always comes from the first rule.
        /// </summary>
        internal override void EmitFunctionFrontMethodBody(
            CodeGenContext cgContext,
            NamedConsequent cons,
            RuleMethodBuilder ruleMethodBuilder,
            List<FunctionalObject> rules,
            List<RuleMethodBuilder> backMethods)
        {
            // No locals are declared. The value returned by each back method stays on the stack
            // and is either returned or popped.
            MethodBuilder methodBuilder = ((MethodBuilderCLR)ruleMethodBuilder).MethodBuilder;
            ILGenerator methodIL = methodBuilder.GetILGenerator();
            Type returnType = methodBuilder.ReturnType;
            Label exitLabel = methodIL.DefineLabel();
            int argCount = cons.Arguments.Count;
            // For a reference return type with two back methods, a null from the first is popped
            // and the second one's result is returned, whether or not it is null. With a value
            // type, the loop runs only once.
            int count = returnType.IsValueType ? 1 : backMethods.Count;

            for (int i = 0; i < count; i++)
            {
                methodIL.Emit(OpCodes.Ldarg_0);
                for (int ctr = 1; ctr <= argCount; ctr++)
                {
                    methodIL.Emit(OpCodes.Ldarg, ctr);
                }
                methodIL.EmitCall(OpCodes.Call, ((MethodBuilderCLR)backMethods[i]).MethodBuilder, null);
                // The last call gets no test, so its value is returned directly.
                if (i < count - 1)
                {
                    // dup keeps a copy for the return while brtrue consumes the other. A non-null
                    // reference jumps to the exit with one value left on the stack; a null is
                    // popped before the next call.
                    methodIL.Emit(OpCodes.Dup);
                    methodIL.Emit(OpCodes.Brtrue, exitLabel);
                    methodIL.Emit(OpCodes.Pop);
                }
            }
            methodIL.MarkLabel(exitLabel);
            methodIL.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Writes a function body. It needs a value expression, runs the same common body as a
        /// rule, emits the leave trace, then compiles the value expression and returns its result.
        /// Dependency records are copied to the rule's scope in the same way as for rules.
        /// </summary>
        internal override void EmitFunctionMethodBody(
            CodeGenContext cgContext,
            NamedConsequent cons,
            RuleMethodBuilder ruleMethodBuilder,
            FunctionalObject rule)
        {
            // A missing value expression is logged against the rule and rejected before any IL is
            // written.
            Function func = rule as Function;
            if (func.ValueExpression == null)
            {
                string msg = String.Format("Error compiling the function {0}: No return value expression set",rule.Name);
                LogUtility.Error(msg, rule, LogEventTypes.RuleEvent);
                throw new ApplicationException(msg);
            }

            CodeGenContextCLR clrContext = cgContext as CodeGenContextCLR;
            MethodBuilderCLR methodBuilderCLR = ruleMethodBuilder as MethodBuilderCLR;
            MethodBuilder methodBuilder = methodBuilderCLR.MethodBuilder;
            MethodAttributes methodAttributes = methodBuilder.Attributes;
            ILGenerator methodIL = methodBuilder.GetILGenerator();
            IEmitter emitter = new Emitter(_typeBuilder, methodIL, methodAttributes);
            Scope ruleScope = new Scope(TypeBindingScheme.CLR, rule.Scope, clrContext.UsingNamespaces);


            // The common body leaves the premise result in local 0 but nothing on the stack, so
            // the value expression compiled next is the only value returned. The premise outcome
            // does not select the returned value.
            _EmitCommonFunctionalObjectBody(clrContext, ruleScope, methodBuilder, methodIL, rule, cons, emitter);

            // The leave trace reports local 0, the premise result, and not the function's returned
            // value.
            if (clrContext.CompileOptions.EmitTraceCode)
            {
                _EmitLeaveTrace(rule, cons, methodBuilder, methodIL, clrContext, ruleScope);
            }

            // Now compile the return value expression, observing the same rules of variable declaration that the predicates, etc.,
            // do. The emitter should be left with a value on the stack.

            func.ValueExpression.Compile(ruleScope, emitter);

            // Handle the case where this value is dispatched to (which means it'll be on the stack, but as an object)

            if (func.ValueExpression.UseDispatcher)
            {
                // A dispatched expression arrives as an object, so the declared return type and
                // the expression's computed type decide the conversion.
                Type retType = CodeGen.Scope.BindType(ruleScope, func.Type);
                Type exprType = func.ValueExpression.ComputeType(ruleScope);


                if (retType != null && exprType != null)
                {
                    // An object headed for a value-type return is unboxed and loaded, and between
                    // two reference types a castclass is emitted. When the expression type is
                    // itself a value type, nothing is added.
                    if (retType.IsValueType && !exprType.IsValueType)
                    {
                        methodIL.Emit(OpCodes.Unbox, retType);
                        methodIL.Emit(OpCodes.Ldobj, retType);
                    }
                    else if (!retType.IsValueType && !exprType.IsValueType)
                    {
                        // No rule for executing a castclass instruction if the second parameter is a value type.
                        // Will just jam the object onto the stack
                        methodIL.Emit(OpCodes.Castclass, retType);
                    }
                }
                else
                {
                    // If either type fails to bind, compilation stops, because the needed
                    // conversion cannot be chosen.
                    string msg = string.Format("Unable to bind return type {0} of function {1} and expression type of expression {2}", func.Type, func.Name, func.ValueExpressionString);
                    LogUtility.Error(msg, func, LogEventTypes.RuleEvent);
                    throw new ApplicationException(msg);
                }
            }

            // Should have one item on the stack, push/pop state of emitter will be checked when finished


            methodIL.Emit(OpCodes.Ret);

            // Same dependency-record transfer as in EmitConsequentMethodBody, with each record
            // stamped with this function.
            if (rule.Scope is ICLRScope && ruleScope.MemberAccessRecords.Count > 0)
            {
                ICLRScope ruleCLRScope = (Object)rule.Scope as ICLRScope;
                foreach (RuleDependencyRecord r in ruleScope.MemberAccessRecords)
                {
                    r.Rule = rule;
                    ruleCLRScope.MemberAccessRecords.Add(r);
                }
            }
        }

        /// <summary>
        /// Wraps a CLR type in a CodeGenTypeCLR, the form that DefineProperty casts its field type
        /// to.
        /// </summary>
        internal override CodeGenType GetCodeGenType(Type t)
        {
            return new CodeGenTypeCLR(t);
        }

        /// <summary>
        /// Emits a guarded call to the runtime services' Fail method inside a catch handler. When
        /// the services field is set and its level equals Always, it packs the consequent's
        /// arguments and the names and boxed values of the rule's typed variables. It then passes
        /// them with the rulebase, rule and consequent names, the execution point, the message and
        /// the caught exception.
        /// </summary>
        private void _EmitFail(FunctionalObject rule, ILGenerator methodIL, CodeGenContextCLR clrContext, String executionPoint, String message, LocalBuilder innerExceptionLocal, IScope scope)
        {
            // This is *not* a try-catch block, and does not even check if an exception is being generated, which means that you
            // can call this *before or within* a rulebase block and have it work the same, as it is called from *within* the 
            // except handler (using a rethrow) if that's what's desired.


            // if(this->__services__!=null && this->__services__->ServiceLevel == 2) {
            // ...fail(self, argCount, argsArray)
            // }

            Label skipLabel = methodIL.DefineLabel();
            // The runtime-services field is loaded twice: first only to test it for null, then
            // again as the target of the ServiceLevel getter.
            FieldInfo rtsField = clrContext.GlobalScope.GetFieldInfo(RuntimeServicesPropertyName);

            /* if( */
            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _serviceLevelGetMethod, null);
            // Only an exact match with the Always level reports a failure; any other level jumps
            // to skipLabel.
            methodIL.Emit(OpCodes.Ldc_I4, (int)RuntimeServiceLevel.Always);
            methodIL.Emit(OpCodes.Ceq);
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            // create an object of the right kind of args
            LocalBuilder argumentValues = methodIL.DeclareLocal(typeof(object[]));

            // Argument data comes from the rule's own consequent. The array has one slot per
            // declared argument, and slots for arguments that are neither exactly In nor exactly
            // Out stay null.
            NamedConsequent cons = rule.Consequent;
            List<Vardec> consArgs = cons.Arguments;
            int argCount = consArgs.Count;
            methodIL.Emit(OpCodes.Ldc_I4, argCount); // Array size
            methodIL.Emit(OpCodes.Newarr, typeof(object)); // Type
            methodIL.Emit(OpCodes.Stloc, argumentValues); // Store it in the local var

            // Parameter types are taken from the method registered in the context under the
            // consequent's mangled name, so they are the bound CLR types and not the Vardec type
            // names.
            RuleMethodBuilder rule1 = clrContext.Methods[cons.MangledName];
            TypelistCLR parms = rule1.Parameters as TypelistCLR;
            Type[] types = parms.Types;
            


            // refCount subtracts three for these names. With five typed variables, three of them
            // these names, the name and value arrays get two slots each.
            List<String> blockedNames = new List<string> { "__result__" , "__traceIsOn__", "__tmpResult__" } ;
            int refCount = scope.TypedVariableList.Count  - blockedNames.Count; 	

            LocalBuilder refArray = methodIL.DeclareLocal(typeof(String[]));
            methodIL.Emit(OpCodes.Ldc_I4, refCount); // Array size
            methodIL.Emit(OpCodes.Newarr, typeof(String)); // Type
            methodIL.Emit(OpCodes.Stloc, refArray); // Store it in the local var

            LocalBuilder refValues = methodIL.DeclareLocal(typeof(Object[]));
            methodIL.Emit(OpCodes.Ldc_I4, refCount); // Array size
            methodIL.Emit(OpCodes.Newarr, typeof(object)); // Type
            methodIL.Emit(OpCodes.Stloc, refValues); // Store it in the local var

            int refCtr = 0;
            // Names and values are written at the same index, so refArray[i] names the variable
            // whose value is in refValues[i]. Value-type locals are boxed, so a later change to
            // the local is not seen in the array.
            foreach(String varName in scope.TypedVariableList.TypeTable.Keys) {
                if(blockedNames.Contains(varName))
                    continue;
                LocalBuilder tmp = scope.TypedVariableList.GetLocal(varName);
                methodIL.Emit(OpCodes.Ldloc, refArray);
                methodIL.Emit(OpCodes.Ldc_I4, refCtr);
                methodIL.Emit(OpCodes.Ldstr, varName);
                methodIL.Emit(OpCodes.Stelem_Ref);
            
                methodIL.Emit(OpCodes.Ldloc, refValues);
                methodIL.Emit(OpCodes.Ldc_I4, refCtr); // Array index
                methodIL.Emit(OpCodes.Ldloc, tmp); // We want the address of it, not a value copy, because it may be an array, so we'll just have to handle that...
                if( tmp.LocalType.IsValueType) {
                    methodIL.Emit(OpCodes.Box, tmp.LocalType);
                }
                methodIL.Emit(OpCodes.Stelem_Ref);
                refCtr++;
            }
            

            // Walk the C# method and get the arg types, out arguments need to be passed by reference

            for (int ctr = 0; ctr < argCount; ctr++)
            {
                // In arguments are loaded straight from their argument slot and boxed when they
                // are value types.
                if (cons.Arguments[ctr].Attributes == System.Reflection.ParameterAttributes.In)
                {

                    Type argType = types[ctr];
                    methodIL.Emit(OpCodes.Ldloc, argumentValues);
                    methodIL.Emit(OpCodes.Ldc_I4, ctr); // Array index
                    methodIL.Emit(OpCodes.Ldarg, ctr + 1); // 0 is the object, so 1-based

                    if (argType.IsValueType)
                    {
                        methodIL.Emit(OpCodes.Box, argType);
                    }
                    methodIL.Emit(OpCodes.Stelem_Ref);
                }
                else if (cons.Arguments[ctr].Attributes == System.Reflection.ParameterAttributes.Out)
                {
                    // Out arguments arrive as pointers, so the value is loaded through them first:
                    // dedicated loads for Int32, Int64 and Double, ldobj for other value types and
                    // ldind.ref for references. An out int at position 0 is loaded with ldarg 1
                    // and ldind.i4, then boxed as Int32.
                    Type argType = types[ctr];
                    methodIL.Emit(OpCodes.Ldloc, argumentValues);
                    methodIL.Emit(OpCodes.Ldc_I4, ctr); // Array index
                    methodIL.Emit(OpCodes.Ldarg, ctr + 1); // 0 is the object, so 1-based

                    if (argType.Equals(System.Type.GetType("System.Int32&")))
                    {
                        methodIL.Emit(OpCodes.Ldind_I4);
                    }
                    else if (argType.Equals(System.Type.GetType("System.Int64&")))
                    {
                        methodIL.Emit(OpCodes.Ldind_I8);
                    }
                    else if (argType.Equals(System.Type.GetType("System.Double&")))
                    {
                        methodIL.Emit(OpCodes.Ldind_R8);
                    }
                    else if (argType.IsByRef && argType.HasElementType)
                    {
                        Type elementType = argType.GetElementType();
                        if (elementType.IsValueType)
                        {
                            methodIL.Emit(OpCodes.Ldobj, elementType);
                        }
                        else
                        {
                            methodIL.Emit(OpCodes.Ldind_Ref);
                        }

                    }
                    else if (argType.IsByRef)
                    {
                        // UNKNOWN! WHAT IS THIS? 
                        // AN ARRAY? 
                        // blow for now.
                        methodIL.Emit(OpCodes.Ldind_Ref);
                    }

                    // A by-ref argType is never itself a value type, so for a pointer to a value
                    // type the box uses its element type.
                    if (argType.IsValueType)
                    {
                        methodIL.Emit(OpCodes.Box, argType);
                    }
                    else if (argType.HasElementType && argType.GetElementType().IsValueType)
                    {
                        methodIL.Emit(OpCodes.Box, argType.GetElementType());
                    }
                    methodIL.Emit(OpCodes.Stelem_Ref);
                }
            }

            /* Call the fail method on it */
            methodIL.Emit(OpCodes.Ldarg_0); // self
            // Fail receives the services instance, then the rulebase name, rule name, consequent
            // name, execution point, argument array, variable names, variable values, message and
            // caught exception, in that order, which must match Fail's parameter list.
            methodIL.Emit(OpCodes.Ldfld, rtsField); 
            methodIL.Emit(OpCodes.Ldstr, rule.Rulebase.Name);
            methodIL.Emit(OpCodes.Ldstr, rule.Name);
            methodIL.Emit(OpCodes.Ldstr, cons.Name);
            methodIL.Emit(OpCodes.Ldstr, executionPoint);
            methodIL.Emit(OpCodes.Ldloc, argumentValues); // Consequent params
            methodIL.Emit(OpCodes.Ldloc, refArray);
            methodIL.Emit(OpCodes.Ldloc, refValues);

            methodIL.Emit(OpCodes.Ldstr, message);
            methodIL.Emit(OpCodes.Ldloc, innerExceptionLocal);

            methodIL.EmitCall(OpCodes.Callvirt, _failMethod, null);
            methodIL.MarkLabel(skipLabel);

        }

        /// <summary>
        /// Emits a guarded EnterRule call at the start of a rule body, passing the rulebase, rule
        /// and consequent names and the values of In arguments. Slots for other arguments stay
        /// null.
        /// </summary>
        private void _EmitEnterTrace(FunctionalObject rule, NamedConsequent cons, MethodBuilder methodBuilder, ILGenerator methodIL, CodeGenContextCLR clrContext)
        {
            // This is *not* a try-catch block, and does not even check if an exception is being generated, which means that you
            // can call this *before or within* a rulebase block and have it work the same, as it is called from *within* the 
            // except handler (using a rethrow) if that's what's desired.


            // if(this.__services__!=null && this.__services__->ServiceLevel == 2) {
            // ...EnterRule(rulebaseName, ruleName, consequentName, argsArray)
            // }

            Label skipLabel = methodIL.DefineLabel();
            FieldInfo rtsField = clrContext.GlobalScope.GetFieldInfo(RuntimeServicesPropertyName);

            /* if( */
            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            // Uses the same two-step guard as _EmitFail: a null check on the services field, then
            // an exact match with the Always level.
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _serviceLevelGetMethod, null);
            methodIL.Emit(OpCodes.Ldc_I4, (int)RuntimeServiceLevel.Always);
            methodIL.Emit(OpCodes.Ceq);
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            // create an object of the right kind of args
            LocalBuilder argumentValues = methodIL.DeclareLocal(typeof(object[]));

            List<Vardec> consArgs = cons.Arguments;
            int argCount = consArgs.Count;
            methodIL.Emit(OpCodes.Ldc_I4, argCount); // Array size
            methodIL.Emit(OpCodes.Newarr, typeof(object)); // Type
            methodIL.Emit(OpCodes.Stloc, argumentValues); // Store it in the local var

            RuleMethodBuilder rule1 = clrContext.Methods[cons.MangledName];
            TypelistCLR parms = rule1.Parameters as TypelistCLR;
            Type[] types = parms.Types;

            // Walk the C# method and get the arg types

            for (int ctr = 0; ctr < argCount; ctr++)
            {
                if (cons.Arguments[ctr].Attributes == System.Reflection.ParameterAttributes.In)
                {

                    Type argType = types[ctr];
                    methodIL.Emit(OpCodes.Ldloc, argumentValues);
                    methodIL.Emit(OpCodes.Ldc_I4, ctr); // Array index
                    methodIL.Emit(OpCodes.Ldarg, ctr + 1); // 0 is the object, so 1-based

                    if (argType.IsValueType)
                    {
                        methodIL.Emit(OpCodes.Box, argType);
                    }
                    methodIL.Emit(OpCodes.Stelem_Ref);
                }
            }

            /* Call the enter method on it */
            methodIL.Emit(OpCodes.Ldarg_0);
            // EnterRule receives four values after the services instance: the three names and the
            // argument array.
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.Emit(OpCodes.Ldstr, rule.Rulebase.Name);
            methodIL.Emit(OpCodes.Ldstr, rule.Name);
            methodIL.Emit(OpCodes.Ldstr, cons.Name);
            methodIL.Emit(OpCodes.Ldloc, argumentValues);
            methodIL.EmitCall(OpCodes.Callvirt, _enterPredicateMethod, null);
            methodIL.MarkLabel(skipLabel);
        }

        /// <summary>
        /// Emits a guarded ExitRule call after the actions. Like _EmitFail, it reports In and Out
        /// arguments and the rule's typed variables, and it adds the boolean in local 0 as the rule
        /// result.
        /// </summary>
        private void _EmitLeaveTrace(FunctionalObject rule, NamedConsequent cons, MethodBuilder methodBuilder, ILGenerator methodIL, CodeGenContextCLR clrContext, IScope scope)
        {
            // This is *not* a try-catch block, and does not even check if an exception is being generated, which means that you
            // can call this *before or within* a rulebase block and have it work the same, as it is called from *within* the 
            // except handler (using a rethrow) if that's what's desired.


            // if(this.__services__!=null && this.__services__->ServiceLevel == 2) {
            // ...ExitRule(rulebaseName, ruleName, consequentName, argsArray, refNames, refValues, result)
            // }

            Label skipLabel = methodIL.DefineLabel();
            FieldInfo rtsField = clrContext.GlobalScope.GetFieldInfo(RuntimeServicesPropertyName);

            /* if( */
            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _serviceLevelGetMethod, null);
            methodIL.Emit(OpCodes.Ldc_I4, (int)RuntimeServiceLevel.Always);
            methodIL.Emit(OpCodes.Ceq);
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            // create an object of the right kind of args
            LocalBuilder argumentValues = methodIL.DeclareLocal(typeof(object[]));

            List<Vardec> consArgs = cons.Arguments;
            int argCount = consArgs.Count;
            methodIL.Emit(OpCodes.Ldc_I4, argCount); // Array size
            methodIL.Emit(OpCodes.Newarr, typeof(object)); // Type
            methodIL.Emit(OpCodes.Stloc, argumentValues); // Store it in the local var

            RuleMethodBuilder rule1 = clrContext.Methods[cons.MangledName];
            TypelistCLR parms = rule1.Parameters as TypelistCLR;
            Type[] types = parms.Types;

            // As in _EmitFail, the three bookkeeping names are skipped, and the arrays get three
            // fewer slots than there are typed variables.
            List<String> blockedNames = new List<string> { "__result__" , "__traceIsOn__", "__tmpResult__" } ;
            int refCount = scope.TypedVariableList.Count  - blockedNames.Count; 

            LocalBuilder refArray = methodIL.DeclareLocal(typeof(String[]));
            methodIL.Emit(OpCodes.Ldc_I4, refCount); // Array size
            methodIL.Emit(OpCodes.Newarr, typeof(String)); // Type
            methodIL.Emit(OpCodes.Stloc, refArray); // Store it in the local var
              
            LocalBuilder refValues = methodIL.DeclareLocal(typeof(Object[]));
            methodIL.Emit(OpCodes.Ldc_I4, refCount); // Array size
            methodIL.Emit(OpCodes.Newarr, typeof(object)); // Type
            methodIL.Emit(OpCodes.Stloc, refValues); // Store it in the local var

            int refCtr = 0;
            // Values are read at exit time, so ExitRule sees each variable's final value, boxed
            // when it is a value type.
            foreach(String varName in scope.TypedVariableList.TypeTable.Keys) {
                if(blockedNames.Contains(varName))
                    continue;
                LocalBuilder tmp = scope.TypedVariableList.GetLocal(varName);
                methodIL.Emit(OpCodes.Ldloc, refArray);
                methodIL.Emit(OpCodes.Ldc_I4, refCtr);
                methodIL.Emit(OpCodes.Ldstr, varName);
                methodIL.Emit(OpCodes.Stelem_Ref);
            
                methodIL.Emit(OpCodes.Ldloc, refValues);
                methodIL.Emit(OpCodes.Ldc_I4, refCtr); // Array index
                methodIL.Emit(OpCodes.Ldloc, tmp); // We want the address of it, not a value copy, because it may be an array, so we'll just have to handle that...
                if( tmp.LocalType.IsValueType) {
                    methodIL.Emit(OpCodes.Box, tmp.LocalType);
                }
                methodIL.Emit(OpCodes.Stelem_Ref);
                refCtr++;
            }

            // Walk the C# method and get the arg types

            for (int ctr = 0; ctr < argCount; ctr++)
            {
                if (cons.Arguments[ctr].Attributes == System.Reflection.ParameterAttributes.In)
                {

                    Type argType = types[ctr];
                    methodIL.Emit(OpCodes.Ldloc, argumentValues);
                    methodIL.Emit(OpCodes.Ldc_I4, ctr); // Array index
                    methodIL.Emit(OpCodes.Ldarg, ctr + 1); // 0 is the object, so 1-based

                    if (argType.IsValueType)
                    {
                        methodIL.Emit(OpCodes.Box, argType);
                    }
                    methodIL.Emit(OpCodes.Stelem_Ref);
                }
                else if (cons.Arguments[ctr].Attributes == System.Reflection.ParameterAttributes.Out)
                {
                    // Out arguments are read through their pointers after the body has run, so
                    // ExitRule sees whatever the rule assigned or the default written by
                    // out-parameter initialization.
                    Type argType = types[ctr];
                    methodIL.Emit(OpCodes.Ldloc, argumentValues);
                    methodIL.Emit(OpCodes.Ldc_I4, ctr); // Array index
                    methodIL.Emit(OpCodes.Ldarg, ctr + 1); // 0 is the object, so 1-based

                    if (argType.Equals(System.Type.GetType("System.Int32&")))
                    {
                        methodIL.Emit(OpCodes.Ldind_I4);
                    }
                    else if (argType.Equals(System.Type.GetType("System.Int64&")))
                    {
                        methodIL.Emit(OpCodes.Ldind_I8);
                    }
                    else if (argType.Equals(System.Type.GetType("System.Double&")))
                    {
                        methodIL.Emit(OpCodes.Ldind_R8);
                    }
                    else if (argType.IsByRef && argType.HasElementType)
                    {
                        Type elementType = argType.GetElementType();
                        if (elementType.IsValueType)
                        {
                            methodIL.Emit(OpCodes.Ldobj, elementType);
                        }
                        else
                        {
                            methodIL.Emit(OpCodes.Ldind_Ref);
                        }

                    }
                    else if (argType.IsByRef)
                    {
                        // UNKNOWN! WHAT IS THIS? 
                        // AN ARRAY? 
                        // blow for now.
                        methodIL.Emit(OpCodes.Ldind_Ref);
                    }

                    if (argType.IsValueType)
                    {
                        methodIL.Emit(OpCodes.Box, argType);
                    }
                    else if (argType.HasElementType && argType.GetElementType().IsValueType)
                    {
                        methodIL.Emit(OpCodes.Box, argType.GetElementType());
                    }
                    methodIL.Emit(OpCodes.Stelem_Ref);
                }
            }

            /* Call the exit method on it */
            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.Emit(OpCodes.Ldstr, rule.Rulebase.Name);
            methodIL.Emit(OpCodes.Ldstr, rule.Name);
            methodIL.Emit(OpCodes.Ldstr, cons.Name);

            methodIL.Emit(OpCodes.Ldloc, argumentValues);
            methodIL.Emit(OpCodes.Ldloc, refArray);
            methodIL.Emit(OpCodes.Ldloc, refValues);

            // Local 0 is the premise outcome stored by the common body; for a function it is still
            // the premise result and not the returned value.
            methodIL.Emit(OpCodes.Ldloc_0); // Rule result
            methodIL.EmitCall(OpCodes.Callvirt, _leavePredicateMethod, null);
            methodIL.MarkLabel(skipLabel);
        }

        /// <summary>
        /// Emits a log line stating whether the premise in local 0 was true or false, but only when
        /// the services field is set and the level is exactly Always.
        /// </summary>
        private void _EmitResultTrace(ILGenerator methodIL, CodeGenContextCLR clrContext)
        {

            // This is *not* a try-catch block, and does not even check if an exception is being generated, which means that you
            // can call this *before or within* a rulebase block and have it work the same, as it is called from *within* the 
            // except handler (using a rethrow) if that's what's desired.


            // if(this.__services != null && 
            //    this.__services.ServiceLevel == "High") {
            //    if(rule_result)
            //         this.__services.Logging.Log("Condition = true");
            //    else
            //         this.__services.Logging.Log("Condition = false");
            // }
            // }

            Label skipLabel = methodIL.DefineLabel();
            Label falseLabel = methodIL.DefineLabel();

            FieldInfo rtsField = clrContext.GlobalScope.GetFieldInfo(RuntimeServicesPropertyName);




            /* if( */
            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _serviceLevelGetMethod, null);
            methodIL.Emit(OpCodes.Ldc_I4, (int)RuntimeServiceLevel.Always);
            methodIL.Emit(OpCodes.Ceq);
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            // If the condition is true

            methodIL.Emit(OpCodes.Ldloc_0);
            // A false premise jumps to the second message, while the true path logs and then
            // branches over it.
            methodIL.Emit(OpCodes.Brfalse, falseLabel);

            // Emit 'true' message

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _rtsLoggingGetMethod, null);
            methodIL.Emit(OpCodes.Ldstr, "Condition = true");
            methodIL.EmitCall(OpCodes.Callvirt, _rtsLogMethod, null);

            // Jumps to the skip case
            methodIL.Emit(OpCodes.Br, skipLabel);

            // Emit false IL
            methodIL.MarkLabel(falseLabel);

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _rtsLoggingGetMethod, null);
            methodIL.Emit(OpCodes.Ldstr, "Condition = false");
            methodIL.EmitCall(OpCodes.Callvirt, _rtsLogMethod, null);

            // branch to exit (just falls through to exit right now)

            // Now emit the skip label
            methodIL.MarkLabel(skipLabel);
        }

        /// <summary>
        /// Closes the current try block with a catch for any Exception. The exception is stored,
        /// reported through Fail and logged through the exception trace. It is then wrapped in a
        /// RuleExecutionException carrying the rulebase name, rule name, execution point and
        /// message, and that exception is thrown. Because the handler always throws, this path
        /// never continues after the protected code.
        /// </summary>
        private void _EmitExceptionCatchBlock(FunctionalObject rule, String executionPoint, String msg, ILGenerator methodIL, CodeGenContextCLR clrContext, LocalBuilder exceptionLocal, IScope scope)
        {
            methodIL.BeginCatchBlock(typeof(Exception));
            // The caught exception is on the stack when the handler starts. It must be stored
            // before the helpers run, since they read it from this local.
            methodIL.Emit(OpCodes.Stloc, exceptionLocal);
            _EmitFail(rule, methodIL, clrContext, executionPoint, msg, exceptionLocal, scope);
            _EmitExceptionTrace(methodIL, clrContext, exceptionLocal, msg);
            // Load the crazy throw EXC parameters
            methodIL.Emit(OpCodes.Ldstr, rule.Rulebase.Name);
            methodIL.Emit(OpCodes.Ldstr, rule.Name);
            methodIL.Emit(OpCodes.Ldstr, executionPoint);
            methodIL.Emit(OpCodes.Ldstr, msg);
            methodIL.Emit(OpCodes.Ldloc, exceptionLocal);
            methodIL.Emit(OpCodes.Newobj, _applicationExceptionConstructor);
            methodIL.Emit(OpCodes.Throw);
            // Ends the block opened by the matching BeginExceptionBlock; each caller opens exactly
            // one block under the same condition before calling this.
            methodIL.EndExceptionBlock();
        }

        /// <summary>
        /// Emits three Error log calls for a caught exception: the trace message, then the
        /// exception's Message, then its StackTrace. They run only when the services field is set
        /// and the level is Always or OnError.
        /// </summary>
        private void _EmitExceptionTrace(ILGenerator methodIL, CodeGenContextCLR clrContext, LocalBuilder exceptionLocal, String traceMsg)
        {

            // This is *not* a try-catch block, and does not even check if an exception is being generated, which means that you
            // can call this *before or within* a rulebase block and have it work the same, as it is called from *within* the 
            // except handler (using a rethrow) if that's what's desired.


            // if(this.__services != null && 
            //    (this.__services.ServiceLevel == "High" || this.__services.ServiceLevel == "Low")) {
            //    this.__services.Logging.Error(traceMsg);
            //    this.__services.Logging.Error(exception.Message);
            //    this.__services.Logging.Error(exception.StackTrace);
            // }

            Label skipLabel = methodIL.DefineLabel();

            FieldInfo rtsField = clrContext.GlobalScope.GetFieldInfo(RuntimeServicesPropertyName);

            /* if( */
            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.Emit(OpCodes.Brfalse, skipLabel);

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _serviceLevelGetMethod, null);
            methodIL.Emit(OpCodes.Ldc_I4, (int)RuntimeServiceLevel.Always);
            methodIL.Emit(OpCodes.Ceq);

            // The two ceq results, each 0 or 1, are or-ed together, so either level is enough to
            // log.
            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _serviceLevelGetMethod, null);
            methodIL.Emit(OpCodes.Ldc_I4, (int)RuntimeServiceLevel.OnError);
            methodIL.Emit(OpCodes.Ceq);

            methodIL.Emit(OpCodes.Or);

            methodIL.Emit(OpCodes.Brfalse_S, skipLabel);

            // Emit trace message

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _rtsLoggingGetMethod, null);
            methodIL.Emit(OpCodes.Ldstr, traceMsg);
            methodIL.EmitCall(OpCodes.Callvirt, _rtsErrorMethod, null);

            // Message and StackTrace are read from the stored exception local, so this helper must
            // be called after the catch has saved the exception.
            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _rtsLoggingGetMethod, null);
            methodIL.Emit(OpCodes.Ldloc, exceptionLocal);
            methodIL.Emit(OpCodes.Callvirt, _exceptionMessageGetMethod);
            methodIL.EmitCall(OpCodes.Callvirt, _rtsErrorMethod, null);

            methodIL.Emit(OpCodes.Ldarg_0);
            methodIL.Emit(OpCodes.Ldfld, rtsField);
            methodIL.EmitCall(OpCodes.Callvirt, _rtsLoggingGetMethod, null);
            methodIL.Emit(OpCodes.Ldloc, exceptionLocal);
            methodIL.Emit(OpCodes.Callvirt, _exceptionStackTraceGetMethod);
            methodIL.EmitCall(OpCodes.Callvirt, _rtsErrorMethod, null);


            // Now emit the skip label
            methodIL.MarkLabel(skipLabel);
        }
    }
}
