using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.Collections.Specialized;

namespace GALDALOR.BRIX.Win.SpellChecking
{ 
    #region SpellCheck

    /// <summary>
    /// Encapsulates the spell checking functionality
    /// </summary>
    public class SpellCheck
    {
        public int TargetTxtX, TargetTxtY, TargetTxtWidth;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appMainFormHandle">The handle of the main application form
        /// (or any of the application forms which directly or indirectly uses the SpellCheck features)</param>
        public SpellCheck(IntPtr appMainFormHandle)
        {
            // The factory caches one speller per process, so the handle only matters on the first
            // construction; later instances share that speller and its options.
            _speller = SpellerFactory.GetSpeller(appMainFormHandle);

            // A null speller is turned into a SpellCheckException so callers never hold an
            // instance without a backing engine.
            if (_speller == null)
                throw new SpellCheckException("Spell Checking is not available on this system");

            Initialize();
        }

        #region property: IgnoreUpperCaseDefault

        public static bool IgnoreUpperCaseDefault
        {
            get {return _ignoreUpperCaseDefault;}
            set {_ignoreUpperCaseDefault = value;}
        }

        #endregion

        #region property: SuggestReplacementsDefault

        public static bool SuggestReplacementsDefault
        {
            get {return _suggestReplacementsDefault;}
            set {_suggestReplacementsDefault = value;}
        }

        #endregion

        #region property: DictionaryDefault

        public static string DictionaryDefault
        {
            get
            {
                // An empty or null default means "follow the UI culture", so the effective
                // dictionary can change when the thread's CurrentUICulture changes.
                if (_dictionaryDefault == null || _dictionaryDefault == "")
                {
                    return System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
                }

                return _dictionaryDefault;
            }
            set
            {
                try
                {
                    // Null or empty is stored as "" to keep the UI-culture fallback in the getter;
                    // any other value is normalised through CultureInfo, so "EN-us" is stored as
                    // "en-US".
                    if (value == null || value == "")
                        _dictionaryDefault = "";
                    else
                        _dictionaryDefault = new CultureInfo(value).Name;
                }
                catch
                {
                    // CultureInfo rejects unknown names; that failure is rethrown as
                    // SpellCheckException so callers see one exception type.
                    throw new SpellCheckException("The dictionary must be a valid culture name");
                }
            }
        }

        #endregion

        #region CheckSpelling overloads

        #region CheckSpelling: with optionsDialogUpdatesDefaults, dialogParent

        /// <summary>
        /// Instance method which performs the spell checking
        /// </summary>
        /// <param name="text">The text on which to perform spell checking</param>
        /// <param name="optionsDialogUpdatesDefaults">If true, the Dictionary, IgnoreUpperCase, and SuggestReplacements
        /// class properties will be updated by the Spell Checker Options Dialog which can be launched when checking the text.
        /// 
        /// Also, if true, when changing the dictionary in the Dictionary combobox, the dictionary spelling cache will
        /// be cleared allowing the correct updated words for each dictionary.  The cache is not cleared if ignore upper
        /// case is changed because the cache only stores words with initial capitals.
        /// 
        /// Set this parameter to false to prevent these options from being updated in the class properties.  Setting
        /// this parameter to false is useful if you have created an SpellCheck instance use the default values to check
        /// the text, and then you wish to use the Spell Checker Options dialog simply to look at the current options.</param>
        /// <param name="dialogParent">The owner of the current dialog box</param>
        /// <returns>A SpellCheckResult indicating whether the user cancelled the spell check</returns>
        public SpellCheckResult CheckSpelling(string text, bool optionsDialogUpdatesDefaults, Form dialogParent,bool sameinstance)
        {
            // Uses the static defaults, which are shared by every SpellCheck instance in the
            // AppDomain.
            return StartSpellCheck(text, optionsDialogUpdatesDefaults,
                DictionaryDefault, IgnoreUpperCaseDefault, SuggestReplacementsDefault,
                dialogParent, sameinstance);
        }

        #endregion

