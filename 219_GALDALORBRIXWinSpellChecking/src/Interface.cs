using System;

namespace GALDALOR.BRIX.Win.SpellChecking
{
	/// <summary>
	/// Defines the delegate for the WordMispelled event.
	/// </summary>
	public delegate void WordMispelledHandler(object sender, WordMispelledEventArgs e);

	/// <summary>
	/// Defines the delegate for the WordChanged event.
	/// </summary>
	public delegate void WordChangedHandler(object sender, WordChangedEventArgs e);

	/// <summary>
	/// Defines the delegate for the OptionsChanged event.
	/// </summary>
	public delegate void OptionsChangedHandler(object sender, OptionsChangedEventArgs e);

	/// <summary>
	/// Defines the result of starting the spell checking session.
	/// </summary>
	public enum SpellCheckResult 
	{
		/// <summary>
		/// Spelling completed successfully.
		/// </summary>
		Complete,

		/// <summary>
		/// Spell checker not installed.
		/// </summary>
		SpellerUnavailable,

		/// <summary>
		/// Spell check session cancelled.
		/// </summary>
		Cancel,

		/// <summary>
		/// No mispelled words to correct.
		/// </summary>
		NoMispelledWords,

        /// <summary>
        /// Spell check session undo.
        /// </summary>
        Undo,

		/// <summary>
		/// Spell check session failed.
		/// </summary>
		Failed
	}

	/// <summary>
	/// Represents contract for spell check interfaces.
	/// </summary>
	public interface ISpeller: IDisposable
	{
        #region Properties

        /// <summary>
		/// Position in OriginalText of currently mispelled word.
		/// </summary>
		int WordIndex {get; set; }

		/// <summary>
		/// Word currently mispelled.
		/// </summary>
		string MispelledWord { get; }

		/// <summary>
		/// Text being spell checked.
		/// </summary>
		string OriginalText {get; set; }

		/// <summary>
		/// Dictionary used by spell check engine.
		/// </summary>
		string ActiveDictionary {get; set; }

		/// <summary>
		/// Whether or not to ignore all uppercase words.
		/// </summary>
		bool IgnoreUpperCase {get; set; }

        /// <summary>
        /// Reset count
        /// </summary>
		int Count { get; set; }

		/// <summary>
		/// Whether or not to suggest replacements.
		/// </summary>
		bool SuggestReplacements {get; set; }

        /// <summary>
        /// This has a setter on the interface, so callers as well as the engine can change it
        /// during a session.
        /// </summary>
        bool IsUndo { get; set; }

        /// <summary>
        /// The whole array is swapped through the setter; the interface has no add or remove for
        /// single items.
        /// </summary>
        string[] SpecialList { get; set; }

		#endregion

        #region Methods

        /// <summary>
        /// Takes no arguments and returns nothing, so callers see the editor's effects only through
        /// the speller's own state.
        /// </summary>
        void LaunchCustomDicEditor();
        /// <summary>
        /// Loads next mispelled word.
        /// </summary>
        /// <returns></returns>
        string GetNextMispelledWord();

        /// <summary>
        /// Loads next mispelled word.
        /// </summary>
        /// <returns></returns>
        string GetUndoMispelledWord(string word, string newtext, int ucount);

        /// <summary>
		/// Initializes instance for new spell check session.
		/// </summary>
		void Initialize(string text, string dictionary, bool ignoreUpperCase, bool suggestReplacements);

		/// <summary>
		/// Adds word to custom word list.
		/// </summary>
		void AddToCustomDictionary(string word);

		/// <summary>
		/// Releases resources owned by the speller.
		/// </summary>
		void Dispose(bool disposing);
        
		#endregion

        #region Properties

        /// <summary>
		/// List of suggestions for spelling of mispelled word.
		/// </summary>
        string[] Suggestions { get; }

		#endregion
	}
}
