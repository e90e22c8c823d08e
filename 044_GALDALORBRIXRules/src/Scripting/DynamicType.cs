/*
 * Adapts an IDynamicType, a type supplied by a type system rather than by a CLR Type, to the
 * ScriptType members used while scripts are evaluated. Creating instances, invoking static methods
 * and reading or writing properties are all forwarded to the wrapped object. Before a call, an
 * argument list is first evaluated against the context into a plain object array.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.CodeGen;


namespace GALDALOR.BRIX.Rules.Scripting
{
    /// <summary>
    /// The .NET type system type
    /// </summary>
    public class DynamicType : ScriptType 
    {

        internal DynamicType(IDynamicType type)
        {
            Type = type;
        }


        public IDynamicType Type
        {
            get;
            internal set;
        }

        public override object CreateInstance(IContext context, ArgumentListElement arglistElement, Element invokingElement)
        {
            // A missing argument list leaves the list empty, so the wrapped type's CreateInstance
            // receives a zero-length array rather than null.
            ArgumentList al = new ArgumentList();
            if (arglistElement != null)
                arglistElement.Evaluate(context, al);

            object[] args = al.ArgumentValues.ToArray(); 
            object t = Type.CreateInstance(args);
            return t;
        }

        /// <summary>
        /// Delegates to the main overload with no argument list, which means a call with zero
        /// arguments.
        /// </summary>
        public override object CreateInstance(IContext context, Element invokingElement)
        {
            return CreateInstance(context, null, invokingElement);
        }

        /// <summary>
        /// Reports the same interface type for every dynamic type, so Name or TypeSystemType must
        /// be used to tell two of them apart.
        /// </summary>
        public override Type TypeOfType
        {
            get { return typeof(IDynamicType); }
        }

        /// <summary>
        /// Exposes the wrapped IDynamicType object itself.
        /// </summary>
        public override object TypeSystemType
        {
            get { return Type; }
        }

        public override string Name
        {
            get { return Type.Name; }
        }

        public override object InvokeStaticMethod(string memberName, IContext context, ArgumentListElement arglistElement)
        {
            ArgumentList al = new ArgumentList();
            if (arglistElement != null)
                arglistElement.Evaluate(context, al);
            // Arguments are evaluated in the given context and passed on as a plain object array.
            return Type.InvokeMethod(memberName, al.ArgumentValues.ToArray());
        }

        public override bool HasProperty(string propName)
        {
            return Type.HasProperty(propName);
        }

        public override object GetPropertyValue(string propName)
        {
            return Type.GetProperty(propName);
        }

        public override void SetPropertyValue(string propName, object propValue, IContext context)
        {
            // The context is not used; the name and value are passed through unchanged.
            Type.SetProperty(propName, propValue);
        }

        /// <summary>
        /// A dynamic type has no CLR members, so nothing of it can be compiled: the members below
        /// report that no code was emitted.
        /// </summary>
        public override MemberInfo[] GetPropertyOrFieldInfo(string name, IScope scope, BindingFlags flags)
        {
            return new MemberInfo[0];
        }

        public override bool CompileInvokeProperty(string name, MemberExpression expression, IScope scope, IEmitter emitter)
        {
            return false;
        }

        public override bool CompileGetStaticProperty(string name, MemberExpression expression, IScope scope, IEmitter emitter)
        {
            return false;
        }

        public override void CompileInvokeStaticMethod(string memberName, Element memberElement, ArgumentListElement arglistElement, IScope scope, IEmitter emitter)
        {
            throw new NotSupportedException("Static methods of the dynamic type " + Type.Name + " cannot be compiled");
        }
    }



}