        #region CheckSpelling: with optionsDialogUpdatesDefaults, dialogParent,initialize
        /// <summary>
        /// Instance method which performs the spell checking
        /// </summary>
        /// <param name="text">The text on which to perform spell checking</param>
        /// <param name="optionsDialogUpdatesDefaults">If true, the Dictionary, IgnoreUpperCase, and SuggestReplacements
        /// class properties will be updated by the Spell Checker Options Dialog which can be launched when checking the text.
        /// 
        /// Also, if true, when changing the dictionary in the Dictionary combobox, the dictionary spelling cache will
        /// be cleared allowing the correct updated words for each dictionary.  The cache is not cleared if ignore upper
        /// case is changed because the cache only stores words with initial capitals.
        /// 
        /// Set this parameter to false to prevent these options from being updated in the class properties.  Setting
        /// this parameter to false is useful if you have created an SpellCheck instance use the default values to check
        /// the text, and then you wish to use the Spell Checker Options dialog simply to look at the current options.</param>
        /// <param name="dialogParent">The owner of the current dialog box</param>
        /// <param name="initialize">Initialize the spell checker</param>
        /// <returns>A SpellCheckResult indicating whether the user cancelled the spell check</returns>
        public SpellCheckResult CheckSpelling(string text, bool optionsDialogUpdatesDefaults, Form dialogParent, bool initialize, bool sameinstance)
        {
            if (initialize)
                return CheckSpelling(text, optionsDialogUpdatesDefaults, dialogParent,sameinstance);
            else
                return StartSpellCheck(text, optionsDialogUpdatesDefaults,
                    _speller.ActiveDictionary, _speller.IgnoreUpperCase, _speller.SuggestReplacements,
                    dialogParent, initialize);
        }

        #endregion

        #region CheckSpelling: with optionsDialogUpdatesDefaults, dictionary, ignoreUpperCase, suggestReplacement, dialogParent

        /// <summary>
        /// Instance method which performs the spell checking
        /// </summary>
        /// <param name="text">The text on which to perform spell checking</param>
        /// <param name="optionsDialogUpdatesDefaults">See the comments for the overloaded implementation above</param>
        /// <param name="dictionary">The dictionary used to check the text.  This overrides the default class Dictionary property. This value will not be updated by the options dialog.</param>
        /// <param name="ignoreUpperCase">Value indicating whether words containing all upper case characters should be ignored.  This overrides the default class IgnoreUpperCase property. This value will not be updated by the options dialog.</param>
        /// <param name="suggestReplacement">Value indicating whether replacement suggestions should be obtained.  This overrides the default class SuggestReplacements property. This value will not be updated by the options dialog.</param>
        /// <param name="dialogParent">The owner of the current dialog box</param>
        /// <returns>A SpellCheckResult indicating whether the user cancelled the spell check</returns>
        public SpellCheckResult CheckSpelling(string text, bool optionsDialogUpdatesDefaults, string dictionary, bool ignoreUpperCase, bool suggestReplacement, Form dialogParent)
        {
            // Always passes true, so the ignore and replace lists are cleared before this check
            // starts.
            return StartSpellCheck(text, optionsDialogUpdatesDefaults, dictionary, ignoreUpperCase, suggestReplacement, dialogParent, true);
        }

        #endregion

        #region CheckSpelling: with optionsDialogUpdatesDefaults, dictionary, ignoreUpperCase, suggestReplacement, dialogParent,initialize

        /// <summary>
        /// Instance method which performs the spell checking
        /// </summary>
        /// <param name="text">The text on which to perform spell checking</param>
        /// <param name="optionsDialogUpdatesDefaults">See the comments for the overloaded implementation above</param>
        /// <param name="dictionary">The dictionary used to check the text.  This overrides the default class Dictionary property. This value will not be updated by the options dialog.</param>
        /// <param name="ignoreUpperCase">Value indicating whether words containing all upper case characters should be ignored.  This overrides the default class IgnoreUpperCase property. This value will not be updated by the options dialog.</param>
        /// <param name="suggestReplacement">Value indicating whether replacement suggestions should be obtained.  This overrides the default class SuggestReplacements property. This value will not be updated by the options dialog.</param>
        /// <param name="dialogParent">The owner of the current dialog box</param>
        /// <param name="sameinstance">Initialize the spell checker</param>
        /// <returns>A SpellCheckResult indicating whether the user cancelled the spell check</returns>
        public SpellCheckResult CheckSpelling(string text, bool optionsDialogUpdatesDefaults, string dictionary, 
            bool ignoreUpperCase, bool suggestReplacement, Form dialogParent, bool sameinstance)
        {
            return StartSpellCheck(text, optionsDialogUpdatesDefaults, dictionary, ignoreUpperCase, suggestReplacement, dialogParent, sameinstance);
        }

        #endregion

        #endregion

        #region ShowOptionsDialog overloads

        #region ShowOptionsDialog(owner, updateDefaults, currDictionary, currIgnoreUpperCase, currRepComments)
		
