/*
 * Compiles a method whose body is a parsed script element into IL on a dynamic type. Compile
 * builds a method scope under the class scope and derives parameter types and names from the
 * argument list. It then defines a public or protected virtual method and registers it in the
 * class scope under a name mangled from its argument counts. Finally it has the body element emit
 * IL into that method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;


namespace GALDALOR.BRIX.Rules.JavaScript
{
    public class CompiledMethod : Method
    {
        private ArgumentListElement _arglistElement;
        private IScope _scope;

        public CompiledMethod(System.Type type, string name, ArgumentListElement argumentListElement, Element body, IScope scope)
        {
            _scope = scope;
            Name = name;
            ReturnType = type;
            BodyElement = body;
            _arglistElement = argumentListElement;
            IsPublic = false;
        }

        public override void Compile(TypeBuilder typeBuilder, IScope classScope)
        {

            // A new CLR-typed scope chained to the class scope receives this method's parameters;
            // it is local to this call and separate from the _scope field.
            Scope _scope = new Scope(TypeBindingScheme.CLR, classScope, null);
            List<System.Type> paramTypes = new List<System.Type>();

            int numberOfArguments = 0;
            int numberOfOptionalArguments = 0;
            int numberOfOutArguments = 0;
            List<Element> argumentElements = new List<Element>();

            if (_arglistElement != null) 
            {
                _scope.AddNamespaces(_arglistElement.EvaluationScope.UsingNamespaces);
                _arglistElement.GetTypeList(_scope, null, paramTypes);

                numberOfArguments = _arglistElement.NumberOfArguments;

                List<Element> outArguments = new List<Element>();
                _arglistElement.FindElements(outArguments, delegate(Element e) {return (e is ArgumentListElement && ((ArgumentListElement)e).Attributes == ParameterAttributes.Out); }, true);
                numberOfOutArguments = outArguments.Count;

                // Arguments that are not out parameters are counted as optional. For example,
                // three arguments of which one is out give 2 optional and 1 out, the counts
                // MangleName combines with the name.
                numberOfOptionalArguments = numberOfArguments - numberOfOutArguments; 
                _arglistElement.FindElements(argumentElements, delegate(Element e) { return (e is ArgumentListElement); }, true);

                // The reversed list drives both AddParameter here and DefineParameter below, so
                // the scope's parameter order and the IL parameter positions agree.
                argumentElements.Reverse();

                foreach (ArgumentListElement arg in argumentElements)
                {

                    if (arg.Parameter != null)
                    {
                        _scope.AddParameter(arg.Parameter.Variable.VarName, arg.Parameter.TypeName, arg.Parameter.Attributes);
                    }
                }
             }

            System.Type[] types = paramTypes.ToArray();

            // Non-public methods become Family (protected), and every compiled method is virtual.
            MethodAttributes methodAttributes = IsPublic ? MethodAttributes.Public : MethodAttributes.Family;
            methodAttributes |= MethodAttributes.Virtual;
            MethodBuilder methodBuilder = typeBuilder.DefineMethod(Name, methodAttributes, ReturnType, types);
            
            // Parameter positions start at 1 because DefineParameter uses position 0 for the
            // return value.
            int position = 0;
            foreach (ArgumentListElement arg in argumentElements)
            {
                if (arg.Parameter != null)
                {
                    position++;
                    methodBuilder.DefineParameter(position, arg.Parameter.Attributes, arg.Parameter.Variable.VarName);
                }
            }

            string decoratedName = NamedConsequent.MangleName(Name, numberOfOptionalArguments, numberOfOutArguments);

            // Registration comes before the body is compiled, so the mangled name is already in
            // the class scope while the body emits. Only a class scope of the concrete Scope type
            // receives it.
            if (classScope is Scope)
            {
                ((Scope)classScope).SetMethodInfo(decoratedName, methodBuilder, types, _scope.Parameters);
            }
            ILGenerator generator = methodBuilder.GetILGenerator();
            IEmitter emitter = new Emitter(typeBuilder, generator, methodAttributes);


            if (BodyElement != null)
            {
                BodyElement.Compile(_scope, emitter);
            }
            else
            {
                string message = string.Format("Method {0} has no body", Name);
                LogUtility.Error(message);
                throw new System.ApplicationException(message);
            }

        }

        /// <summary>
        /// There is nothing to set here, because this Compile defines no static delegate field,
        /// unlike the base class.
        /// </summary>
        public override void InitializeType(System.Type type)
        {
        }
    }
}
