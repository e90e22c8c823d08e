/*
 * Declares the abstract contract for a type that scripts can use, with a runtime half and a
 * compile-time half. The runtime members create instances, call static methods and read or write
 * properties by name, given an IContext. The compile-time members take an IScope and emit code
 * through an IEmitter. ScriptOptions is the only implemented member.
 */
using System;
using GALDALOR.BRIX.Rules.ExpressionParsing;
using GALDALOR.BRIX.Rules.Expressions;
using System.Reflection;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules.Scripting {
    public abstract class ScriptType {

        public abstract string Name { get; }
        /// <summary>
        /// Overload that takes a parsed argument list, while the next one has none.
        /// </summary>
        public abstract object CreateInstance(IContext context, ArgumentListElement arglistElement, Element invokingElement);
        public abstract object CreateInstance(IContext context, Element invokingElement);
        public abstract object InvokeStaticMethod(string memberName, IContext context, ArgumentListElement arglistElement);
        public abstract bool HasProperty(string propName);
        public abstract object GetPropertyValue(string propName);
        public abstract void SetPropertyValue(string propName, object propValue, IContext context);

        public abstract Type TypeOfType { get; }

        /// <summary>
        /// Typed as object, unlike TypeOfType, so subclasses choose what type-system value to
        /// return.
        /// </summary>
        public abstract object TypeSystemType { get; }
        public abstract void CompileInvokeStaticMethod(string memberName, Element memberElement, ArgumentListElement arglistElement, IScope scope, IEmitter emitter);
        public abstract MemberInfo[] GetPropertyOrFieldInfo(string name, IScope scope, System.Reflection.BindingFlags flags);

        public abstract bool CompileInvokeProperty(string name, MemberExpression expression, IScope scope, IEmitter emitter);

        public abstract bool CompileGetStaticProperty(string name, MemberExpression expression, IScope scope, IEmitter emitter);

        /// <summary>
        /// Plain auto-property that stays null until a caller sets it.
        /// </summary>
        public JavaScriptExpression.ScriptOptions ScriptOptions { get; set; }
    }
}