        /// <summary>
        /// Shows the SpellCheck class options dialog without doing any spell checking
        /// </summary>
        /// <param name="owner">IWin32Window which owns this Dialog</param>
        /// <param name="updateDefaults">If true, the dictionary specified (but only the dictionary) will
        /// be set as the new DictionaryDefault.  If IgnoreUpperCase or SuggestReplacements changed, then
        /// their defaults will be set to the current values as well</param>
        /// <param name="currDictionary">The current dictionary used</param>
        /// <param name="currIgnoreUpperCase">The current setting for ignoring words in upper case</param>
        /// <param name="currSuggestReplacements">The current setting for suggesting replacement words</param>
        /// <returns>True if OK clicked and changes made, false if Cancel clicked or no changes made</returns>
        public bool ShowOptionsDialog(IWin32Window owner, bool updateDefaults, 
            string currDictionary, bool currIgnoreUpperCase, bool currSuggestReplacements)
        {
            // The dialog receives this instance so it can read and set the live speller options
            // while it is open.
            OptionsDialog dlg = new OptionsDialog(this, 
                currDictionary, currIgnoreUpperCase, currSuggestReplacements);

            dlg.ShowDialog(owner);

            // Nothing is written back and no event is raised unless the dialog reports a change.
            if (dlg.OptionsChanged)
            {
                // The static defaults are only overwritten on request; the live speller options
                // below are updated either way.
                if (updateDefaults)
                {
                    DictionaryDefault = dlg.Dictionary;
                    IgnoreUpperCaseDefault = dlg.IgnoreUpperCase;
                    SuggestReplacementsDefault = dlg.SuggestReplacements;
                }

                _speller.ActiveDictionary = dlg.Dictionary;
                _speller.IgnoreUpperCase = dlg.IgnoreUpperCase;
                _speller.SuggestReplacements = dlg.SuggestReplacements;

                // The old values are the ones passed in, not the speller's previous state, so
                // subscribers compare against what the caller supplied.
                OnOptionsChanged(new OptionsChangedEventArgs(currDictionary, 
                    dlg.Dictionary, currIgnoreUpperCase, dlg.IgnoreUpperCase, 
                    currSuggestReplacements, dlg.SuggestReplacements));

                return true;
            }

            return false;
        }

        #endregion

        #region ShowOptionsDialog(owner, updateDefaults)

        /// <summary>
        /// Shows the SpellCheck class options dialog
        /// </summary>
        /// <param name="owner">IWin32Window which owns this Dialog</param>
        /// <param name="updateDefaults">If true, the dictionary specified (but only the dictionary)
        /// will be set as the new DictionaryDefault.  If IgnoreUpperCase or SuggestReplacements 
        /// changed, then their defaults will be set to the current values as well</param>
		/// <returns>True if OK clicked and changes made, false if Cancel clicked or no changes made</returns>
        public bool ShowOptionsDialog(IWin32Window owner, bool updateDefaults)
        {
            return ShowOptionsDialog(owner, updateDefaults,
                DictionaryDefault, IgnoreUpperCaseDefault, SuggestReplacementsDefault);
        }

        #endregion

        #endregion

        #region public static methods

        public static void CreateSpeller(Form appMainForm)
        {
            // Creates the shared speller ahead of time; the returned instance is discarded because
            // the factory keeps it.
            SpellerFactory.GetSpeller(appMainForm.Handle);
        }

        public static bool IsSpellerAvailable()
        {
            return SpellerFactory.IsSpellerAvailable();
        }

        /// <summary>
        /// When the JustSpell application is done; i.e. Application.Exit has been called
        /// this function should be called to clean up any installed hooks, etc
        /// </summary>
        public static void DisposeSpeller()
        {
            // Disposes the process-wide speller, which affects every SpellCheck instance that
            // shares it.
            SpellerFactory.DisposeSpeller();
        }

        #endregion

        #region Event: WordMispelled

        public event WordMispelledHandler WordMispelled;

        #endregion
		
        #region Event: WordChanged

        public event WordChangedHandler WordChanged;

        #endregion

        #region Event: OptionsChanged

        public event OptionsChangedHandler OptionsChanged;

        #endregion

        #region private instance data members

        /// <summary>
        /// The ISpeller spelling checker implementation
        /// </summary>
        private ISpeller _speller;

        #region private static data: _dictionaryDefault, _ignoreUpperCaseDefault, _suggestReplacementsDefault

