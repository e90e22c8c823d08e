#region using

using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Scripting.Autocompletion;
using Jolt;
using System.Reflection;
using System.Xml.Linq;

#endregion

namespace GALDALOR.Brix.Scripting
{
    public enum CompletionContext
    {
        Unknown,
        /// <summary>
        /// Tracks up to the '.';
        /// </summary>
        BeginMember,
        /// <summary>
        /// Usually after part of an expression, 
        /// such as: "sdfs.ToString().Subst"
        /// </summary>
        IncompleteMember,
        /// <summary>
        /// Starts with '(';
        /// </summary>
        BeginInvoke,
        /// <summary>
        /// Used during a method call to determine if an additional argument is needed.
        /// Starts with ','. Has property 'NextArg' to help determine what intent
        /// should be used for intellisense.
        /// </summary>
        BeginNewArg,
        /// <summary>
        /// End Invoke ends with a ')';
        /// </summary>
        EndInvoke,
        BeginIndexer,
        EndIndexer
    }

    public enum SymbolType
    {
        Namespace,
        Type,
        Property,
        Field,
        Method,
        Variable,
        Keyword,
        Constructor
    }

    public interface IBindingInfo
    {
        SymbolType Type { get; }

        object Binding { get; }

        XElement DocElement { get; }

        string ShortDescription { get; }

        string Details { get; }
    }

    public interface ISymbol
    {
        string Id { get; }

        CompletionContext ExpressionCompletionContext { get; }

        int NextArg { get; }

        IEnumerable<IBindingInfo> Bindings { get; }

        bool HasMultipleBindings { get; }

        SymbolType Type { get; }
    }

    public interface IAutoComplete
    {
        /// <summary>
        /// The main method. Given an expression, it parses the expression
        /// for possible completions and puts them into an Enumerable interface.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IEnumerable<ISymbol> GetCompletionAlternatives(string expression);

        /// <summary>
        /// Defaults to false when creating autocompletion. If false, autocompletion
        /// will not include namespaces in its IntelliSense. Otherwise if true, it is
        /// included.
        /// </summary>
        bool IncludeNamespaces { get; set;}

        /// <summary>
        /// Defaults to true when creating autocompletion. If false, when performing an
        /// autocompletion that does not belong to the local assembly, only the namespace
        /// name will be used to search for completions. Eg. 'System' rather than 'System.String'
        /// </summary>
        bool AllowFullTypeNameResolution { get; set; }

        /// <summary>
        /// Defaults to true when creating autocompletion. If true, it will restrict autocompletion
        /// results from an assembly that is not local to the running assembly that initiated
        /// this demand on autocompletion. If it is false, all public members of any given type will be given.
        /// </summary>
        bool RestrictCompletions { get; set; }
    }

    /// <summary>
    /// Keeps one reader per assembly for the life of the process; the dictionary has no lock, so
    /// concurrent first lookups may race.
    /// </summary>
    internal static class XmlDocCommentReaderCache
    {
        internal static XmlDocCommentReader GetReader(Type t)
        {
            XmlDocCommentReader reader = null;
            // Readers are keyed by assembly, so all types in one assembly share one documentation
            // file.
            Assembly asm = t.Assembly;
            if (_readerCache.ContainsKey(asm))
            {
                reader = _readerCache[asm];
            }
            else
            {
                try
                {
                    // The core library assembly is searched in the current folder and then in the
                    // framework's English doc folder under SystemRoot; other assemblies use the
                    // reader's default lookup.
                    if (asm.Equals(typeof(object).Assembly))
                    {
                        // Declaring directory of assembly containing xml documentation file
                        var targetFolders = new[]
                    {
                        /* Scanning target folder */
                        ".",
                        /* Scanning target folder if it is System assembly */
                        System.Environment.GetEnvironmentVariable("SystemRoot") + @"\Microsoft.NET\Framework\v2.0.50727\en"
                    };

                        var settings = new XmlDocCommentReaderSettings(targetFolders);
                        reader = new XmlDocCommentReader(asm, settings,
                                                         p
                                                         =>
                                                         new DefaultXDCReadPolicy(p));
                    }
                    else
                    {
                        reader = new XmlDocCommentReader(asm);
                    }
                }
                catch (Exception)
                {
                }
                // A failed creation is not cached, so the same assembly is tried again, and throws
                // again, on every lookup.
                if (reader != null)
                {
                    _readerCache.Add(asm, reader);
                }
            }

            return reader;
        }
        private static readonly Dictionary<Assembly, XmlDocCommentReader> _readerCache
            = new Dictionary<Assembly, XmlDocCommentReader>();
    }

    /// <summary>
    /// Loads a whole documentation file once and keeps each member element it parses, keyed by
    /// member id.
    /// </summary>
    internal class DefaultXDCReadPolicy : AbstractXDCReadPolicy, IXmlDocCommentReadPolicy
    {
        private readonly XDocument m_docComments;
        private Dictionary<string, XElement> _elementCache = null; 
        public DefaultXDCReadPolicy(string xmlDocCommentsFullPath)
            : base(xmlDocCommentsFullPath)
        {
           _elementCache = new Dictionary<string, XElement>();
            // The full document is loaded in the constructor, so a missing or malformed file fails
            // when the reader is created, not on lookup.
            using (var reader = CreateReader())
            {
                m_docComments = XDocument.Load(reader);
            }
        }

        XElement IXmlDocCommentReadPolicy.ReadMember(string memberName)
        {
            // Only hits are cached; a member id that is not found is searched again each time.
            if (_elementCache.ContainsKey(memberName))
            {
                return _elementCache[memberName];
            }

            // Throws if two member elements share a name, or if a member lacks a name attribute or
            // the root is not doc/members.
            XElement found = m_docComments.Element("doc").Element("members").Elements("member").SingleOrDefault(
               // Selecting target <member> tag
              e => e.Attribute("name").Value == memberName);

            if (found == null)
                return null;

            // Parsing a copy separates the result from the loaded document, so callers can change
            // it without touching the cached file.
            var parsed = XElement.Load(found.CreateReader());

            _elementCache[memberName] = parsed;

            return parsed;
        }
    }
}
