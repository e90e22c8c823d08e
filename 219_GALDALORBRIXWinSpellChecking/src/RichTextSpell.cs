using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections;

namespace GALDALOR.BRIX.Win.SpellChecking {
	/// <summary>
	/// Summary description for RichTextSpell.
	/// </summary>
	public class RichTextSpell {

        #region private instance data members

        private bool _autoSuggest  = true;
        private bool _ignoreUpperCase  = false;
        /// <summary>
        /// Used only when UseLocalSpellingOptions is true; otherwise SpellCheck's AppDomain
        /// defaults apply.
        /// </summary>
        private string _dictionary = "en-GB";   //BRIX -> international setting
        private bool _useLocalSpellingOptions = true;
        private bool _spellingOptionChangesUpdateDefaults = true;
        /// <summary>
        /// The application's main form
        /// </summary>
        private Form _applicationMainForm = null;
        private int _selectionLengthSave;
        private int _selectionStartSave;
        private bool _persistSpellingOptionChanges = true;
        private System.Windows.Forms.TextBox targetTextBox;
        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RichTextSpell() 
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// If true, then spelling options managed by this control will override
        /// the default spell checking options in the Justspell Engine.
        /// If false, then the default options will be applied.
        /// </summary>
        [Category("Spell Checking"),
        Description("Determines whether to use the local spell checking options managed by this control or the default options scoped to the AppDomain")]
        public bool UseLocalSpellingOptions
        {
            get { return _useLocalSpellingOptions; }
            set { _useLocalSpellingOptions = value; }
        }

        /// <summary>
        /// If true, spell checking option changes made during a spell check will
        /// be stored; if false, any options changes will be lost.
        /// </summary>
        [Category("Spell Checking"),
        Description("Determines whether spelling option changes made by the user during a spell check will be tracked by this control")]
        public bool PersistSpellingOptionChanges 
        {
            get { return _persistSpellingOptionChanges; }
            set { _persistSpellingOptionChanges = value; }
        }  

        /// <summary>
        /// If true, spell checking option changes made during a spell check will
        /// update this control's local options and will become the new default options for the AppDomain.  
        /// This setting is only used if LocalSpellOptions is true.
        /// </summary>
        [Category("Spell Checking"),
        Description("Determines whether spell checking options changes made by the user during a spell check should become the new default options for the AppDomain")]
        public bool SpellingOptionChangesUpdateDefaults 
        {
            get { return _spellingOptionChangesUpdateDefaults; }
            set { _spellingOptionChangesUpdateDefaults = value; }
        }  

        /// <summary>
        /// A Boolean value that determines whether the spelling suggestions are automatically provided on the Spell Check dialog. 
        /// The default value is true.
        /// </summary>
        [Category("Spell Checking"),
        Description("Determines whether the spelling suggestions are automatically provided on the Spell Check dialog.")]
        public bool AutoSuggest 
        {
            get { return _autoSuggest; }
            set { _autoSuggest = value; }
        }

        /// <summary>
        /// Contains the culture name of the language dictionary to use for spell checking.
        /// For example, "en-US", "fi-FI", "ja-JP" for English(USA), Finnish, and Japanese respectively.
        /// </summary>
        [Browsable(false),
        Category("Language Proofing"),
        Description("The culture name whose language is to be used during spelling checking.")]
        public string Dictionary 
        {
            get { return _dictionary; }
            set { _dictionary = value; }
        }

        /// <summary>
        /// Determines whether words entirely in upper case should be ignored.
        /// The default value is false.
        /// </summary>
        [Category("Spell Checking"),
        Description("Determines whether words entirely in upper case should be ignored.")]
        public bool IgnoreUpperCase 
        {
            get { return _ignoreUpperCase; }
            set { _ignoreUpperCase = value; }
        }

