/*
 * Flattens a comma-separated type list token, nested to the right, into a flat list of elements in
 * source order; the parsing happens during construction.
 */
using System.Collections.Generic;

using com.calitha.goldparser;


namespace GALDALOR.BRIX.Rules.Expressions
{
    public class TypelistElement : Element
    {
        private List<Element> _typelist;

        public TypelistElement(Token token)
            : base(token)
        {
            _typelist = new List<Element>();
            _ParseTypelist(token as NonterminalToken);
        }

        public List<Element> Typelist { get { return _typelist; } }

        private void _ParseTypelist(NonterminalToken token)
        {
            Element listItem = null;
            NonterminalToken nextToken = null;

            // Rule 19 ends the list and rule 20 continues with child 2. Any other rule id leaves
            // both locals null, so nothing is added and the recursion stops without an error.
            switch (token.Rule.Id)
            {
                case 19: // <Typelist> ::= SymbolicValue
                    listItem = token.Tokens[0].UserObject as Element;
                    break;
                case 20: // <Typelist> ::= SymbolicValue ',' <Typelist>
                    listItem = token.Tokens[0].UserObject as Element;
                    nextToken = token.Tokens[2] as NonterminalToken;
                    break;
            }

            if (listItem != null)
            {
                // Each item is added before the recursion, which keeps left-to-right order; a
                // child whose UserObject is not an Element is skipped.
                _typelist.Add(listItem);
            }

            if (nextToken != null)
            {
                _ParseTypelist(nextToken);
            }
        } // End of _ParseTypelist
    } // End of class TypelistElement

}
