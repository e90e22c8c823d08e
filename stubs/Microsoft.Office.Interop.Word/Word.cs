// Stand-in for Microsoft.Office.Interop.Word (the Word COM interop): an in-memory document whose ranges move word by word,
// and a spelling check against word lists (the custom dictionary file, and the system word list /usr/share/dict/words when
// there is one); no Word is started.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public enum WdUnits { wdWord = 2 }

    public enum WdNewDocumentType { wdNewBlankDocument = 0 }

    public enum WdSpellingWordType { wdSpellword = 0 }

    public enum WdSpellingErrorType { wdSpellingCorrect = 0, wdSpellingNotInDictionary = 1 }

    public enum WdSaveOptions { wdDoNotSaveChanges = 0 }

    public enum WdLanguageID { }

    /// <summary>A word list file: Path is its folder, Name its file name.</summary>
    public class Dictionary
    {
        public Dictionary(string path, string name) { Path = path; Name = name; }
        public string Path { get; private set; }
        public string Name { get; private set; }
        internal string FullName { get { return System.IO.Path.Combine(Path, Name); } }
    }

    public class SpellingSuggestion
    {
        public SpellingSuggestion(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class SpellingSuggestions : IEnumerable
    {
        readonly List<SpellingSuggestion> _items = new List<SpellingSuggestion>();
        internal SpellingSuggestions(WdSpellingErrorType errorType, IEnumerable<string> names)
        {
            SpellingErrorType = errorType;
            foreach (string name in names) _items.Add(new SpellingSuggestion(name));
        }
        public WdSpellingErrorType SpellingErrorType { get; private set; }
        public int Count { get { return _items.Count; } }
        /// <summary>
        /// Items are only enumerated here, whereas Word's collection also gives them by a 1-based
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    public class ApplicationClass
    {
        const string MainWordList = "/usr/share/dict/words";
        const string Letters = "abcdefghijklmnopqrstuvwxyz'";
        HashSet<string> _mainWords;

        public ApplicationClass()
        {
            // The user's custom dictionary, where Word keeps it; created empty when missing.
            string folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft"), "Proof");
            Directory.CreateDirectory(folder);
            var custom = new Dictionary(folder, "CUSTOM.DIC");
            if (!File.Exists(custom.FullName)) File.WriteAllText(custom.FullName, "");
            CustomDictionaries = new[] { custom };
            Documents = new Documents();
            Caption = "Document1 - Microsoft Word";
        }

        public string Caption { get; private set; }
        public Documents Documents { get; private set; }
        public Dictionary[] CustomDictionaries { get; private set; }

        public SpellingSuggestions GetSpellingSuggestions(string Word, ref object CustomDictionary, ref object IgnoreUppercase,
            ref object MainDictionary, ref object SuggestionMode, ref object CustomDictionary2, ref object CustomDictionary3,
            ref object CustomDictionary4, ref object CustomDictionary5, ref object CustomDictionary6, ref object CustomDictionary7,
            ref object CustomDictionary8, ref object CustomDictionary9, ref object CustomDictionary10)
        {
            // Only the word lists decide here. IgnoreUppercase, MainDictionary and SuggestionMode
            // are ignored, whereas Word honours them and checks against its own installed
            // dictionaries.
            if (_mainWords == null)
                _mainWords = File.Exists(MainWordList) ? ReadWords(MainWordList) : new HashSet<string>();
            var words = new HashSet<string>(_mainWords);
            foreach (object d in new[] { CustomDictionary, CustomDictionary2, CustomDictionary3, CustomDictionary4, CustomDictionary5,
                CustomDictionary6, CustomDictionary7, CustomDictionary8, CustomDictionary9, CustomDictionary10 })
            {
                var dictionary = d as Dictionary;
                if (dictionary != null && File.Exists(dictionary.FullName)) words.UnionWith(ReadWords(dictionary.FullName));
            }
            if (words.Contains(Word) || words.Contains(Word.ToLowerInvariant()))
                return new SpellingSuggestions(WdSpellingErrorType.wdSpellingCorrect, new string[0]);

            // Suggestions: the listed words one edit away (a letter left out, added, changed, or two letters swapped).
            var found = new SortedSet<string>(StringComparer.Ordinal);
            string w = Word.ToLowerInvariant();
            for (int i = 0; i <= w.Length; i++)
            {
                if (i < w.Length) Take(words, w.Remove(i, 1), found);
                if (i + 1 < w.Length) Take(words, w.Substring(0, i) + w[i + 1] + w[i] + w.Substring(i + 2), found);
                foreach (char c in Letters)
                {
                    Take(words, w.Insert(i, c.ToString()), found);
                    if (i < w.Length) Take(words, w.Substring(0, i) + c + w.Substring(i + 1), found);
                }
            }
            return new SpellingSuggestions(WdSpellingErrorType.wdSpellingNotInDictionary, found);
        }

        static void Take(HashSet<string> words, string candidate, SortedSet<string> found)
        {
            if (candidate.Length > 0 && words.Contains(candidate)) found.Add(candidate);
        }

        static HashSet<string> ReadWords(string file)
        {
            var words = new HashSet<string>(StringComparer.Ordinal);
            foreach (string line in File.ReadAllLines(file))
                if (line.Trim().Length > 0) words.Add(line.Trim());
            return words;
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Documents.Clear();
        }
    }

    public class Documents : IEnumerable
    {
        readonly List<DocumentClass> _documents = new List<DocumentClass>();

        /// <summary>
        /// Template, DocumentType and Visible are ignored here, whereas Word bases the new document
        /// on the template it is given.
        /// </summary>
        public DocumentClass Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var document = new DocumentClass(this);
            _documents.Add(document);
            return document;
        }

        internal void Remove(DocumentClass document) { _documents.Remove(document); }
        internal void Clear() { _documents.Clear(); }
        public IEnumerator GetEnumerator() { return _documents.GetEnumerator(); }
    }

    public class DocumentClass
    {
        readonly Documents _owner;
        /// <summary>
        /// A new document's text starts empty here, whereas a Word document always ends with a
        /// paragraph mark, so Word's Content is never empty.
        /// </summary>
        internal string Text = "";

        internal DocumentClass(Documents owner) { _owner = owner; }

        /// <summary>The whole text of the document.</summary>
        public Range Content { get { return new Range(this, 0, Text.Length); } }

        /// <summary>
        /// Does nothing here, whereas Word makes this the active document.
        /// </summary>
        public void Activate() { }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            _owner.Remove(this);
        }
    }

    /// <summary>
    /// A stretch [Start, End) of a document. A word unit is a run of letters, digits and apostrophes, or one other
    /// character, with the spaces after it; a line break and leading spaces are units of their own.
    /// </summary>
    public class Range
    {
        readonly DocumentClass _doc;
        int _start, _end;

        internal Range(DocumentClass doc, int start, int end) { _doc = doc; _start = start; _end = end; }

        public string Text
        {
            get { return _doc.Text.Substring(_start, _end - _start); }
            set
            {
                _doc.Text = _doc.Text.Substring(0, _start) + value + _doc.Text.Substring(_end);
                _end = _start + value.Length;
            }
        }

        /// <summary>Collapses to the start.</summary>
        public void Collapse(ref object Direction) { _end = _start; }

        /// <summary>Collapses and moves forward by Count units; a range not collapsed counts its collapse to the end as one unit.
        /// Returns the units moved.</summary>
        public int Move(ref object Unit, ref object Count)
        {
            // Unit is ignored and the unit is always a word. A negative Count never moves backward
            // here, whereas Word moves back by that many units.
            int count = Convert.ToInt32(Count), moved = 0;
            if (_end > _start)
            {
                _start = _end;
                if (_end < _doc.Text.Length) moved++;
            }
            List<int> starts = UnitStarts(_doc.Text);
            while (moved < count && _start < _doc.Text.Length)
            {
                _start = UnitEnd(starts, _start);
                moved++;
            }
            _end = _start;
            return moved;
        }

        /// <summary>Widens to whole units; returns the number of characters added.</summary>
        public int Expand(ref object Unit)
        {
            // Unit is ignored here, so the range always widens to words, whereas Word widens to
            // the unit it is given.
            List<int> starts = UnitStarts(_doc.Text);
            int oldLength = _end - _start;
            if (_start >= _doc.Text.Length) return 0;
            _start = starts[UnitIndex(starts, _start)];
            _end = UnitEnd(starts, Math.Max(_start, _end - 1));
            return _end - _start - oldLength;
        }

        /// <summary>The unit Count units before the one this range starts in; null before the first.</summary>
        public Range Previous(ref object Unit, ref object Count)
        {
            // Unit is ignored here too, and the unit is always a word.
            List<int> starts = UnitStarts(_doc.Text);
            int index = UnitIndex(starts, _start) - Convert.ToInt32(Count);
            if (index < 0) return null;
            return new Range(_doc, starts[index], UnitEnd(starts, starts[index]));
        }

        static int UnitIndex(List<int> starts, int position)
        {
            int index = 0;
            while (index + 1 < starts.Count && starts[index + 1] <= position) index++;
            return index;
        }

        static int UnitEnd(List<int> starts, int position)
        {
            int index = UnitIndex(starts, position);
            return starts[index + 1];
        }

        /// <summary>Start of every unit, then the text length.</summary>
        static List<int> UnitStarts(string text)
        {
            var starts = new List<int>();
            int i = 0;
            while (i < text.Length)
            {
                starts.Add(i);
                char c = text[i];
                if (c == '\r' || c == '\n')
                {
                    i += (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ? 2 : 1;
                    continue;
                }
                if (IsSpace(c))
                {
                    while (i < text.Length && IsSpace(text[i])) i++;
                    continue;
                }
                if (IsWordChar(c))
                    while (i < text.Length && IsWordChar(text[i])) i++;
                else
                    i++;
                while (i < text.Length && IsSpace(text[i])) i++;
            }
            starts.Add(text.Length);
            return starts;
        }

        static bool IsSpace(char c) { return c == ' ' || c == '\t'; }
        static bool IsWordChar(char c) { return char.IsLetterOrDigit(c) || c == '\''; }
    }
}
