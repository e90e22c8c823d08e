/*
 * Describes a script method on a dynamically built class and connects it to interpreted execution.
 * The base Compile emits an instance method taking an object array that forwards to a private
 * static DynamicClassMethod field named after the method. After the type is created,
 * InitializeType stores in that field a delegate to ExecuteInstanceMethod. ExecuteInstanceMethod
 * checks the argument count, builds a new execution context binding "this" and each argument by
 * name, and evaluates the body element or else the function expression.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using System.Reflection.Emit;
using System.Reflection;
using GALDALOR.BRIX.Rules.Runtime;


namespace GALDALOR.BRIX.Rules.JavaScript
{
	public class Method
	{
		private string _name { get; set; }
		private System.Type _type { get; set; }
		private Expressions.Element _bodyElement;
        private IFunctionExpression _expression;

		public IEnumerable<string> UsingNamespaces { get; set; }
		
		protected Method()
		{
			IsPublic = false;
		}

        public Method(System.Type type, string name, IFunctionExpression functionExpression)
		{
			_name = name;
			_type = type;
			_expression = functionExpression;
			IsPublic = false;
		}

        public Method(string name, IFunctionExpression functionExpression)
            : this(typeof(object), name, functionExpression)
		{}

		public bool IsPublic { get; set; }

		public string Name { get { return _name; } protected set { _name = value; } } 
		public System.Type ReturnType { get { return _type; } protected set { _type = value; } }

		public Expressions.Element BodyElement { get { return _bodyElement; } protected set { _bodyElement = value; } }

        public virtual void Compile(TypeBuilder typeBuilder, IScope classScope)
        {
            // The delegate's Invoke(object, object[]) method, which the emitted stub calls.
            System.Reflection.MethodInfo del = typeof(DynamicClassMethod).GetMethod("Invoke", new System.Type[] { typeof(object), typeof(object[]) });

            // The "_" prefix ties this field to InitializeType, which looks it up by the same
            // name.
            string fieldName = "_" + Name;
            FieldBuilder function = typeBuilder.DefineField(fieldName, typeof(DynamicClassMethod), FieldAttributes.Private | FieldAttributes.Static);

            MethodAttributes methodAttributes = IsPublic ? MethodAttributes.Public : MethodAttributes.Private;


            MethodBuilder methodBuilder = typeBuilder.DefineMethod(Name, methodAttributes, typeof(object), new System.Type[] { typeof(object[]) });

            methodBuilder.DefineParameter(1, System.Reflection.ParameterAttributes.None, "arguments");

            ILGenerator generator = methodBuilder.GetILGenerator();

            LocalBuilder skipReturn = generator.DeclareLocal(typeof(object));

            // The stack holds the delegate from the static field, then this (argument 0 of the
            // instance method), then the arguments array, and Invoke's result is returned as is.
            // Until InitializeType fills the field, callvirt on the null delegate throws
            // NullReferenceException.
            generator.Emit(OpCodes.Ldsfld, function);
            generator.Emit(OpCodes.Ldarg_0);
            generator.Emit(OpCodes.Ldarg_1);


            generator.EmitCall(OpCodes.Callvirt, del, null);
            generator.Emit(OpCodes.Stloc, skipReturn);

            generator.Emit(OpCodes.Ldloc, skipReturn);
            generator.Emit(OpCodes.Ret);
        }

        public virtual void InitializeType(System.Type type)
        {
            string fieldName = "_" + Name;
            // Sets the non-public static field on the created type through reflection, with a null
            // target because the field is static.
            type.InvokeMember(fieldName, System.Reflection.BindingFlags.NonPublic |
                            System.Reflection.BindingFlags.Static |
                            System.Reflection.BindingFlags.SetField,
                            null,
                            null, new object[] { InstanceMethodBody });
        }

		/// <summary>
		/// This method is for invoking a JavaScript instance method 
		/// </summary>
		/// <param name="self">The object instance whose method has been declared</param>
		/// <param name="arguments">The arguments passed to the method</param>
		public object ExecuteInstanceMethod(object self, params object[] arguments)
		{
            object returnValue = null;
            string message;
            IContext context;

			// The argument count must match the declared arguments exactly.
			if (arguments.Length != _expression.FunctionArguments.Count) 
			{
				message = string.Format("Method {0} called with illegal number of arguments", _name);
                LogUtility.Error(message, this, LogEventTypes.OtherEvent);
				throw new System.ApplicationException(message);
			}
			
			// When the method belongs to a class in a library, that library's using namespaces go
			// into the context; otherwise the parameterless context is used.
			IEnumerable<string> usingNamespaces = this.Class != null && this.Class.Library != null ? this.Class.Library.UsingNamespaces : null;
			if (usingNamespaces != null)
			{
				context = new JavaScriptExecutionContext(this.Class.Library.UsingNamespaces);
			}
			else
			{
				context = new JavaScriptExecutionContext();
			}
			context.BindVariable("this", self);
			for (int i = 0; i < arguments.Length; i++) 
			{
				// Arguments are bound by position to the declared argument names, after "this".
				context.BindVariable(_expression.FunctionArguments[i].Name, arguments[i]);
			}

            // A body element takes precedence over the function expression, and with neither one,
            // null is returned.
            if(_bodyElement != null)
            {
                returnValue = _bodyElement.Evaluate(context, null);
            }
            else if(_expression != null)
            {
                returnValue = _expression.Evaluate(arguments, context);
            }
            return returnValue;
		}


		/// <summary>
		/// This value wraps the execution of an instance method in a delegate 
		/// for invocation by CLR or Execution Engine 
		/// </summary>
		internal DynamicClassMethod InstanceMethodBody
		{
			// Each read creates a new delegate bound to this Method instance.
			get { return new DynamicClassMethod(ExecuteInstanceMethod); }
		}
		public Class Class { get; internal set; }
	}
}