        /// <summary>
        /// Form which will own the internal spell checking engine.
        /// If not set explicitly, the form hosting the target text box is used.
        /// </summary>
        [Browsable(false),Category("Spell Checking"),
        Description("Form that will own the internal spelling engine instance.  Defaults to the form hosting this control")]
        public Form ApplicationMainForm
        {
            get { return _applicationMainForm; }
            set { _applicationMainForm =  value; }
        }
        public TextBox Target
        {
            get
            {
                return targetTextBox;
            }
            set
            {
                targetTextBox = value;
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Checks the selection if there is one, otherwise the whole text, and writes corrections
        /// straight into the TextBox through events.
        /// </summary>
        public void CheckSpelling(bool sameinstance)
        {
            Form form = ApplicationMainForm;
            // Without an explicit main form the target's form is used; the target must be parented
            // to a form, or form is null here.
            if (form == null)
                form = targetTextBox.FindForm();
            SpellCheck sc = new SpellCheck(form.Handle);
            // Mapping Location through the control and subtracting it again yields the control's
            // screen origin, which is used to place the dialog.
            Point relPos = targetTextBox.PointToScreen(targetTextBox.Location);
            sc.TargetTxtX = relPos.X - targetTextBox.Location.X;
            sc.TargetTxtY = (relPos.Y - targetTextBox.Location.Y);
            sc.TargetTxtWidth = targetTextBox.Width;
            // The option handler is attached only when option changes should be kept in this
            // object's properties.
            if(_persistSpellingOptionChanges)
                sc.OptionsChanged += new OptionsChangedHandler(SpellCheck_OptionsChanged);
            sc.WordMispelled += new WordMispelledHandler(SpellCheck_WordMispelled);
            sc.WordChanged += new WordChangedHandler(SpellCheck_WordChanged);

            SpellCheckResult result = SpellCheckResult.Failed;
            _selectionStartSave = 0;
            // -1 marks "no selection"; the follow-up prompt below runs only for a length above 0.
            _selectionLengthSave = -1;
            string spelltext = "";
            
            // With a selection, event indices are relative to the selected text, so
            // _selectionStartSave is added back in the handlers.
            if (targetTextBox.SelectedText!=string.Empty)
            {
                _selectionStartSave = targetTextBox.SelectionStart;
                _selectionLengthSave = targetTextBox.SelectionLength;
                spelltext = targetTextBox.SelectedText;
            }
            else 
            {
                spelltext = targetTextBox.Text;
            }

            try
            {
                // Keeps the highlighted word visible while the modal dialog has focus.
                targetTextBox.HideSelection = false;
                if(_useLocalSpellingOptions)
                    result = sc.CheckSpelling(spelltext, SpellingOptionChangesUpdateDefaults, Dictionary, IgnoreUpperCase, AutoSuggest, targetTextBox.FindForm(),sameinstance);
                else 
                    result = sc.CheckSpelling(spelltext, SpellingOptionChangesUpdateDefaults, targetTextBox.FindForm(),sameinstance);

                //Ask the user whether spell checking should continue with the remainder of the document
                if (_selectionLengthSave > 0 && (result == SpellCheckResult.Complete || result == SpellCheckResult.NoMispelledWords) && MessageBox.Show(targetTextBox.FindForm(),
                    "Spell checking is complete on the selection.  Do you wish to check the remainder of the text?", "Spell Checking",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The offsets reset because the second pass uses the full text, whose indices
                    // already match the TextBox.
                    _selectionLengthSave = -1;
                    _selectionStartSave = 0;
                    spelltext = targetTextBox.Text;
                    // This pass always uses the AppDomain defaults, even when local options were
                    // used for the selection.
                    result = sc.CheckSpelling(spelltext, SpellingOptionChangesUpdateDefaults, targetTextBox.FindForm(),sameinstance);
                }

            }
            catch (Exception ex)
            {
                Form form1 = targetTextBox.FindForm();
                MessageBox.Show(form1, "Spell checking failed with the following exception." + Environment.NewLine +
                    "Message: " + ex.Message + Environment.NewLine +
                    "Source: " + ex.Source + "Stack Trace: " + ex.StackTrace,
                    "Spell Checking", MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }


            // On success the completion message is shown; after an exception result stays Failed,
            // so only the error box appears.
            if (result == SpellCheckResult.Complete || result == SpellCheckResult.NoMispelledWords)
            {
                MessageBox.Show(targetTextBox.FindForm(), "Spell checking is complete.",
                    "Spell Checking", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Clears the highlight left by the last Select call.
            targetTextBox.SelectionStart = 0;
            targetTextBox.SelectionLength = 0;

        }
        public void CheckSpellingForUpperCase() 
        {
        }
        #endregion

        #region SpellCheck event delegates

        private void SpellCheck_WordMispelled(object sender, WordMispelledEventArgs e)
        {
            // Adds the selection start to turn an index in the checked text into an index in the
            // TextBox.
            targetTextBox.Select(_selectionStartSave + e.StringIndex, e.MispelledWord.Length);
        }

        private void SpellCheck_WordChanged(object sender, WordChangedEventArgs e)
        {
            // The TextBox still holds the old word, so its length comes from OrigWord; assigning
            // SelectedText then replaces it.
            targetTextBox.Select(_selectionStartSave + e.StringIndex, e.OrigWord.Length);
            targetTextBox.SelectedText = e.NewWord;
        }

        private void SpellCheck_OptionsChanged(object sender, OptionsChangedEventArgs e)
        {
            // Leaves Dictionary unchanged only when it is "" and the new value equals the UI
            // culture, so "" keeps following the UI culture.
            if (e.NewDictionary != Thread.CurrentThread.CurrentUICulture.Name || Dictionary != "")
                Dictionary = e.NewDictionary;

            IgnoreUpperCase = e.NewIgnoreUpperCase;
            AutoSuggest = e.NewSuggestReplacements;
        }

        #endregion
	}
}
