/*
 * Resolves a bare identifier in a script, optionally written as name:Type, to a value at run time
 * or to IL at compile time. The constructor splits off any type annotation and wraps the name in a
 * VarElement. Evaluate tries the execution context first, then a bound CLR type, then the scope's
 * type host, and finally a member of the "this" object. Compile, CompileLoadRef and CompileAssign
 * emit loads and stores against parameters, typed locals, fields or parent-type properties.
 * ComputeType reports the static type for the same lookup order. A bound type is cached in _type
 * and shared by Evaluate, Compile, ComputeType and CollectVariables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class PrimaryExpression : Element
    {
        #region Constructors
        /// <summary>
        /// The scope captured here is the one Evaluate later uses for type binding; the compile
        /// methods use the scope passed to them instead.
        /// </summary>
        public PrimaryExpression(Token token, JavaScriptExpression.ScriptOptions options, IScope scope)
            : base(token)
        {
            _options = options;
            // New identifiers default to ParameterAttributes.In.
            Attributes = ParameterAttributes.In;
            _scope = scope;
            // A plain Element over the same token supplies the raw source text, which may still
            // carry a ":Type" suffix.
            var e = new Element(token);
            var s = e.Expression;

            // Any colon marks a typed declaration. For example "x:Object" gives the variable name
            // "x" and the type name "Object".
            if (s.Contains(":"))
            {
                _hasType = true;
                // A limit of two parts splits on the first colon only, so "a:b:c" gives the name
                // "a" and the type text "b:c".
                string[] words = s.Split(_separators, 2);
                _var = new VarElement(token, words[0]);
                _typeName = words[1];
            }
            else
            {
                _var = new VarElement(token, s);
            }
        }
        #endregion

        #region Properties

        public ParameterAttributes Attributes { get; set; }

        public VarElement Variable
        {
            get { return _var; }
        }

        /// <summary>
        /// When false, Assign rejects names that the context does not already hold.
        /// </summary>
        public bool AllowImplicitVariableAssignement { get; set; }

        ///<summary>
        ///If a type is declared explicitly for the variable, it has the form var:Type
        ///</summary>
        public bool IsTyped
        {
            get
            {
                return _hasType;
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Tries to find a variable that could represent a type using
        /// a namespace, user-configurable mapping or dynamic lookup.
        /// </summary>
        private void _TryBindType(IScope scope)
        {
            // Binding runs at most once per instance while it succeeds; afterwards the cached Type
            // is reused by every later Evaluate, Compile or ComputeType call. A failed lookup
            // leaves _type null, so the next call tries again.
            if (_type == null)
            {
                _type = Scope.TryBindType(scope, _var.VarName);
            }
        }

        /// <summary>
        /// Context variables always take precedence, so a script variable hides a type or "this"
        /// member of the same name.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            object value = null;

            string var = _var.VarName;
            if (!context.HasVariable(var))
            {
                bool bindFound = false;
                // Binding uses the scope captured at construction, not one taken from the context.
                _TryBindType(_scope);
                if (_type != null)
                {
                    // A bound CLR type is returned wrapped as a CLRType value, so the script can
                    // go on to use that type.
                    value = new CLRType(_type, _options);
                    bindFound = true;
                }
                else if (_scope.TypeSystemHost != null)
                {
                    // The type-system host is asked only when no CLR type could be bound.
                    var lookupType = _scope.TypeSystemHost.FindType(var);
                    if (lookupType != null)
                    {
                        value = new DynamicType(lookupType);
                        bindFound = true;
                    }
                }

                // A name that is only a member of "this" is read from that object.
                if (!bindFound)
                {
                    var thisValue = context.GetValue("this");
                    // Failure is reported both when there is no "this" object and when it has no
                    // member with this name.
                    if (thisValue == null || thisValue.GetType().GetMember(var).Length == 0)
                    {
                        string message = string.Format(
                            "Unable to complete execution of the script because variable or symbol '{0}' used in line {1} of the script can not be found. This may be caused by the script using a variable that has not been initialized.",
                            var, LineNo);
                        LogUtility.Error(message);
                        throw new ScriptException(message, LineNo, ColumnNo);
                    }
                    // GetMember may return several members for one name; only the first is used.
                    MemberInfo member = thisValue.GetType().GetMember(var)[0];
                    if (member is PropertyInfo)
                    {
                        // Properties are read through their getter with no index arguments.
                        value = ((PropertyInfo)member).GetValue(thisValue, null);
                    }
                    else if (member is FieldInfo)
                    {
                        value = ((FieldInfo)member).GetValue(thisValue);
                    }
                }
            }
            else
            {
                value = _var.Evaluate(context, input);
            }
            return value;
        }

        /// <summary>
        /// Assignment is delegated to the VarElement once the declaration rule is satisfied.
        /// </summary>
        public override void Assign(IContext context, object input)
        {
            // For example, "x = 1" with no earlier "var x" fails here unless
            // AllowImplicitVariableAssignement is set.
            if (!AllowImplicitVariableAssignement && !context.HasVariable(_var.VarName))
            {
                string message = string.Format(
                    "Variable {0} in line {1} cannot be assigned without declaring it explicitly as 'var' first. Implicit assignment is not allowed",
                    _var.VarName,
                    LineNo
                    );
                LogUtility.Error(message);
                throw new ScriptException(message);
            }
            _var.Assign(context, input);
        }

        internal override void EvaluateLiteral(IContext context, ref StringBuilder input)
        {
            // Only the bare name is written; any ":Type" annotation is not reproduced.
            input.Append(_var.VarName);
        }

        public override void ToScript(ScriptBuilder scriptBuilder)
        {
            // Typed declarations are rendered by the base Element; untyped ones write only the
            // name.
            if (_hasType)
            {
                base.ToScript(scriptBuilder);
            }
            else
            {
                scriptBuilder.Append(_var.VarName);
            }
        }

        /// <summary>
        /// Names already bound to a type are excluded from the variable list, as are empty names.
        /// _type is set only by an earlier Evaluate, Compile or ComputeType call, so before such a
        /// call a type name is still listed.
        /// </summary>
        public override void CollectVariables(IList<string> variableList)
        {
            if (_type == null && _var.VarName != "")
            {
                variableList.Add(_var.VarName);
            }
        }

        /// <summary>
        /// Lookup order is: parameters, typed locals, the "this" keyword, declared typed fields,
        /// the scope's FieldInfoTable, properties or fields of the parent type, and finally a bound
        /// type. Each successful load records one stack slot through emitter.Push. A name matching
        /// none of these raises a ScriptException with its line and column.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            ILGenerator il = emitter.ILGenerator;

            VarTable tyVarList = scope.TypedVariableList;

            if (scope.HasParameter(_var.VarName))
            {
                // For example, in an instance method the parameter at index 0 is loaded with ldarg
                // 1; in a static method it is loaded with ldarg 0.
                int offset = 1; // For the this pointer that is not part of the ParameterDeclarations
                if ((emitter.MethodAttributes & MethodAttributes.Static) != 0) offset = 0; // unless it is static

                int index = scope.IndexOfParameter(_var.VarName);
                ParameterDeclaration par = scope.Parameters[index];
                Type type = par.ParamType;
                // For parameters, it is assumed that they are present on the stack
                il.Emit(OpCodes.Ldarg, (short)(index + offset));
                emitter.Push(1);

                // But they may require to be dereferenced if they were passed by reference
                if (type.Equals(Type.GetType("System.Int32&")))
                {
                    // Each by-reference parameter pushes an address, so a matching indirect load
                    // replaces that address with the value it points to.
                    il.Emit(OpCodes.Ldind_I4);
                }
                else if (type.Equals(Type.GetType("System.Int64&")))
                {
                    il.Emit(OpCodes.Ldind_I8);
                }
                else if (type.Equals(Type.GetType("System.Double&")))
                {
                    il.Emit(OpCodes.Ldind_R8);
                }
                else if (type.IsByRef)
                {
                    // Other by-reference types are read with ldobj when the element is a value
                    // type and with ldind.ref when it is a reference type.
                    if (type.HasElementType)
                    {
                        Type elemType = type.GetElementType();
                        if (elemType.IsValueType)
                        {
                            il.Emit(OpCodes.Ldobj, elemType);
                        }
                        else {
                            il.Emit(OpCodes.Ldind_Ref);
                        }
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldind_Ref);
                    }
                }
            }
            else if (tyVarList.HasVariable(_var.VarName) && !scope.HasParameter(_var.VarName))
            {
                // Typed locals must already have a LocalBuilder declared in the scope; the
                // assertion enforces this.
                LocalBuilder local = scope.TypedVariableList.GetLocal(_var.VarName);
                Assertion.IsTrue(local != null);
                il.Emit(OpCodes.Ldloc, local);
                emitter.Push(1);
            }
            else if (_var.VarName == "this")
            {
                // Argument 0 of an instance method is the object itself.
                il.Emit(OpCodes.Ldarg_0);
                emitter.Push(1);
            }
            else if (scope.TypedFieldsList.ContainsKey(_var.VarName))
            {
                ICLRScope clrScope = scope as ICLRScope;
                // Declared typed fields can only be resolved through an ICLRScope.
                Assertion.IsTrue(clrScope != null);
                FieldInfo field = clrScope.GetFieldInfo(_var.VarName);

                if (field != null)
                {
                    // The instance is pushed first because ldfld consumes it and leaves the field
                    // value.
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldfld, field);
                    emitter.Push(1);
                }
                else
                {
                    string message = string.Format("Missing field definition: {0}. Line {1}, column {2}", _var.VarName, LineNo, ColumnNo);
                    LogUtility.Error(message);
                    throw new ScriptException(message, LineNo, ColumnNo);
                }
            }
            else
            {
                bool valueLoaded = false;
                ICLRScope clrScope = scope as ICLRScope;
                if (clrScope != null && clrScope.FieldInfoTable.ContainsKey(_var.VarName))
                {
                    FieldInfo field = clrScope.FieldInfoTable[_var.VarName];
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldfld, field);
                    emitter.Push(1);
                    valueLoaded = true;
                }
                else if (clrScope != null && clrScope.ParentType != null)
                {
                    // When the name is neither a parameter, a local nor a known field, it is
                    // resolved against the parent type's public members, with properties tried
                    // before fields.
                    Type type = clrScope.ParentType;

                    PropertyInfo prop = type.GetProperty(_var.VarName);
                    if (prop != null)
                    {
                        // A matching property is read through its getter on "this".
                        il.Emit(OpCodes.Ldarg_0);
                        // callvirt consumes the instance pushed just before and leaves the
                        // getter's result on the stack.
                        il.Emit(OpCodes.Callvirt, prop.GetGetMethod());
                        emitter.Push(1);
                        valueLoaded = true;
                    }
                    else
                    {
                        FieldInfo field = type.GetField(_var.VarName);
                        if (field != null)
                        {
                            il.Emit(OpCodes.Ldarg_0);
                            il.Emit(OpCodes.Ldfld, field);
                            emitter.Push(1);
                            valueLoaded = true;
                        }
                    }
                }
                else
                {
                    // With no CLR scope or parent type to search, the name may still name a type.
                    _TryBindType(scope);
                    if (_type != null)
                    {
                        valueLoaded = true;
                    }
                }

                if (!valueLoaded)
                {
                    string message = string.Format("Missing declaration of variable {0}. Line {1}, column {2}", _var.VarName, LineNo, ColumnNo);
                    LogUtility.Error(message);
                    throw new ScriptException(message, LineNo, ColumnNo);
                }
            }
        }

        /// <summary>
        /// Pushes the target that CompileAssign will later store into, so this must be emitted
        /// before the right-hand value is compiled. Out parameters already hold an address and are
        /// loaded directly; In parameters have the address of their argument slot taken with
        /// ldarga. Typed fields push "this" as the instance that stfld needs.
        /// </summary>
        public override void CompileLoadRef(IScope scope, IEmitter emitter)
        {
            ILGenerator il = emitter.ILGenerator;

            VarTable tyVarList = scope.TypedVariableList;

            if (scope.HasParameter(_var.VarName))
            {
                int offset = 1; // For the this pointer that is not part of the ParameterDeclarations
                if ((emitter.MethodAttributes & MethodAttributes.Static) != 0) offset = 0; // unless it is static

                int index = scope.IndexOfParameter(_var.VarName);
                ParameterDeclaration par = scope.Parameters[index];
                if (par.ParamAttributes == ParameterAttributes.Out)
                {
                    il.Emit(OpCodes.Ldarg, (short)(index + offset));
                    emitter.Push(1);
                }
                else if (par.ParamAttributes == ParameterAttributes.In)
                {
                    il.Emit(OpCodes.Ldarga, (short)(index + offset));
                    emitter.Push(1);
                }
            }
            else if (scope.TypedFieldsList.ContainsKey(_var.VarName))
            {
                il.Emit(OpCodes.Ldarg_0);
                emitter.Push(1);
            }
        }

        /// <summary>
        /// Expects the stack prepared by CompileLoadRef, followed by the right-hand value of type
        /// rhType. Parameters are stored indirectly through their address, typed locals with stloc
        /// and typed fields with stfld. The stack-depth counter is reduced by two for address or
        /// instance plus value, or by one for locals.
        /// </summary>
        public override void CompileAssign(IScope scope, IEmitter emitter, Type rhType)
        {
            ILGenerator il = emitter.ILGenerator;

            VarTable tyVarList = scope.TypedVariableList;

            if (scope.HasParameter(_var.VarName))
            {
                int index = scope.IndexOfParameter(_var.VarName);
                ParameterDeclaration par = scope.Parameters[index];
                Type type = par.ParamType;

                OpCode convOpCode = OpCodes.Nop;

                // For parameters, it is assumed that they are present on the stack

                if (type.Equals(rhType))
                {
                    // no conversion required (Note: this compares typeof(ref int) to typeof(ref int))
                    if (type.IsValueType)
                    {
                        il.Emit(OpCodes.Stobj, rhType);
                    }
                    else
                    {
                        // the parameter is an out parameter but not a primitive.
                        il.Emit(OpCodes.Stind_Ref);
                    }
                }
                else if (type.Equals(typeof(int)))
                {
                    // For int, long and double targets, the conversion from rhType is emitted
                    // before the primitive indirect store that follows.
                    _EmitImplicitConversion(type, rhType, emitter);

                    convOpCode = OpCodes.Stind_I4;
                    il.Emit(convOpCode);
                }
                else if (type.Equals(typeof(long)))
                {
                    _EmitImplicitConversion(type, rhType, emitter);

                    convOpCode = OpCodes.Stind_I8;
                    il.Emit(convOpCode);
                }
                else if (type.Equals(typeof(double)))
                {
                    _EmitImplicitConversion(type, rhType, emitter);

                    convOpCode = OpCodes.Stind_R8;
                    il.Emit(convOpCode);
                }
                else if (type.IsByRef)
                {
                    if (type.HasElementType)
                    {
                        //The type of the out parameter (by ref) is ref Object or ref T
                        Type elemType = type.GetElementType();
                        // Inside the by-reference case, the element type of the reference decides
                        // how the value is converted and stored.
                        if (elemType.Equals(rhType))
                        {
                            // no conversion required
                            if (rhType.IsValueType)
                            {
                                il.Emit(OpCodes.Stobj, elemType);
                            }
                            else
                            {
                                // the parameter is an out parameter but not a primitive.
                                il.Emit(OpCodes.Stind_Ref);
                            }
                        }
                        else if (elemType.IsValueType)
                        {
                            // A value-type element with a one-argument constructor taking rhType
                            // is built with that constructor. For example, an element type with a
                            // constructor MyValueType(double) receives a double right-hand value
                            // through newobj and then stobj.
                            var c = elemType.GetConstructor(new Type[] { rhType });
                            if (c != null)
                            {
                                // Use standard conversion constructor, e.g. constructor does: public MyValueType(double val)
                                il.Emit(OpCodes.Newobj, c);
                                // Store object on top of stack in location pointed to by the second object
                                il.Emit(OpCodes.Stobj, elemType);
                            }
                            else
                            {
                                // Without such a constructor, only int, long and double element
                                // types can be stored; any other value type throws.
                                _EmitImplicitConversion(elemType, rhType, emitter);

                                if (elemType.Equals(typeof(int)))
                                {
                                    convOpCode = OpCodes.Stind_I4;
                                    il.Emit(convOpCode);
                                }
                                else if (elemType.Equals(typeof(long)))
                                {
                                    convOpCode = OpCodes.Stind_I8;
                                    il.Emit(convOpCode);
                                }
                                else if (elemType.Equals(typeof(double)))
                                {
                                    convOpCode = OpCodes.Stind_R8;
                                    il.Emit(convOpCode);
                                }
                                else
                                {
                                    throw new ApplicationException(string.Format("Assigning variable {0}: Unable to make a conversion from type {1} to type {2}", _var.VarName, rhType.Name, elemType.Name));
                                }
                            }
                        }
                        else
                        {
                            // Reference-type elements are cast to the element type before the
                            // store, so a mismatched object fails at run time with an invalid
                            // cast.
                            il.Emit(OpCodes.Castclass, elemType);
                            il.Emit(OpCodes.Stobj, elemType);
                        }
                    }
                    else
                    {
                        //The type of the out parameter (by ref) is a ref Object, e.g. an IMath interface.
                        _EmitImplicitConversion(type, rhType, emitter);

                        convOpCode = OpCodes.Stind_Ref;
                        il.Emit(convOpCode);
                    }
                }
                else
                {
                    // A parameter that is neither by reference nor one of the handled primitive
                    // types cannot be an assignment target.
                    throw new ApplicationException("Illegal value type " + type.FullName + " target for assignment operation. An in parameter of value type can not be used for assignment.");
                }
                emitter.Pop(2); // pop one for input, and one for target address?

            }
            else if (tyVarList.HasVariable(_var.VarName))
            {
                LocalBuilder local = tyVarList.GetLocal(_var.VarName);

                Type varType = tyVarList.TypeOfVariable(_var.VarName) as Type;
                // A conversion is emitted only when the local's declared type differs from the
                // right-hand type.
                if (varType != rhType)
                {
                    _EmitImplicitConversion(varType, rhType, emitter);
                }
                il.Emit(OpCodes.Stloc, local);
                emitter.Pop(1);
            }
            else if (scope.TypedFieldsList.ContainsKey(_var.VarName))
            {
                ICLRScope clrScope = scope as ICLRScope;
                FieldInfo field = clrScope.GetFieldInfo(_var.VarName);

                if (field != null)
                {
                    // stfld consumes the instance pushed by CompileLoadRef together with the
                    // value, which is why two slots are popped below.
                    il.Emit(OpCodes.Stfld, field);
                }
                else
                {
                    throw new ApplicationException("Missing field definition: " + _var.VarName);
                }
                emitter.Pop(2);
            }
            else
            {
                string message = string.Format("Unexpected: Missing declaration of variable {0}. Line {1}, column {2}", _var.VarName, LineNo, ColumnNo);
                LogUtility.Error(message);
                throw new ScriptException(message, LineNo, ColumnNo);
            }
        }

        /// <summary>
        /// Returns the static type of the identifier, or null when nothing matches. Unlike Compile,
        /// typed locals are checked before parameters.
        /// </summary>
        public override Type ComputeType(IScope scope, Type inputType)
        {
            Type type = null;
            VarTable tyVarList = scope.TypedVariableList;

            if (tyVarList.HasVariable(_var.VarName))
            {
                type = tyVarList.TypeOfVariable(_var.VarName) as Type;
            }
            else if (scope.HasParameter(_var.VarName))
            {
                int index = scope.IndexOfParameter(_var.VarName);
                Type typeInput = scope.Parameters[index].ParamType;
                // For an Out parameter passed by reference to a reference type, the element type
                // is reported. Every other parameter reports its declared type, including
                // by-reference value types.
                if (scope.Parameters[index].ParamAttributes == ParameterAttributes.Out && typeInput.IsByRef)
                {
                    Type elemType = typeInput.GetElementType();
                    if (!elemType.IsValueType)
                    {
                        type = elemType;
                    }
                    else
                    {
                        type = typeInput;
                    }
                }
                else
                {
                    type = typeInput;
                }

            }
            else if (scope.TypedFieldsList.ContainsKey(_var.VarName))
            {
                // TypedFieldsList is accessed by key index, and its stored value is expected to be
                // a Type.
                int i = scope.TypedFieldsList.IndexOfKey(_var.VarName);
                type = scope.TypedFieldsList.GetByIndex(i) as Type;
            }
            else
            {
                ICLRScope clrScope = scope as ICLRScope;

                if (clrScope != null && clrScope.FieldInfoTable.ContainsKey(_var.VarName))
                {
                    FieldInfo field = clrScope.FieldInfoTable[_var.VarName];
                    type = field.FieldType;
                }
                else if (clrScope != null && clrScope.ParentType != null)
                {
                    Type ty = clrScope.ParentType;
                    PropertyInfo prop = ty.GetProperty(_var.VarName);
                    if (prop != null)
                    {
                        type = prop.PropertyType;
                    }
                    else
                    {
                        FieldInfo field = ty.GetField(_var.VarName);
                        if (field != null)
                        {
                            type = field.FieldType;
                        }
                    }
                }
                else
                {
                    // There is no clr parent class or instance to check. Try to bind to a type instead
                    _TryBindType(scope);

                    type = _type;
                }
            }

            return type;
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Static and shared by every instance; it holds only the colon used to split "name:Type".
        /// </summary>
        private static char[] _separators = new char[] { ':' };

        private VarElement _var;
        private IScope _scope;

        private string _typeName; // e.g. Object or double or IMath<double>
        private bool _hasType;    // If no type is explicitly denoted in the script, _hasType is false

        /// <summary>
        /// Null until _TryBindType succeeds; the compile, evaluate and type-computation paths all
        /// read it.
        /// </summary>
        private Type _type;       // the cached value of a bound type (Linqpad - style, true dynamic binding)

        private JavaScriptExpression.ScriptOptions _options;

        #endregion
    }
}
