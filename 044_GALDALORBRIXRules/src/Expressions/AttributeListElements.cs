using System;
using System.Collections.Generic;
using com.calitha.goldparser;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// The grammar node for the attribute list. It keeps no state, because the header finds the
    /// attributes by searching the element tree.
    /// </summary>
    public class AttributeList : Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeList"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        internal AttributeList(NonterminalToken token) : base(token)
        {
            // <Attribute List> ::= <Rulebase Attribute>+ Comma
        }

    }

    /// <summary>
    /// A single name and value pair from a rule header. Lookups by name compare the name exactly,
    /// so case matters.
    /// </summary>
    public class RulebaseAttribute : Element
    {
        /// <summary>
        /// The _attribute name
        /// </summary>
        private string _attributeName;
        /// <summary>
        /// The _attribute value
        /// </summary>
        private string _attributeValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="RulebaseAttribute"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        internal RulebaseAttribute(NonterminalToken token, string name, string value)
            : base(token)
        {
            _attributeName = name;
            _attributeValue = value;
        }

        /// <summary>
        /// Gets the name of the attribute.
        /// </summary>
        /// <value>
        /// The name of the attribute.
        /// </value>
        public string AttributeName
        {
            get { return _attributeName; }
        }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <value>
        /// The attribute value.
        /// </value>
        public string AttributeValue
        {
            get { return _attributeValue; }
        }
    }

    /// <summary>
    /// Records the namespace named by a using statement, as passed in by the caller.
    /// </summary>
    public class UsingStatementElement : Element
    {
        /// <summary>
        /// The _using namespace
        /// </summary>
        private string _usingNamespace;

        /// <summary>
        /// Initializes a new instance of the <see cref="UsingStatementElement"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="usingNamespace">The using namespace.</param>
        internal UsingStatementElement(NonterminalToken token, string usingNamespace) : base(token)
        {
            _usingNamespace = usingNamespace;
        }

        /// <summary>
        /// Gets the using namespace.
        /// </summary>
        /// <value>
        /// The using namespace.
        /// </value>
        public string UsingNamespace
        {
            get { return _usingNamespace; }
        }

    }

    /// <summary>
    /// Keeps the first child as the base type list element. If that child is not an Element, the
    /// field is null.
    /// </summary>
    public class BaseTypeList : Element
    {
        /// <summary>
        /// The _base type list element
        /// </summary>
        private Element _baseTypeListElement;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTypeList"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        internal BaseTypeList(NonterminalToken token)
            : base(token)
        {
            _baseTypeListElement = token.Tokens[0].UserObject as Element;
        }
    }
}
