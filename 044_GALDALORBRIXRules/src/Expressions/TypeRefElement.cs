/*
 * Decodes a type reference from its grammar token into plain names and flags at construction time.
 * _ParseType picks the plain or array form by rule id. _ParseSymbolicValue splits off the generic
 * name and fills the generic argument list through the recursive _ParseGenericArgList, and
 * _ParseArrayDimElement counts the array dimensions. Any rule id that is not handled raises
 * NotImplementedException, and each child token read must already carry its element in UserObject.
 */
using System;
using System.Collections.Generic;

using com.calitha.goldparser;


namespace GALDALOR.BRIX.Rules.Expressions
{
    public class TypeRefElement : Element
    {
        bool _isGeneric;
        bool _isArray;
        int _rank;
        string _elementTypeName = "";
        string _genericTypeName = "";
        string _typeName = "";
        List<TypeRefElement> _genericArgList;

        public TypeRefElement(Token token)
            : base(token)
        {
            _ParseType();
        }

        private void _ParseType()
        {
            NonterminalToken tok = Token as NonterminalToken;
            Element elem = null;
            _genericArgList = new List<TypeRefElement>();

            // Only rules 90 and 91 are accepted, and both read the SymbolicValue element from
            // child 0.
            switch (tok.Rule.Id)
            {
                case 90: // <TypeRef> ::= SymbolicValue
                    elem = tok.Tokens[0].UserObject as Element;
                    _ParseSymbolicValue(elem, _genericArgList, out _isGeneric, out _typeName, out _genericTypeName);
                    break;
                case 91: // <TypeRef> ::= SymbolicValue <ArrayDimList>
                    _isArray = true;
                    elem = tok.Tokens[0].UserObject as Element;
                    _ParseSymbolicValue(elem, _genericArgList, out _isGeneric, out _elementTypeName, out _genericTypeName);
                    // For an array, _typeName holds the literal text of the whole reference, while
                    // _elementTypeName holds only the symbolic value's text.
                    _typeName = ComputeLiteralValue(null);
                    Element arrayDimElem = tok.Tokens[1].UserObject as Element;
                    _rank = _ParseArrayDimElement(arrayDimElem);
                    break;
                default:
                    throw new NotImplementedException("Parser error: Unexpected token");
            }

            return;
        }

        private static int _ParseArrayDimElement(Element arrayDimElement)
        {
            int rank = 0;
            NonterminalToken tok = arrayDimElement.Token as NonterminalToken;
            switch (tok.Rule.Id)
            {
                case 92: // <ArrayDimList> ::= <ArrayDim>
                    rank = 1;
                    break;
                case 93: // <ArrayDimList> ::= <ArrayDimList> <ArrayDim>
                    NonterminalToken listItem = tok.Tokens[1] as NonterminalToken;
                    // Rank starts at 1, and each comma-list node walked adds one. If child 1
                    // matches rule 94, the result is 2; a rule 95 node wrapping a rule 94 node
                    // gives 3. If child 1 is not a NonterminalToken, the loop never runs and the
                    // rank stays 1.
                    rank = 1;
                    while (listItem != null)
                    {
                        switch (listItem.Rule.Id)
                        {
                            case 94: // <CommaList> ::= ','
                                listItem = null;
                                break;
                            case 95: // <CommaList> ::= <CommaList> ','
                                listItem = listItem.Tokens[0] as NonterminalToken;
                                break;
                            default:
                                throw new NotImplementedException("Parser error: Unexpected token");
                        }
                        rank++;
                    }
                    break;
                default:
                    throw new NotImplementedException("Parser error: Unexpected token");
            }

            return rank;

        } // End of _ParseArrayDimElement


        private static void _ParseSymbolicValue(Element symbolicValueElement, 
            List<TypeRefElement> genericArgList, 
            out bool isGeneric, out string typeName, out string genericTypeName)
        {
            NonterminalToken tok = symbolicValueElement.Token as NonterminalToken;
            // typeName is the symbolic value's literal text in every case. genericTypeName holds
            // the name part only for the generic rules and is empty otherwise.
            typeName = symbolicValueElement.ComputeLiteralValue(null);

            switch (tok.Rule.Id)
            {
                case 113: // <SymbolicValue> ::= ID
                    isGeneric = false;
                    genericTypeName = "";
                    break;

                case 114: // <SymbolicValue> ::= ID '.' SymbolicValue
                    isGeneric = false;
                    genericTypeName = "";
                    break;

                case 115: // <SymbolicValue> ::= ID <GenericArgList>
                    isGeneric = true;
                    Element id1 = tok.Tokens[0].UserObject as Element;
                    genericTypeName = id1.ComputeLiteralValue(null);
                    NonterminalToken genericArgListToken1 = tok.Tokens[1] as NonterminalToken;
                    // The argument list is read from child 1 of the GenericArgList node, not from
                    // the node itself.
                    _ParseGenericArgList(genericArgListToken1.Tokens[1] as NonterminalToken, genericArgList);
                    break;

                case 116: //  <SymbolicValue> ::= ID '.' SymbolicValue <GenericArgList>
                    isGeneric = true;
                    Element id2 = tok.Tokens[0].UserObject as Element;
                    Element symbolicValue2 = tok.Tokens[2].UserObject as Element;
                    // For rule 116, the generic name joins the leading ID and the nested symbolic
                    // value with a dot, so an ID of A and a value of B give "A.B".
                    genericTypeName = String.Format("{0}.{1}",
                        id2.ComputeLiteralValue(null), symbolicValue2.ComputeLiteralValue(null));
                    NonterminalToken genericArgListToken2 = tok.Tokens[3] as NonterminalToken;
                    _ParseGenericArgList(genericArgListToken2.Tokens[1] as NonterminalToken, genericArgList);
                    break;
                default:
                    throw new NotImplementedException("Parser error: Unexpected token");
            }

        } // End of _ParseSymbolicValue

        private static void _ParseGenericArgList(NonterminalToken genericArgListToken, List<TypeRefElement> genericArgList)
        {
            TypeRefElement arg = null;
            switch (genericArgListToken.Rule.Id)
            {
                case 118: // <GenericArgList> ::= SymbolicValue
                    // The as-cast adds null to the list when the child's UserObject is not a
                    // TypeRefElement.
                    arg = genericArgListToken.Tokens[0].UserObject as TypeRefElement;
                    genericArgList.Add(arg);
                    break;

                case 119: // <GenericArgList> ::= SymbolicValue ',' <GenericArgList>
                    arg = genericArgListToken.Tokens[0].UserObject as TypeRefElement;
                    genericArgList.Add(arg);
                    NonterminalToken rest = genericArgListToken.Tokens[2] as NonterminalToken;
                    // Each argument is added before recursing into the rest of the list, so the
                    // arguments X, Y, Z end up in that order.
                    _ParseGenericArgList(rest, genericArgList);
                    break;
                default:
                    throw new NotImplementedException("Parser error: Unexpected token");
            }


        } // End of _ParseGenericArgList




        /// <summary>
        /// TypeName recomputes the token's literal text on every call rather than returning
        /// _typeName.
        /// </summary>
        public string TypeName { get { return this.ComputeLiteralValue(null); } }
        public bool IsGenericType { get { return _isGeneric; } }
        public bool IsArrayType { get { return _isArray; } }
        public string ElementTypeName { get { return _elementTypeName; } }
        public string GenericTypeName { get { return _genericTypeName; } }
        public List<TypeRefElement> GenericArgList { get { return _genericArgList; } }

    } // End of class TypeRefElement
}
