using System;
using System.Collections.Generic;
using com.calitha.goldparser;
using System.Reflection;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Resolves an index expression against either a CLR array or a type exposing an indexer, so it
    /// can be interpreted, compiled to IL, or used as an assignment target. Token child 0 is the
    /// target and child 1 wraps the bracketed argument list, whose child 1 is the ArglistElement.
    /// </summary>
    public class ArrayElement : Element
    {
        public ArrayElement(Token token) : base(token) { }

        /// <summary>
        /// Interprets the access by reflection. Arrays go through their runtime Get method;
        /// anything else goes through the get_Item overload that matches the runtime types of the
        /// index values.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            object result = null;
            NonterminalToken ntToken = Token as NonterminalToken;
            Element target = ntToken.Tokens[0].UserObject as Element;
            object arrayObject = target.Evaluate(context, input);
            if (arrayObject == null)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("The target for the array expression " + lit + " is null.");
            }
            NonterminalToken indexToken = ntToken.Tokens[1] as NonterminalToken;
            // An index child with no tokens means empty brackets, which is rejected before the
            // argument list is read.
            if (indexToken.Tokens.GetLength(0) == 0)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("No index in array expression " + lit);
            }
            ArglistElement arglist = indexToken.Tokens[1].UserObject as ArglistElement;
            List<object> indexList = arglist.Evaluate(context, null) as List<object>;
            Type type = arrayObject.GetType();
            if (type.IsArray)
            {
                // The lookup is by name only, so the number of index values must match the rank,
                // or Invoke throws.
                MethodInfo method = type.GetMethod("Get");
                result = method.Invoke(arrayObject, indexList.ToArray());
            }
            else
            {
                // type not array
                List<Type> typeList = new List<Type>();
                // get the type list of element in indexList
                foreach (object obj in indexList)
                {
                    // A null index value has no runtime type and fails here, so indexer lookup
                    // needs every index to be non-null.
                    typeList.Add(obj.GetType());
                }

                Type[] paramTypes = typeList.ToArray();
                // The overload is matched on exact runtime types. For example, a long index will
                // not select a get_Item(int) overload, and the null method that results then fails
                // on Invoke.
                MethodInfo method = type.GetMethod("get_Item", paramTypes);
                result = method.Invoke(arrayObject, indexList.ToArray());
            }
            return result;
        }

        /// <summary>
        /// Stores input into the element. The value is appended after the indices because both the
        /// array Set method and set_Item take the new value as their last parameter.
        /// </summary>
        public override void Assign(IContext context, object input)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            Element target = ntToken.Tokens[0].UserObject as Element;
            object arrayObject = target.Evaluate(context, input);
            if (arrayObject == null)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("The target for the array expression " + lit + " is null.");
            }
            NonterminalToken indexToken = ntToken.Tokens[1] as NonterminalToken;
            if (indexToken.Tokens.GetLength(0) == 0)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("No index in array expression " + lit);
            }
            ArglistElement arglist = indexToken.Tokens[1].UserObject as ArglistElement;
            List<object> indexList = arglist.Evaluate(context, null) as List<object>;
            Type type = arrayObject.GetType();

            if (type.IsArray)
            {
                MethodInfo method = type.GetMethod("Set");
                indexList.Add(input);
                method.Invoke(arrayObject, indexList.ToArray());
            }
            else
            {
                List<Type> typeList = new List<Type>();
                // get the type list of element in indexList
                foreach (object obj in indexList)
                {
                    typeList.Add(obj.GetType());
                }
                // add the input's type, when known, to the method lookup list
                if (input != null) typeList.Add(input.GetType());

                Type[] paramTypes = typeList.ToArray();

                MethodInfo method = input != null ? type.GetMethod("set_Item", paramTypes) : type.GetProperty("Item", paramTypes).GetSetMethod();
                // The value is appended only after the parameter types are collected, so the type
                // list and the argument list stay the same length.
                indexList.Add(input);
                method.Invoke(arrayObject, indexList.ToArray());
            }
        }

        /// An array element has a target element, which when evaluated results in the array.
        /// In addition the array element has to be compiled so that it can access the element
        /// specified by the index.
        public override void Compile(IScope scope, IEmitter emitter)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            int numIndices = 0;
            Type arrayType = this._CompileLoadRef(scope, emitter);
            // the value (pointer to the array object) is loaded into the stack
            // load the entry from array itself.
            // to do that, we first compile the indices that are specified
            if (arrayType.IsArray == true)
            {
                // get the rank of the array
                numIndices = arrayType.GetArrayRank();
                // A one-dimensional array is read with ldelem. Value-type elements need the typed
                // form, and references use Ldelem_Ref.
                if (numIndices == 1)
                {
                    Type et = arrayType.GetElementType();
                    // For primitive arrays, emit a single op
                    if (et.IsValueType == true)
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldelem, et);
                    }
                    else
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldelem_Ref);
                    }
                }
                else
                {
                    // For multi-dimensional arrays, generate a method call to the
                    // particular "array get" function for the type
                    MethodInfo method = arrayType.GetMethod("Get");
                    emitter.ILGenerator.EmitCall(OpCodes.Call, method, null);
                }
            }
            else
            {
                // The indexer path validates and types the arguments again, because numIndices
                // must be the indexer's parameter count for the stack accounting below.
                NonterminalToken indexToken = ntToken.Tokens[1] as NonterminalToken;
                // Check for empty array expression and error out
                if (indexToken.Tokens.GetLength(0) == 0)
                {
                    string lit = this.ComputeLiteralValue(null);
                    throw new System.ApplicationException("No index in array expression " + lit);
                }
                ArglistElement arglist = indexToken.Tokens[1].UserObject as ArglistElement;
                List<Type> typeList = new List<Type>();
                arglist.GetTypeList(scope, null, typeList);
                Type[] paramTypes = typeList.ToArray();
                // we should be left with the one specified as the target array type element
                numIndices = paramTypes.GetLength(0);
                // if the type has a get_Item, we require the param list
                MethodInfo method = arrayType.GetMethod("get_Item", paramTypes);
                emitter.ILGenerator.EmitCall(method.IsVirtual && !arrayType.IsValueType ? OpCodes.Callvirt : OpCodes.Call, method, null);
            }
            // count how many items we have left in the stack
            // any ldelem and indexers which don't return void leaves an item on the stack
            int itemsPushed = -numIndices;
            // This is an array load operator - so it leaves a single entry on the ILStack
            if (itemsPushed > 0) emitter.Push(itemsPushed);
            else if (itemsPushed < 0) emitter.Pop(-itemsPushed);
        }

        /// <summary>
        /// Pushes the target and the converted indices without the final load, leaving the stack
        /// ready for CompileAssign to store into the element.
        /// </summary>
        public override void CompileLoadRef(IScope scope, IEmitter emitter)
        {
            this._CompileLoadRef(scope, emitter);
        }
        /// Given the name of an indexed expression, computes its type.
        public override System.Type ComputeType(IScope scope, Type inputType)
        {
            Type returnType = null;
            NonterminalToken ntToken = Token as NonterminalToken;
            Element target = ntToken.Tokens[0].UserObject as Element;
            Type targetType = target.ComputeType(scope, null);
            if (targetType == null)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("Unable to determine the target type of the expression " + lit);
            }
            
            // Any type with an element type yields that element type directly, so the index
            // arguments are not inspected in this branch.
            if (targetType.HasElementType)
            {
                // Look for array type
                // we don't need the index - we assume the index is valid
                // because it will be verified when the array is declared
                returnType = targetType.GetElementType();
            }
            else
            {
                NonterminalToken indexToken = ntToken.Tokens[1] as NonterminalToken;
                // Check for empty array expression and error out
                if (indexToken.Tokens.GetLength(0) == 0)
                {
                    string lit = this.ComputeLiteralValue(null);
                    throw new System.ApplicationException("No index in array expression " + lit);
                }
                ArglistElement arglist = indexToken.Tokens[1].UserObject as ArglistElement;
                List<Type> typeList = new List<Type>();
                arglist.GetTypeList(scope, null, typeList);
                Type[] paramTypes = typeList.ToArray();
                // A missing get_Item overload leaves method null, and ReadOnlyMember access on it
                // then throws instead of producing a readable message.
                MethodInfo method = targetType.GetMethod("get_Item", paramTypes);
                returnType = method.ReturnType;
            }
            return returnType;
        }
        /// <summary>
        /// Expects the target, the indices and a value of type rhType already on the stack, as set
        /// up by CompileLoadRef followed by the right-hand side.
        /// </summary>
        public override void CompileAssign(IScope scope, IEmitter emitter, Type rhType)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            Element target = ntToken.Tokens[0].UserObject as Element;
            Type targetType = target.ComputeType(scope, null);
            if (targetType == null)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("Unable to determine the target type of the expression " + lit);
            }
            
            if (targetType.IsArray)
            {
                // Look for array type
                // we don't need the index - we assume the index is valid
                // because it will be verified when the array is declared
                // get the rank of the array
                int numIndices = targetType.GetArrayRank();
                if (numIndices == 1)
                {
                    Type arrayElementType = targetType.GetElementType();
                    // emit a stelem
                    OpCode opStore = OpCodes.Nop;
                    // Int, long and double get their short stelem opcodes, other value types use
                    // the typed stelem, and references use Stelem_Ref.
                    if (arrayElementType.Equals(System.Type.GetType("System.Int32")))
                    {
                        opStore = OpCodes.Stelem_I4;
                        emitter.ILGenerator.Emit(opStore);
                    }
                    else if (arrayElementType.Equals(System.Type.GetType("System.Int64")))
                    {
                        opStore = OpCodes.Stelem_I8;
                        emitter.ILGenerator.Emit(opStore);
                    }
                    else if (arrayElementType.Equals(System.Type.GetType("System.Double")))
                    {
                        opStore = OpCodes.Stelem_R8;
                        emitter.ILGenerator.Emit(opStore);
                    }
                    else if (arrayElementType.IsValueType)
                    {
                        emitter.ILGenerator.Emit(OpCodes.Stelem, arrayElementType);
                    }
                    else
                    {
                        opStore = OpCodes.Stelem_Ref;
                        emitter.ILGenerator.Emit(opStore);
                    }
                }
                else
                {
                    // For multi-dimensional arrays, generate a method call to the
                    // particular "array set" function for the type
                    MethodInfo setMethod = targetType.GetMethod("Set");
                    if (setMethod != null)
                    {
                        emitter.ILGenerator.EmitCall(OpCodes.Call, setMethod, null);
                    }
                    else
                    {
                            string error = string.Format("No public setter is found for the multi-dimensional array of expression '{0}'. Please check that the setter exists and is public. In addition check the types of indexes used in the indexer",
                                this.Expression);

                            throw new System.ApplicationException(error);
                    }
                }

                // count how many items we have left in the stack
                // any ldelem and indexers which don't return void leaves an item on the stack
                int arrayItemsPopped = -numIndices - 2;

                if (arrayItemsPopped > 0) emitter.Push(arrayItemsPopped);
                else if (arrayItemsPopped < 0) emitter.Pop(-arrayItemsPopped);

                return;
            }
            // this is not an array. For an ArrayExpr, this means this can only be an indexer.
            NonterminalToken indexToken = ntToken.Tokens[1] as NonterminalToken;
            // Check for empty array expression and error out
            if (indexToken.Tokens.GetLength(0) == 0)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("No index in array expression " + lit);
            }
            ArglistElement arglist = indexToken.Tokens[1].UserObject as ArglistElement;
            List<Type> typeList = new List<Type>();
            arglist.GetTypeList(scope, null, typeList);
            int itemsToPush = typeList.Count;
            // we should only have the index left.
            // augment this to the set of the target's public properties with indexes
            typeList.Add(rhType);
            Type[] paramTypes = typeList.ToArray();
            MethodInfo method = targetType.GetMethod("set_Item", paramTypes);
            if (method != null)
            {
                emitter.ILGenerator.EmitCall(method.IsVirtual && !targetType.IsValueType ? OpCodes.Callvirt : OpCodes.Call, method, null);
            }
            else
            {
                string error = string.Format("No public setter is found for the indexed property of expression '{0}'. Please check that the setter exists and is public. In addition check the types of indexes used in the indexer", this.Expression);

                throw new System.ApplicationException(error);
            }
            // count how many items we have left in the stack
            // any ldelem and indexers which don't return void leaves an item on the stack
            int itemsPopped = -itemsToPush - 2;
            if(itemsPopped > 0) emitter.Push(itemsPopped);
            else if(itemsPopped < 0) emitter.Pop(-itemsPopped);
        }

        /// <summary>
        /// Checks that the index count matches the array rank, tells the argument list which
        /// parameter types to convert to, then compiles the target followed by the arguments. It
        /// returns the target's static type for the caller's load or store.
        /// </summary>
        private Type _CompileLoadRef(IScope scope, IEmitter emitter)
        {
            ILGenerator il = emitter.ILGenerator;
            NonterminalToken ntToken = Token as NonterminalToken;
            Element target = ntToken.Tokens[0].UserObject as Element;
            Type targetType = target.ComputeType(scope, null);
            if (targetType == null)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("Unable to determine the target type of the expression " + lit);
            }
            NonterminalToken indexToken = ntToken.Tokens[1] as NonterminalToken;
            // Check for empty array expression and error out
            if (indexToken.Tokens.GetLength(0) == 0)
            {
                string lit = this.ComputeLiteralValue(null);
                throw new System.ApplicationException("No index in array expression " + lit);
            }
            ArglistElement arglist = indexToken.Tokens[1].UserObject as ArglistElement;
            if (targetType.IsArray)
            {
                // get the rank of the array
                int numIndices = targetType.GetArrayRank();
                if (numIndices != arglist.NumberOfElements)
                {
                    string lit = this.ComputeLiteralValue(null);
                    throw new System.ApplicationException("Number of indices in the array expression " + lit +
                            " does not match the number of indices of the declaration. The declared type requires " +
                            	numIndices.ToString() + " indices");
                }
                if (numIndices == 1)
                {
                    // Single-dimension indices are always converted to int, which ldelem and
                    // stelem require.
                    arglist.SetParameterInfo(0, new Type[]{typeof(int)} );
                }
                else
                {
                    MethodInfo method = targetType.GetMethod("Get");
                    int nParams = 0;
                    Type[] parmTypes = new Type[numIndices];
                    ParameterInfo[] parms = method.GetParameters();
                    foreach(ParameterInfo parm in parms)
                    {
                        parmTypes[nParams] = parm.ParameterType;
                        nParams++;
                    }

                    // Both calls pass the last index position together with the full parameter
                    // arrays that come from the accessor's signature.
                    arglist.SetParameterInfo(numIndices - 1, parms, parmTypes); 
                }
            }
            else
            {
                // This is an indexed property.
                // Just compile the indexes for now
                // we need to call the load after assignment
                List<Type> typeList = new List<Type>();
                arglist.GetTypeList(scope, null, typeList);
                Type[] paramTypes = typeList.ToArray();
                MethodInfo method = targetType.GetMethod("get_Item", paramTypes);
                if (method != null)
                {
                    // set the "get_Item" method as the method    
                    int nParams = 0;
                    int numIndices = paramTypes.GetLength(0);
                    Type[] parmTypes = new Type[numIndices];
                    ParameterInfo[] parms = method.GetParameters();
                    foreach(ParameterInfo parm in method.GetParameters())
                    {
                        parmTypes[nParams] = parm.ParameterType;
                        nParams++;
                    }
                    arglist.SetParameterInfo(numIndices - 1, parms, parmTypes); 
                }
                else
                {
                    throw new System.ApplicationException(string.Format(@"Unable to compile the expression {0}: Not able to locate the appropriate get_Item accessor",
                          this.Expression));
                }
            }

            // First load the object type - this is required for the property index or the array index
            target.Compile(scope, emitter);
            // load the arguments to the load method onto the stack
            arglist.Compile(scope, emitter);

            return targetType;
        }
    }
}
