using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace GALDALOR.BRIX.Win.SpellChecking
{
    /// <summary>
    /// Speller implementation based on Microsoft Word 11.0 COM
    /// </summary>
    class Word11Speller : ISpeller, IDisposable
    {
        public string[] _specialList;

        [DllImport("user32.dll")]
        public static extern int FindWindow(string strclassName,
		string strWindowName);

        [DllImport("user32.dll")]
        public static extern int SetParent(int hWndChild,
            int hWndNewParent);

        private bool _isUndo;
        private int _wordHwnd;
        private IntPtr _appMainForm;

        #region Fields

        private string _originalText = "";
        private int _count = 1;

        #endregion

        #region Private Storage

        private ApplicationClass _word;
        private DocumentClass _doc;
        private Microsoft.Office.Interop.Word.Documents _docs;
        private Range _rng;
        private Microsoft.Office.Interop.Word.Dictionary _customDict;

        private string _activeDictionary;
        private bool _ignoreUpperCase;
        private bool _suggestReplacements;
        private int _wordIndex;
        private string _misspelledWord;

        private string[] _suggestions;

        private struct AvailableLanguage
        {
            public readonly WdLanguageID LanguageID;
            public readonly string NameLocal;
            /// <summary>
            /// The culture name for the language..will be something like fr-FR
            /// </summary>
            public readonly string CultureName;
            public AvailableLanguage(WdLanguageID languageID, string nameLocal, string cultureName)
            {
                LanguageID = languageID;
                NameLocal = nameLocal;
                CultureName = cultureName;
            }

            public override string ToString()
            {
                return NameLocal;
            }
        }
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Constructs the speller object and initializes MSWord
        /// </summary>
        public Word11Speller(IntPtr appMainFormHandle)
        {
            _appMainForm = appMainFormHandle;

            InitializeMSWord();
            // A word that starts with any of these strings is accepted as correct by CheckNextWord
            // without reaching Word. For example, "(term" passes because it starts with "(".
            _specialList = new string[] { "\r\n", "\"", ".", ",", "!", "'", "?", ":", ";", "~", "`", "#", "$", "%", "^", "&", "*", "(", ")", "_", "=", "-", "+", "/", "\\", "{", "}", "[", "]", "<", ">", "@", "|", "€", "£" };
        }

        public static bool IsSpellerAvailable()
        {
            RegistryKey rk;

            string strLongFileName = null;
            string strVersion;
            string strPrimaryInteropAssemblyName;

            rk = Registry.ClassesRoot.OpenSubKey(@"TypeLib\{00020905-0000-0000-C000-000000000046}\8.3");
            if (rk != null)
            {
                strVersion = (string)rk.GetValue("");
                strPrimaryInteropAssemblyName = (string)rk.GetValue("PrimaryInteropAssemblyName");
                if (strPrimaryInteropAssemblyName != @"Microsoft.Office.Interop.Word, Version=11.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c")
                    return false;

                RegistryKey rk2 = Registry.ClassesRoot.OpenSubKey(@"TypeLib\{00020905-0000-0000-C000-000000000046}\8.3\0\Win32");
                strLongFileName = (string)rk2.GetValue("");
            }

            if (File.Exists(strLongFileName))
                return true;

            return false;
        }
        #endregion

        #region Implementation of ISpeller

        /// <summary>
        /// Text content of the entire speller context
        /// </summary>
        public virtual string OriginalText
        {
            get
            {
                return _originalText;
            }
            set
            {
                _originalText = value;
            }
        }
     
        /// <summary>
        /// Count/Position indicator of current misspelled word
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

        /// <summary>
        /// List of Characters that are not words when spell checked. This allows
        /// spell checker to skip past them. Implement only if needed. 
        /// </summary>
        public string[] SpecialList
        {
            get
            {
                return _specialList;
            }
            set
            {
                _specialList = value;
            }
        }

        /// <summary>
        /// If true, all capitalized words go unchecked
        /// </summary>
        public virtual bool IgnoreUpperCase
        {
            get
            {
                return _ignoreUpperCase;
            }
            set
            {
                _ignoreUpperCase = value;
            }
        }

        /// <summary>
        /// If true, spell checker will send suggested spellings to spelling dialog, otherwise it won't
        /// </summary>
        public virtual bool SuggestReplacements
        {
            get
            {
                return _suggestReplacements;
            }
            set
            {
                _suggestReplacements = value;
            }
        }

        /// <summary>
        /// Index of last character in spell check text that is the end of the last spell checked
        /// word
        /// </summary>
        public virtual int WordIndex
        {
            get
            {
                return _wordIndex;
            }
            set
            {
                _wordIndex = value;
            }
        }

        /// <summary>
        /// Last known misspelled word
        /// </summary>
        public virtual string MispelledWord
        {
            get
            {
                return _misspelledWord;
            }
        }

        /// <summary>
        /// Reports if last check was for undo operation
        /// </summary>
        public virtual bool IsUndo
        {
            get
            {
                return _isUndo;
            }
            set
            {
                _isUndo = value;
            }
        }

        /// <summary>
        /// Launches the MSWord custom dictionary editor so users can review/edit custom additions.
        /// </summary>
        public virtual void LaunchCustomDicEditor()
        {
            // Path and Name are joined with a backslash, e.g. Path "X" and Name "Y.DIC" give
            // "X\Y.DIC".
            string fileName = _customDict.Path + "\\" + _customDict.Name;
            // Opens the file in Notepad through the shell. Any start failure surfaces as
            // SpellCheckException, with the cause as the inner exception.
            try
            {
                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
                psi.FileName = "notepad.exe";
                psi.UseShellExecute = true;
                psi.WindowStyle = ProcessWindowStyle.Normal;
                psi.Arguments = fileName;
                System.Diagnostics.Process.Start(psi);
            }
            catch (System.Exception ex)
            {
                throw new SpellCheckException("Exception encountered launching custom dictionary editor: see inner exception", ex);
            }
        }

        /// <summary>
        /// Add a word to the custom dictionary
        /// </summary>
        /// <param name="word">(String) WORD TO ADD TO DICTIONARY</param>
        public virtual void AddToCustomDictionary(string word)
        {
            //Use file stream to add since this shouldn't be a part of the Word Control
            FileStream fs = null;
            StreamReader sr = null;
            StreamWriter sw = null;

            try
            {
                // FileShare.Read lets other readers open the file but blocks other writers while
                // it is open.
                fs = new FileStream(_customDict.Path + "\\" + _customDict.Name, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                sr = new StreamReader(fs);
                sw = new StreamWriter(fs);

                string line;
                // Lines are compared exactly, so "Colour" and "colour" count as different entries.
                // The word is written only when the reader reaches end of file without a matching
                // line.
                while (true)
                {
                    line = sr.ReadLine();
                    if (line == word)
                        break;
                    else if (line == null)
                    {
                        sw.Write(word + sw.NewLine);
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new SpellCheckException("Error adding word to custom dictionary.  See inner exception", ex);
            }
            finally
            {
                // Closing the writer flushes the appended line before the underlying stream
                // closes.
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Manages and accesses the current active dictionary...Used to initialize MSWord
        /// </summary>
        public virtual string ActiveDictionary
        {
            get
            {
                return _activeDictionary;
            }
            set
            {
                if (ActiveDictionary != value)
                {
                    _activeDictionary = "en-GB";
                }
            }
        }

        /// <summary>
        /// Prepares the ISpeller object for operations
        /// </summary>
        /// <param name="text">(String) TEXT CONTENT FOR SPELL CHECK OPERATION</param>
        /// <param name="dictionary">(String)DICTIONARY ALIAS</param>
        /// <param name="ignoreUpperCase">(boolean) WHETHER TO CONTINUE TO IGNORE UPPERCASE WORDS ON SUBSEQUENT CALLS TO GETNEXTWORD</param>
        /// <param name="suggestReplacements">(boolean) WHETHER ISPELL SHOULD ALWAYS SUGGEST REPLACEMENTS (I.E MORE SUGGESTIONS THAN ARE REQUIRED)</param>
        public virtual void Initialize(string text, string dictionary, bool ignoreUpperCase, bool suggestReplacements)
        {

            object missing = System.Reflection.Missing.Value;
            try
            {
                OriginalText = text;
                ActiveDictionary = dictionary;
                IgnoreUpperCase = ignoreUpperCase;
                SuggestReplacements = suggestReplacements;

                //initialize public members
                _suggestions = new string[] { };
                _misspelledWord = "";
                // If the document no longer answers, Word is shut down and started again rather
                // than failing the whole call.
                try
                {
                    _doc.Content.Text = text;
                }
                catch (Exception exc)
                {
                    Console.WriteLine("Word Instance being re-initialized - error accessing doc object: " + exc.Message);
                    DisposeWord();
                    InitializeMSWord();
                    _doc.Content.Text = text;
                }

                // The range is collapsed to the start of the content. WordIndex -1 then tells
                // GetNextWord to expand the first word in place instead of moving.
                _rng = _doc.Content;
                _rng.Collapse(ref missing);

                this.WordIndex = -1;
            }
            catch (Exception ex)
            {
                // Every failure here, including one after the restart, surfaces as
                // SpellCheckException.
                throw new SpellCheckException("Spell Check failed with: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Array of suggested possible replacements for a misspelled word
        /// </summary>
        public virtual string[] Suggestions
        {
            get
            {
                return _suggestions;
            }
        }

        /// <summary>
        /// Advances to (and SpellChecks) the next word until a possible misspelling is encountered. 
        /// At that point, the word is cached in public field MispelledWord, and is also returned.
        /// </summary>
        /// <returns>A (String) HOLDING THE NEXT MISSPELLED WORD, AN EMPTY STRING IS RETURNED IN NO ADDITIONAL MISPELLED WORDS ARE DETECTED.</returns>
        public virtual string GetNextMispelledWord()
        {
            // Count starts at 1 and grows with each correct word, and GetNextWord adds its
            // whitespace skips too. It reports how many ranges were read this call, up to and
            // including the returned word.
            this.Count = 1;

            while (true)
            {
                string strNextWord = GetNextWord();

                // An empty result means the end was reached. MispelledWord is cleared so no stale
                // word stays pending.
                if (strNextWord == null || strNextWord == "")
                {
                    _misspelledWord = "";
                    return "";
                }

                //return the Mispelled word, otherwise keep going... 
                if (!this.CheckNextWord(strNextWord))
                {
                    _misspelledWord = strNextWord;
                    return strNextWord;
                }

                ++this.Count;
            }
        }

        /// <summary>
        /// Gets the previous word after the spell check has changed it. 
        /// </summary>
        /// <param name="word">ORIGINAL WORD</param>
        /// <param name="_newtext">NEW TEXT</param>
        /// <param name="_ucount">(int) NUMBER OF WORDS TO TRAVERSE BACKWARD ON UNDO</param>
        /// <returns></returns>
        public virtual string GetUndoMispelledWord(string word, string _newtext, int _ucount)
        {
            // Steps the range back _ucount words from where it stands; e.g. _ucount 2 places it
            // two words earlier.
            object unit = WdUnits.wdWord;
            object count = _ucount;

            _rng = _rng.Previous(ref unit, ref count);
            // MispelledWord changes only if the word still fails. The word is returned either way,
            // and Count restarts at 1.
            if (!this.CheckNextWord(word))
            {
                _misspelledWord = word;
            }
            this.Count = 1;
            return word;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Private function
        /// Initializes MSWord, launches doc, inits first range
        /// </summary>
        /// <returns>(boolean) success</returns>
        private bool InitializeMSWord()
        {
            object unit = WdUnits.wdWord;
            object count = 1;

            try
            {

                object docType = WdNewDocumentType.wdNewBlankDocument;
                object missing = System.Reflection.Missing.Value;
                object isVisble = false;

                // Any failure while starting Word is swallowed and shows only as the false result.
                _word = new ApplicationClass();

                // Word's main window is found by class and current caption. It becomes a child of
                // the host form only when a nonzero host handle was given.
                _wordHwnd = FindWindow("OpusApp", _word.Caption);
                if ((int)_appMainForm != 0) SetParent(_wordHwnd, (int)_appMainForm);

                _docs = _word.Documents;

                // A blank document holds the text being checked; Initialize replaces its content
                // on each run.
                _doc = (DocumentClass)_docs.Add(ref missing, ref missing, ref docType, ref missing);
                _doc.Activate();

                //The default Custom Dictionary is always located at the first slot in the Custom Dictionaries collection
                SetCustomDictionary();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Selects the custom dictionary from the Custom Dictionary (raw) collection.
        /// Currently only the first custom dictionary is used.
        /// </summary>
        private void SetCustomDictionary()
        {
            // Takes the first entry. If the collection is empty, _customDict ends up null.
            _customDict = (Microsoft.Office.Interop.Word.Dictionary)Indexor(_word.CustomDictionaries, 0);
        }

        /// <summary>
        /// Takes a count to add to the IEnumerator to get the correct object by 
        /// index from a collection.
        /// </summary>
        /// <param name="collection">IEnumerable</param>
        /// <param name="index">Index</param>
        /// <returns></returns>
        private object Indexor(IEnumerable collection, int index)
        {
            // Index is zero-based. A negative index, or one past the last item, returns null.
            int counter = -1;
            object foundObject = null;

            foreach (object obj in collection)
            {
                ++counter;
                if (counter == index)
                {
                    foundObject = obj;
                    break;
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Private function
        /// Advances the MSWord Range to the next word in a word by word fashion
        /// </summary>
        /// <returns>(String) NEXT WORD OR EMPTY IF END WAS REACHED</returns>
        private string GetNextWord()
        {
            object unit = WdUnits.wdWord;
            object count = 1;

            int StartPos, ExpandResult;
            string strResult;

            // -1 is set by Initialize and means the range still sits at the start, so the first
            // word is taken without moving.
            if (this.WordIndex == -1)
            {
                this.WordIndex = 0;
            }
            else
            {
                StartPos = 0;

                // The next word starts right after the current range. E.g. WordIndex 0 with range
                // text "Hello " (6 chars) gives StartPos 6. Reaching the content length means
                // nothing is left.
                StartPos = this.WordIndex + _rng.Text.Length;
                if (StartPos >= _doc.Content.Text.Length)
                    return "";

                // Move returns how many units it moved; 0 means the range is already at the end.
                if (_rng.Move(ref unit, ref count) == 0)
                    return "";

                this.WordIndex = StartPos;
            }

            //expand to the end of the word...
            ExpandResult = _rng.Expand(ref unit);

            if (ExpandResult == 0)
                return "";
            else
            {
                strResult = _rng.Text.Trim();

                // A whitespace-only range at the end of the content ends the scan. Elsewhere it is
                // skipped: WordIndex and Count each advance by one before the next try, so
                // consecutive blank ranges deepen the recursion.
                if (strResult == "" && (ExpandResult + this.WordIndex >= _doc.Content.Text.Length))
                    return "";
                else if (strResult == "")
                {
                    ++this.WordIndex;
                    ++this.Count;
                    return GetNextWord();
                }
                else
                    return strResult;
            }
        }

        /// <summary>
        /// Executes MSWord Spell Checker on a specific word and expands found suggestions if they exist
        /// </summary>
        /// <param name="word">(String) Word To Check</param>
        /// <returns>(boolean) SUCCESS SPELL CHECKING ATTEMPT</returns>
        private bool CheckNextWord(string word)
        {
            // Empty input counts as correct and never produces suggestions.
            if (word == null || word == "")
                return true;

            // With IgnoreUpperCase set, any word equal to its uppercase form is accepted
            // unchecked. This includes words with no letters, such as "123".
            if (IgnoreUpperCase && word.ToUpper() == word)
                return true;

            // Otherwise an all-caps word is checked in lowercase, so "COLOUR" is looked up as
            // "colour".
            if (word.ToUpper() == word)
                word = word.ToLower();

            for (int i = 0; i < _specialList.Length; ++i)
            {
                if (word.StartsWith(_specialList[i]) == true)
                    return true;
              

            }
            
            object customDictionary = _customDict;
            object ignoreUpperCase = System.Reflection.Missing.Value;
            // The checking language is fixed here, whatever ActiveDictionary holds.
            object language = "English (U.K.)";
            object spelling = WdSpellingWordType.wdSpellword;
            object graytype = System.Reflection.Missing.Value;

            object p10 = System.Reflection.Missing.Value;
            object p11 = System.Reflection.Missing.Value;
            object p12 = System.Reflection.Missing.Value;
            object p13 = System.Reflection.Missing.Value;
            object p14 = System.Reflection.Missing.Value;
            object p15 = System.Reflection.Missing.Value;
            object p16 = System.Reflection.Missing.Value;
            object p17 = System.Reflection.Missing.Value;

            SpellingSuggestions SpellSuggestions = null;
            try
            {
                SpellSuggestions = _word.GetSpellingSuggestions(
                        word
                        ,ref customDictionary
                        ,ref ignoreUpperCase
                        ,ref language
                        ,ref spelling
                        ,ref graytype
                        ,ref p10
                        ,ref p11
                        ,ref p12
                        ,ref p13
                        ,ref p14
                        ,ref p15
                        ,ref p16
                        ,ref p17);
            }
            catch (COMException ex)
            {
                throw ex;
            }

            // A correct word leaves _suggestions untouched. Suggestions keeps listing the last
            // misspelling's replacements until a new misspelling is found.
            if (SpellSuggestions == null || SpellSuggestions.SpellingErrorType == WdSpellingErrorType.wdSpellingCorrect)
            {
                return true;
            }
            else
            {
                // Sized to the returned count, which may be 0 and then gives an empty array.
                _suggestions = new string[SpellSuggestions.Count];

                int cnt = 0;
                foreach (SpellingSuggestion Suggestion in SpellSuggestions)
                {
                    _suggestions[cnt] = Suggestion.Name;
                    ++cnt;
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Frees Word when Dispose was never called; Dispose suppresses this finalizer.
        /// </summary>
        ~Word11Speller()
        {
            DisposeWord();
        }

        #region Implementation of IDisposable
        /// <summary>
        /// Public Implementation for IDisposable
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose function for more complex IDisposable implementations
        /// </summary>
        /// <param name="Disposing">(boolean) dispose fields and properties and call base dispose function</param>
        public virtual void Dispose(bool Disposing)
        {
            // DisposeWord nulls every field, so a second Dispose finds nothing left to release.
            GC.SuppressFinalize(this);
            DisposeWord();
        }

        private void ReleaseObject(object o)
        {
            // Release failures are ignored so cleanup goes on with the remaining objects.
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
            }
            catch
            { }
            finally
            {
                o = null;
            }
        }

        /// <summary>
        /// MSWord specific...dispose of MSWord object artifacts
        /// </summary>
        private void DisposeWord()
        {
            object saveOption = WdSaveOptions.wdDoNotSaveChanges;
            object trueObject = false;
            object missingObject = System.Reflection.Missing.Value;

            if (_customDict != null)
                ReleaseObject(_customDict);

            if (_rng != null)
                ReleaseObject(_rng);

            // The document is closed without saving before Word quits. Document objects are
            // released before the application object, and Quit gets false so changes are not
            // saved.
            if (_word != null)
            {
                try
                {
                    _doc.Close(ref saveOption, ref missingObject, ref missingObject);
                }
                catch
                { }

                ReleaseObject(_doc);
                ReleaseObject(_docs);

                try
                {
                    _word.Quit(ref trueObject, ref missingObject, ref missingObject);
                }
                catch
                { }

                ReleaseObject(_word);
            }

            // Fields are cleared even when a release failed, so a restart through InitializeMSWord
            // begins from nothing.
            _word = null;
            _doc = null;
            _docs = null;
            _rng = null;
            _customDict = null;
        }
        #endregion
    }
}