        /// <summary>
        /// "" here means "use the current UI culture" (see DictionaryDefault).
        /// </summary>
        private static string _dictionaryDefault = "";
        private static bool _ignoreUpperCaseDefault = false;
        private static bool _suggestReplacementsDefault = true;

        #endregion
		
        /// <summary>
        /// Running difference between positions in the edited text and the speller's positions in
        /// the original text; it grows or shrinks with each replacement.
        /// </summary>
        private int _wordIndexAdjustment;
        private string _newText;
        private StringCollection _ignoreList;
        private StringDictionary _replaceList;
        /// <summary>
        /// Stack of UndoList entries, one per ChangeWord; the last element is the most recent
        /// change.
        /// </summary>
        private ArrayList _undoreplaceList;
        private string _mispelledWord;
        private int _undoCount;
        private bool _optionsDialogUpdatesDefaults;

        #endregion

        #region private instance methods

        #region initialization

        /// <summary>
        /// Sets up empty lists so the Contains and ContainsKey checks in GetNextMispelledWord never
        /// see null.
        /// </summary>
        private void Initialize()
        {
            _ignoreList = new StringCollection();
            _replaceList = new StringDictionary();
            _undoreplaceList = new ArrayList();
            _mispelledWord = "";
            _newText="";
            _wordIndexAdjustment = 0;
            _optionsDialogUpdatesDefaults = false;
        }

        #endregion

        #region StartSpellCheck

        /// <summary>
        /// Instance method which performs the spell checking
        /// </summary>
        /// <param name="text">The text on which to perform the spell checking</param>
        /// <returns>A SpellCheckResult indicating whether the user cancelled the spell check</returns>
        private SpellCheckResult StartSpellCheck(string text, bool optionsDialogUpdatesDefaults, string dictionary, bool ignoreUpperCase, bool suggestReplacements, Form dialogParent,bool initialize)
        {
            // The speller is re-initialised with the text on every check, while the ignore and
            // replace lists survive unless initialize is true.
            _speller.Initialize(text, dictionary, ignoreUpperCase, suggestReplacements);
            _mispelledWord = "";
            _newText =text;
            // Each check starts at offset zero because _newText is reset to the unedited text.
            _wordIndexAdjustment = 0;
            if (initialize)
            {
                _ignoreList.Clear();
                _replaceList.Clear();
            }
           
            _optionsDialogUpdatesDefaults = optionsDialogUpdatesDefaults;

            // When nothing is misspelled the result returns without the dialog ever being created.
            if (GetNextMispelledWord() == "")
                return SpellCheckResult.NoMispelledWords;

            SpellDialog dlg = new SpellDialog(this);
            // The dialog is placed just right of the target field, at its top edge.
            dlg.Left = TargetTxtX + TargetTxtWidth;
            dlg.Top = TargetTxtY;
            
            System.Drawing.Rectangle screenSize = new System.Drawing.Rectangle();
                screenSize = Screen.GetWorkingArea(dlg);

            // If that placement would run past the working area's right or bottom edge, the dialog
            // is centred on screen instead.
            if (dlg.Left + dlg.Width > screenSize.Width)
            {
                dlg.StartPosition = FormStartPosition.CenterScreen;

            }
            if (dlg.Top + dlg.Height >  screenSize.Height)
            {
                dlg.StartPosition = FormStartPosition.CenterScreen;
            }
            // Modal: the whole check runs inside the dialog, which drives GetNextMispelledWord,
            // ChangeWord and UndoChangeWord.
            dlg.ShowDialog(dialogParent);
            return dlg.SpellCheckResult;
        }

        #endregion

        #region OnOptionsChanged, OnWordChanged, OnWordMispelled

        /// <summary>
        /// Called when options have changed via the Spell Checker Options dialog
        /// </summary>
        /// <param name="e">Event arguments</param>
        private void OnOptionsChanged(OptionsChangedEventArgs e)
        {
            if (OptionsChanged != null)
                OptionsChanged(this, e);
        }
   
        #endregion

        #region Misc Methods

        /// <summary>
        /// One undo record: pos is the word's index in the edited text, undoWord the text before
        /// the change, undoCount the speller Count taken when the next word was fetched,
        /// newLength the length of the text that replaced undoWord.
        /// </summary>
        public struct UndoList
        {
            public int pos;
            public string undoWord;
            public int undoCount;
            public int newLength;
        }

