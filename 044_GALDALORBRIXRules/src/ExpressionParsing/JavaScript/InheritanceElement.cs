/*
 * Captures the optional inheritance clause of a class declaration. The grammar rule id decides
 * which child token positions hold the extends and implements targets, and any other rule leaves
 * both null.
 */
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript {
  public class InheritanceElement : Element {
    public InheritanceElement (Token token)
      : base(token) {
      NonterminalToken nt = token as NonterminalToken;
      int ruleNr = nt.Rule.Id;
      switch (ruleNr) {
        case (int)RuleConstants.RULE_CLASSINHERITANCE_EXTENDS: // <opt_inheritance> ::= extends <base_class>
        this.Extends = nt.Tokens[1].UserObject as Element;
        break;
        case (int)RuleConstants.RULE_CLASSINHERITANCE_IMPLEMENTS: // <opt_inheritance> ::= implements <base_class>
        this.Implements = nt.Tokens[1].UserObject as Element;
        break;
        case (int)RuleConstants.RULE_CLASSINHERITANCE_EXTENDS_IMPLEMENTS: // <opt_inheritance> ::= extends <base_class> implements <base_class>
        this.Extends = nt.Tokens[1].UserObject as Element;
        // In the combined form, index 2 is the implements keyword, so the implements target is
        // read from index 3.
        this.Implements = nt.Tokens[3].UserObject as Element;
        break;
        default:
        this.Extends = this.Implements = null;
        break;
      }
    }

    public Element Extends { get; private set; }

    public Element Implements { get; private set; }
  }
}
