/*
 * Describes one completion candidate by pairing a reflection object (method, property, field or
 * type) with its symbol kind. ShortDescription is built from the reflection signature alone.
 * DocElement and Details share one lazy lookup, _RetrieveDetails, which asks the per-assembly
 * reader cache for the member's XML documentation and fills both fields at once. Results are kept
 * in private fields so later reads skip the work, but a lookup that finds nothing leaves them null
 * and runs again on the next read.
 */
#region using

using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Xml.Linq;
using GALDALOR.Brix.Scripting;
using Jolt;

#endregion

namespace GALDALOR.Brix.Scripting.Autocompletion
{
    internal class BindingInfo : IBindingInfo
    {
        private string _shortDescription;

        private string _details;

        private XElement _docElement;

        /// <summary>
        /// The symbol kind is passed in separately and is not derived from the binding's runtime
        /// type.
        /// </summary>
        internal BindingInfo(object bindingTarget, SymbolType symbolType)
        {
            Type = symbolType;
            Binding = bindingTarget;
        }

        #region Implementation of IBindingInfo

        public SymbolType Type { get; private set; }

        public object Binding { get; private set; }

        /// <summary>
        /// Reading this can run the documentation lookup, which also fills Details as a side
        /// effect; a value assigned through the setter beforehand skips the lookup.
        /// </summary>
        public XElement DocElement
        {
            get
            {
                if ( _docElement != null )
                {
                    return _docElement;
                }

                // Retrieves docElement.
                this._RetrieveDetails();

                return this._docElement;
            }
            set
            {
                _docElement = value;
            }
        }

        /// <summary>
        /// Built lazily from reflection and then cached. Because the cache test uses IsNullOrEmpty,
        /// an empty string assigned through the setter is ignored and the text is rebuilt. A
        /// binding of none of the four handled kinds yields null.
        /// </summary>
        public string ShortDescription
        {
            get
            {
                if (!string.IsNullOrEmpty(_shortDescription))
                {
                    return _shortDescription;
                }

                var sb = new StringBuilder();

                // It's appropriate to set a description
                if (Binding is MethodInfo)
                {
                    var mi = Binding as MethodInfo;

                    sb.Append("(");
                    int cnt = 0;

                    // Parameters are written as name : type and separated by commas, so a method
                    // taking (int startIndex, int length) and returning string gives "(startIndex
                    // : Int32, length : Int32) : String" followed by a newline.
                    foreach (var p in mi.GetParameters())
                    {
                        if (cnt > 0)
                            sb.Append(", ");

                        sb.Append(p.Name);
                        sb.Append(" : ");
                        sb.Append(p.ParameterType.Name);
                        cnt++;
                    }
                    sb.Append(") : ");
                    sb.Append(mi.ReturnType.Name);
                    sb.Append(Environment.NewLine);

                    _shortDescription = sb.ToString();
                }

                else if (Binding is PropertyInfo)
                {
                    var pi = Binding as PropertyInfo;
                    _shortDescription = string.Format("Property of type {0}", pi.PropertyType.Name);
                }

                else if (Binding is FieldInfo)
                {
                    var fi = Binding as FieldInfo;
                    _shortDescription = string.Format("Field of type {0}", fi.FieldType.Name);
                }

                else if (Binding is Type)
                {
                    var t = Binding as Type;
                    _shortDescription = t.IsValueType ? ".NET Value type" : ".NET Class";
                }

                return _shortDescription;
            }
            set { _shortDescription = value; }
        }

        public string Details
        {
            get
            {
                // If no summary text has been found yet, the shared lookup runs; when no
                // documentation exists _details stays null and null is returned.
                if (!string.IsNullOrEmpty(_details))
                {
                    return _details;
                }

                // Retrieves details and sets it to the _details field.
                this._RetrieveDetails();

                return _details;
            }
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            return ShortDescription;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Each branch first converts the member to its XML doc member name and consults a reader
        /// only when that name is non-empty. Members use the reader for their declaring type's
        /// assembly, while a type uses its own. The cache can return a null reader, and then
        /// nothing is assigned.
        /// </summary>
        private void _RetrieveDetails()
        {
            string doc = "";
            XmlDocCommentReader reader = null;
            XElement parsedComment = null;

            if (Binding is MethodInfo)
            {
                var mi = Binding as MethodInfo;
                doc = Jolt.Convert.ToXmlDocCommentMember(mi);
                if (!string.IsNullOrEmpty(doc))
                {
                    reader = _GetReader(mi.DeclaringType);
                    if (reader != null) parsedComment = reader.GetComments(mi);
                }
            }

            else if (Binding is PropertyInfo)
            {
                var pi = Binding as PropertyInfo;
                doc = Jolt.Convert.ToXmlDocCommentMember(pi);
                if (!string.IsNullOrEmpty(doc))
                {
                    reader = _GetReader(pi.DeclaringType);
                    if (reader != null) parsedComment = reader.GetComments(pi);
                }
            }

            else if (Binding is FieldInfo)
            {
                var fi = Binding as FieldInfo;
                doc = Jolt.Convert.ToXmlDocCommentMember(fi);
                if (!string.IsNullOrEmpty(doc))
                {
                    reader = _GetReader(fi.DeclaringType);
                    if (reader != null) parsedComment = reader.GetComments(fi);
                }
            }

            else if (Binding is Type)
            {
                var t = Binding as Type;
                doc = Jolt.Convert.ToXmlDocCommentMember(t);
                if (!string.IsNullOrEmpty(doc))
                {
                    reader = _GetReader(t);
                    if (reader != null) parsedComment = reader.GetComments(t);
                }
            }

            // A comment without a summary element still records the element, and Details falls
            // back to a fixed message instead of null.
            if (parsedComment != null)
            {
                _docElement = parsedComment;
                XElement summary = parsedComment.Element("summary");
                if ( summary != null ) 
                {
                    _details = summary.Value;
                }
                else
                {
                    _details = "No details available";
                }
            }
        }

        private XmlDocCommentReader _GetReader(Type t)
        {
            return XmlDocCommentReaderCache.GetReader(t);
        }

        #endregion

    }
}