        /// <summary>
        /// Called by SpellDialog
        /// </summary>
        internal string GetNextMispelledWord()
        {
            // Loops until a word needs the user's attention; ignored and already replaced words
            // are handled here without showing them.
            while (true)
            {
                if (_speller.IsUndo == false)
                {
                    _mispelledWord = _speller.GetNextMispelledWord();

                    // After a word has been changed, the newest undo entry is stamped with the
                    // speller's Count. UndoList is a struct, so the boxed copy is removed and
                    // re-added to store the update.
                    if (_undoreplaceList.Count > 0)
                    {
                        UndoList ul = (UndoList)_undoreplaceList[_undoreplaceList.Count - 1];
                        ul.undoCount = _speller.Count;
                        _undoreplaceList.RemoveAt(_undoreplaceList.Count - 1);
                        _undoreplaceList.Add(ul);
                    }   
                }
                else
                {
                    // Undo path: _mispelledWord and _undoCount were set by UndoChangeWord, and the
                    // speller is repositioned on that word instead of moving forward.
                    _speller.GetUndoMispelledWord(_mispelledWord, _newText, _undoCount);
                    if (_replaceList.ContainsKey(_mispelledWord))
                    {
                        // An undone word loses its automatic replacement so it is shown to the
                        // user again rather than changed silently.
                        _replaceList.Remove(_mispelledWord);
                    }
                    // IsUndo is cleared so the next pass advances normally.
                    _speller.IsUndo = false;
                }
                //Sequence termination when done checking
                if (_mispelledWord == null || _mispelledWord == "")
                    break;

                //This check occurs if the user clicks the ignore button
                if (_ignoreList.Contains(_mispelledWord))
                    continue;

                //This check occurs if the user clicks the change button
                if (_replaceList.ContainsKey(_mispelledWord))
                {
                    // ChangeWord moves _wordIndexAdjustment, so later words keep lining up with
                    // the edited text.
                    ChangeWord(_replaceList[_mispelledWord]);
                    continue;
                }

                // StringIndex is the position in the edited text, OrigIndex the position in the
                // text that was passed in.
                OnWordMispelled(new WordMispelledEventArgs(_mispelledWord, 
                    _speller.WordIndex + _wordIndexAdjustment, _speller.WordIndex));

                break;
            }

            return _mispelledWord;
        }

        internal string MispelledWord
        {
            get {return _mispelledWord;}
        }

        internal void ChangeWord(string newWord)
        {
            // The undo entry is recorded before the splice, while WordIndex and _mispelledWord
            // still describe the word being replaced.
            UndoList ul = new UndoList();
            ul.pos = _speller.WordIndex + _wordIndexAdjustment;
            ul.undoWord = _mispelledWord;
            ul.newLength = newWord.Length;
            _undoreplaceList.Add(ul);

            // Splices newWord into the edited text. Example: "alot" at WordIndex 10 with
            // adjustment 0 becomes "a lot"; text before index 10 and after index 14 is kept.
            _newText = _newText.Substring(0, _speller.WordIndex + _wordIndexAdjustment) 
                    + newWord 
                    + _newText.Substring(_speller.WordIndex + _wordIndexAdjustment + _mispelledWord.Length);
            
            // The event is raised before the adjustment changes, so StringIndex is the start of
            // the replaced word.
            OnWordChanged(new WordChangedEventArgs(_mispelledWord, newWord, _speller.WordIndex + _wordIndexAdjustment, 
                _speller.WordIndex, _newText));

            // Example: "alot" (4) to "a lot" (5) adds 1, so every later word shifts right by one
            // character.
            _wordIndexAdjustment += newWord.Length - _mispelledWord.Length;
        }
        
        internal void UndoChangeWord()
        {
            // Assumes at least one change has been recorded; an empty list throws here.
            UndoList ul= (UndoList)_undoreplaceList[_undoreplaceList.Count-1];
            // The current replacement is recovered from pos using its stored length.
            string sTemp = _newText.Substring(ul.pos, ul.newLength);
            // The original word is put back in place of the recovered replacement.
            _newText = _newText.Substring(0, ul.pos) + ul.undoWord + _newText.Substring(ul.pos + sTemp.Length);
           
            OnWordChanged(new WordChangedEventArgs(sTemp, ul.undoWord, ul.pos, ul.pos, _newText));
            // Primes GetNextMispelledWord's undo branch with the restored word and the Count
            // stored with that change.
            _mispelledWord = ul.undoWord;
            
            _undoCount = ul.undoCount;
            _undoreplaceList.Remove(ul);

            // The speller is moved back to the restored word and the adjustment is reset, because
            // pos is already an index in the edited text.
            _speller.WordIndex = ul.pos;
            _wordIndexAdjustment = 0;
            _speller.IsUndo = true;
        }

