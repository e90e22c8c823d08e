using System.Collections.Generic;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Predicates are conditions of atomic expression and form the basis for premise logic
    /// </summary>
    public interface IPredicate
    {
        List<IPredicate> ChildPredicates { get; }

        void WriteXML(System.Xml.XmlWriter writer);

        /// <summary>
        /// Passed by ref so that nested predicates can append their text to the same string.
        /// </summary>
        void FullText(ref string premiseText);

        string PredicateText { get; }

        void ToScript(ScriptBuilder scriptBuilder, ExpressionType scriptSyntax);

        string Comment { get; set; }
   
        string WriteNode { get; }
        
        /// <summary>
        /// Checks the predicate against the rule it belongs to.
        /// </summary>
        bool Validate(Rule rule);
    }

    /// <summary>
    /// Interface for "compilable" predicates
    /// </summary>
    interface IPredicateCompiler
    {
        /// <summary>
        /// Emits code for the predicate within the given scope.
        /// </summary>
        void Compile(IScope scope, IEmitter emitter);
    }
}
