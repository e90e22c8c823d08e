using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.Brix.Rules.Production;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Builds one rule from a parsed rule production. Header, left side and right side may each be
    /// null if the child token carried some other object, and CreateRule skips whichever is
    /// missing.
    /// </summary>
    public class RuleElement : Element
    {
        private RuleHeaderElement _header;
        private RuleLhsElement _lhs;
        private RuleRhsElement _rhs;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleElement"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        internal RuleElement(NonterminalToken token) : base(token)
        {
            switch (token.Rule.Id)
            {
                // Without a header there is no name or priority, so CreateRule falls back to a
                // numbered name and leaves the priority untouched.
                case 32: //<Rule> ::= <Rule Lhs> '=' <Rule Rhs>
                    _lhs = token.Tokens[0].UserObject as RuleLhsElement;
                    _rhs = token.Tokens[2].UserObject as RuleRhsElement;
                    break;

                case 33: //<Rule> ::= <Rule Header> <Rule Lhs> '=' <Rule Rhs>
                    _header = token.Tokens[0].UserObject as RuleHeaderElement;
                    _lhs = token.Tokens[1].UserObject as RuleLhsElement;
                    _rhs = token.Tokens[3].UserObject as RuleRhsElement;
                    break;    
            }
        }

        /// <summary>
        /// Creates the rule.
        /// </summary>
        /// <returns></returns>
        internal Rule CreateRule()
        {
            //Create a rule
            string ruleName = (_header != null && !string.IsNullOrEmpty(_header.RuleName) ? _header.RuleName : string.Format("Rule_{0}", _ruleNo++));
            // The counter is static and shared by every instance, so numbers keep rising across
            // parses for the life of the process, for example Rule_1, then Rule_2.
            Rule rule = new Rule(ruleName);
            //Load rule header
            if (_header != null)
            {
                _header.CreateRule(rule);
            }
            //Load the consequent parent
            if (_lhs != null)
            {
                // The left side is loaded before the right side, so the consequent is registered
                // before the premise and actions are attached.
                _lhs.CreateRule(rule);
            }
            //Load the premise
            if (_rhs != null)
            {
                _rhs.CreateRule(rule);
            }

            // Runs last because the consequent only exists after the left side has been loaded.
            // Without a header the consequent keeps whatever public flag it had.
            if (_header != null && rule.Consequent != null)
            {
                rule.Consequent.IsPublic = _header.IsPublic;
            }

            return rule;
        }
        /// <summary>
        /// The _rule no
        /// </summary>
        private static int _ruleNo = 1;
    }

}
