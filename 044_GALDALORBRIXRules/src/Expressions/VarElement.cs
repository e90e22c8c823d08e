/*
 * Reads, stores and types a named variable in both execution modes. At run time the name is looked
 * up in, and bound into, the context. When compiling, the name is resolved against the scope in
 * order: method parameters, typed locals, the name this, then fields. Each path emits the matching
 * load or store IL and keeps the emitter's stack count in step. CompileLoadRef pushes whatever
 * target a store needs and CompileAssign stores the value pushed after it, so they are called in
 * that order with the value compiled between them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Text;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Scripting;


namespace GALDALOR.BRIX.Rules.Expressions
{
    
    public class VarElement : Element
    {
        public VarElement(Token token, String varName)
            :
            base(token)
        {
            this._varName = varName;
        }

        public override object Evaluate(IContext context, object input)
        {
            // Whatever the context returns, null included, is the result. The input argument is
            // not used.
            var obj = context.GetValue(this._varName);
            return obj;
        }

        internal override void EvaluateLiteral(IContext context,
                                               ref StringBuilder input)
        {
            // Writes a placeholder instead of a value; for example, a variable named rate becomes
            // ?rate.
            input.Append($"?{_varName}");
        }

        /// <summary>
        /// Resolution order is parameters, then locals not shadowed by a parameter, then this, then
        /// fields named in TypedFieldsList, and finally the scope's FieldInfoTable. A name that
        /// none of these knows is logged and throws a ScriptException with its position.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            var ilGenerator = emitter.ILGenerator;
           
            VarTable varTable = scope.TypedVariableList as VarTable;

            if (scope.HasParameter(this._varName))
            {
                // In an instance method argument 0 is this, so parameter index 0 is loaded from
                // argument 1. In a static method the indexes match directly.
                int argOffset = 1;
                if ((emitter.MethodAttributes & MethodAttributes.Static) != 0)
                    argOffset = 0;
                int index = scope.IndexOfParameter(_varName);
                var thisParam = scope.Parameters[index];
                var paramType = thisParam.ParamType;
                // For a by-reference parameter, ldarg loads an address, and the following
                // instruction replaces it with the referenced value. For example, Int32& uses
                // ldind.i4 and a by-ref struct uses ldobj, while a plain parameter stays as
                // loaded.
                ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg, (short)(index + argOffset));
                // One value is counted in every parameter case, because any dereference replaces
                // the address rather than adding to the stack.
                emitter.Push(1);
                if (paramType.Equals(System.Type.GetType("System.Int32&")))
                    ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldind_I4);
                else if (paramType.Equals(System.Type.GetType("System.Int64&")))
                    ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldind_I8);
                else if (paramType.Equals(System.Type.GetType("System.Double&")))
                    ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldind_R8);
                else if (paramType.IsByRef == true && paramType.HasElementType)
                {
                    var elemType = paramType.GetElementType();
                    if (elemType.IsValueType)
                        ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldobj, elemType);
                    else
                        ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldind_Ref);
                }
                else if (paramType.IsByRef == true)
                    ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldind_Ref);
            }
            else if (varTable.HasVariable(_varName) && scope.HasParameter(_varName) == false)
            {
                // A typed local is loaded straight from its LocalBuilder.
                var builder = scope.TypedVariableList.GetLocal(this._varName);
                ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldloc, builder);
                emitter.Push(1);
            }
            else if (this._varName == "this")
            {
                ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                emitter.Push(1);
            } 
            else if (scope.TypedFieldsList.ContainsKey(_varName) == true)
            {
                var iclrScope = scope as ICLRScope;
                var fieldInfo = iclrScope.GetFieldInfo(_varName);
                if (fieldInfo != null)
                {
                    // ldarg.0 loads this and ldfld replaces it with the field value, leaving one
                    // pushed value in total.
                    ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                    ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldfld,
                                     fieldInfo);
                    emitter.Push(1);
                }
                else
                    throw new ApplicationException("Missing field definition: " +
                                                    _varName);
            }
            else if (scope is ICLRScope icCLRScope && 
                     icCLRScope.FieldInfoTable[_varName] != null)
            {
                // A field not listed in TypedFieldsList can still resolve through this table when
                // the scope is a CLR scope.
                var fieldInfo = icCLRScope.FieldInfoTable[_varName];
                ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldfld,
                                    fieldInfo);
                emitter.Push(1);
            }
            else
            {
                var message = $"Unexpected: Missing declaration of variable {_varName}. Line {LineNo}, column {ColumnNo}";
                LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                throw new ScriptException(message, LineNo, ColumnNo );
            }
        }


        public override void BuildCode(IScope scope, IEmitter emitter,
                                       StringBuilder codeBuilder)
        {
            codeBuilder.Append(_varName);
        }

        /// <summary>
        /// Pushes the store target that CompileAssign expects. For an out parameter that is the
        /// argument itself, which is already an address. For an in parameter it is the address of
        /// the argument slot, and for a field it is this. A local needs nothing, because its store
        /// is a single stloc.
        /// </summary>
        public override void CompileLoadRef(IScope scope, IEmitter emitter)
        {
            var ilGenerator = emitter.ILGenerator;
            
            VarTable varTable = scope.TypedVariableList as VarTable;

            if (scope.HasParameter(this._varName))
            {
                int argOffset = 1;
                if ((emitter.MethodAttributes & MethodAttributes.Static) != 0)
                    argOffset = 0;
                int index = scope.IndexOfParameter(_varName);
                var thisParam = scope.Parameters[index];
                if (thisParam.ParamAttributes == ParameterAttributes.Out)
                {
                    ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg,
                                     (short)(index + argOffset));
                    emitter.Push(1);
                }
                else if (thisParam.ParamAttributes == ParameterAttributes.In)
                {
                    ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarga,
                                     (short)(index + argOffset));
                    emitter.Push(1);
                }
            }
            else if (scope.TypedFieldsList.ContainsKey(_varName) == true)
            {
                ilGenerator.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                emitter.Push(1);
            }
            else if (varTable.HasVariable(_varName))
            {
            }
        }

        /// <summary>
        /// Resolves the variable's static type. Unlike Compile, it checks locals before parameters.
        /// A field in TypedFieldsList has its stored Type read by index, and a name found nowhere
        /// is logged and throws.
        /// </summary>
        public override Type ComputeType(IScope scope, System.Type inputType)
        {
            Type returnType = null;

            VarTable varTable = scope.TypedVariableList;
            if (varTable.HasVariable(_varName))
            {
                returnType = varTable.TypeOfVariable(_varName) as Type;
            }
            else if (scope.HasParameter(this._varName))
            {
                int index = scope.IndexOfParameter(_varName);
                returnType = scope.Parameters[index].ParamType;
            }
            else if (scope.TypedFieldsList.ContainsKey(_varName) == true)
            {
                int index = scope.TypedFieldsList.IndexOfKey(_varName);
                returnType = scope.TypedFieldsList.GetByIndex(index) as Type;
            }
            else if (scope is ICLRScope icCLRScope && 
                     icCLRScope.FieldInfoTable.ContainsKey(_varName))
            {
                var fieldInfo = icCLRScope.FieldInfoTable[_varName];
                returnType = fieldInfo.FieldType;
            }
            else
            {
                var message = $"Unexpected: Missing declaration of variable {_varName}. Line {LineNo}, column {ColumnNo}";
                LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                throw new ScriptException(message, LineNo, ColumnNo );
            }
            return returnType;
        }

        /// <summary>
        /// A binding failure in the context is rethrown as a ScriptException carrying this
        /// element's line and column. The original message is kept, but the original exception is
        /// not attached.
        /// </summary>
        public override void Assign(IContext context, object input)
        {            
            try
            {
                context.BindVariable(this._varName, input);
            }
            catch (Exception e)
            {
                throw new ScriptException($"{e.Message}. Line {LineNo}, column {ColumnNo}", LineNo, ColumnNo);
            }
        }

        /// <summary>
        /// Expects the target pushed by CompileLoadRef and a value of type rhType on top of it,
        /// then emits the store that matches how the name resolves: parameter, then local, then
        /// field. The emitter's count drops by two for parameters and fields and by one for locals.
        /// </summary>
        public override void CompileAssign(IScope scope, IEmitter emitter,
                                           Type rhType)
        {
            var ilGenerator = emitter.ILGenerator;
 
            VarTable varTable = scope.TypedVariableList as VarTable;
            
            if (scope.HasParameter(this._varName))
            {
                var index = scope.IndexOfParameter(this._varName);
                var thisParam = scope.Parameters[index];
                var paramType = thisParam.ParamType;
                OpCode stindType = OpCodes.Nop;
                
                // A parameter of exactly the value's type is stored through its address, using
                // stobj for value types and stind.ref otherwise.
                if (paramType.Equals(rhType))
                {
                    if (paramType.IsValueType)
                        ilGenerator.Emit(OpCodes.Stobj, rhType);
                    else
                        ilGenerator.Emit(OpCodes.Stind_Ref);
                }
                else if (paramType.Equals(typeof(int)))
                {
                    // For int, long and double parameters the value is converted first. For
                    // example, an Int32 value assigned to a double parameter is widened before
                    // stind.r8.
                    this._EmitImplicitConversion(paramType, rhType, emitter);
                    stindType = OpCodes.Stind_I4;
                    ilGenerator.Emit(stindType);
                }
                else if (paramType.Equals(typeof(long)))
                {
                    this._EmitImplicitConversion(paramType, rhType, emitter);
                    stindType = OpCodes.Stind_I8;
                    ilGenerator.Emit(stindType);
                }
                else if (paramType.Equals(typeof(double)))
                {
                    this._EmitImplicitConversion(paramType, rhType, emitter);
                    stindType = OpCodes.Stind_R8;
                    ilGenerator.Emit(stindType);
                }
                else if (paramType.IsByRef == true && paramType.HasElementType)
                {
                    // For any other by-ref parameter the element type decides the store, and a
                    // value of that same type is stored directly.
                    Type elemType = paramType.GetElementType();
                    if (elemType.Equals(rhType))
                    {
                        ilGenerator.Emit(OpCodes.Stobj, elemType);
                    }
                    else
                    {
                        if (elemType.IsValueType)
                        {
                            // A value-type element with a constructor taking the value's type is
                            // built with newobj and then stored. Otherwise a conversion to int,
                            // long or double is tried, and any other element type throws.
                            var ctorInfo = elemType.GetConstructor(new Type[] { rhType });
                            if (ctorInfo != null)
                            {
                                ilGenerator.Emit(OpCodes.Newobj, ctorInfo);
                                ilGenerator.Emit(OpCodes.Stobj, elemType);
                            }
                            else
                            {
                                this._EmitImplicitConversion(elemType, rhType, emitter);
                                if (elemType.Equals(typeof(int)))
                                {
                                    stindType = OpCodes.Stind_I4;
                                    ilGenerator.Emit(stindType);
                                }
                                else if (elemType.Equals(typeof(long)))
                                {
                                    stindType = OpCodes.Stind_I8;
                                    ilGenerator.Emit(stindType);
                                }
                                else if (elemType.Equals(typeof(double)))
                                {
                                    stindType = OpCodes.Stind_R8;
                                    ilGenerator.Emit(stindType);
                                }
                                else
                                {
                                    throw new ApplicationException(
                                        string.Format("Assigning variable {0}: Unable to make a conversion from type {1} to type {2}",
                                                      this._varName,
                                                      rhType.Name,
                                                      elemType.Name));
                                }
                            }
                        }
                        else
                        {
                            // A reference element type is cast with castclass before the store.
                            ilGenerator.Emit(OpCodes.Castclass, elemType);
                            ilGenerator.Emit(OpCodes.Stobj, elemType);
                        }
                    }
                }
                else if (paramType.IsByRef == true)
                {
                    this._EmitImplicitConversion(paramType, rhType, emitter);
                    stindType = OpCodes.Stind_Ref;
                    ilGenerator.Emit(stindType);
                }
                else
                {
                    // Any remaining parameter type is rejected with an ApplicationException.
                    var message = "Illegal value type " + paramType.FullName + " target for assignment operation. An in parameter of value type can not be used for assignment.";
                    throw new ApplicationException(message);
                }
                // The store consumes both the target address and the value.
                emitter.Pop(2);
            }
            else if (varTable.HasVariable(_varName))
            {
                var builder = scope.TypedVariableList.GetLocal(this._varName);
                var lhType = varTable.TypeOfVariable(_varName) as Type;
                // The value is converted to the local's declared type before stloc, for example an
                // int value into a double local. Only the value is popped, since no target was
                // pushed.
                _EmitImplicitConversion(lhType, rhType, emitter);
                ilGenerator.Emit(OpCodes.Stloc, builder);
                emitter.Pop(1);
            }
            else if (scope.TypedFieldsList.ContainsKey(_varName) == true)
            {
                var iclrScope = scope as ICLRScope;
                var fieldInfo = iclrScope.GetFieldInfo(_varName);
                if (fieldInfo != null)
                    ilGenerator.Emit(OpCodes.Stfld, fieldInfo);
                else
                    throw new ApplicationException("Missing field definition: " +
                                                   _varName);
                // stfld consumes the object reference pushed by CompileLoadRef together with the
                // value.
                emitter.Pop(2);
            } 
            else
            {
                var message = $"Unexpected: Missing declaration of variable {_varName}. Line {LineNo}, column {ColumnNo}";
                LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                throw new ScriptException(message, LineNo, ColumnNo);
            }
        }

        /// <summary>
        /// Adds the name once for each occurrence, so a variable used twice appears twice. An empty
        /// name is skipped.
        /// </summary>
        public override void CollectVariables(IList<string> variableList)
        {
            if (this._varName != "")
                variableList.Add(this._varName);
        }

        public string VarName 
        {
            get { return _varName; }
            // The setter is internal, so only this assembly can rename the variable.
            internal set { _varName = value; }
        }

        /// <summary>
        /// The identifier text, used as the context key at run time and as the scope lookup key
        /// when compiling. Compile gives the name this special handling.
        /// </summary>
        private string _varName;
    }
}
