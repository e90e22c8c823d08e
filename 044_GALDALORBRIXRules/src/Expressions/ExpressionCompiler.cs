using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Compiles expressions at runtime into a dynamic type holding a single
    /// static or instance method, using reflection.emit.
    /// </summary>
    public class ExpressionCompiler
    {
        private AssemblyBuilder _asmBuilder;
        private System.Type _expressionType;

        private string _assemblyName;
        private string _typeName;
        private string _methodName;

        private object _instanceOfType;     // Instance of the compiled class
        private MethodInfo _method;         // The compiled method 
        IExpression _expression;            // The expression to be compiled

        private IRuleRuntimeServices _rts;

        public ExpressionCompiler(string assemblyName, string typeName)
        {
            _assemblyName = assemblyName;
            _typeName = typeName;
        }

        /// <summary>
        /// This works only after one of the Compile methods has run, because _asmBuilder is
        /// assigned at the end of compilation. The file is named after the assembly name with
        /// ".dll" added.
        /// </summary>
        public void SaveAssemblyToFile(string assemblyPath)
        {
            _asmBuilder.Save(assemblyPath);
        }

        public IRuleRuntimeServices RuntimeServices
        {
            get {return _rts;}
            set {_rts = value;}
        }

        /// <summary>
        /// Parse and compile an expression as a static method with name methodName
        /// where the return value is of returnType.
        /// </summary>
        /// <param name="methodName">The name of the static method</param>
        /// <param name="expression">The expression to compile</param>
        /// <param name="scope">The scope of the expression.</param>
        /// <param name="returnType">The return type of the static method.</param>
        /// <returns>The compiled type.</returns>
        public Type CompileAsStaticMethod(string methodName, string expression, IScope scope, Type returnType)
        {
            // Parse the expression using the rule expression syntax.
            _expression = new ExpressionParser();

            _expression.Parse(expression, ExpressionType.RuleExpression);

            _expressionType = this.CompileAsStaticMethod(methodName, _expression, scope, returnType);
            return this._expressionType;
        }


        /// <summary>
        /// Compile a static method with name methodName where the return value is of returnType. 
        /// </summary>
        /// <param name="methodName">The name of the static method.</param>
        /// <param name="expression">The expression to compile.</param>
        /// <param name="scope">The scope of the expression.</param>
        /// <param name="returnType">The return type of the static method.</param>
        /// <returns>The compiled type.</returns>
        public Type CompileAsStaticMethod(string methodName, IExpression expression, IScope scope, Type returnType)
        {
            _methodName = methodName;

            _expression = expression;

            // RunAndSave is needed so the generated assembly can both execute now and be written
            // out by SaveAssemblyToFile. Saving also requires the module to be defined with a file
            // name, which the else branch does.
            AssemblyBuilderAccess access = AssemblyBuilderAccess.RunAndSave;

            // Create class with methodName as a static method
            AppDomain domain = System.AppDomain.CurrentDomain;
            AssemblyName asmName = new AssemblyName();
            asmName.Name = _assemblyName;
            AssemblyBuilder asmBuilder = domain.DefineDynamicAssembly(asmName, access);

            ModuleBuilder modBuilder;

            string moduleName = _assemblyName + "Module";
            string assemblyFileName = _assemblyName + ".dll";
            if (access == AssemblyBuilderAccess.Run)
            {
                modBuilder = asmBuilder.DefineDynamicModule(moduleName, true);
            }
            else
            {
                modBuilder = asmBuilder.DefineDynamicModule(moduleName, assemblyFileName, true);
            }

            TypeBuilder classBuilder = modBuilder.DefineType(_typeName, TypeAttributes.Public);

            AddDefaultConstructor(classBuilder);

            // A null scope falls back to a CLR-bound scope with no parameters or variables.
            if (scope == null)
            {
                scope = new Scope(TypeBindingScheme.CLR, null, null);
            }

            // The public RuntimeServices field is what Execute assigns through reflection.
            // Registering its FieldInfo with the scope lets compiled expressions emit loads of it.
            FieldBuilder fieldRuntimeServices = classBuilder.DefineField("RuntimeServices", typeof(IRuleRuntimeServices), 
                FieldAttributes.Public);
            ICLRScope clrScope = scope as ICLRScope;
            clrScope.SetFieldInfo("RuntimeServices", fieldRuntimeServices);

            //Define static method for the class
            List<ParameterDeclaration> parameters = scope.Parameters;
            // The parameter types follow scope.Parameters in order. Execute builds its argument
            // array in the same order, so the two must stay in step.
            Type[] methodArgs = new Type[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                ParameterDeclaration paramDecl = parameters[i];
                methodArgs[i] = paramDecl.ParamType;
            }

            MethodAttributes ma = MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.Static;
            MethodBuilder methodBuilder = classBuilder.DefineMethod(_methodName, ma, returnType, methodArgs);

            for (int i = 0; i < parameters.Count; i++)
            {
                ParameterDeclaration paramDecl = parameters[i];
                // Parameter positions start at 1 because position 0 of DefineParameter refers to
                // the return value.
                methodBuilder.DefineParameter(i+1, paramDecl.ParamAttributes, paramDecl.ParamName);
            }

            ILGenerator ilGen = methodBuilder.GetILGenerator();

            IEmitter emitter = new Emitter(classBuilder, ilGen, ma);
            // Set up the variables in the context...
            VarTable table = scope.TypedVariableList;
            table.BindVariables(emitter);

            _expression.Compile(scope, emitter);

            // The compiled expression is expected to leave exactly one value of returnType on the
            // stack for Ret.
            ilGen.Emit(OpCodes.Ret);

            Type newClass = classBuilder.CreateType();

            _expressionType = newClass;

            // The instance is created even for the static variant, because Execute checks
            // _instanceOfType to decide whether anything has been compiled.
            _instanceOfType = Activator.CreateInstance(_expressionType);

            _method = _expressionType.GetMethod(_methodName);

            this._asmBuilder = asmBuilder;

            return this._expressionType;
        }

        /// <summary>
        /// Parse and compile an expression as an instance method where the return value is of returnType.
        /// </summary>
        /// <param name="methodName">The name of the instance method to create.</param>
        /// <param name="expression">The expression to compile.</param>
        /// <param name="scope">The scope of the expression.</param>
        /// <param name="returnType">The return type of the compiled expression.</param>
        /// <returns>The compiled type.</returns>
        public Type CompileAsInstanceMethod(string methodName, string expression, IScope scope, Type returnType)
        {
            _expression = new ExpressionParser();
            _expression.Parse(expression);

            _expressionType = this.CompileAsInstanceMethod(methodName, _expression, scope, returnType);

            return this._expressionType;
        }

        /// <summary>
        /// Compile a public instance method with name methodName where the return value is of returnType.
        /// </summary>
        /// <param name="methodName">The name of the instance method</param>
        /// <param name="expression">The expression to compile</param>
        /// <param name="scope">The scope of the expression.</param>
        /// <param name="returnType">The return type of the compiled expression.</param>
        /// <returns>The compiled type.</returns>
        public Type CompileAsInstanceMethod(string methodName, IExpression expression, IScope scope, Type returnType)
        {
            _methodName = methodName;

            _expression = expression; 

            AssemblyBuilderAccess access = AssemblyBuilderAccess.RunAndSave;

            // Create class with a methodName as a method
            AppDomain domain = System.AppDomain.CurrentDomain;
            AssemblyName asmName = new AssemblyName();
            asmName.Name = _assemblyName;
            AssemblyBuilder asmBuilder = domain.DefineDynamicAssembly(asmName, access);

            ModuleBuilder modBuilder;

            string moduleName = _assemblyName + "Module";
            string assemblyFileName = _assemblyName + ".dll";
            if (access == AssemblyBuilderAccess.Run)
            {
                modBuilder = asmBuilder.DefineDynamicModule(moduleName, true);
            }
            else
            {
                modBuilder = asmBuilder.DefineDynamicModule(moduleName, assemblyFileName, true);
            }

            TypeBuilder classBuilder = modBuilder.DefineType(_typeName, TypeAttributes.Public);

            AddDefaultConstructor(classBuilder);

            if (scope == null)
            {
                scope = new Scope(TypeBindingScheme.CLR, null, null);
            }

            FieldBuilder fieldRuntimeServices = classBuilder.DefineField("RuntimeServices", typeof(IRuleRuntimeServices),
                FieldAttributes.Public);
            ICLRScope clrScope = scope as ICLRScope;
            clrScope.SetFieldInfo("RuntimeServices", fieldRuntimeServices);

            // Define method for the class
            List<ParameterDeclaration> parameters = scope.Parameters;
            Type[] methodArgs = new Type[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                ParameterDeclaration paramDecl = parameters[i];
                methodArgs[i] = paramDecl.ParamType;
            }

            MethodAttributes ma =  MethodAttributes.Public;
            MethodBuilder methodBuilder = classBuilder.DefineMethod(_methodName, ma, returnType, methodArgs);

            for (int i = 0; i < parameters.Count; i++)
            {
                ParameterDeclaration paramDecl = parameters[i];
                methodBuilder.DefineParameter(i+1, paramDecl.ParamAttributes, paramDecl.ParamName);
            }

            ILGenerator ilGen = methodBuilder.GetILGenerator();

            IEmitter emitter = new Emitter(classBuilder, ilGen, ma);

            // Set the emitter of the Scope
            Scope relevantScope = scope as Scope;
            // Only the instance variant hands the emitter to the scope. This requires the scope to
            // be a Scope rather than some other IScope.
            relevantScope.Emitter = emitter;

            // Set up the variables in the context...
            VarTable table = scope.TypedVariableList;
            table.BindVariables(emitter);

            _expression.Compile(scope, emitter);

            ilGen.Emit(OpCodes.Ret);

            Type newClass = classBuilder.CreateType();

            _expressionType = newClass;

            _instanceOfType = Activator.CreateInstance(_expressionType);

            _method = _expressionType.GetMethod(_methodName);

            this._asmBuilder = asmBuilder;

            return this._expressionType;
        }

        /// <summary>
        /// Execute the compiled expression with the values of the current context as input.
        /// Out parameters are written back to the context.
        /// </summary>
        /// <param name="context">The context holding the runtime values of the parameters.</param>
        /// <param name="scope">The scope declaring the parameters.</param>
        /// <returns>The result of the expression</returns>
        public object Execute(IContext context, IScope scope)
        {
            if (_instanceOfType == null)
            {
                throw new ApplicationException("No expression to execute");
            }

            string paramName;

            List<ParameterDeclaration> parameters = scope.Parameters;
            // Input values are looked up by parameter name in the context, in declaration order.
            object[] args = new object[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                ParameterDeclaration paramDecl = parameters[i];

                paramName = parameters[i].ParamName;

                args[i] = context.GetValue(paramName);
            }

            // 
            // Set the Runtime services
            //
            if (_rts != null)
            {
                _expressionType.InvokeMember("RuntimeServices",
                    BindingFlags.SetField | BindingFlags.Instance | BindingFlags.Public,
                    null, _instanceOfType, new object[] { _rts });
            }

            object obj = _method.Invoke(_instanceOfType, args);

            // For by-reference parameters, MethodInfo.Invoke writes the outgoing values back into
            // args. Only parameters whose attributes are exactly Out are copied to the context.
            for (int i = 0; i < parameters.Count; i++)
            {
                ParameterDeclaration paramDecl = parameters[i];

                if (paramDecl.ParamAttributes == ParameterAttributes.Out)
                {
                    paramName = parameters[i].ParamName;

                    // Write back variable....
                    context.BindVariable(paramName, args[i]);
                }
            }

            return obj;
        }

        /// <summary>
        /// Adds a constructor without any parameters to our created type
        /// because we want to create an instance of the type...
        /// </summary>
        /// <param name="classBuilder">The type being built.</param>
        private void AddDefaultConstructor(TypeBuilder classBuilder)
        {
            // Activator.CreateInstance in the Compile methods needs this public parameterless
            // constructor. It only chains to object's constructor.
            Type[] types = new Type[0];
            ConstructorBuilder cb = classBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, types);
            ILGenerator gen = cb.GetILGenerator();
            gen.Emit(OpCodes.Ldarg_0);
            ConstructorInfo objcb = typeof(object).GetConstructor(new Type[] { });
            gen.Emit(OpCodes.Call, objcb);
            gen.Emit(OpCodes.Ret);
        }
    }
}
