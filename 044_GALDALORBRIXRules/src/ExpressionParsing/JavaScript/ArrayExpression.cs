/*
 * Reads, assigns and compiles to IL an indexed access `target[indices]`, where the target is a
 * one- or multi-dimensional .NET array or a type with get_Item/set_Item indexers. The constructor
 * accepts only parser rule 33; the runtime and compile methods reread the target (child token 0)
 * and the argument list (child token 2) from the token. Evaluate and Assign choose accessors by
 * reflection from the runtime types of the target and index values. Assign also converts the value
 * through op_Implicit or a TypeConverter when needed, and raises optional before/after callbacks
 * on an IContextCallback context. The compile methods use static types instead: _CompileLoadRef
 * checks the index count and pushes the target and indices, then Compile or CompileAssign emits
 * the load or store and updates the emitter's stack count.
 */
namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript {
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Linq;
   using System.Reflection;
   using System.Reflection.Emit;

   using CodeGen;

   using com.calitha.goldparser;

   using GALDALOR.BRIX.Rules.Expressions;
   using GALDALOR.BRIX.Rules.Runtime;
   using GALDALOR.BRIX.Scripting;

   /// <summary>
   ///   The array expression.
   /// </summary>
   public class ArrayExpression : Element {
      #region Constants

      /// <summary>
      ///   The exception format string.
      /// </summary>
      private const string ExceptionFormatString =
         "Array assignment expression {0} failed. Unable to find appropriate setter for type {1}";

      #endregion

      #region Constructors and Destructors

      /// <summary>
      ///   Initializes a new instance of the <see cref="ArrayExpression" /> class.
      /// </summary>
      /// <param name="token">
      ///   The token.
      /// </param>
      /// <exception cref="ScriptException">
      /// </exception>
      public ArrayExpression(Token token)
         : base(token) {
         // Only a nonterminal token carries a parser rule, and rule 33 is the one shape this
         // element is built from.
         var ntToken = token as NonterminalToken;
         switch (ntToken.Rule.Id) {
            // Child 0 is the target expression and child 2 the index list. The bracket terminal
            // between them is not kept.
            case 33:
               // <value expression> ::= <expr> Rbracket <get args>Lbracket 
               this.Member = ntToken.Tokens[0].UserObject as Element;
               this.ArgumentList = ntToken.Tokens[2].UserObject as ArgumentListElement;
               break;

            // Any other rule is logged and then raised as a ScriptException that carries the
            // source position.
            default:
               string message = string.Format(
                  "Expression {0}: Unrecognized parser rule. Line {1} column {2}", this.Expression, this.LineNo, this.ColumnNo);
               LogUtility.Error(message, null, LogEventTypes.OtherEvent);
               throw new ScriptException(message, this.LineNo, this.ColumnNo);
         }
      }

      #endregion

      #region Public Properties

      /// <summary>
      ///   Gets or sets the argument list.
      /// </summary>
      public ArgumentListElement ArgumentList { get; set; }

      /// <summary>
      ///   Gets or sets the member.
      /// </summary>
      public Element Member { get; set; }

      #endregion

      #region Public Methods and Operators

      /// <summary>
      /// Assigns the specified context.
      /// </summary>
      /// <param name="context">The context.</param>
      /// <param name="value">The value.</param>
      public override void Assign(IContext context, object value) {
         // The value is copied to a local because it may be replaced by a converted value before
         // it is stored. The callbacks receive that converted value.
         object input = value;
         var ntoken = this.Token as NonterminalToken;
         if (ntoken == null) {
            throw new ApplicationException("ntToken is null.");
         }

         // The target is evaluated with the assigned value passed as its input.
         var targetElement = ntoken.Tokens[0].UserObject as Element;
         if (targetElement == null) {
            throw new ApplicationException("targetElement is null.");
         }

         object target = targetElement.Evaluate(context, input);
         if (target == null) {
            string memberString = this.ComputeLiteralValue(null);
            throw new ApplicationException("The target for the array expression " + memberString + " is null.");
         }

         // With no argument list element there are no indices, and the assignment returns without
         // storing anything.
         var narg = ntoken.Tokens[2].UserObject as ArgumentListElement;
         if (narg == null) {
            return;
         }

         // Evaluating the list yields an ArgumentList whose ArgumentValues hold the evaluated
         // indices in source order.
         object objArgs = narg.Evaluate(context, null);
         var args = objArgs as ArgumentList;

         object oldValue = null;
         Type targetType = target.GetType();

         // Array types expose runtime Get and Set methods that take one index per dimension, with
         // Set taking the value last. This single reflection path therefore serves arrays of any
         // rank.
         if (targetType.IsArray) {
            // The indices are copied before the value is appended at 211, so the callbacks receive
            // indices only.
            object[] myArgs = args.ArgumentValues.ToArray();
            var ctx = context as IContextCallback;
            // The old value is read only when a callback is registered. When both callbacks are
            // set, the first branch reads it, so the after-callback still receives it.
            if (ctx != null && ctx.BeforeArrayElementAssigned != null) {
               MethodInfo itemGet = targetType.GetMethod("Get");
               oldValue = itemGet.Invoke(target, myArgs);

               ctx.BeforeArrayElementAssigned(target, myArgs, oldValue, input);
            } else if (ctx != null && ctx.OnArrayElementAssigned != null) {
               MethodInfo itemGet = targetType.GetMethod("Get");
               oldValue = itemGet.Invoke(target, myArgs);
            }

            MethodInfo itemSet = targetType.GetMethod("Set");
            Type elementType = targetType.GetElementType();

            // Check to make sure the value provided is a legit setter for the array element.
            if (input == null && elementType.IsValueType && !IsNullable(elementType)) {
               string message = string.Format(ExceptionFormatString, this.Expression, targetType.FullName);
               LogUtility.Error(message, null, LogEventTypes.OtherEvent);
               throw new ScriptException(message);
            }

            // Conversion is tried in this order: direct assignability, then an op_Implicit
            // declared on the element type, then a TypeConverter for the value's runtime type. If
            // none applies, the assignment fails.
            if (input != null && !elementType.IsAssignableFrom(input.GetType())) {
               MethodInfo implicitConverter = GetImplicitConverter(input.GetType(), elementType);
               if (implicitConverter != null) {
                  input = Convert(input, implicitConverter);
               } else {
                  var converter = TypeDescriptor.GetConverter(input.GetType());
                  if (converter.CanConvertTo(elementType)) {
                     input = converter.ConvertTo(input, elementType);
                  } else {
                     string message = string.Format(ExceptionFormatString, this.Expression, targetType.FullName);
                     LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                     throw new ScriptException(message);
                  }
               }
            }

            // This puts the value after the indices, matching Set's parameter order. For a 2-D
            // array with indices [1, 2] and value v, Set is invoked with [1, 2, v].
            args.Add(input, null);

            itemSet.Invoke(target, args.ArgumentValues.ToArray());

            // The after-callback receives the index snapshot, the value before assignment and the
            // value actually stored.
            if (ctx != null && ctx.OnArrayElementAssigned != null) {
               ctx.OnArrayElementAssigned(target, myArgs, oldValue, input);
            }

            return;
         }

         // Figure out which method we need to invoke in order to set the 
         // item of the backing .NET collection.
         List<Type> typeList = new List<Type>();
         // Index types come from the runtime index values and are used below to find the get_Item
         // that reads the old value.
         foreach (object arg in args.ArgumentValues) {
            typeList.Add(arg.GetType());
         }

         Type[] types = typeList.ToArray();

         // Every public indexer setter is collected, because a type can overload its indexer, for
         // example by int and by string key.
         var setMethods = targetType.GetMethods()
                                    .Where(x => string.CompareOrdinal("set_Item", x.Name) == 0)
                                    .ToList();

         // The first pass looks for a setter that accepts the indices plus the value as they are,
         // with no conversion. Candidates are tried in the order GetMethods returns them.
         MethodInfo setMethod = 
            setMethods.FirstOrDefault(
               x => {
                  var argsIncludingValue = new List<object>();
                  argsIncludingValue.AddRange(args.ArgumentValues);
                  argsIncludingValue.Add(input);
                  return InvokeableWithParameter(x, argsIncludingValue.ToArray());
               });

         // When no setter takes the raw value, an op_Implicit route to the value parameter is
         // tried first and a TypeConverter route second. Both searches examine only the value's
         // position.
         if (setMethod == null) {
            var paramsIncludingValue = new List<object>();
            paramsIncludingValue.AddRange(args.ArgumentValues);
            paramsIncludingValue.Add(input);

            Tuple<MethodInfo, MethodInfo> methodAndImplicitConverter = 
               FindListSetMethodAndImplicitConverterForLastParameter(setMethods, paramsIncludingValue.ToArray());
            
            if (methodAndImplicitConverter.Item1 == null) {
               Tuple<MethodInfo, TypeConverter> methodAndTypeConverter = 
                  FindListSetMethodAndTypeConverterForLastParameter(setMethods, paramsIncludingValue.ToArray());
               if (methodAndTypeConverter.Item1 == null) {
                  string message = string.Format(ExceptionFormatString, this.Expression, targetType.FullName);
                  LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                  throw new ScriptException(message);
               }

               setMethod = methodAndTypeConverter.Item1;
               TypeConverter converter = methodAndTypeConverter.Item2;
               // A null converter means the value was null and the chosen setter accepts it
               // directly.
               if (converter != null) {
                  input = converter.ConvertTo(input, setMethod.GetParameters().Last().ParameterType);
               }
            } else {
               setMethod = methodAndImplicitConverter.Item1;
               MethodInfo converter = methodAndImplicitConverter.Item2;
               // Convert passes a null input through unchanged.
               input = Convert(input, converter);
            }
         }

         // The indices are copied before 289 appends the value, so the callbacks receive indices
         // only.
         object[] actualParams = args.ArgumentValues.ToArray();
         var callbackContext = context as IContextCallback;
         if (callbackContext != null && callbackContext.BeforeArrayElementAssigned != null) {
            // get_Item is looked up by the exact runtime index types. If there is none, no old
            // value is read and the before-callback is not raised.
            MethodInfo itemGet = targetType.GetMethod("get_Item", types);
            if (itemGet != null) {
               // A dictionary indexer throws KeyNotFoundException for a new key. GetOldItem turns
               // that into null, so adding a key still raises the callbacks, with a null old
               // value.
               oldValue = GetOldItem(itemGet, target, actualParams);
               
               callbackContext.BeforeArrayElementAssigned(target, actualParams, oldValue, input);
            }
         } else if (callbackContext != null && callbackContext.OnArrayElementAssigned != null) {
            MethodInfo itemGet = targetType.GetMethod("get_Item", types);
            if (itemGet != null) {
               oldValue = GetOldItem(itemGet, target, actualParams);
            }
         }

         // The argument array now holds the indices followed by the value, the order set_Item
         // expects.
         args.Add(input, null);
         setMethod.Invoke(target, args.ArgumentValues.ToArray());

         if (callbackContext != null && callbackContext.OnArrayElementAssigned != null) {
            callbackContext.OnArrayElementAssigned(target, actualParams, oldValue, input);
         }
      }

      /// <summary>
      /// Compiles the specified scope.
      /// </summary>
      /// <param name="scope">The scope.</param>
      /// <param name="emitter">The emitter.</param>
      public override void Compile(IScope scope, IEmitter emitter) {
         // The emitted code reads one element: _CompileLoadRef pushes the target and the indices,
         // then one load instruction or call consumes them and leaves the element.
         var ntoken = this.Token as NonterminalToken;
         int rank;

         // Load the object, but don't mess with the address on the stack.
         var objectType = this._CompileLoadRef(scope, emitter);
         // Single-dimension arrays use ldelem, in its typed form for value-type elements or
         // Ldelem_Ref for references. Multi-dimensional arrays have no ldelem opcode, so their
         // runtime Get method is called instead.
         if (objectType.IsArray) {
            rank = objectType.GetArrayRank();
            if (rank == 1) {
               Type arrayType = objectType.GetElementType();
               if (arrayType.IsValueType) {
                  emitter.ILGenerator.Emit(OpCodes.Ldelem, arrayType);
               } else {
                  emitter.ILGenerator.Emit(OpCodes.Ldelem_Ref);
               }
            } else {
               // Multi-dimensional array... call the get method.
               MethodInfo itemMethodInfo = objectType.GetMethod("Get");
               emitter.ILGenerator.EmitCall(OpCodes.Call, itemMethodInfo, null);
            }
         } else {
            // Treat the target as a List.
            var narg = ntoken.Tokens[2].UserObject as ArgumentListElement;
            var typeList = new List<Type>();
            narg.GetTypeList(scope, null, typeList);
            var types = typeList.ToArray();
            // For indexer targets, the rank counted here is the number of index arguments.
            rank = types.GetLength(0);
            MethodInfo itemMethodInfo = objectType.GetMethod("get_Item", types);
            emitter.ILGenerator.EmitCall(OpCodes.Call, itemMethodInfo, null);
         }

         // The target and rank indices are consumed and one result is pushed, a net change of
         // -rank. For example, a 2-D read turns 3 stack slots into 1, so the count drops by 2.
         int diff = -rank;
         if (diff > 0) {
            emitter.Push(diff);
         } else if (diff < 0) {
            emitter.Pop(-diff);
         }
      }

      /// <summary>
      /// Compiles the assign.
      /// </summary>
      /// <param name="scope">The scope.</param>
      /// <param name="emitter">The emitter.</param>
      /// <param name="rhType">Type of the right-hand-side expression.</param>
      public override void CompileAssign(IScope scope, IEmitter emitter, Type rhType) {
         // This emits only the store. The target, the indices and the right-hand value are already
         // on the stack in that order, which is what stelem, Set and set_Item consume.
         var ntoken = this.Token as NonterminalToken;
         var targetElement = ntoken.Tokens[0].UserObject as Element;
         Type memberType = targetElement.ComputeType(scope, null);
         if (memberType == null) {
            string memberString = this.ComputeLiteralValue(null);
            throw new ApplicationException("Unable to determine the target type of the expression " + memberString);
         }

         // The target's static type decides between an array store and an indexer setter call.
         if (memberType.IsArray) {
            int rank = memberType.GetArrayRank();
            if (rank == 1) {
               Type arrayType = memberType.GetElementType();
               // Int32, Int64 and Double have dedicated store opcodes. Other value types use the
               // typed Stelem; reference types go through Stelem_Ref.
               if (arrayType == System.Type.GetType("System.Int32")) {
                  OpCode opCode = OpCodes.Stelem_I4;
                  emitter.ILGenerator.Emit(opCode);
               } else if (arrayType == System.Type.GetType("System.Int64")) {
                  OpCode opCode = OpCodes.Stelem_I8;
                  emitter.ILGenerator.Emit(opCode);
               } else if (arrayType == System.Type.GetType("System.Double")) {
                  OpCode opCode = OpCodes.Stelem_R8;
                  emitter.ILGenerator.Emit(opCode);
               } else if (arrayType.IsValueType) {
                  emitter.ILGenerator.Emit(OpCodes.Stelem, arrayType);
               } else {
                  OpCode opCode = OpCodes.Stelem_Ref;
                  emitter.ILGenerator.Emit(opCode);
               }
            } else {
               // For multi-dimensional arrays we need to call the Set method.
               MethodInfo itemSetMethodInfo = memberType.GetMethod("Set");
               emitter.ILGenerator.EmitCall(OpCodes.Call, itemSetMethodInfo, null);
            }

            // Two (2) extra for the element to set and the value.
            int diff = -rank - 2;

            // Example: a 1-D array store consumes the target, the index and the value and pushes
            // nothing, so diff = -1 - 2 = -3 and the emitter pops 3.
            if (diff > 0) {
               emitter.Push(diff);
            } else if (diff < 0) {
               emitter.Pop(-diff);
            }
         } else {
            // Treat the target as a List.
            var narg = ntoken.Tokens[2].UserObject as ArgumentListElement;
            var typeList = new List<Type>();
            narg.GetTypeList(scope, null, typeList);
            int paramCount = typeList.Count;
            // The setter lookup key lists the index types followed by rhType.
            typeList.Add(rhType);
            Type[] types = typeList.ToArray();
            MethodInfo itemSetMethodInfo = memberType.GetMethod("set_Item", types);
            emitter.ILGenerator.EmitCall(OpCodes.Call, itemSetMethodInfo, null);

            // Two (2) extra for the element to set and the value.
            int diff = -paramCount - 2;

            // Example: a list indexed by one key consumes the target, the key and the value
            // through a setter that returns nothing, so diff = -3.
            if (diff > 0) {
               emitter.Push(diff);
            } else if (diff < 0) {
               emitter.Pop(-diff);
            }
         }
      }

      /// <summary>
      /// The static target type returned by the helper is not needed here and is discarded.
      /// </summary>
      public override void CompileLoadRef(IScope scope, IEmitter emitter) {
         this._CompileLoadRef(scope, emitter);
      }

      /// <summary>
      /// Computes the type.
      /// </summary>
      /// <param name="scope">The scope.</param>
      /// <param name="inputType">The input type.</param>
      /// <returns>The Type of the variable specified in the expression.</returns>
      public override Type ComputeType(IScope scope, Type inputType) {
         // Arrays, and any other type that has an element type, give their element type. Other
         // types give the return type of the get_Item that matches the static index types.
         Type resultType;
         var ntoken = this.Token as NonterminalToken;
         var targetElement = ntoken.Tokens[0].UserObject as Element;
         Type memberType = targetElement.ComputeType(scope, null);
         if (memberType == null) {
            string memberString = this.ComputeLiteralValue(null);
            throw new ApplicationException("Unable to determine the target type of the expression " + memberString);
         }

         if (memberType.HasElementType) {
            resultType = memberType.GetElementType();
         } else {
            // Treat the target as a .NET list.
            var narg = ntoken.Tokens[2].UserObject as ArgumentListElement;
            var typeList = new List<Type>();
            narg.GetTypeList(scope, null, typeList);
            Type[] types = typeList.ToArray();
            MethodInfo itemMethodInfo = memberType.GetMethod("get_Item", types);
            resultType = itemMethodInfo.ReturnType;
         }

         return resultType;
      }

      /// <summary>
      /// Evaluates the specified context.
      /// </summary>
      /// <param name="context">The context.</param>
      /// <param name="input">The input.</param>
      /// <returns>The object.</returns>
      public override object Evaluate(IContext context, object input) {
         // Evaluation uses the same runtime reflection dispatch as Assign, without conversions or
         // callbacks.
         object value = null;

         var ntoken = this.Token as NonterminalToken;
         var targetElement = ntoken.Tokens[0].UserObject as Element;
         object target = targetElement.Evaluate(context, input);
         if (target == null) {
            string memberString = this.ComputeLiteralValue(null);
            throw new ApplicationException("The target for the array expression " + memberString + " is null.");
         }

         var narg = ntoken.Tokens[2].UserObject as ArgumentListElement;
         object objArgs = narg.Evaluate(context, null);
         var args = objArgs as ArgumentList;
         Type targetType = target.GetType();
         if (targetType.IsArray) {
            // An array's Get takes one int per dimension, so the evaluated index values are passed
            // straight through.
            MethodInfo itemMethodInfo = targetType.GetMethod("Get");
            value = itemMethodInfo.Invoke(target, args.ArgumentValues.ToArray());
         } else {
            // Treat the target as a .NET list.
            var typeList = new List<Type>();
            foreach (object arg in args.ArgumentValues) {
               typeList.Add(arg.GetType());
            }

            Type[] types = typeList.ToArray();
            // The indexer is matched by the exact runtime index types. For example, a
            // Dictionary<string,int> indexed by a string finds get_Item(String).
            MethodInfo itemMethodInfo = targetType.GetMethod("get_Item", types);
            value = itemMethodInfo.Invoke(target, args.ArgumentValues.ToArray());
         }

         return value;
      }

      #endregion

      #region Methods

      /// <summary>
      /// op_Implicit is static, so it is invoked with a null instance. A null input stays null, and
      /// with no converter the input is returned as is.
      /// </summary>
      private static object Convert(object input, MethodInfo implicitConverter) {
         if (input == null) {
            return null;
         }

         return implicitConverter != null ? implicitConverter.Invoke(null, new[] {input}) : input;
      }

      /// <summary>
      /// Returns the first setter whose value-position parameter has an op_Implicit from the
      /// value's runtime type, together with that converter. A null value instead needs a setter
      /// that accepts all arguments directly. Empty inputs, or no match, give (null, null).
      /// </summary>
      private static Tuple<MethodInfo, MethodInfo> FindListSetMethodAndImplicitConverterForLastParameter(IList<MethodInfo> setMethods, object[] parameters) {
         if (!setMethods.Any() || !parameters.Any()) {
            return new Tuple<MethodInfo, MethodInfo>(null, null);
         }

         foreach (var setMethod in setMethods) {
            ParameterInfo[] parameterInfo = setMethod.GetParameters();
            // The last supplied argument is the value, so its position in the setter's parameter
            // list is count - 1.
            Type lastParameterRequiredType = parameterInfo[parameters.Count() - 1].ParameterType;
            object lastParameterValue = parameters[parameters.Count() - 1];
            if (lastParameterValue == null) {
               if (InvokeableWithParameter(setMethod, parameters)) {
                  return new Tuple<MethodInfo, MethodInfo>(setMethod, null);
               }

               continue;
            }

            MethodInfo implicitConverter = GetImplicitConverter(lastParameterValue.GetType(), lastParameterRequiredType);
            if (implicitConverter != null) {
               return new Tuple<MethodInfo, MethodInfo>(setMethod, implicitConverter);
            }
         }

         return new Tuple<MethodInfo, MethodInfo>(null, null);
      }

      /// <summary>
      /// The same search as above, but it matches a setter when the value type's TypeConverter
      /// reports CanConvertTo for that parameter type.
      /// </summary>
      private static Tuple<MethodInfo, TypeConverter> FindListSetMethodAndTypeConverterForLastParameter(
         IList<MethodInfo> setMethods, object[] parameters) {
         if (!setMethods.Any() || !parameters.Any()) {
            return new Tuple<MethodInfo, TypeConverter>(null, null);
         }

         foreach (var setMethod in setMethods) {
            ParameterInfo[] parameterInfo = setMethod.GetParameters();
            Type lastParameterRequiredType = parameterInfo[parameters.Count() - 1].ParameterType;
            object lastParameterValue = parameters[parameters.Count() - 1];
            if (lastParameterValue == null) {
               if (InvokeableWithParameter(setMethod, parameters)) {
                  return new Tuple<MethodInfo, TypeConverter>(setMethod, null);
               }

               continue;
            }

            var converter = TypeDescriptor.GetConverter(lastParameterValue.GetType());
            if (converter.CanConvertTo(lastParameterRequiredType)) {
               return new Tuple<MethodInfo, TypeConverter>(setMethod, converter);
            }
         }

         return new Tuple<MethodInfo, TypeConverter>(null, null);
      }

      /// <summary>
      /// Only op_Implicit operators declared on the target type are searched, and only their single
      /// parameter is checked against the source. For example, decimal declares op_Implicit(int),
      /// so an int value can reach a decimal parameter.
      /// </summary>
      private static MethodInfo GetImplicitConverter(Type sourceType, Type targetType) {
         IEnumerable<MethodInfo> methodInfo =
            targetType.GetMethods().Where(x => string.CompareOrdinal("op_Implicit", x.Name) == 0);
         return methodInfo.FirstOrDefault(
            x =>
            x.GetParameters().Count() == 1 && x.GetParameters()[0].ParameterType.IsAssignableFrom(sourceType));
      }

      /// <summary>
      /// Checks that a call would bind with no conversion. There must be no more arguments than
      /// parameters, and any extra parameters must be optional. Each null argument needs a
      /// reference or Nullable parameter, and each non-null one must be assignable. For example,
      /// set_Item(int, string) accepts [3, "x"] but rejects [3L, "x"], because Int64 is not
      /// assignable to Int32.
      /// </summary>
      private static bool InvokeableWithParameter(MethodInfo method, object[] parameters) {
         ParameterInfo[] setInfo = method.GetParameters();
         if (setInfo.Count() < parameters.Count()) {
            return false;
         }

         if (setInfo.Count() > parameters.Count()) {
            for (int i = parameters.Count(); i < setInfo.Count(); i++) {
               if (!setInfo[i].IsOptional) {
                  return false;
               }
            }
         }

         for (int i = 0; i < parameters.Count(); i++) {
            var val = parameters[i];
            var expType = setInfo[i].ParameterType;
            if (val == null) {
               if (expType.IsValueType && !IsNullable(expType)) {
                  return false;
               }
            } else {
               if (!expType.IsAssignableFrom(val.GetType())) {
                  return false;
               }
            }
         }

         return true;
      }

      /// <summary>
      /// Reads the current item. A missing key yields null.
      /// </summary>
      private static object GetOldItem(MethodInfo itemGet, object target, object[] indices) {
         // Reflection wraps exceptions thrown by the getter in TargetInvocationException. Only
         // KeyNotFoundException is turned into null; every other exception is rethrown with its
         // stack intact.
         try {
            return itemGet.Invoke(target, indices);
         } catch (TargetInvocationException e) {
            if (e.InnerException is KeyNotFoundException) {
               return null;
            }

            throw;
         }
      }

      /// <summary>
      /// Only closed Nullable&lt;T&gt; types count. Reference types are handled separately by their
      /// callers.
      /// </summary>
      private static bool IsNullable(Type type) {
         return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
      }

      /// <summary>
      /// Used by both the load and store paths. It checks that the target's static type is known
      /// and that an array gets exactly rank indices, passes the accessor's parameter types to the
      /// argument list, and then pushes the target followed by the indices. It returns the static
      /// target type so Compile can choose the load instruction.
      /// </summary>
      private Type _CompileLoadRef(IScope scope, IEmitter emitter) {
         var ntoken = this.Token as NonterminalToken;
         var targetElement = ntoken.Tokens[0].UserObject as Element;
         Type memberType = targetElement.ComputeType(scope, null);
         if (memberType == null) {
            string memberString = this.ComputeLiteralValue(null);
            string message = string.Format(
               "Unable to determine the target type of the expression {0}. Line {1}, column {2}", memberString,
               this.LineNo, this.ColumnNo);
            LogUtility.Error(message);
            throw new ScriptException(message, this.LineNo, this.ColumnNo);
         }

         var narg = ntoken.Tokens[2].UserObject as ArgumentListElement;
         int numberOfIndices = narg.NumberOfArguments;
         if (memberType.IsArray) {
            int rank = memberType.GetArrayRank();
            // For example, an int[,] indexed with a single index is rejected at compile time with
            // the source position.
            if (rank != numberOfIndices) {
               string message =
                  string.Format(
                     "Number of indices in the array expression {0} does not match the number of indices of the declaration. The declared type requires {1} indices. Line {2}, column {3}",
                     this.Expression, rank, this.LineNo, this.ColumnNo);
               LogUtility.Error(message);
               throw new ScriptException(message, this.LineNo, this.ColumnNo);
            }

            // Single-dimension arrays skip this step. For others, the Get parameter types and the
            // last index position (rank - 1) are handed to the argument list.
            if (rank != 1) {
               MethodInfo itemMethodInfo = memberType.GetMethod("Get");
               int typeIndex = 0;
               var paramTypes = new Type[rank];
               ParameterInfo[] getParams = itemMethodInfo.GetParameters();
               foreach (ParameterInfo param in getParams) {
                  paramTypes[typeIndex] = param.ParameterType;
                  ++typeIndex;
               }

               // All arguments could be constants...
               narg.SetParameterInfo(rank - 1, getParams, paramTypes);
            }
         } else {
            // Treat the target as a .NET list.
            var typeList = new List<Type>();
            narg.GetTypeList(scope, null, typeList);
            Type[] types = typeList.ToArray();
            MethodInfo itemMethodInfo = memberType.GetMethod("get_Item", types);
            if (itemMethodInfo != null) {
               int typeIndex = 0;
               // Here rank is the number of index arguments, matching the length of the types
               // array.
               int rank = types.GetLength(0);
               var paramTypes = new Type[rank];
               ParameterInfo[] getParams = itemMethodInfo.GetParameters();
               foreach (ParameterInfo param in itemMethodInfo.GetParameters()) {
                  paramTypes[typeIndex] = param.ParameterType;
                  ++typeIndex;
               }

               // All arguments could be constants...nothing to do if they are.
               narg.SetParameterInfo(rank - 1, getParams, paramTypes);
            } else {
               string message = string.Format(
                  "Unable to compile the expression {0}: Not able to locate the appropriate get_Item accessor. Line {1}, column {2}",
                  this.Expression, this.LineNo, this.ColumnNo);
               LogUtility.Error(message);
               throw new ScriptException(message, this.LineNo, this.ColumnNo);
            }
         }

         // Load up the object and the indices...
         targetElement.Compile(scope, emitter);
         narg.Compile(scope, emitter);

         return memberType;
      }

      #endregion
   }
}
