using System;
using System.Linq;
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

        /// <summary>
        /// Evaluates the optional argument list into plain values and passes them, in order, to the
        /// dynamic type's constructor. A null argument list element yields an empty argument array.
        /// </summary>
        public override object CreateInstance(IContext context, ArgumentListElement arglistElement, Element invokingElement)
        {
            ArgumentList al = new ArgumentList();
            if (arglistElement != null)
                arglistElement.Evaluate(context, al);

            object[] args = al.ArgumentValues.ToArray(); 
            object t = Type.CreateInstance(args);
            return t;
        }

        public override object CreateInstance(IContext context, Element invokingElement)
        {
            // Parameterless creation goes through the same path with a null argument list, so it
            // always passes zero arguments.
            return CreateInstance(context, null, invokingElement);
        }

        public override Type TypeOfType
        {
            // Reports the interface type, not the concrete runtime type, because instances come
            // from the type system.
            get { return typeof(IDynamicType); }
        }

        public override object TypeSystemType
        {
            get { return Type; }
        }
    }



}
