/*
 * Creates an object for a new-expression node, whose children at positions 1 and 2 are the type
 * name and the argument group. Evaluate resolves the type and evaluates the arguments, then picks
 * a constructor from their run-time types. It reports the new instance to any context that
 * implements IContextCallback. Compile instead picks the constructor from the arguments' static
 * types, emits the argument code and newobj, and updates the emitter's stack count. BuildCode,
 * EvaluateLiteral and ToScript render the expression back as text.
 */
using System;
using System.Collections.Generic;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Text;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules;

namespace GALDALOR.BRIX.Rules.Expressions
{
    public class NewInstanceElement : Element
    {
        /// <summary>
        /// The scope given here is used at run time when not null. With null, Evaluate builds a new
        /// scope from the context's using namespaces on each call.
        /// </summary>
        public NewInstanceElement(NonterminalToken token,
                                  IScope scope)
            :
            base(token)
        {
            _scope = scope;
            // Reading the argument list here also sets _nArgs.
            _arglist = _GetArglist();
            var typeName = token.Tokens[1];
            _typeNameElement = typeName.UserObject as Element;
            _typeName = _typeNameElement.ComputeLiteralValue(null);
        }

        public NewInstanceElement(NonterminalToken token)
            : this(token, null)
        {
        }

        public override object Evaluate(IContext context, object input)
        {
            var instance = (object)null;
            var scope = _scope;
            if (scope == null)
                scope = (context.UsingNamespaces != null &&
                         context.UsingNamespaces.Count > 0) ?
                    new Scope(TypeBindingScheme.CLR, null,
                              context.UsingNamespaces) :
                              new Scope();
            var targetType = this._GetTargetType(scope);
            if (targetType == null)
            {
                string exprTxt = this.ComputeLiteralValue(null);
                throw new ApplicationException(
                    "Unable to determine the target type of the expression " +
                    exprTxt);
            }
            object[] args = null;
            var arglist = _GetArglist();
            var actualArgsType = new List<Type>();
            if (arglist != null)
            {
                // Arguments are evaluated at run time and their runtime types select the
                // constructor; a null argument matches any reference-type parameter.
                var actualArgs = arglist.Evaluate(context, null) as List<object>;
                if (actualArgs != null)
                {
                    args = actualArgs.ToArray();
                    foreach (var anArg in actualArgs)
                        actualArgsType.Add(anArg == null ? null : anArg.GetType());
                }
            }
            // With no argument group, or a list that does not evaluate to a List<object>, the
            // parameterless constructor is sought.
            if (args == null)
                args = new object[0];
            var actualArgsTypeList = actualArgsType.ToArray();
            // An exact-type lookup cannot match the unknown type of a null argument, so any null
            // switches the search to _FindConstructor. For example, new Foo("a", null) can then
            // bind to Foo(string, object).
            var targetConstructorInfo = actualArgsType.Contains(null) ?
                _FindConstructor(targetType, actualArgsTypeList) :
                targetType.GetConstructor(actualArgsTypeList);
            if (targetConstructorInfo == null)
            {
                string exprTxt = this.ComputeLiteralValue(null);
                throw new ApplicationException(
                    "Unable to find the constructor of the expression " +
                    exprTxt);
            }
            // Reflection wraps any exception the constructor throws in a
            // TargetInvocationException.
            instance = targetConstructorInfo.Invoke(args);
            var contextCallback = context as IContextCallback;
            // The callback runs only after construction succeeds, and only when the context
            // implements IContextCallback and has a handler set.
            if (contextCallback != null && contextCallback.OnNewInstanceCreated != null)
                contextCallback.OnNewInstanceCreated(instance);
            return instance;
        }

        public override void Compile(IScope scope,
                                     IEmitter emitter)
        {
            var targetType = this._GetTargetType(scope);
            if (targetType == null)
            {
                string exprTxt = this.ComputeLiteralValue(null);
                throw new ApplicationException(
                    "Unable to determine the target type of the expression " +
                    exprTxt);
            }
            Type[] argumentTypes;
            // Static argument types are used here, so a constructor must match the compile-time
            // types of the arguments rather than the run-time types of their values.
            var targetConstructor =
                this._GetConstructorInfo(scope, targetType,
                                          out argumentTypes);
            if (targetConstructor == null)
            {
                string exprTxt = this.ComputeLiteralValue(null);
                throw new ApplicationException(
                    "Unable to find the constructor of the expression " +
                    exprTxt);
            }
            var theArgList = _GetArglist();
            if (theArgList != null)
            {
                var theParameters = targetConstructor.GetParameters();
                var nParameters = theParameters.GetLength(0);
                // Parameter info goes to the argument list only when the constructor takes
                // parameters, and it is set before the arguments are compiled.
                if (nParameters > 0)
                    theArgList.SetParameterInfo(nParameters - 1,
                                                theParameters,
                                                argumentTypes);
                theArgList.Compile(scope, emitter);
            }
            emitter.ILGenerator.Emit(System.Reflection.Emit.OpCodes.Newobj,
                                     targetConstructor);
            var nParams = 0;
            var nMethodParams = targetConstructor.GetParameters().GetLength(0);
            // newobj consumes the n pushed arguments and leaves one object, so the net stack
            // change is 1 - n. No arguments push 1, one argument changes nothing, and three
            // arguments pop 2.
            nParams = -nMethodParams + 1;
            if (nParams > 0)
                emitter.Push(nParams);
            else if (nParams < 0)
                emitter.Pop(-(nParams));
        }


