/*
 * Classifies single words of rule or script text for syntax coloring and supplies the characters
 * the tokenizer splits words on. IsKnownTag tries, in order, comment prefixes, a fixed keyword
 * list, the symbols offered by an AutocompletionHelper that CreateHelper builds over the Context,
 * and finally a short tag list; the first match decides the EnumTagType. The static lists are
 * filled once in the static constructor and shared by all instances, while the helper and context
 * belong to each instance. Until CreateHelper has succeeded, IsKnownTag rejects every word.
 */
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.Brix.Scripting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class RuleSyntaxProvider
    {
        public static Color ColorUserType = Color.FromRgb(43, 145, 175);
        public static Color ColorKeyword = Colors.Blue;
        public static Color ColorComment = Color.FromRgb(0, 155, 0);

        /// <summary>
        /// Defaults to a JavaScript execution context; CreateHelper passes this context to the
        /// AutocompletionHelper, so a replacement context must be set before that call to be used
        /// for completion.
        /// </summary>
        IContext _context = new JavaScriptExecutionContext();
        private AutocompletionHelper _helper;
        public AutocompletionHelper Helper
        {
            get { return _helper; }
            set { _helper = value; }
        }

        public IContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        static List<string> tags = new List<string>();
        static List<char> specials = new List<char>();
        static List<string> _combined = new List<string>();

        /// <summary>
        /// Fills the shared lists: _combined holds keywords matched without regard to case, tags is
        /// the fallback list also used for prefix search, and specials are the characters that end
        /// a word in ScriptSyntaxWorker's tokenizer.
        /// </summary>
        static RuleSyntaxProvider()
        {
            _combined = new List<string>(new string[] {
                "use", "namespace", "public", "class", "private", "var", "double", "int", "string",
                "RuleDef", "function", "if"
            });

            tags = new List<string>(new string[] {
                "E", "x", "y" });

            specials = new List<char>(new char[] {
                '.', ')', '(', '[', ']', '>', '<', ':', ';', '\n', '\t' });
        }

        public List<string> UsingNamespaces = new List<string>();
        public void CreateHelper()
        {
            List<Type> types = new List<Type>();
            types.Add(typeof(int));

            List<object> objects = new List<object>();
            objects.Add(0);

            var usingNamespaces = new string[] { "System" };

            try
            {
                // The helper is built over _context with only the System namespace; if
                // construction throws, the message goes to the console and _helper keeps its
                // previous value, so IsKnownTag keeps returning false while it is null.
                _helper = new AutocompletionHelper(_context, usingNamespaces);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static List<char> GetSpecials
        {
            get { return specials; }
        }

        public static List<string> GetTags { get { return tags; } }

        private bool IsCombinedTag(string tag, out EnumTagType enumTagType)
        {
            enumTagType = EnumTagType.Unknown;
            if (tag.Length <= 0)
                return false;

            bool retVal = false;

            // Case-insensitive match, so "IF" or "Var" also count as keywords.
            if (_combined.Exists(delegate (string s)
                   {
                       return s.ToLower().Equals(tag.ToLower());
                   }))
            {
                retVal = true;
                enumTagType = EnumTagType.Keyword;
            }

            return retVal;
        }

        public bool IsKnownTag(string tag, out EnumTagType enumTagType)
        {
            enumTagType = EnumTagType.Unknown;
            if (_helper == null)
                return false;

            if (tag.Length <= 0)
                return false;

            if (tag.Length >= 2)
            {
                if ((tag[0] == '/' && tag[1] == '/') || (tag[0] == '/' && tag[1] == '*'))
                {
                    enumTagType = EnumTagType.Comment;
                    return true;
                }
            }

            bool retVal = IsCombinedTag(tag, out enumTagType);
            if (retVal)
                return retVal;

            // The lone = sign is never looked up among completion symbols.
            if (tag != "=")
            {
                var symbols = _helper.GetCompletionAlternatives(tag);
                if (symbols.Count() >= 1)
                {
                    // Only the first alternative is looked at, and it must equal the word exactly,
                    // case included; a completion that merely starts with the word does not count.
                    // Types become keywords, properties and fields become variables, and other
                    // symbol kinds fall through to the tag list.
                    var Symbol = symbols.ElementAt(0);

                    if (Symbol.Id == tag)
                    {
                        if (Symbol.Type == SymbolType.Type)
                        {
                            retVal = true;
                            enumTagType = EnumTagType.Keyword;
                        }
                        else if (Symbol.Type == SymbolType.Property || Symbol.Type == SymbolType.Field)
                        {
                            retVal = true;
                            enumTagType = EnumTagType.Variable;
                        }
                    }
                }
            }

            // The fallback list is consulted only when nothing above matched, and a hit there is
            // colored as a keyword.
            if (retVal == false && tags.Exists(delegate (string s) { return s.ToLower().Equals(tag.ToLower()); }))
            {
                retVal = true;
                enumTagType = EnumTagType.Keyword;
            }

            return retVal;
        }

        /// <summary>
        /// Case-insensitive prefix search over the tag list; "X" returns "x", and an empty string
        /// returns all three entries.
        /// </summary>
        public static List<string> GetRuleSyntaxProvider(string tag)
        {
            return tags.FindAll(delegate (string s)
            { return s.ToLower().StartsWith(tag.ToLower()); });
        }
    }
}
