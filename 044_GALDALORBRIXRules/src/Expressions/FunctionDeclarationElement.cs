/*
 * Builds a function signature from a parsed declaration token during construction. The name is the
 * literal text of the first child token. The arguments are the Vardec records of the
 * VarDeclarationElements found beneath this element, kept in the order they are found. Any
 * parameter declared without an attribute is given In.
 */
using System;
using System.Collections.Generic;

using System.Reflection;

using com.calitha.goldparser;


namespace GALDALOR.BRIX.Rules.Expressions
{
    public class FunctionDeclarationElement : Element
    {
        private string _functionName;
        private List<Vardec> _argumentList;

        public FunctionDeclarationElement(Token token)
            : base(token)
        {
            _argumentList = new List<Vardec>();
            _ParseFunctionDeclaration();
        }

        public string Name { get { return _functionName; } }
        public IList<Vardec> Arguments { get { return _argumentList; } }

        private void _ParseFunctionDeclaration()
        {
            List<Element> foundElements = new List<Element>();
            Predicate<Element> condition = delegate(Element e) { return e is VarDeclarationElement; };

            NonterminalToken tok = Token as NonterminalToken;
            Element functionName = tok.Tokens[0].UserObject as Element;
            // Child 0 must already hold an Element in its UserObject, so child elements have to
            // exist before this constructor runs.
            _functionName = functionName.ComputeLiteralValue(null);

            // When FindElements reports no match, the loop is skipped and Arguments stays an empty
            // list.
            if (FindElements(foundElements, condition, true))
            {
                Vardec v;

                // Capture attributes for each vardef element in the order in which they were declared.
                foreach (VarDeclarationElement elem in foundElements)
                {
                    v = elem.Vardec;
                    if (v.Attributes == ParameterAttributes.None)
                        v.Attributes = ParameterAttributes.In;

                    _argumentList.Add(v);
                }
            }
        }

  

    } // End of class FunctionDeclarationElement
}
