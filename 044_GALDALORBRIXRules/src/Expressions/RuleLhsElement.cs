using System.Linq;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Left side of a rule: either a function head with typed arguments or a plain identifier list,
    /// turned into a named consequent.
    /// </summary>
    public class RuleLhsElement : Element
    {
        /// <summary>
        /// The _consequent
        /// </summary>
        private NamedConsequent _consequent;
        /// <summary>
        /// The _function declaration element
        /// </summary>
        private FunctionDeclarationElement _functionDeclarationElement;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleLhsElement"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        internal RuleLhsElement(NonterminalToken token) : base(token)
        {
            switch (token.Rule.Id)
            {
                case 39: // <Rule Lhs> ::= <func declaration element>
                    _functionDeclarationElement = token.Tokens[0].UserObject as FunctionDeclarationElement;
                    // This method assigns _consequent itself and also returns it, so the
                    // assignment here is harmless.
                    _consequent = _ComputeConsequentStringFromFunctionDeclaration();
                    break;
                case 40: //<Rule Lhs> ::= <identifer list>
                    var identifer = token.Tokens[0].UserObject as Element;
                    // If the identifier token holds no Element, this throws a
                    // NullReferenceException.
                    _consequent = new NamedConsequent(identifer.Expression);
                    break;
                // For any other production the consequent stays null, and CreateRule then passes
                // null to AddNamedConsequent.
                default :
                    //Nothing to do here
                    break;
            }
        }

        /// <summary>
        /// Gets the consequent portion of the rule being declared.
        /// </summary>
        /// <value>
        /// The consequent.
        /// </value>
        public NamedConsequent Consequent
        {
            get { return _consequent; }
        }

        /// <summary>
        /// Creates the rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        internal void CreateRule(Rule rule)
        {
            rule.AddNamedConsequent(_consequent);
        }

        /// <summary>
        /// Computes the consequent from the function declaration.
        /// </summary>
        /// <returns></returns>
        private NamedConsequent _ComputeConsequentStringFromFunctionDeclaration()
        {
            _consequent = new NamedConsequent(_functionDeclarationElement.Name);
            // Arguments are added in their declared order, so the order of the signature is kept.
            foreach (Vardec vardec in _functionDeclarationElement.Arguments)
            {
                _consequent.AddArg(vardec);
            }
            return _consequent;
        }


    }
}