        internal void Undo()
        {
            
        }

        #endregion

        #region Internal Properties

        internal StringCollection IgnoreList
        {
            get {return _ignoreList;}
        }

        internal StringDictionary ReplaceList
        {
            get {return _replaceList;}
        }

        internal ArrayList UndoReplaceList
        {
            get { return _undoreplaceList; }
        }

        internal string Dictionary
        {
            set { _speller.ActiveDictionary = value; }
            get { return _speller.ActiveDictionary; }
        }

        internal bool IgnoreUpperCase
        {
            get {return _speller.IgnoreUpperCase;}
        }

        internal bool SuggestReplacements
        {
            get {return _speller.SuggestReplacements;}
        }

        internal bool OptionsDialogUpdatesDefaults
        {
            get {return _optionsDialogUpdatesDefaults;}
        }

        /// <summary>
        /// Gets an array of suggestions for the currently mispelled word
        /// </summary>
        internal string[] Suggestions
        {
            get {return _speller.Suggestions;}
        }
        #endregion

        #region Misc Methods

        internal void AddToCustomDictionary(string word)
        {
            _speller.AddToCustomDictionary(word);
        }

        internal void LaunchCustomDictionaryEditor()
        {
            _speller.LaunchCustomDicEditor();
        }

        internal void OnWordChanged(WordChangedEventArgs e)
        {
            if (WordChanged != null)
                WordChanged(this, e);
        }

        internal void OnWordMispelled(WordMispelledEventArgs e)
        {
            if (WordMispelled != null)
                WordMispelled(this, e);
        }
        #endregion

        #endregion
    }

    #endregion

    #region WordMispelledEventArgs
    /// <summary>
    /// Event data for a word needing attention. StringIndex is relative to the current edited text,
    /// OrigIndex to the text first passed in.
    /// </summary>
    public class WordMispelledEventArgs : EventArgs
    {
        public readonly string MispelledWord;
        public readonly int StringIndex;
        public readonly int OrigIndex;

        public WordMispelledEventArgs(string mispelledWord, int stringIndex, int origIndex)
        {
            MispelledWord = mispelledWord;
            StringIndex = stringIndex;
            OrigIndex = origIndex;
        }
    }
    #endregion

    #region WordChangedEventArgs
    /// <summary>
    /// Event data for a replacement. NewText is the complete edited text after the change.
    /// </summary>
    public class WordChangedEventArgs : System.EventArgs
    {
        public readonly string OrigWord;
        public readonly string NewWord;
        public readonly int StringIndex;
        public readonly int OrigIndex;
        public readonly string NewText;

        public WordChangedEventArgs(string origWord, string newWord , int stringIndex, int origIndex, string newText)
        {
            OrigWord = origWord;
            NewWord = newWord;
            StringIndex = stringIndex;
            OrigIndex = origIndex;
            NewText = newText;
        }
    }

    #endregion

    #region OptionsChangedEventArgs

    public class OptionsChangedEventArgs : EventArgs
    {
        public readonly bool OldSuggestReplacements;
        public readonly bool NewSuggestReplacements;
        public readonly bool OldIgnoreUpperCase;
        public readonly bool NewIgnoreUpperCase;
        public readonly string OldDictionary;
        public readonly string NewDictionary;
        
        public OptionsChangedEventArgs(string oldDictionary, string newDictionary,
            bool oldIgnoreUpperCase, bool newIgnoreUpperCase, 
            bool oldSuggestReplacements, bool newSuggestReplacements)
        {
            OldDictionary = oldDictionary;
            NewDictionary = newDictionary;
            OldIgnoreUpperCase = oldIgnoreUpperCase;
            NewIgnoreUpperCase = newIgnoreUpperCase;
            OldSuggestReplacements = oldSuggestReplacements;
            NewSuggestReplacements = newSuggestReplacements;
        }
    }

    #endregion

    #region SpellCheckException

    /// <summary>
    /// Serializable, with the standard three constructors, so the exception can cross AppDomain
    /// boundaries.
    /// </summary>
    [Serializable]
    public class SpellCheckException : ApplicationException
    {
        public SpellCheckException() {}
        public SpellCheckException(string message) : base(message) {}
        public SpellCheckException(string message, Exception innerException) : base(message, innerException) {}
    }

    #endregion
}