        public override void BuildCode(IScope scope, IEmitter emitter,
                                       StringBuilder codeBuilder)
        {
            // The type name is written as it appears in the source, without the alias mapping used
            // for binding.
            codeBuilder.Append(string.Format(" new {0}(", _typeName));
            if (_arglist != null)
                _arglist.BuildCode(scope, emitter, codeBuilder);
            codeBuilder.Append(")");
        }

        public override System.Type ComputeType(IScope scope, Type inputType)
        {
            var targetType = this._GetTargetType(scope);
            return targetType;
        }

        
        /// <summary>
        /// Renders "new " followed by the literal text of the type name child and of the argument
        /// group child. Both children must be nonterminals carrying element user objects.
        /// </summary>
        internal override void EvaluateLiteral(IContext context,
                                               ref StringBuilder input)
        {
            input.Append("new ");
            var theToken = (this.Token as NonterminalToken);
            var typeId = theToken.Tokens[1] as NonterminalToken;
            var args = theToken.Tokens[2] as NonterminalToken;
            var typeName = typeId.UserObject as Element;
            var argList = args.UserObject as Element;
            typeName.EvaluateLiteral(context, ref input);
            argList.EvaluateLiteral(context, ref input);
        }

        public override void ToScript(ScriptBuilder scriptBuilder)
        {
            scriptBuilder.Append("new ");
            var typeName = GetSubElement(1);
            var argList = GetSubElement(2);
            typeName.ToScript(scriptBuilder);
            argList.ToScript(scriptBuilder);

        }

        /// <summary>
        /// Maps the aliases string, String, int, bool and boolean to CLR names, tries the scope,
        /// and then searches every assembly loaded in the current AppDomain. Assembly.GetType needs
        /// a namespace-qualified name, so a short name resolves only through the scope. The first
        /// assembly that returns a type wins.
        /// </summary>
        private Type _GetTargetType(IScope scope)
        {
            string typeName;
            switch (_typeName)
            {
                case "string":
                case "String":
                    typeName = "System.String";
                    break;
                case "int":
                    typeName = "System.Int32";
                    break;
                case "bool":
                case "boolean":
                    typeName = "System.Boolean";
                    break;
                default:
                    typeName = _typeName;
                    break;
            }
            var targetType = Scope.TryBindType(scope, typeName);
            if (targetType == null)
            {
                var domain = AppDomain.CurrentDomain;
                var assemblies = domain.GetAssemblies();
                foreach (var assembly in assemblies)
                {
                    targetType = assembly.GetType(typeName);
                    if (targetType != null)
                        break;
                }
            }
            return targetType;
        }

        /// <summary>
        /// An argument group with fewer than three child tokens yields null, which callers treat as
        /// having no arguments. Otherwise the middle child holds the ArglistElement.
        /// </summary>
        private ArglistElement _GetArglist()
        {
            var theToken = Token as NonterminalToken;
            ArglistElement arglist = null;
            var theArgs = theToken.Tokens[2] as NonterminalToken;
            if (theArgs.Tokens.GetLength(0) >= 3)
            {
                arglist = theArgs.Tokens[1].UserObject as ArglistElement;
                this._nArgs = arglist.NumberOfElements;
            }
            return arglist;
        }

        /// <summary>
        /// Collects each argument's static type through GetTypeList and returns those types through
        /// argumentTypes even when no constructor matches.
        /// </summary>
        private System.Reflection.ConstructorInfo
                _GetConstructorInfo(IScope scope,
                                    Type targetType,
                                    out Type[] argumentTypes)
        {
            var theToken = Token as NonterminalToken;
            var arglist = _GetArglist();
            var argumentTypesList = new List<Type>();
            Type[] callArgumentTypes;
            if (arglist != null)
            {
                arglist.GetTypeList(scope, null, argumentTypesList);
                callArgumentTypes = argumentTypesList.ToArray();
            }
            else
                callArgumentTypes = new Type[0];
            var constructorInfo = targetType.GetConstructor(callArgumentTypes);
            argumentTypes = callArgumentTypes;
            return constructorInfo;
        }


        /// <summary>
        /// Scans the public instance constructors for the first one with the same parameter count
        /// whose parameters each accept the matching argument type. A null entry accepts any
        /// reference type or Nullable&lt;T&gt;. Example: types (string, null) match (string,
        /// object) and (string, int?) but not (string, int).
        /// </summary>
        private static System.Reflection.ConstructorInfo
                _FindConstructor(Type targetType, Type[] argTypes)
        {
            foreach (var ctor in targetType.GetConstructors())
            {
                var parameters = ctor.GetParameters();
                if (parameters.Length != argTypes.Length)
                    continue;
                var matches = true;
                for (var i = 0; i < parameters.Length && matches; i++)
                {
                    var pType = parameters[i].ParameterType;
                    matches = argTypes[i] == null ?
                        (!pType.IsValueType || Nullable.GetUnderlyingType(pType) != null) :
                        pType.IsAssignableFrom(argTypes[i]);
                }
                if (matches)
                    return ctor;
            }
            return null;
        }


        /// <summary>
        /// Holds the argument count taken from the list when one is present.
        /// </summary>
        private int _nArgs;
        private Element _typeNameElement;
        private ArglistElement _arglist;
        /// <summary>
        /// The literal text of the type name child, before any alias mapping.
        /// </summary>
        private string _typeName = "";
        private IScope _scope;
    }
}
