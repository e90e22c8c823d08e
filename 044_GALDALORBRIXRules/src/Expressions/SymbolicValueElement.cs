using System;
using System.Reflection;
using System.Reflection.Emit;

using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// This represents a single symbolic name/value
    /// </summary>
    public class SymbolicValueElement : Element
    {
        string _symbol;
        Type _type;

        public SymbolicValueElement(Token token)
            : base(token)
        {
            _symbol = ComputeLiteralValue(null);
        }

        /// <summary>
        /// Leaves one value on the stack and records it with Push(1). A field is loaded by value
        /// (Ldfld), a property by value through its getter.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            // Is it an expression field reference
            if (scope.HasField(_symbol))
            {
                // The name was found by HasField, so a missing FieldInfo means it was declared
                // without a field definition. The TypedFieldsList entry itself is the field's type.
                FieldInfo fiDst = (scope as ICLRScope)?.GetFieldInfo(_symbol);
                if (fiDst != null)
                {
                    emitter.ILGenerator.Emit(OpCodes.Ldarg_0);  // Load _target
                    emitter.ILGenerator.Emit(OpCodes.Ldfld, fiDst);  // Load field value
                    emitter.Push(1);
                    return;
                }
                else
                {
                    throw new ApplicationException("Missing field definition: " + _symbol);
                }
            }

            // Scopes that are not ICLRScope emit nothing for names they do not hold.
            if (scope is ICLRScope)
            {
                ICLRScope clrscope = scope as ICLRScope;

                // Actual property or field of the context node being examined?
                Type type = clrscope.ParentType;  // This should be the type of the object being examined...
                if (type != null)
                {
                    // Properties are checked before fields, so a property and a field with the
                    // same name resolve to the property.
                    PropertyInfo pi = type.GetProperty(_symbol);
                    if (pi != null)
                    {
                        MethodInfo miGetter = pi.GetGetMethod();
                        if (miGetter == null)
                        {
                            string expr = ComputeLiteralValue(null);
                            throw new ApplicationException("There is no get method available for the member being accessed by the expression " + expr);
                        }

                        emitter.ILGenerator.Emit(OpCodes.Ldarg_0);  // Load _target
                        emitter.ILGenerator.EmitCall(OpCodes.Callvirt, miGetter, null);  // Get the property value
                        emitter.Push(1);
                        return;
                    }
                    else
                    {
                        // If the type has neither a property nor a field with this name, nothing
                        // is emitted and no error is raised.
                        FieldInfo fiDst = type.GetField(_symbol);
                        if (fiDst != null)
                        {
                            emitter.ILGenerator.Emit(OpCodes.Ldarg_0);  // Load _target
                            emitter.ILGenerator.Emit(OpCodes.Ldfld, fiDst);  // Load field value
                            emitter.Push(1);
                            return;
                        }
                    }
                }
                else
                {
                    string expr = ComputeLiteralValue(null);
                    throw new ApplicationException(String.Format("Symbol not found: {0}", expr));
                }
            }
        }

        public override void CompileLoadRef(IScope scope, IEmitter emitter)
        {
            base.CompileLoadRef(scope, emitter);
        }

        /// <summary>
        /// Stores the value on top of the stack into the named field or property and records it
        /// with Pop(1). The lookup order matches Compile.
        /// </summary>
        public override void CompileAssign(IScope scope, IEmitter emitter, Type rhType)
        {
            // Is it an expression field reference
            if (scope.HasField(_symbol))
            {
                FieldInfo fiDst = (scope as ICLRScope)?.GetFieldInfo(_symbol);
                if (fiDst != null)
                {
                    // The value is held in a local while the target is loaded, so the stack holds the
                    // target below the value at the store.
                    LocalBuilder lbValue = emitter.ILGenerator.DeclareLocal(fiDst.FieldType);
                    emitter.ILGenerator.Emit(OpCodes.Stloc, lbValue);
                    emitter.ILGenerator.Emit(OpCodes.Ldarg_0);  // Load _target
                    emitter.ILGenerator.Emit(OpCodes.Ldloc, lbValue);
                    emitter.ILGenerator.Emit(OpCodes.Stfld, fiDst);  // Store the value into the destination
                    emitter.Pop(1);
                    return;
                }
                else
                {
                    throw new ApplicationException("Missing field definition: " + _symbol);
                }
            }

            if (scope is ICLRScope)
            {
                ICLRScope clrscope = scope as ICLRScope;

                // Actual property or field of the context node being examined?
                Type type = clrscope.ParentType;  // This should be the type of the object being examined...

                if (type != null)
                {
                    PropertyInfo pi = type.GetProperty(_symbol);
                    if (pi != null)
                    {
                        // A read-only property is rejected here, before any IL is emitted.
                        MethodInfo miSetter = pi.GetSetMethod();
                        if (miSetter == null)
                        {
                            string expr = ComputeLiteralValue(null);
                            throw new ApplicationException("There is no set method available for the member being accessed by the expression " + expr);
                        }

                        LocalBuilder lbValue = emitter.ILGenerator.DeclareLocal(pi.PropertyType);
                        emitter.ILGenerator.Emit(OpCodes.Stloc, lbValue);
                        emitter.ILGenerator.Emit(OpCodes.Ldarg_0);  // Load _target
                        emitter.ILGenerator.Emit(OpCodes.Ldloc, lbValue);
                        emitter.ILGenerator.EmitCall(OpCodes.Callvirt, miSetter, null);  // Set the property value
                        emitter.Pop(1);
                        return;
                    }
                    else
                    {
                        FieldInfo fiDst = type.GetField(_symbol);
                        if (fiDst != null)
                        {
                            LocalBuilder lbValue = emitter.ILGenerator.DeclareLocal(fiDst.FieldType);
                            emitter.ILGenerator.Emit(OpCodes.Stloc, lbValue);
                            emitter.ILGenerator.Emit(OpCodes.Ldarg_0);  // Load _target
                            emitter.ILGenerator.Emit(OpCodes.Ldloc, lbValue);
                            emitter.ILGenerator.Emit(OpCodes.Stfld, fiDst);  // Store the value into the destination
                            emitter.Pop(1);
                            return;
                        }
                    }
                }
                else
                {
                    string expr = ComputeLiteralValue(null);
                    throw new ApplicationException(String.Format("Symbol not found: {0}", expr));
                }
            }
        }

        /// <summary>
        /// Returns the member type for names on the parent type. If the name is not found, the type
        /// from an earlier call is returned, or null on the first call.
        /// </summary>
        public override Type ComputeType(IScope scope, Type inputType)
        {
            // Is it an expression field reference
            if (scope.HasField(_symbol))
            {
                // The TypedFieldsList entry is the field's type; Compile and CompileAssign take the
                // FieldInfo from the scope's field table.
                _type = (Type)scope.TypedFieldsList[_symbol];
            }
            else if (scope is ICLRScope)
            {
                ICLRScope clrscope = scope as ICLRScope;

                // Actual property or field of the context node being examined?
                Type type = clrscope.ParentType;  // This should be the type of the object being examined...
                if (type != null)
                {
                    PropertyInfo pi = type.GetProperty(_symbol);
                    if (pi != null)
                    {
                        _type = pi.PropertyType;
                    }
                    else
                    {
                        FieldInfo fi = type.GetField(_symbol);
                        if (fi != null)
                        {
                            _type = fi.FieldType;
                        }
                    }
                }
            }

            return _type;
        }
    } // End of class SymbolicValueElement
}
