/*
 * Spelling engine contract: SpellCheck calls Initialize for each pass, then calls
 * GetNextMispelledWord until it returns null or an empty string.
 */
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.SpellChecking {
    #region ISpeller
    public interface ISpeller {
        void Dispose();
        int PackageVersion();
        
        bool Initialize(string changedPhrase, string dictionary, bool ignoreUpperCase, bool suggestReplacements);
        
        string GetNextMispelledWord();
        /// <summary>
        /// Called instead of GetNextMispelledWord while IsUndo is true, with the restored word, the
        /// edited text and the Count saved in the undo record.
        /// </summary>
        string GetUndoMispelledWord(string mispelledWord, string newtext,int undocnt);
        void AddToCustomDictionary(string word);
        bool LaunchCustomDicEditor();
        string[] Suggestions { get; }
        string ActiveDictionary { set; get; }
        bool IgnoreUpperCase { set; get; }
        bool SuggestReplacements { set; get; }
        int WordIndex { set; get; }
        int Count { set; get; }
        bool IsUndo { set; get; }
        bool UndoFlag { set; get; }
        string[] SpecialList { set; get; }
    }
    #endregion
}
