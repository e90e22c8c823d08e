/*
 * Wraps one reflected method, property, field or type together with its SymbolType and derives
 * display text for it. ShortDescription builds a signature or kind line directly from reflection.
 * DocElement and Details both call _RetrieveDetails, which fetches the member's XML doc comment
 * through XmlDocCommentReaderCache and fills both backing fields in one pass. Each value stays in
 * its field once found, so later reads skip the work; when nothing is found the field stays unset
 * and the next read repeats the lookup.
 */
using System;
using System.Reflection;
using System.Xml.Linq;
using Jolt;
using System.Text;

namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    internal class BindingInfo : IBindingInfo
    {
        /// <summary>
        /// Backing fields are filled on first read; null (or empty for the strings) means not yet
        /// computed or nothing found.
        /// </summary>
        private string _shortDescription;
        private string _details;
        private XElement _docElement;

        internal BindingInfo(object bindingTarget, SymbolType symbolType)
        {
            Type = symbolType;
            Binding = bindingTarget;
        }

        public SymbolType Type { get; private set; }

        public object Binding { get; private set; }

        public XElement DocElement
        {
            get
            {
                if (_docElement != null)
                    return _docElement;

                this._RetrieveDetails();

                return _docElement;
            }
            set { _docElement = value; }
        }

        public string ShortDescription
        {
            get
            {
                // An empty string counts as not cached, so assigning an empty string through the
                // setter forces regeneration on the next read.
                if (!String.IsNullOrEmpty(_shortDescription))
                    return _shortDescription;

                var sb = new StringBuilder();
                if (Binding is MethodInfo)
                {
                    var mi = Binding as MethodInfo;

                    // Builds a signature from short type names: a method taking int a and string s
                    // and returning bool yields "(a : Int32, s : String) : Boolean" followed by a
                    // newline.
                    sb.Append("(");
                    var n = 0;
                    var pars = mi.GetParameters();
                    foreach (var par in pars)
                    {
                        if (n > 0)
                            sb.Append(", ");

                        sb.Append(par.Name);
                        sb.Append(" : ");
                        sb.Append(par.ParameterType.Name);
                        n++;
                    }
                    sb.Append(") : ");
                    sb.Append(mi.ReturnType.Name);
                    sb.Append(Environment.NewLine);

                    _shortDescription = sb.ToString();
                }
                else if (Binding is PropertyInfo)
                {
                    var pi = Binding as PropertyInfo;
                    _shortDescription = String.Format("Property of type {0}", pi.PropertyType.Name);
                }
                else if (Binding is FieldInfo)
                {
                    var fi = Binding as FieldInfo;
                    _shortDescription = String.Format("Field of type {0}", fi.FieldType.Name);
                }
                else if (Binding is Type)
                {
                    var t = Binding as Type;
                    _shortDescription = t.IsValueType ? ".NET Value type" : ".NET Class";
                }
                // For a Binding of any other kind nothing is assigned, so this returns null and
                // the type checks rerun on every read.
                return _shortDescription;
            }
            set { _shortDescription = value; }
        }

        public string Details
        {
            get
            {
                // Only a non-empty summary is cached; when no doc comment is found, _details stays
                // null and every read calls _RetrieveDetails again.
                if (!String.IsNullOrEmpty(_details))
                    return _details;

                _RetrieveDetails();

                return _details;
            }
        }

        public override string ToString()
        {
            return ShortDescription;
        }

        /// <summary>
        /// Each branch first checks that Jolt can name the member in doc-comment form. It then
        /// picks the reader by the declaring type's assembly (a Type uses its own assembly) and
        /// asks that reader for the member's comment element.
        /// </summary>
        private void _RetrieveDetails()
        {
            XmlDocCommentReader xdReader = null;
            XElement el = null;
            if (Binding is MethodInfo)
            {
                var mi = Binding as MethodInfo;
                if (!String.IsNullOrEmpty(Jolt.Convert.ToXmlDocCommentMember(mi)))
                {
                    xdReader = _GetReader(mi.DeclaringType);
                    if (xdReader != null)
                        el = xdReader.GetComments(mi);
                }
            }
            else if (Binding is PropertyInfo)
            {
                var pi = Binding as PropertyInfo;
                if (!String.IsNullOrEmpty(Jolt.Convert.ToXmlDocCommentMember(pi)))
                {
                    xdReader = _GetReader(pi.DeclaringType);
                    if (xdReader != null)
                        el = xdReader.GetComments(pi);
                }
            }
            else if (Binding is FieldInfo)
            {
                var fi = Binding as FieldInfo;
                if (!String.IsNullOrEmpty(Jolt.Convert.ToXmlDocCommentMember(fi)))
                {
                    xdReader = _GetReader(fi.DeclaringType);
                    if (xdReader != null)
                        el = xdReader.GetComments(fi);
                }
            }
            else if (Binding is Type)
            {
                var t = Binding as Type;
                if (!String.IsNullOrEmpty(Jolt.Convert.ToXmlDocCommentMember(t)))
                {
                    xdReader = _GetReader(t);
                    if (xdReader != null)
                        el = xdReader.GetComments(t);
                }
            }

            // State changes only when an element is found; otherwise _docElement and _details keep
            // their previous values.
            if (el != null)
            {
                _docElement = el;
                // XElement.Value joins all text inside summary and drops nested tags; an element
                // without a summary still gets fallback text, so Details is non-empty.
                var node = el.Element("summary");
                if (node != null)
                {
                    _details = node.Value;
                }
                else
                    _details = "No details available";
            }
        }

        private XmlDocCommentReader _GetReader(Type t)
        {
            return XmlDocCommentReaderCache.GetReader(t);
        }
    }
}
