/*
 * Emits IL that pushes a named argument onto the evaluation stack, resolving the name first among
 * the scope's parameters, then its locals, then the fields of the type being built, and throwing
 * if none declares it. A by-ref parameter is dereferenced so that its value is pushed, not its
 * address, unless it is a local passed as out. The Typelist classes only wrap an array of types.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    abstract public class Typelist
    {
        protected Typelist() { }
    }

    class TypelistCLR : Typelist
    {
        Type[] _arguments;
        protected internal TypelistCLR(Type[] typelist) : base()
        {
            _arguments = typelist;            
        }

        protected internal Type[] Types
        {
            get
            {
                return _arguments;
            }
        }
    }

    class GenericTypelist<T> : Typelist
    {
        T[]  _arguments;        

        public GenericTypelist(T[] typelist)
        {
            _arguments = typelist;
        }

        public T[] Types
        {
            get 
            {
                return _arguments;
            }
        }
    }


    class ArgumentCompiler
    {
        /// <summary>
        /// Compiles and emits an argument onto the evaluation
        /// stack in preparation for the immediately following
        /// sequence.
        /// </summary>
        internal static void Compile(CodeGenContext cgContext,  Vardec parameter, IScope scope, IEmitter emitter)
        {
            var generator = emitter.ILGenerator;            

            var typedVariableList = scope.TypedVariableList;

            var name = parameter.VarName;

            if (scope.HasParameter(name))
            {
                // Instance methods use argument slot 0 for the instance, so parameter index 0
                // lives in slot 1; static methods have no such slot, so the offset drops to 0.
                var offset = 1;

                // scope is static. shift operand offset.
                if ((emitter.MethodAttributes & MethodAttributes.Static) != 0)
                {
                    offset = 0;
                }

                var index = scope.IndexOfParameter(name);
                var parameterDwc = scope.Parameters[index];

                var parameterType = parameterDwc.ParamType;

                // For example, the third parameter (index 2) of an instance method loads slot 3.
                // The short cast selects the 16-bit operand overload of Emit.
                generator.Emit(OpCodes.Ldarg, (short)(index + offset));

                // dereference by-ref parameter
                if (parameterType.Equals(typeof(int).MakeByRefType()))
                {                                                
                    // Ldarg pushed the address of a by-ref int; Ldind_I4 replaces it with the int
                    // stored there, and returning skips the later checks.
                    generator.Emit(OpCodes.Ldind_I4);                    
                    return;
                }

                if (parameterType.Equals(typeof(long).MakeByRefType()))
                {                    
                    generator.Emit(OpCodes.Ldind_I8);
                    return;
                }

                if (parameterType.Equals(typeof(double).MakeByRefType()))
                {
                    generator.Emit(OpCodes.Ldind_R8);
                    return;
                }

                // weak dereference
                if (parameterType.IsByRef)
                {
                    // Any other by-ref type is read as an object reference. A parameter that is
                    // not by-ref falls through with its value already on the stack.
                    generator.Emit(OpCodes.Ldind_Ref);
                    return;
                }
            }
            else if ( typedVariableList.HasVariable ( name ) && !scope.HasParameter ( name) )
            {
                var local = scope.TypedVariableList.GetLocal(name);

                // load variable address, not value.
                if (parameter.Attributes == ParameterAttributes.Out) 
                {
                    // The callee of an out argument writes through this address into the local.
                    generator.Emit(OpCodes.Ldloca, local);
                    return;
                }

                generator.Emit(OpCodes.Ldloc, local);
            }
            else if (scope.TypedFieldsList.ContainsKey(name))
            {
                var fi = emitter.TypeBuilder.GetField(name);

                if (fi != null)
                {
                    // Ldfld needs the owning object on the stack, so argument 0 is pushed before
                    // the field is read from it.
                    generator.Emit(OpCodes.Ldarg_0);
                    generator.Emit(OpCodes.Ldfld, fi);
                }
                else
                {
                    // A name listed among the scope's fields but absent from the TypeBuilder stops
                    // compilation here.
                    throw new ApplicationException("Missing field definition: " + name);
                }
            }
            else
            {
                throw new ApplicationException("Unexpected: Missing declaration of variable " + name);
            }

        } // end of Compile method
    }
}
