/*
 * Implements one rule-language node for a call or member access: an instance method, an instance
 * or static property or field, a static method, or a global function. Evaluate and Assign run the
 * node directly by reflection against live objects, while ComputeType, Compile, CompileLoadRef and
 * CompileAssign emit IL and keep the emitter's stack-depth counter in step with every instruction.
 * Child nodes are read by position from the parse token: slot 0 holds the target or function name,
 * and slot 2 holds the member name or the argument list. Global names are looked up first in a
 * fixed table of Math, DateTime, Convert and runtime-service methods, then among methods of the
 * class being generated, and, when the scope allows it, are finally left to a runtime dispatcher.
 * CompileLoadRef or Compile must run before CompileAssign, because they record the member that
 * CompileAssign stores into.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.RuleRuntimeServices;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// The kind of access is fixed by InvocationType at construction. Each public entry point
    /// branches on it, so the same token shape is read differently for methods, properties and
    /// global functions.
    /// </summary>
    public class MethodInvocationElement : PredicateElement
	{
		/// <summary>
		/// Holds the argument count taken from the argument-list element in the constructor. Only
		/// grammar rule 122 supplies one, so every other rule leaves it zero. _GetLocalMethod reads
		/// it to decide whether its lookup key carries real in/out counts.
		/// </summary>
		private int _nArgs;
		private string _methodName;
		/// <summary>
		/// The default is always replaced by the constructor argument.
		/// </summary>
		private InvocationType _invocationType = InvocationType.InstanceMethod;
		/// <summary>
		/// Set by the property paths of Compile and CompileLoadRef. It is read only when
		/// CompileAssign reports a property that has no setter.
		/// </summary>
		private Type _targetType = null;
		/// <summary>
		/// Holds the field or property resolved by Compile or CompileLoadRef, which CompileAssign
		/// dispatches on. While it is still null, CompileAssign throws its "Unknown target"
		/// exception.
		/// </summary>
		private MemberInfo _targetMember = null;

		/// <summary>
		/// Treats the token as a NonterminalToken and uses its grammar rule id to decide which
		/// child carries the method name and which carries the argument list.
		/// </summary>
		public MethodInvocationElement(Token token, InvocationType invocationType)
            : base(token)
        {
            NonterminalToken nonterminalToken = token as NonterminalToken;
            _invocationType = invocationType;

			ArglistElement arglistElement;
			Element element;
			Token pathToken = null;
			Token castObjToken = null;
			Token argsToken = null;

			// pathToken receives a child whose user object is an Element naming the method, while
			// castObjToken receives a nested MethodInvocationElement whose name is reused. Only
			// rule 122 also supplies an argument token. Rule 104 and any unlisted id leave all
			// three null, so _methodName stays null and _nArgs becomes 0.
			switch (nonterminalToken.Rule.Id)
			{
				case 103: // <PathRef> .(<ArgList>)
					castObjToken = nonterminalToken.Tokens[2];
					break; 
				case 105: // identifier.(<ArgList>)
					pathToken = nonterminalToken.Tokens[2];
					break;
				case 106: // <PathRef> .identifier
					castObjToken = nonterminalToken.Tokens[2];
					break;
				case 114: // identifier.Identifier
					pathToken = nonterminalToken.Tokens[2];
					break;
				case 121:
					pathToken = nonterminalToken.Tokens[0];
					break;
				case 122:
					pathToken = nonterminalToken.Tokens[0];
                    argsToken = nonterminalToken.Tokens[2];
                    break;
                // These rules are simply produced by reduction from the MethodCall
                // expression and need not be handled
                case 104:
				default:
					break;
			}

			/*
			 * Extract the method name.
			 */ 
			if (pathToken != null)
			{
				// The name is the element's Expression text, taken verbatim.
				element = pathToken.UserObject as Element;
                _methodName = element.Expression;
			}
			else if (castObjToken != null)
			{
				// When the target is itself an invocation, its name is copied. Any other kind of
				// user object leaves _methodName null.
				MethodInvocationElement methodInvocationElement = castObjToken.UserObject as MethodInvocationElement;
				if (methodInvocationElement != null)
				{
					_methodName = methodInvocationElement.MethodName;
				}
			}

			/*
			 * Extract the parameter list.
			 */
			if (argsToken != null)
			{
				// Only the count is kept here; the argument expressions are read again from the
				// token whenever the node is evaluated or compiled.
				arglistElement = argsToken.UserObject as ArglistElement;
				_nArgs = arglistElement.NumberOfElements;
			}
			else
			{
				_nArgs = 0;
			}
        }

        #region Properties
		/// <summary>
		/// Read by an enclosing invocation whose castObjToken points at this element, so the name
		/// passes outward through nested expressions.
		/// </summary>
		public string MethodName
		{
			get { return _methodName; }
		}
        #endregion

        public InvocationType InvocationType
        {
            get { return _invocationType; }
        }

        /// <summary>
        /// Performs assignment in interpreted mode. The same input is passed to the target's
        /// evaluation and is also the value written into the member. Only InstanceProperty nodes
        /// can be assigned this way; any other kind is logged and rejected with an
        /// ApplicationException.
        /// </summary>
        public override void Assign(IContext context, Object input)
        {
			NonterminalToken nonTerminalToken = Token as NonterminalToken;
            object target = null; 

            // We expect only "instance properties" for assignment
            if (_invocationType == InvocationType.InstanceProperty)
            {
                // Child 0 is the object expression; child 2 (read inside _SetPropertyValue) names
                // the member to write.
                Token pathToken = nonTerminalToken.Tokens[0];
                Element element = pathToken.UserObject as Element;
                target = element.Evaluate(context, input);

                _SetPropertyValue(target, input); 
            }
            else
            {
                String message = String.Format("Unknown method {0}", _methodName);
                LogUtility.Error(message, null, LogEventTypes.OtherEvent); 
                throw new ApplicationException(message); 
            }                                
        }

        /// <summary>
        /// Interprets the node and returns the value produced. Instance methods and properties
        /// evaluate child 0 to get the live target, global functions go through the built-in table,
        /// and static methods throw NotImplementedException.
        /// </summary>
        public override Object Evaluate(IContext context, Object input)
        {
            object returnValue = null;

			NonterminalToken nonTerminalToken = Token as NonterminalToken;

            if (_invocationType == InvocationType.InstanceMethod)
            {                

                /*
                 * Find the object upon whose method we are going to invoke.
                 */ 
                object target = null;

				// The target expression is evaluated first, with the caller's input, giving the
				// object whose method is called.
				Token pathToken = nonTerminalToken.Tokens[0];
				Element element = pathToken.UserObject as Element;
                target = element.Evaluate(context, input);                    

                /*
                 * Extract the parameters into an array of Objects, which will be
                 * used as the loose item-array to the method invokation.
                 */ 

				NonterminalToken argListToken = nonTerminalToken.Tokens[2] as NonterminalToken;
				ArglistElement argListElement = null;
				// Here child 2 is the invocation node itself (name, parentheses, arguments). More
				// than three children means an argument list is present: for example "f(a, b)" has
				// four children (f, "(", args, ")"), while "f()" has three and takes the
				// parameterless branch below.
				if (argListToken.Tokens.GetLength(0) > 3)
				{
					argListElement = argListToken.Tokens[2].UserObject as ArglistElement;
					// Arguments are evaluated with a null input rather than the caller's input. If
					// the result is not a List<object>, no call is made and the method returns
					// null.
					List<object> argsList = argListElement.Evaluate(context, null) as List<object>;
					if (argsList != null)
					{
						object[] args = argsList.ToArray();

						// Determine types of all the arguments
						List<Type> argTypes = new List<Type>();
						foreach (object o in args)
						{
							// Overloads are selected by each argument value's runtime type, not by
							// the type the expression declares.
							argTypes.Add(o.GetType());
						}
						Type[] types = argTypes.ToArray();

						// Locate the method
						Type targetType = target.GetType();
						Element methodNameElement = argListToken.Tokens[0].UserObject as Element;            
						// The method name is taken again from the invocation node's first child
						// rather than from _methodName; _methodName is used only in error
						// messages.
						string literalValue = methodNameElement.ComputeLiteralValue(null);

                        // Type.GetMethod with a type array considers only public methods.
                        MethodInfo methodInfo = targetType.GetMethod(literalValue, types);
						if (methodInfo != null)
						{
							returnValue = methodInfo.Invoke(target, args);
						}
						else
						{
							/*
							 * Something went wrong in attempting to bind to an overloaded method.
							 * Let's try again with no arguments - maybe a method has been mistakenly
							 * overloaded, or maybe our compiler needs to handle some implicit
							 * conversions. 
							 */
                            methodInfo = targetType.GetMethod(literalValue);
							// The fallback looks up by name alone and accepts the result only when
							// its parameter count equals the number of arguments; reflection's
							// Invoke then has to accept the argument values as they are. A
							// name-only lookup throws AmbiguousMatchException when several public
							// overloads share the name.
							if (methodInfo != null && methodInfo.GetParameters().Length == argsList.Count)
							{                                
								returnValue = methodInfo.Invoke(target, args);                                
							}
							else
							{                        
                                // ComputeLiteralValue(null) rebuilds the source text of the whole
                                // expression so the message can show it.
                                string expression = ComputeLiteralValue(null);
								string message = String.Format("Unknown method {0} in expression {1}", _methodName, expression);
 								LogUtility.Error(message, null, LogEventTypes.OtherEvent);
								throw new ApplicationException(message);
							}
						}
					}
				}
				else
				{
					// No argument list: bind to a parameterless method on the target
					Element methodNameElement = argListToken.Tokens[0].UserObject as Element;
					string literalValue = methodNameElement.ComputeLiteralValue(null);
					// Type.EmptyTypes restricts the lookup to an overload with no parameters, so
					// "f()" never binds to an overload that takes parameters.
					MethodInfo methodInfo = target.GetType().GetMethod(literalValue, Type.EmptyTypes);
					if (methodInfo == null)
					{
						string expression = ComputeLiteralValue(null);
						string message = String.Format("Unknown method {0} in expression {1}", _methodName, expression);
						LogUtility.Error(message, null, LogEventTypes.OtherEvent);
						throw new ApplicationException(message);
					}
					// A null argument array is how reflection invokes a method that has no
					// parameters.
					returnValue = methodInfo.Invoke(target, null);
				}
            }
            else if (_invocationType == InvocationType.InstanceProperty)
            {
                object target = null;

                // Property reads follow the same pattern: evaluate child 0 to get the object, then
                // read the member named by child 2.
                Token pathToken = nonTerminalToken.Tokens[0];
                Element element = pathToken.UserObject as Element;
                target = element.Evaluate(context, input);

                returnValue = _GetPropertyValue(target);                
            }
            else if (_invocationType == InvocationType.GlobalMethod)
            {
                // Global functions receive only the context; the input object is not passed to
                // them.
                returnValue = _EvaluateGlobalFunction(context);
            }
            else if (_invocationType == InvocationType.StaticMethod)
            {
                // Static method calls are supported only by Compile; the interpreter logs the
                // expression and refuses it.
                string expression = ComputeLiteralValue(null);
                string message = String.Format("Static methods not yet implemented. Unable to evaluate expression {0}", expression);
                LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                throw new NotImplementedException(message);
            }

            return returnValue; 
        }

        #region Helpers
       
        /// <summary>
        /// Reads the member named by child 2 from a live object. The name lookup can return several
        /// members, and only the first is used: a field is read directly, a property through its
        /// public getter, and any other member kind, such as a method of that name, is rejected. No
        /// scope is needed because the type comes from the object itself.
        /// </summary>
        private object _GetPropertyValue(object target)
        {
            object returnValue;
            MemberInfo[] memberInfoList = _GetPropertyOrFieldInfo(null, target.GetType(),
                BindingFlags.GetField | BindingFlags.GetProperty);

            if (memberInfoList == null || memberInfoList.GetLength(0) == 0)
            {
                string expr = ComputeLiteralValue(null); 
                throw new ApplicationException("Unable to find the target member of the expression " + expr);
            }

            MemberInfo memberInfo = memberInfoList[0];
            if (memberInfo is FieldInfo)
            {
                FieldInfo fieldInfo = memberInfo as FieldInfo; 
                returnValue = fieldInfo.GetValue(target);
            }
            else if (memberInfo is PropertyInfo)
            {                
                PropertyInfo propInfo = memberInfo as PropertyInfo;                

                // GetGetMethod() with no arguments returns only a public getter, so a property
                // with a private getter ends up in the exception below.
                MethodInfo getMethod = propInfo.GetGetMethod(); 
                if (getMethod == null)
                {
                    string expr = ComputeLiteralValue(null); 
                    throw new ApplicationException("There is no get method available for the member being accessed by the expression " + expr);
                }

                // The empty array supplies no index arguments, which rules out indexed properties.
                returnValue = getMethod.Invoke(target, new object[] { });
            }
            else
            {
                string expr = ComputeLiteralValue(null); 
                throw new ApplicationException("Unable to invoke the member of the expression " + expr);
            }

            return returnValue; 
        }

        /// <summary>
        /// Write-side counterpart of _GetPropertyValue. It resolves the first member of the name on
        /// the object's runtime type and stores the value through the field or the public setter,
        /// rejecting properties without a public setter and any non-field, non-property member.
        /// </summary>
        private void _SetPropertyValue(object target, object value)
        {
            MemberInfo[] memberInfoList = _GetPropertyOrFieldInfo(null, target.GetType(),
                BindingFlags.GetField | BindingFlags.GetProperty);

            if (memberInfoList == null || memberInfoList.GetLength(0) == 0)
            {
                string expr = ComputeLiteralValue(null);
                throw new ApplicationException("Unable to find the target member of the expression " + expr);
            }

            MemberInfo memberInfo = memberInfoList[0];
            if (memberInfo is FieldInfo)
            {
                FieldInfo fieldInfo = memberInfo as FieldInfo;
                fieldInfo.SetValue(target, value);
            }
            else if (memberInfo is PropertyInfo)
            {
                PropertyInfo propInfo = memberInfo as PropertyInfo;

                // As with the getter, a setter that is not public is treated as missing.
                MethodInfo setMethod = propInfo.GetSetMethod();
                if (setMethod == null)
                {
                    string expr = ComputeLiteralValue(null);
                    throw new ApplicationException("There is no set method available for the member being accessed by the expression " + expr);
                }

                value = setMethod.Invoke(target, new object[] { value });
            }
            else
            {
                string expr = ComputeLiteralValue(null);
                throw new ApplicationException("Unable to invoke the member of the expression " + expr);
            }            
        }
        
        #endregion

        /// <summary>
        /// Emits IL that leaves the expression's value on the evaluation stack, and mirrors each
        /// net stack change with emitter.Push or emitter.Pop. There are three paths: global
        /// functions; instance and static methods; and instance and static fields or properties.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
		{
            if (_invocationType == InvocationType.GlobalMethod)
            {
                _CompileInvokeGlobalFunction(scope, emitter);
            }
			else if (_invocationType == InvocationType.InstanceMethod || 
                _invocationType == InvocationType.StaticMethod)
			{
				// Static kinds bind the type named by child 0, while instance kinds use the
				// compile-time type of the child 0 expression.
				Type targetType = this._GetTargetType(scope); 
				if (targetType == null)
				{
					string expr = ComputeLiteralValue(null); 
					throw new ApplicationException("Unable to determine the target type of the expression " + expr);
				}

				Type[] argTypes; 
				// argTypes receives either the argument types that matched exactly or, after the
				// name-only fallback, the parameter types of the method that was found, so the
				// argument list can convert its values.
				MethodInfo methodInfo = _GetMethodInfo(scope, targetType, out argTypes); 
				if (methodInfo == null)
				{
					string expr = ComputeLiteralValue(null); 
					throw new ApplicationException("Unable to find the target method of the expression " + expr); 
				}

				NonterminalToken nonTerminalToken = Token as NonterminalToken;

                // Compile for instance methods
                if (_invocationType == InvocationType.InstanceMethod)
                {
                    // The target expression has to emit the target at the top of the stack
                    if (methodInfo.IsStatic)
                    {
                        string expr = ComputeLiteralValue(null);
                        throw new ApplicationException("The method invoked by the expression " + expr +
                            " is static, and can not be invoked as an instance method");
                    }

                    Element targetElement = nonTerminalToken.Tokens[0].UserObject as Element;
                    // Puts the target object on the stack ahead of the arguments, as an instance
                    // call requires.
                    targetElement.Compile(scope, emitter);

                    // Generate any code necessary to convert value types to objects
                    if (targetType != null &&
                        targetType.IsValueType == true)
                    {
                        // An instance call on a value type needs a managed pointer rather than the
                        // value itself. A struct is therefore stored in a new local and its
                        // address is loaded (the depth is unchanged, since one value is popped and
                        // one pushed). An enum is boxed instead, so the call receives an object
                        // reference.
                        if (targetType.IsEnum == true)
                        {
                            emitter.ILGenerator.Emit(OpCodes.Box, targetType);
                        }
                        else
                        {
                            // We need to turn the type into a pointer, and then push it on the stack...
                            LocalBuilder b = emitter.ILGenerator.DeclareLocal(targetType);
                            emitter.ILGenerator.Emit(OpCodes.Stloc, b);
                            emitter.ILGenerator.Emit(OpCodes.Ldloca, b);
                        }
                    }
                }

				// Child 2 is the invocation node (name, parentheses, optional arguments), read the
				// same way as in Evaluate.
				NonterminalToken invocationToken = nonTerminalToken.Tokens[2] as NonterminalToken; 
				ArglistElement argList = null;

				if (invocationToken.Tokens.GetLength(0) > 3)
				{
					argList = invocationToken.Tokens[2].UserObject as ArglistElement; 
					//  emit the args. This should mean pushing objects in the correct order on the stack...
					{
						ParameterInfo[] paramInfo = methodInfo.GetParameters(); 
						int nParams = paramInfo.GetLength(0); 
						if (nParams > 0)
						{
							// We need to make sure the last argument expression knows how
							// to emit the right type of argument - value type, ref wrapper, or native type.
							argList.SetParameterInfo(nParams - 1, paramInfo, argTypes);
						}
					}

					// The argument expressions are emitted in source order, after the target,
					// matching the order the call instruction pops them.
					argList.Compile(scope, emitter); 
				}

				// Virtual methods are called with callvirt, which dispatches on the runtime type;
				// all others use a direct call.
				if (methodInfo.IsVirtual)
				{
					emitter.ILGenerator.EmitCall(OpCodes.Callvirt, methodInfo, null); 
				}
				else
				{
					emitter.ILGenerator.EmitCall(OpCodes.Call, methodInfo, null); 
				}

				// The call pops all of its parameters, plus the target for instance methods, and
				// pushes one value unless it returns void. For example, an instance method with
				// two parameters returning int gives nArgs = 3 and offset -3 + 1 = -2, so Pop(2).
				// A static void method with one parameter gives Pop(1). A static method with no
				// parameters that returns a value gives Push(1).
				int nStackOffset = 0; 
				int nArgs = methodInfo.GetParameters().GetLength(0);

                if (_invocationType == InvocationType.InstanceMethod)
                {
                    nArgs++;
                }

				// subtract the number of arguments from the evaluation stack depth
				if (!methodInfo.ReturnType.Equals(typeof(void)))
				{
					// if the function returns a value, add one
					nStackOffset = (-nArgs) + 1; 
				}
				else
				{
					nStackOffset = (-nArgs); 
				}

				if (nStackOffset > 0)
				{
					emitter.Push(nStackOffset); 
				}
				else if (nStackOffset < 0)
				{
					emitter.Pop(-nStackOffset); 
				}                
			}
            else if (_invocationType == InvocationType.InstanceProperty ||
                _invocationType == InvocationType.StaticProperty)
            {
				// The resolved type and member are stored in fields so that a later CompileAssign
				// can store into the same member.
				Type targetType = this._GetTargetType(scope); 
				_targetType = targetType; 
				if (targetType == null)
				{
					string expr = ComputeLiteralValue(null); 
					throw new ApplicationException("Unable to determine the target type of the expression " + expr);
				}

				MemberInfo[] propOrFieldList = _GetPropertyOrFieldInfo(scope, targetType, 
					BindingFlags.GetField | BindingFlags.GetProperty); 
				if (propOrFieldList == null || propOrFieldList.GetLength(0) == 0)
				{
					string expr = ComputeLiteralValue(null); 
					throw new ApplicationException("Unable to find the target member of the expression " + expr);
				}
                                
                // When several members share the name, the first one returned decides whether this
                // is a field or a property.
                MemberInfo propOrField = propOrFieldList[0]; 
				_targetMember = propOrField; 

				//  emit it at the top of the stack
				NonterminalToken nonTerminalToken = Token as NonterminalToken;
                FieldInfo fieldInfo = propOrField as FieldInfo;

                if (_invocationType == InvocationType.InstanceProperty)
                {
                    // A static field cannot be reached through the instance syntax, so it is
                    // rejected here before any IL is emitted.
                    if (fieldInfo != null && fieldInfo.IsStatic)
                    {
                        string expr = ComputeLiteralValue(null);
                        throw new ApplicationException("The field invoked by the expression " + expr +
                            " is static, and can not be invoked as an instance property");
                    }

                    // The target expression has to emit the target at the top of the stack
                    Element targetElement = nonTerminalToken.Tokens[0].UserObject as Element;
                    targetElement.Compile(scope, emitter);

                    // Generate any code necessary to convert value types to objects
                    Type t = propOrField.DeclaringType;
                    if (t.IsValueType == true)
                    {                        
                        // We need to turn the type into a pointer, and then push it on the stack...
                        LocalBuilder b = emitter.ILGenerator.DeclareLocal(t);
                        emitter.ILGenerator.Emit(OpCodes.Stloc, b);
                        emitter.ILGenerator.Emit(OpCodes.Ldloca, b);
                    }
                }

                if (propOrField is FieldInfo)
				{
                    if (_invocationType == InvocationType.StaticProperty)
                    {
                        // we are either going to get an absolute constant value, or we are going
                        // to have to load a static field.
                        if (!fieldInfo.IsLiteral)
                        {
                            emitter.ILGenerator.Emit(OpCodes.Ldsfld, fieldInfo);
                            emitter.Push(1);
                        }
                        else
                        {
                            // we are going to use a literal element to emit the actual
                            // constant value                        
                            Object constantValue = fieldInfo.GetRawConstantValue();                            
                            LiteralElement constElement = new LiteralElement(null, constantValue);
                            constElement.Compile(scope, emitter);
                        }
                    }
                    else
                    {
					    // ldfld replaces the target object with the field's value, a net change of
					    // zero, so the emitter depth is left as it is.
					    emitter.ILGenerator.Emit(OpCodes.Ldfld, fieldInfo);
                    }
				}
                else if (propOrField is PropertyInfo)
				{
					PropertyInfo pInfo = propOrField as PropertyInfo; 
					MethodInfo mInfo = pInfo.GetGetMethod();
					if (mInfo == null)
					{
						string expr = ComputeLiteralValue(null); 
						throw new ApplicationException("There is no get method available for the member being accessed by the expression " + expr);
					}

                    // For an instance property the getter consumes the target and pushes the
                    // result, so the depth is again unchanged. Virtual getters are called with
                    // callvirt, others with call.
                    emitter.ILGenerator.EmitCall(mInfo.IsVirtual ? OpCodes.Callvirt : OpCodes.Call,
                        mInfo, null);
                }
                else
                {
                    string expr = ComputeLiteralValue(null);
                    throw new ApplicationException("Unable to invoke the member of the expression " + expr);
                }
            }
		}

		/// <summary>
		/// Prepares the left-hand side of an assignment. It resolves and records the target type
		/// and member that CompileAssign will use, and for instance members it emits the target
		/// object first, so the value pushed afterwards sits above it. For static members nothing
		/// is emitted. Method kinds and global functions cannot be assigned to and raise
		/// NotSupportedException.
		/// </summary>
		public override void CompileLoadRef(IScope scope, IEmitter emitter)
		{
            if (_invocationType == InvocationType.InstanceProperty || 
                _invocationType == InvocationType.StaticProperty)
			{
				Type targetType = this._GetTargetType(scope);
				_targetType = targetType; 
				if (targetType == null)
				{
					string expr = ComputeLiteralValue(null);
					throw new ApplicationException("Unable to determine the target type of the expression " + expr);
				}

				MemberInfo[] propOrFieldList = _GetPropertyOrFieldInfo(scope, targetType,
					BindingFlags.GetField | BindingFlags.GetProperty);
				if (propOrFieldList == null || propOrFieldList.GetLength(0) == 0)
				{
					string expr = ComputeLiteralValue(null);
					throw new ApplicationException("Unable to find the target member of the expression " + expr);
				}

                MemberInfo propOrField = propOrFieldList[0];
				_targetMember = propOrField; 
				
                // This had better be an instance field or property. It can't really
                // be a static because it has to be the target of an assignment expression...
				NonterminalToken nonTerminalToken = Token as NonterminalToken;
				FieldInfo fieldInfo = propOrField as FieldInfo;

                if (_invocationType == InvocationType.InstanceProperty)
                {
                    // The same static-field rejection as in Compile: CompileAssign would otherwise
                    // expect a target object on the stack that is not there.
                    if (fieldInfo != null && fieldInfo.IsStatic)
                    {
                        string expr = ComputeLiteralValue(null);
                        throw new ApplicationException("The field invoked by the expression " + expr +
                            " is static, and can not be invoked as an instance property");
                    }

                    // The target expression has to emit the target at the top of the stack
                    Element targetElement = nonTerminalToken.Tokens[0].UserObject as Element;
                    targetElement.Compile(scope, emitter);
                }
			}
			else
			{
				throw new NotSupportedException(
					String.Format("MethodInvocationElement.CompileLoadRef: Illegal assignment target {0}", Expression));
			}
		}

		/// <summary>
		/// Expects the stack to hold the target object (instance members only) and, above it, the
		/// right-hand value of type rhType. A conversion is emitted when the member's type cannot
		/// be assigned from rhType, and then the value is stored. CompileLoadRef or Compile must
		/// have set _targetMember first.
		/// </summary>
		public override void CompileAssign(IScope scope, IEmitter emitter, System.Type rhType)
		{
			ILGenerator ilGen = emitter.ILGenerator; 
			if (_targetMember is FieldInfo)
			{
				FieldInfo fi = _targetMember as FieldInfo;
				// For example, a double field assigned an int value is not assignable, so
				// _EmitImplicitConversion(double, int) is emitted before the store.
				if (!fi.FieldType.IsAssignableFrom(rhType))
				{
					_EmitImplicitConversion(fi.FieldType, rhType, emitter);
				}

				// The store instruction follows the field itself: stsfld for a static field, stfld
				// for an instance field.
				ilGen.Emit(fi.IsStatic ? OpCodes.Stsfld : OpCodes.Stfld, fi); 
			}
			else if (_targetMember is PropertyInfo)
			{
				PropertyInfo pi = _targetMember as PropertyInfo; 
				MethodInfo setMethod = pi.GetSetMethod(); 
				if (!pi.PropertyType.IsAssignableFrom(rhType))
				{
					_EmitImplicitConversion(pi.PropertyType, rhType, emitter); 
				}

                if (setMethod == null)
                {
                    throw new NotSupportedException(
                        String.Format("The property {0}.{1} has no public set method",
                        _targetType.Name, _targetMember.Name)); 
                }

                // The setter is called with callvirt when it is virtual, mirroring how the getter
                // is called in Compile.
                if (setMethod.IsVirtual)
                {
                    ilGen.EmitCall(OpCodes.Callvirt, setMethod, null);
                }
                else
                {
                    ilGen.EmitCall(OpCodes.Call, setMethod, null);
                }
			}
			else
			{
				throw new ApplicationException(
					String.Format("Unexpected: Unknown target {0}", Expression)); 
			}

			// The IL-emit performed a nice pop() on the LHS object (instance members only) and 
			// the RHS expression. Make sure we sync the expression emitter
			// with that change...
			emitter.Pop(_invocationType == InvocationType.StaticProperty ? 1 : 2); 
		}

		/// <summary>
		/// Produces source text instead of IL. For a global function, the argument list writes its
		/// own text into a separate builder, and the code generator combines that with the function
		/// name. Every other kind uses the base implementation.
		/// </summary>
		public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
		{
			string strResult = string.Empty; 
			ICodeGenerator gen = emitter.CodeGenerator; 

			if (_invocationType == InvocationType.GlobalMethod)
			{
				string argString = string.Empty; 

				NonterminalToken nonTerminalToken = Token as NonterminalToken;
				// This path requires child 0 to be a terminal token, because its raw Text is used
				// as the function name.
				TerminalToken methodTToken = (nonTerminalToken.Tokens[0] as TerminalToken);
				string methodName = methodTToken.Text;

				ArglistElement argList = null; 
				if (nonTerminalToken.Tokens.GetLength(0) > 3)
				{
					argList = nonTerminalToken.Tokens[2].UserObject as ArglistElement;
					StringBuilder sb = new StringBuilder(); 
					argList.BuildCode(scope, emitter, sb); 

					argString = sb.ToString(); 
				}

				methodName.ToLower();

				// The argument list element is passed as well, so the generator can inspect the
				// arguments and not only their text.
				strResult = gen.GetGlobalMethod(methodName, argString, argList);
				codeBuilder.Append(strResult); 
			}
			else
			{
				base.BuildCode (scope, emitter, codeBuilder);
			}
		}

        /// <summary>
        /// Works out the expression's static type without emitting anything. A global function
        /// returns the return type of the built-in or local method found for it, or object when
        /// nothing matches and the scope allows runtime dispatch. Methods return their return type,
        /// and properties or fields return their member type; an unresolved method or member
        /// throws.
        /// </summary>
        public override Type ComputeType(IScope scope, Type inputType)
        {
            Type returnType = null; 
            Type[] argTypes = null; 
            if (_invocationType == InvocationType.GlobalMethod)
            {
                NonterminalToken nonTerminalToken = Token as NonterminalToken;
                Token methodToken = nonTerminalToken.Tokens[0];
                Element methodElement = methodToken.UserObject as Element;
                string methodName = methodElement.ComputeLiteralValue(null);
                 
                ArglistElement argList = null;
                if (nonTerminalToken.Tokens.GetLength(0) > 3)
                {
                    argList = nonTerminalToken.Tokens[2].UserObject as ArglistElement;
                    List<Type> types = new List<Type>();
                    // GetTypeList collects the compile-time type of each argument expression, and
                    // these types drive overload selection.
                    argList.GetTypeList(scope, null, types);
                    argTypes = types.ToArray(); 
                }
                else
                {
                    argTypes = new System.Type[0];
                }

                MethodInfo methodInfo = _GetGlobalMethod(scope, methodName, argTypes);
                if (methodInfo == null)
                {
                    // Look for a local method
                    methodInfo = _GetLocalMethod(scope, methodName, argTypes);
                }

                // An unknown function is an error only when runtime dispatch is disabled;
                // otherwise its type is left open as object.
                if (methodInfo == null && scope.UseDispatcher == false)
                {                    
                    throw new NotImplementedException(methodName + " is not a known function");
                }

                if (methodInfo != null)
                {
                    returnType = methodInfo.ReturnType;
                }
                else
                {
                    returnType = typeof(System.Object);
                }
            }
            else
            {
                // For global functions _GetTargetType is never called, since that path is handled
                // above.
                Type targetType = this._GetTargetType(scope); 
                if (_invocationType == InvocationType.StaticMethod || 
                    _invocationType == InvocationType.InstanceMethod)
                {
                    MethodInfo methodInfo = _GetMethodInfo(scope, targetType, out argTypes);
                    if (methodInfo != null)
                    {
                        returnType = methodInfo.ReturnType;
                    }
                    else
                    {
                        string expr = this.ComputeLiteralValue(null); 
                        throw new ApplicationException(
                            String.Format("Method not found on type {0} that matches the expression {1}. Check the method name as well as number and type of arguments. Also check if the method is public.",
                            targetType.ToString(), expr));                          
                    }
                }
                else if (_invocationType == InvocationType.StaticProperty || 
                    _invocationType == InvocationType.InstanceProperty)
                {
                    // The first member with the name decides the type. A member that is neither a
                    // property nor a field leaves returnType null.
                    MemberInfo[] propOrFieldList =_GetPropertyOrFieldInfo(scope, targetType, 
                        BindingFlags.Public | BindingFlags.GetField | BindingFlags.GetProperty);

                    if (propOrFieldList.GetLength(0) > 0)
                    {
                        MemberInfo propOrField = propOrFieldList[0]; 
                        if (propOrField is PropertyInfo)
                        {
                            PropertyInfo pInfo = propOrField as PropertyInfo; 
                            returnType = pInfo.PropertyType; 
                        }
                        else if (propOrField is FieldInfo)
                        {
                            FieldInfo fInfo = propOrField as FieldInfo;
                            returnType = fInfo.FieldType; 
                        }
                    }
                    else
                    {
                        string expr = this.ComputeLiteralValue(null);
                        throw new ApplicationException("Unable to determine the return type of the expression " + expr);       
                    }
                }
            }

            return returnType; 
        }

		#region Helpers

		/// <summary>
		/// Compiles a call by name without an explicit target. The name is resolved in order: the
		/// built-in static table; otherwise a method of the generated class matching the arguments,
		/// or with no arguments when there is no argument list; and finally the runtime dispatcher
		/// if the scope allows it. A local method is called on the generated object, so its
		/// implicit this is pushed before the arguments.
		/// </summary>
		private void _CompileInvokeGlobalFunction(IScope scope, IEmitter emitter)
		{
			NonterminalToken nonTerminalToken = Token as NonterminalToken;
			Token methodToken = nonTerminalToken.Tokens[0];
			Element methodElement = methodToken.UserObject as Element;
			String methodName = methodElement.ComputeLiteralValue(null);
			 
			Type[] argTypes = null; 
			ArglistElement argList = null;
			if (nonTerminalToken.Tokens.GetLength(0) > 3)
			{
				argList = nonTerminalToken.Tokens[2].UserObject as ArglistElement;
                List<Type> types = new List<Type>();
                argList.GetTypeList(scope, null, types);
                argTypes = types.ToArray(); 
			}
			else
			{
				argTypes = new System.Type[0];
			}

			methodName.ToLower();

			MethodInfo methodInfo = null;

			// Is it in the list of global methods we know
			methodInfo = _GetGlobalMethod(scope, methodName, argTypes);
			// A built-in match with arguments tells the argument list its parameter types, so it
			// can convert its values. A built-in match without arguments needs no preparation and
			// skips both of the following branches.
			if (methodInfo != null && argList != null)
			{
				ParameterInfo[] paramInfo = methodInfo.GetParameters(); 
				int numParams = paramInfo.GetLength(0); 
				if (numParams > 0)
				{
					// We need to make sure the last argument expression knows how
					// to emit the right type of argument - value type, ref wrapper, or native type.
					argList.SetParameterInfo(numParams - 1, paramInfo, argTypes);
				}
			}
			else if (argList != null)
			{
				// Is it a local class method that we can bind to...
				Type[] localArgTypes; 
				// localArgTypes comes either from the scope's registry of generated methods or
				// from reflection on the parent type, whichever supplied the method.
				methodInfo = _GetLocalMethod(scope, methodName, argTypes, out localArgTypes); 					
				if (methodInfo != null)
				{
					int numArgs = localArgTypes.GetLength(0);
					if (numArgs > 0)
					{
						// The index of the last argument and the resolved types let the argument
						// list convert its values to what the local method expects.
						argList.SetParameterInfo(numArgs - 1, localArgTypes); 
					}

					// Get the implicit this pointer
					emitter.ILGenerator.Emit(OpCodes.Ldarg_0);
					emitter.Push(1);
				}
			}
			else if (methodInfo == null)
			{
				Type[] localArgTypes; 
				methodInfo = _GetLocalMethod(scope, methodName, new Type[] {}, out localArgTypes); 					
				if (methodInfo != null)
				{
					// Get the implicit this pointer
					emitter.ILGenerator.Emit(OpCodes.Ldarg_0);
					emitter.Push(1);
				}
			}

			// When the dispatcher is enabled, an unresolved name is not an error here; it is
			// handled by the dispatch branch at the end.
			if (methodInfo == null && scope.UseDispatcher == false)
			{                    
				string expr = ComputeLiteralValue(null); 
				throw new ApplicationException("Unable to bind to an appropriate method for the expression " + expr);
			}

			if (methodInfo != null)
			{
				if (argList != null)
				{
					argList.Compile(scope, emitter);					
				}
				// The call is always emitted as a direct call, including for local instance
				// methods.
				emitter.ILGenerator.EmitCall(OpCodes.Call, methodInfo, null);

				// Eval stack nonsense. should do this a little more gracefully...
				int i = 0; 
				// The count comes from the argument expressions found earlier, not from the
				// resolved method's parameter list.
				int nArgs = argTypes.GetLength(0); 
				if (!methodInfo.ReturnType.Equals(typeof(void)))
				{
					i = (-nArgs) + 1;
				}
				else
				{
					i = (-nArgs);
				}

				// Remove the stack space we reserved for the 'this' ptr
				if (!methodInfo.IsStatic)
				{
					i--; 
				}

				if (i > 0)
				{
					emitter.Push(i); 
				}
				else if (i < 0)
				{
					emitter.Pop(-i); 
				}
			}
			else if (scope.UseDispatcher == true)
			{				
				// We are going to defer resolution and invocation until runtime
				_CompileDispatchStatic(scope, emitter, argList); 
				// The dispatch IL leaves a single value, the result of EvaluateStatic, on the
				// stack; the helper does not track depth itself, so the one push is recorded here.
				emitter.Push(1); 
			}
		}

		/// <summary>
		/// Emits a runtime call whose method is chosen by name. It fills an object array with
		/// argument values, reads the dispatcher from the generated object's RuntimeServices field,
		/// and calls its EvaluateStatic with the method name and the array. The values pushed
		/// inside cancel out except for the call's result.
		/// </summary>
		private void _CompileDispatchStatic(IScope scope, IEmitter emitter, ArglistElement arglist)
		{
            ILGenerator il = emitter.ILGenerator; 

            Type runtimeServicesType = typeof(IRuleRuntimeServices);
			PropertyInfo dispatcherProp = runtimeServicesType.GetProperty("Dispatcher");
			MethodInfo dispatcherGet = dispatcherProp.GetGetMethod(); 

			Type dispatchType = typeof(IDynamicDispatch); 
			MethodInfo invokeMethod = dispatchType.GetMethod("EvaluateStatic");

			ICLRScope clrScope = scope as ICLRScope;
			// The scope must be an ICLRScope, because the RuntimeServices field belongs to the
			// class being generated.
			FieldInfo runtimeServicesField = clrScope.GetFieldInfo("RuntimeServices"); 

			// Create an array for the arguments. Fill it in. Store the discovered argTypes in a field
            LocalBuilder builder = il.DeclareLocal(typeof(object[])); 

			// The array has one slot per argument, and zero slots when there is no argument list.
			int numArgs = arglist != null ? arglist.Arguments.Count : 0; 
			{
				il.Emit(OpCodes.Ldc_I4, numArgs);
				il.Emit(OpCodes.Newarr, typeof(System.Object));
				il.Emit(OpCodes.Stloc, builder); 

				if (arglist != null)
				{
					for (int i = 0; i < numArgs; i++)
					{
						// Only In arguments are stored; the remaining slots stay null. Slot i
						// receives parameter i + 1 of the generated method (argument 0 is this),
						// typed by scope.Parameters[i], and value types are boxed so they fit in
						// the object array.
						if (arglist.Arguments[i].ArgumentDirection == ParameterAttributes.In)
						{
							Type argType = scope.Parameters[i].ParamType; 

							il.Emit(OpCodes.Ldloc, builder);
							il.Emit(OpCodes.Ldc_I4, i); 
							il.Emit(OpCodes.Ldarg, (short)(i + 1)); 
							if (argType.IsValueType)
							{
								il.Emit(OpCodes.Box, argType); 
							}
							il.Emit(OpCodes.Stelem_Ref); 
						}
					}
				}
			}

			// Push the 'this' ptr and get the dispatcher from it;
			il.Emit(OpCodes.Ldarg_0);
			// This loads the generated object's RuntimeServices field, and the next instruction
			// calls its Dispatcher getter, leaving the dispatcher as the receiver of
			// EvaluateStatic.
			il.Emit(OpCodes.Ldfld, runtimeServicesField);
			il.EmitCall(OpCodes.Callvirt, dispatcherGet, null);

            // Push the method name as the arg to the method call
            il.Emit(OpCodes.Ldstr, _methodName);

			// Push the argument array index
			il.Emit(OpCodes.Ldloc, builder); 

			// At this point the stack holds the dispatcher, the method name and the argument
			// array, which EvaluateStatic consumes.
			il.EmitCall(OpCodes.Callvirt, invokeMethod, null); 
			if (arglist != null)
			{
				for (int i = 0; i < numArgs; i++)
				{
					if (arglist.Arguments[i].ArgumentDirection == ParameterAttributes.Out)
					{
						Type argType = scope.Parameters[i].ParamType; 
					}
				}
			}
		}
        
		/// <summary>
		/// Interpreted counterpart of _CompileInvokeGlobalFunction. It evaluates the arguments,
		/// takes their runtime types, and looks the name up only in the built-in table, not among
		/// local methods or the dispatcher. A temporary CLR scope built from the context's using
		/// namespaces serves the lookup.
		/// </summary>
		private object _EvaluateGlobalFunction(IContext context)
		{
			object returnValue = null;

			NonterminalToken nonTerminalToken = Token as NonterminalToken;
			Token methodToken = nonTerminalToken.Tokens[0];

            Scope localScope = new Scope(TypeBindingScheme.CLR, null, context.UsingNamespaces);

			Element methodElement = methodToken.UserObject as Element;
            String methodName = methodElement.ComputeLiteralValue(null);
            
			object[] args = null; 
			ArglistElement argList = null;
			if (nonTerminalToken.Tokens.GetLength(0) > 3)
			{
				argList = nonTerminalToken.Tokens[2].UserObject as ArglistElement;
				Assertion.IsNotNull(argList);
				// Arguments are evaluated with a null input, as in the instance-method path of
				// Evaluate.
				List<object> evaluatedArgs = (List<object>)argList.Evaluate(context, null);
				args = evaluatedArgs.ToArray();
			}
			else
			{
				args = new object[] { };
			}

			methodName.ToLower();

			MethodInfo methodInfo = null;

			// Is it one of the known global methods
			Type[] types = new Type[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				// The runtime types select the overload; for example, max(1, 2) with two Int32
				// values selects Math.Max(int, int).
				types[i] = args[i].GetType();
			}
            methodInfo = _GetGlobalMethod(localScope, methodName, types);

			if (methodInfo != null)
			{
				// Every entry in the built-in table is static, so the call needs no target object.
				returnValue = methodInfo.Invoke(null, args);
			}
			else
			{
				string message = String.Format("Global method not found: {0}", methodName);
				LogUtility.Error(message, null, LogEventTypes.OtherEvent);
				throw new ApplicationException(message);
			}

			return returnValue; 
		}
        
		/// <summary>
		/// Maps rule-language function names to static framework or runtime-service methods,
		/// choosing the overload by the given types. The match is case-sensitive: most keys are
		/// lower case, while the Calculate entries use mixed case. An unknown name returns null,
		/// letting callers move on to local methods. The msgbox and createobject names throw
		/// instead of returning null.
		/// </summary>
		private MethodInfo _GetGlobalMethod(GALDALOR.BRIX.Rules.CodeGen.IScope scope, string methodName, Type[] types)
		{
			Type typeMath = typeof(System.Math);
			Type typeDateTime = typeof(DateTime);
			Type typeConvert = typeof(Convert);
			Type extMath = typeof(RuleRuntimeServices.MathExt);
			Type calcMath = typeof(RuleRuntimeServices.Calculate);

			MethodInfo mInfo = null; 

			switch (methodName)
			{
				#region Numeric functions
				case "min":
					mInfo = typeMath.GetMethod("Min", types);
					break;
				case "max":
					mInfo = typeMath.GetMethod("Max", types);
					break;
				case "sin":
					mInfo = typeMath.GetMethod("Sin", types);
					break;
				case "cos":
					mInfo = typeMath.GetMethod("Cos", types);
					break;
				case "tan":
					mInfo = typeMath.GetMethod("Tan", types);
					break;
				case "cot":
					mInfo = extMath.GetMethod("Cot", types);
					break;
				case "sind":
					mInfo = extMath.GetMethod("SinD", types);
					break;
				case "cosd":
					mInfo = extMath.GetMethod("CosD", types);
					break;
				case "tand":
					mInfo = extMath.GetMethod("TanD", types);
					break;
				case "cotd":
					mInfo = extMath.GetMethod("CotD", types);
					break;
				case "sqrt":
					mInfo = typeMath.GetMethod("Sqrt", types);
					break;
				case "abs":
					mInfo = typeMath.GetMethod("Abs", types);
					break;
				case "round":
					mInfo = typeMath.GetMethod("Round", types);
					break;
				case "exp":
					mInfo = typeMath.GetMethod("Exp", types);
					break;
				case "log":
					mInfo = typeMath.GetMethod("Log", types);
					break;
				case "log10":
					mInfo = typeMath.GetMethod("Log10", types);
					break;
				case "arcsin":
					mInfo = typeMath.GetMethod("Asin", types);
					break;
				case "arccos":
					mInfo = typeMath.GetMethod("Acos", types);
					break;
				case "arctan":
					mInfo = typeMath.GetMethod("Atan", types);
					break;
				#endregion

				#region Basic Vba Functions
				case "msgbox":
					{
						throw new NotImplementedException();
					}
				case "createobject":
					{
						throw new NotImplementedException();
					}
				#endregion

				#region DateTime and Convert
				case "time":
					mInfo = typeDateTime.GetMethod("Parse", types);
					break;
				case "currenttime":
					// currenttime and currentdate return the getters of DateTime.Now and
					// DateTime.Today, ignoring the argument types, so both are used with no
					// arguments.
					PropertyInfo currTimeProperty = typeDateTime.GetProperty("Now");
					mInfo = currTimeProperty.GetGetMethod();
					break;
				case "currentdate":
					PropertyInfo currDateProperty = typeDateTime.GetProperty("Today");
					mInfo = currDateProperty.GetGetMethod();
					break;
				case "int":
					mInfo = typeConvert.GetMethod("ToInt32", types);
					break;
				case "double":
					mInfo = typeConvert.GetMethod("ToDouble", types);
					break;
				case "string":
					mInfo = typeConvert.GetMethod("ToString", types);
					break;
				#endregion

				#region Calculate
				case "MaximumOf":
					mInfo = calcMath.GetMethod("MaximumOf", types);
					break;
				case "MinimumOf":
					mInfo = calcMath.GetMethod("MinimumOf", types);
					break;
				case "AverageOf":
					mInfo = calcMath.GetMethod("AverageOf", types);
					break;
				#endregion
				default:
					break;
			}

			return mInfo;
		}

		/// <summary>
		/// Convenience overload for callers that need only the method and not its parameter types.
		/// </summary>
		private MethodInfo _GetLocalMethod(IScope scope, String methodName, Type[] types)
		{
			Type[] tList = null; 
			return _GetLocalMethod(scope, methodName, types, out tList); 
		}

		/// <summary>
		/// Finds a method of the class being generated. The lookup key combines the name with the
		/// counts of in and out arguments; for example "calc_2_1" for two in and one out, or
		/// "calc_0_0" with no arguments. The scope's registry is checked first. On a miss, the
		/// parent type is searched by reflection for an instance method, public or not, whose
		/// parameters exactly match the types, and its parameter types are returned. In every other
		/// case the registry supplies the argument types.
		/// </summary>
		private MethodInfo _GetLocalMethod(IScope scope, String methodName, Type[] types, out Type[] argTypeList)
		{            
            ICLRScope clrScope = scope as ICLRScope; 
			NonterminalToken nonTerminalToken = Token as NonterminalToken;

			String methodKey;
			// _nArgs is non-zero only for nodes built from rule 122, which is what guarantees that
			// child 2 is an argument list here.
			if (_nArgs > 0)
			{
				ArglistElement args = nonTerminalToken.Tokens[2].UserObject as ArglistElement;
				methodKey = String.Format("{0}_{1}_{2}", methodName, args.NumberOfInArgs, args.NumberOfOutArgs);				
			}
			else
			{
				methodKey = methodName + "_0_0"; 
			}
			MethodInfo methodInfo = clrScope.GetMethodInfo(methodKey); 
			if (methodInfo == null && clrScope.ParentType != null)
			{
				methodInfo = clrScope.ParentType.GetMethod(methodName, BindingFlags.Instance | 
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, 
					types, null);

				if (methodInfo != null)
				{
					ParameterInfo []paramInfo = methodInfo.GetParameters();
					Type []args = new Type[paramInfo.GetLength(0)]; 
					int i = 0; 
					foreach (ParameterInfo info in paramInfo)
					{
						args[i] = info.ParameterType; 
						i++; 
					}
					argTypeList = args; 
				}
				else
				{
					argTypeList = null;
				}
			}
			else
			{
				argTypeList = clrScope.GetMethodArguments(methodKey); 
			}

            return methodInfo;
		}

		/// <summary>
		/// Works out the type whose member is accessed. For static kinds, the text of child 0 is
		/// bound as a type name. For instance kinds, it is the compile-time type of the child 0
		/// expression. For global functions, it is the return type of whichever built-in or local
		/// method the name and argument types resolve to; if none resolves, an exception is thrown.
		/// </summary>
		private Type _GetTargetType(IScope scope)
		{
			NonterminalToken nonTerminalToken = Token as NonterminalToken;
			Element lhExpression = nonTerminalToken.Tokens[0].UserObject as Element;

			Type targetType = null;

			// If the first token is a path - it means stuff is coming after it. This is the code path for
			// the invocation of a static method.
			if (_invocationType == InvocationType.StaticMethod || 
                _invocationType == InvocationType.StaticProperty)
			{
				string tgtType = lhExpression.ComputeLiteralValue(null);
                targetType = Scope.BindType(scope, tgtType);
			}
			else if (_invocationType == InvocationType.InstanceMethod || 
                _invocationType == InvocationType.InstanceProperty)
			{
				targetType = lhExpression.ComputeType(scope, null);
			}
			else if (_invocationType == InvocationType.GlobalMethod)
			{
				// Resolve the method name...
				String methodName = lhExpression.ComputeLiteralValue(null); 
				
                // Resolve the target types...                 
                Type[] argTypes = null; 
                if (nonTerminalToken.Tokens.GetLength(0) > 3)
                {
                    NonterminalToken argListToken = nonTerminalToken.Tokens[2] as NonterminalToken;
                    ArglistElement argList = argListToken.UserObject as ArglistElement;
                    List<Type> types = new List<Type>(); 
                    argList.GetTypeList(scope, null, types);
                    argTypes = types.ToArray(); 
                }
                else
                {
                    argTypes = new System.Type[0]; 
                }
				
				MethodInfo methodInfo = _GetGlobalMethod(scope, methodName, argTypes);
                if (methodInfo == null)
                {
                    methodInfo = _GetLocalMethod(scope, methodName, argTypes); 
                }

                if (methodInfo == null)
                {
                    string expr = ComputeLiteralValue(null); 
                    throw new ApplicationException("Unable to bind to an appropriate method for the expression " + expr); 
                }

                targetType = methodInfo.ReturnType; 
			}

			return targetType; 
		}

		/// <summary>
		/// Resolves the method named by the invocation node's first child on targetType. It tries
		/// an exact match on the argument expressions' compile-time types first, then a name-only
		/// lookup whose parameter types are returned so the arguments can be converted. For an
		/// interface it then searches each interface that interface extends, because GetMethod on
		/// an interface type does not look at inherited interfaces.
		/// </summary>
		private MethodInfo _GetMethodInfo(IScope scope, Type targetType, out Type[] argumentTypes)
		{
			// Find the method name to evaluate...
			NonterminalToken nonTerminalToken = Token as NonterminalToken;
			NonterminalToken argListToken = nonTerminalToken.Tokens[2] as NonterminalToken;
			Assertion.IsTrue(argListToken != null); 

			Element lhExpression = argListToken.Tokens[0].UserObject as Element;
			string methodName = lhExpression.ComputeLiteralValue(null);
			
			// Resolve the argument types
			Type[] nativeTypes = null;
			ArglistElement argList = null;
			if (argListToken.Tokens.GetLength(0) > 3)
			{
				argList = argListToken.Tokens[2].UserObject as ArglistElement;
				Assertion.IsTrue(argList != null); 

                List<Type> types = new List<Type>(); 
                argList.GetTypeList(scope, null, types);
                nativeTypes = types.ToArray(); 
			}
			else
			{
				nativeTypes = new System.Type[0]; 
			}

			// Type.GetMethod with a type array returns only a public method whose signature
			// matches these types.
			MethodInfo mInfo = targetType.GetMethod(methodName, nativeTypes);
			if (mInfo == null)
			{
				// Look and see if we can find a method with a different set
				// of arguments. This is because there are implicit conversions
				// for types that might mean we don't encounter a straight match.				
				mInfo = targetType.GetMethod(methodName); 

				if (mInfo != null)
				{
					// We found something, make sure the argument types for
					// invokation are returned
					ParameterInfo[] paramInfo = mInfo.GetParameters();
					nativeTypes = new System.Type[paramInfo.GetLength(0)]; 
					for (int i = 0; i < paramInfo.GetLength(0); i++)
					{
						nativeTypes[i] = paramInfo[i].ParameterType; 
					}
				}
				else if (targetType.IsInterface)
				{
					Type[] t = targetType.GetInterfaces(); 
					foreach (Type t1 in t)
					{
						// The recursion reuses this same node's name and arguments against each
						// interface that targetType extends, and stops at the first match.
						mInfo = _GetMethodInfo(scope, t1, out nativeTypes); 
						if (mInfo != null)
						{
							break;
						}
					}
				}
			}

			argumentTypes = nativeTypes; 
			return mInfo; 
		}

		/// <summary>
		/// Reads the member name from child 2 and returns every member of that name that
		/// ReflectionUtility.FindTypeMember finds on targetType. Callers use only the first entry.
		/// </summary>
		private MemberInfo[] _GetPropertyOrFieldInfo(IScope scope, Type targetType, BindingFlags flags)
		{
			NonterminalToken nonTerminalToken = Token as NonterminalToken;
			Token identifierToken = nonTerminalToken.Tokens[2];
			Element lhExpression = identifierToken.UserObject as Element;
			String itemName = lhExpression.ComputeLiteralValue(null);

			MemberInfo[] memberList = ReflectionUtility.FindTypeMember(targetType, itemName);
			return memberList; 
		}
		#endregion
	}
}
