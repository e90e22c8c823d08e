// Stand-in for the Altova XML data-binding runtime (Altova.Xml): typed wrappers over System.Xml nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Altova.Xml
{
    /// <summary>Base of every generated type: wraps one XML node.</summary>
    public class TypeBase
    {
        public XmlNode Node { get; }

        public TypeBase(XmlNode node) { Node = node; }

        /// <summary>The text content of the node.</summary>
        public string Value => Node?.InnerText;

        protected ElementList<T> Elements<T>(string localName, Func<XmlNode, T> create) => new ElementList<T>(Node, localName, create);

        protected AttributeValue Attribute(string localName) => new AttributeValue(Node, localName);

        protected AttributeValue<TValue> Attribute<TValue>(string localName, Func<string, TValue> parse) => new AttributeValue<TValue>(Node, localName, parse);

        protected EnumAttribute<TEnum> EnumAttribute<TEnum>(string localName, Func<string, TEnum> parse) where TEnum : struct
            => new EnumAttribute<TEnum>(Node, localName, parse);
    }

    /// <summary>The child elements of one name under a parent node.</summary>
    public class ElementList<T> : IEnumerable<T>
    {
        private readonly XmlNode _parent;
        private readonly string _localName;
        private readonly Func<XmlNode, T> _create;

        public ElementList(XmlNode parent, string localName, Func<XmlNode, T> create)
        {
            _parent = parent;
            _localName = localName;
            _create = create;
        }

        private IEnumerable<XmlNode> Nodes()
        {
            if (_parent == null) yield break;
            foreach (XmlNode child in _parent.ChildNodes)
                if (child.NodeType == XmlNodeType.Element && child.LocalName == _localName)
                    yield return child;
        }

        public bool Exists => Count > 0;

        public int Count
        {
            get { var n = 0; foreach (var _ in Nodes()) n++; return n; }
        }

        /// <summary>The first element; throws when there is none.</summary>
        public T First
        {
            get
            {
                foreach (var node in Nodes()) return _create(node);
                throw new InvalidOperationException("No element " + _localName + " exists.");
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var node in Nodes()) yield return _create(node);
        }

        /// <summary>Adds a new empty element of this name (in the parent's namespace) at the end and returns it.</summary>
        public T Append()
        {
            var doc = _parent as XmlDocument ?? _parent.OwnerDocument;
            var element = doc.CreateElement(_localName, _parent is XmlDocument ? "" : _parent.NamespaceURI);
            _parent.AppendChild(element);
            return _create(element);
        }

        /// <summary>The element at a zero-based index; throws when there is none.</summary>
        public T At(int index)
        {
            var i = 0;
            foreach (var node in Nodes()) if (i++ == index) return _create(node);
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        /// <summary>The element at a zero-based index, as At.</summary>
        public T this[int index] => At(index);

        /// <summary>Removes the first element of this name.</summary>
        public void Remove()
        {
            foreach (var node in Nodes()) { _parent.RemoveChild(node); return; }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An attribute of a node, read as text or number.</summary>
    public class AttributeValue
    {
        protected readonly XmlNode Owner;
        protected readonly string LocalName;

        public AttributeValue(XmlNode owner, string localName)
        {
            Owner = owner;
            LocalName = localName;
        }

        protected XmlAttribute Find()
        {
            if (Owner?.Attributes == null) return null;
            foreach (XmlAttribute a in Owner.Attributes)
                if (a.LocalName == LocalName) return a;
            return null;
        }

        public bool Exists() => Find() != null;

        public string Value => Find()?.Value;

        /// <summary>Removes the attribute when it is there.</summary>
        public void Remove()
        {
            var a = Find();
            if (a != null) Owner.Attributes.Remove(a);
        }
    }

    /// <summary>An attribute read as a typed value (xs:boolean, xs:double, ...).</summary>
    public class AttributeValue<TValue> : AttributeValue
    {
        private readonly Func<string, TValue> _parse;

        public AttributeValue(XmlNode owner, string localName, Func<string, TValue> parse) : base(owner, localName)
        {
            _parse = parse;
        }

        /// <summary>Setting writes the value to the attribute in XML Schema form, adding the attribute when missing.</summary>
        public new TValue Value
        {
            get => _parse(base.Value);
            set => ((XmlElement)Owner).SetAttribute(LocalName, value is bool b ? XmlConvert.ToString(b) : Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Parsers of XML Schema simple values.</summary>
    public static class XsParse
    {
        public static bool Boolean(string text) => XmlConvert.ToBoolean(text.Trim());

        public static double Double(string text) => XmlConvert.ToDouble(text.Trim());

        public static int Int(string text) => XmlConvert.ToInt32(text.Trim());

        /// <summary>An enumeration value: "e" and the text with every character other than a letter or digit as "_"; Invalid (-1) when unknown.</summary>
        public static TEnum Enum<TEnum>(string text) where TEnum : struct
        {
            if (text != null && System.Enum.TryParse("e" + System.Text.RegularExpressions.Regex.Replace(text, "[^A-Za-z0-9]", "_"), out TEnum value))
                return value;
            return (TEnum)System.Enum.ToObject(typeof(TEnum), -1);
        }
    }

    /// <summary>An attribute whose value is one of an enumeration.</summary>
    public class EnumAttribute<TEnum> : AttributeValue where TEnum : struct
    {
        private readonly Func<string, TEnum> _parse;

        public EnumAttribute(XmlNode owner, string localName, Func<string, TEnum> parse) : base(owner, localName)
        {
            _parse = parse;
        }

        public TEnum EnumerationValue => _parse(Value);
    }

    /// <summary>Enumerator over nodes that generated types wrap.</summary>
    public abstract class EnumeratorBase : IEnumerator
    {
        private readonly IEnumerator _inner;

        protected EnumeratorBase(IEnumerator inner) { _inner = inner; }

        protected object InnerCurrent => _inner.Current;

        public abstract object Current { get; }

        public bool MoveNext() => _inner.MoveNext();

        public void Reset() => _inner.Reset();
    }

    public static class XmlTreeOperations
    {
        public static void SetAttribute(XmlNode node, string name, string namespaceUri, XmlQualifiedName value)
        {
            var element = (XmlElement)node;
            var prefix = element.GetPrefixOfNamespace(value.Namespace);
            var text = string.IsNullOrEmpty(prefix) ? value.Name : prefix + ":" + value.Name;
            var localName = name.Contains(":") ? name.Substring(name.IndexOf(':') + 1) : name;
            element.SetAttribute(localName, namespaceUri, text);
        }
    }
}

namespace Altova.Xml.Meta
{
    /// <summary>Type information of a generated complex type.</summary>
    public class ComplexType
    {
        private readonly object _typeInfo;

        public ComplexType(object typeInfo) { _typeInfo = typeInfo; }
    }
}
