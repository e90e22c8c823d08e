/*
 * Drives an interactive spell check over a SpellCheck instance, one misspelled word at a time.
 * Each button handler records the user's choice on SpellCheck (ignore list, replace list, custom
 * dictionary or undo). It then calls Continue, which asks SpellCheck for the next misspelled word
 * and closes the form with Complete once an empty string comes back. After each step, UpdateDialog
 * refreshes the text boxes and suggestion list from SpellCheck's current word and settings. A
 * static counter tracks how many dialogs exist at once.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.SpellChecking
{
	/// <summary>
	/// Displays and interacts with the SpellCheck dialog.
	/// </summary>
	public class SpellDialog : Form
	{
		#region Fields


		/// <summary>
		/// Shared by every SpellDialog; the constructor raises it and Dispose(true) lowers it, so
		/// Count reports live instances.
		/// </summary>
		static int iCount = 0;

		/// <summary>
		/// Internal spell checking reference.
		/// </summary>
		public SpellCheck _spellCheck;
        
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes dialog and associates it with a spell checking instance.
		/// </summary>
		/// <param name="spellCheck">The spell checking instance associated with this dialog.</param>
		public SpellDialog(SpellCheck spellCheck) 
		{
			//
			// Required for Windows Form Designer support
			//
			_spellCheck = spellCheck;
			
			// Must run before UpdateDialog, which writes into these controls and reads
			// _spellCheck, so the assignment above is needed first as well.
			InitializeComponent();
			
			iCount++;
			
			UpdateDialog();
			
			// Cancel is the default, so closing the window by any path other than Finish reports
			// Cancel.
			_spellCheckResult = SpellCheckResult.Cancel;
			
		}

		#endregion

	    #region Properties

        private SpellCheckResult _spellCheckResult;
	    /// <summary>
		/// Result of performing spell check.
		/// </summary>
		public SpellCheckResult SpellCheckResult 
		{
			get 
			{
				return _spellCheckResult;
			}
		}

		/// <summary>
		/// Number of SpellDialog instances.
		/// </summary>
		public int Count 
		{
			get 
			{
				return iCount;
			}
		}

		#endregion

	    #region Overrides of Control

		/// <summary>
		/// Releases resources owned by this SpellDialog instance.
		/// </summary>
		/// <param name="disposing">Whether or not to release managed resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
				// Only lowered on the disposing path, so an instance that is only finalized stays
				// counted.
				iCount--;
			}
			base.Dispose( disposing );
		}
        
		#endregion

	    #region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		internal System.Windows.Forms.Label lblNotInDictionary;
		internal System.Windows.Forms.TextBox txtMisspelled;
		internal System.Windows.Forms.Label lblChangeTo;
		internal System.Windows.Forms.TextBox txtChangeTo;
		internal System.Windows.Forms.Label lblSuggestions;
		internal System.Windows.Forms.ListBox lstSuggestions;
		internal System.Windows.Forms.Button btnIgnore;
		internal System.Windows.Forms.Button btnIgnoreAll;
		internal System.Windows.Forms.Button btnChange;
		internal System.Windows.Forms.Button btnChangeAll;
		internal System.Windows.Forms.Button btnAdd;
		internal System.Windows.Forms.Button btnSuggest;
		internal System.Windows.Forms.Button btnOptions;
		internal System.Windows.Forms.Button btnUndo;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Label lblLanguage;
        
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(SpellDialog));
			this.lblNotInDictionary = new System.Windows.Forms.Label();
			this.txtMisspelled = new System.Windows.Forms.TextBox();
			this.lblChangeTo = new System.Windows.Forms.Label();
			this.txtChangeTo = new System.Windows.Forms.TextBox();
			this.lblSuggestions = new System.Windows.Forms.Label();
			this.lstSuggestions = new System.Windows.Forms.ListBox();
			this.btnIgnore = new System.Windows.Forms.Button();
			this.btnIgnoreAll = new System.Windows.Forms.Button();
			this.btnChange = new System.Windows.Forms.Button();
			this.btnChangeAll = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnSuggest = new System.Windows.Forms.Button();
			this.btnOptions = new System.Windows.Forms.Button();
			this.btnUndo = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblNotInDictionary
			// 
			this.lblNotInDictionary.Location = new System.Drawing.Point(8, 8);
			this.lblNotInDictionary.Name = "lblNotInDictionary";
			this.lblNotInDictionary.Size = new System.Drawing.Size(100, 16);
			this.lblNotInDictionary.TabIndex = 0;
			this.lblNotInDictionary.Text = "Not In Dictionary";
			// 
			// txtMisspelled
			// 
			this.txtMisspelled.Location = new System.Drawing.Point(8, 24);
			this.txtMisspelled.Multiline = true;
			this.txtMisspelled.Name = "txtMisspelled";
			this.txtMisspelled.Size = new System.Drawing.Size(288, 86);
			this.txtMisspelled.TabIndex = 1;
			this.txtMisspelled.Text = "";
			// 
			// lblChangeTo
			// 
			this.lblChangeTo.Location = new System.Drawing.Point(8, 114);
			this.lblChangeTo.Name = "lblChangeTo";
			this.lblChangeTo.Size = new System.Drawing.Size(100, 16);
			this.lblChangeTo.TabIndex = 2;
			this.lblChangeTo.Text = "Change to:";
			// 
			// txtChangeTo
			// 
			this.txtChangeTo.Location = new System.Drawing.Point(8, 130);
			this.txtChangeTo.Name = "txtChangeTo";
			this.txtChangeTo.Size = new System.Drawing.Size(288, 20);
			this.txtChangeTo.TabIndex = 3;
			this.txtChangeTo.Text = "";
			// 
			// lblSuggestions
			// 
			this.lblSuggestions.Location = new System.Drawing.Point(8, 154);
			this.lblSuggestions.Name = "lblSuggestions";
			this.lblSuggestions.TabIndex = 4;
			this.lblSuggestions.Text = "Suggestions:";
			// 
			// lstSuggestions
			// 
			this.lstSuggestions.DisplayMember = "Name";
			this.lstSuggestions.Location = new System.Drawing.Point(8, 170);
			this.lstSuggestions.Name = "lstSuggestions";
			this.lstSuggestions.Size = new System.Drawing.Size(288, 82);
			this.lstSuggestions.TabIndex = 5;
			this.lstSuggestions.DoubleClick += new System.EventHandler(this.lstSuggestions_DoubleClick);
			this.lstSuggestions.SelectedIndexChanged += new System.EventHandler(this.lstSuggestions_SelectedIndexChanged);
			// 
			// btnIgnore
			// 
			this.btnIgnore.Location = new System.Drawing.Point(304, 24);
			this.btnIgnore.Name = "btnIgnore";
			this.btnIgnore.Size = new System.Drawing.Size(96, 23);
			this.btnIgnore.TabIndex = 6;
			this.btnIgnore.Text = "&Ignore";
			this.btnIgnore.Click += new System.EventHandler(this.btnIgnore_Click);
			// 
			// btnIgnoreAll
			// 
			this.btnIgnoreAll.Location = new System.Drawing.Point(304, 56);
			this.btnIgnoreAll.Name = "btnIgnoreAll";
			this.btnIgnoreAll.Size = new System.Drawing.Size(96, 23);
			this.btnIgnoreAll.TabIndex = 7;
			this.btnIgnoreAll.Text = "I&gnore All";
			this.btnIgnoreAll.Click += new System.EventHandler(this.btnIgnoreAll_Click);
			// 
			// btnChange
			// 
			this.btnChange.Location = new System.Drawing.Point(304, 170);
			this.btnChange.Name = "btnChange";
			this.btnChange.Size = new System.Drawing.Size(96, 23);
			this.btnChange.TabIndex = 9;
			this.btnChange.Text = "&Change";
			this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
			// 
			// btnChangeAll
			// 
			this.btnChangeAll.Location = new System.Drawing.Point(304, 200);
			this.btnChangeAll.Name = "btnChangeAll";
			this.btnChangeAll.Size = new System.Drawing.Size(96, 23);
			this.btnChangeAll.TabIndex = 10;
			this.btnChangeAll.Text = "Change A&ll";
			this.btnChangeAll.Click += new System.EventHandler(this.btnChangeAll_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(304, 88);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 23);
			this.btnAdd.TabIndex = 8;
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnSuggest
			// 
			this.btnSuggest.Location = new System.Drawing.Point(304, 230);
			this.btnSuggest.Name = "btnSuggest";
			this.btnSuggest.Size = new System.Drawing.Size(96, 23);
			this.btnSuggest.TabIndex = 11;
			this.btnSuggest.Text = "&Suggest";
			this.btnSuggest.Click += new System.EventHandler(this.btnSuggest_Click);
			// 
			// btnOptions
			// 
			this.btnOptions.Location = new System.Drawing.Point(96, 264);
			this.btnOptions.Name = "btnOptions";
			this.btnOptions.Size = new System.Drawing.Size(96, 23);
			this.btnOptions.TabIndex = 12;
			this.btnOptions.Text = "&Options...";
			this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
			// 
			// btnUndo
			// 
			this.btnUndo.Location = new System.Drawing.Point(200, 264);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(96, 23);
			this.btnUndo.TabIndex = 13;
			this.btnUndo.Text = "&Undo";
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 264);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 23);
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblLanguage
			// 
			this.lblLanguage.Location = new System.Drawing.Point(0, 0);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(88, 16);
			this.lblLanguage.TabIndex = 0;
			// 
			// SpellDialog
			// 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(407, 295);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnUndo);
			this.Controls.Add(this.btnOptions);
			this.Controls.Add(this.btnSuggest);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnChangeAll);
			this.Controls.Add(this.btnChange);
			this.Controls.Add(this.btnIgnoreAll);
			this.Controls.Add(this.btnIgnore);
			this.Controls.Add(this.lstSuggestions);
			this.Controls.Add(this.lblSuggestions);
			this.Controls.Add(this.txtChangeTo);
			this.Controls.Add(this.txtMisspelled);
			this.Controls.Add(this.lblChangeTo);
			this.Controls.Add(this.lblNotInDictionary);
			this.Controls.Add(this.lblLanguage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SpellDialog";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Spelling: English (U.K.)";
			this.Load += new System.EventHandler(this.SpellDialog_Load);
			this.ResumeLayout(false);
		}
		#endregion

	    #region Winform events

        private void lstSuggestions_DoubleClick(object sender, System.EventArgs e)
		{
			if (lstSuggestions.SelectedItem == null) return;
		
			txtChangeTo.Text	= lstSuggestions.SelectedItem.ToString();

			// Applies the chosen suggestion and moves straight on to the next misspelled word.
			ChangeAndContinue(lstSuggestions.SelectedItem.ToString());
			
			// Undo becomes available once SpellCheck holds at least one recorded replacement.
			if (_spellCheck.UndoReplaceList.Count >= 1)	 btnUndo.Enabled = true;
			
		}
		
		private void lstSuggestions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lstSuggestions.SelectedItem == null) return;
		
			txtChangeTo.Text	= lstSuggestions.SelectedItem.ToString();
			
		}
		
		
		private void btnIgnore_Click(object sender, System.EventArgs e)
		{
		
			Continue();
			
	
		}
		
		private void btnChange_Click(object sender, System.EventArgs e)
		{
		
			ChangeAndContinue(txtChangeTo.Text);

			if (_spellCheck.UndoReplaceList.Count >= 1)	 btnUndo.Enabled = true;
			
		}
		
		
		private void btnIgnoreAll_Click(object sender, System.EventArgs e)
		{
		
			// Adds whatever text is currently in the misspelled box, not MispelledWord, so edits
			// made there are what gets ignored.
			_spellCheck.IgnoreList.Add(txtMisspelled.Text);

			Continue();
			
		}
		
		private void btnChangeAll_Click(object sender, System.EventArgs e)
		{
		
			// Records the pair keyed by SpellCheck's current word before it is changed, then
			// performs this occurrence's change.
			_spellCheck.ReplaceList.Add(_spellCheck.MispelledWord, txtChangeTo.Text);
			
			ChangeAndContinue(txtChangeTo.Text);


			if (_spellCheck.UndoReplaceList.Count >= 1)	 btnUndo.Enabled = true;


		}
		
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			
			Finish( SpellCheckResult.Cancel);
			
		}
		
		private void btnSuggest_Click(object sender, System.EventArgs e)
		{

			LoadSuggestions();
		
		}
		
		private void btnOptions_Click(object sender, System.EventArgs e)
		{
		
			// Opens the options dialog seeded with the current settings; the suggestions and
			// fields are then rebuilt, because the dictionary or the suggestion setting may have
			// changed.
			_spellCheck.ShowOptionsDialog(this, _spellCheck.OptionsDialogUpdatesDefaults, _spellCheck.Dictionary, _spellCheck.IgnoreUpperCase, _spellCheck.SuggestReplacements);
			
			LoadSuggestions();
			UpdateDialog();
			
		}
		
		private void btnUndo_Click(object sender, System.EventArgs e)
		{

			// Checked before Undo runs: with one entry left, for example, the button is disabled
			// because this click consumes it.
			if (_spellCheck.UndoReplaceList.Count <= 1)
				btnUndo.Enabled = false;

			_spellCheck.Undo();
			UndoAndContinue();
			
		}
		
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
		
			_spellCheck.AddToCustomDictionary(txtMisspelled.Text);
			Continue();
			
		}

		private void cbxLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{

			InitializeComponent();
			UpdateDialog();

		}

	    #endregion

		#region Helper Methods

		/// <summary>
		/// Keeps spell checking process running.
		/// </summary>

		private void Continue()
		{
			// An empty string means no misspelled words remain; UpdateDialog still runs afterwards
			// on the closing form.
			if (_spellCheck.GetNextMispelledWord() == "") Finish(SpellCheckResult.Complete);

			UpdateDialog();
		}

		/// <summary>
		/// Keeps spell checking process running after a change.
		/// </summary>
		/// <param name="newWord">The new spelling for the previously misspelled word.</param>
		private void ChangeAndContinue(string newWord)
		{
			_spellCheck.ChangeWord(newWord);

			Continue();
		}

		private void UndoAndContinue()
		{
			_spellCheck.UndoChangeWord();
			Continue();		
		}

		/// <summary>
		/// Completes the spell checking session (with specified result) and closes dialog.
		/// </summary>
		/// <param name="result">The reason the spell check session completed.</param>
		private void Finish(SpellCheckResult result)
		{
			_spellCheckResult = result;

			Close();
		}

		/// <summary>
		/// Clears and resets the suggestion list.
		/// </summary>
		private void ClearSuggestions()
		{
			lstSuggestions.Enabled = true;
			lstSuggestions.Items.Clear();
			// Clears any selection so no stale suggestion remains chosen.
			lstSuggestions.SelectedIndex = -1;
		}
    
		/// <summary>
		/// Updates dialog with new information and suggestions.
		/// </summary>
		private void UpdateDialog()
		{
			txtMisspelled.Text = _spellCheck.MispelledWord;

			if(_spellCheck.SuggestReplacements)
			{
				LoadSuggestions();
				// LoadSuggestions has selected index 0, so SelectedItem is the first suggestion.
				// With no suggestions, the box falls back to the misspelled word itself.
				if (lstSuggestions.Items.Count > 0) txtChangeTo.Text = lstSuggestions.SelectedItem.ToString();
				else txtChangeTo.Text = _spellCheck.MispelledWord;
			}
			else
			{
				ClearSuggestions();
				txtChangeTo.Text = _spellCheck.MispelledWord;
				// With automatic suggestions off, the user can still load them on demand, and
				// LoadSuggestions disables this button again.
				btnSuggest.Enabled = true;
			}


			// Selecting all lets the user type a replacement over the proposed text directly.
			txtChangeTo.Focus();
			txtChangeTo.SelectAll();
			
			
		}
    
		/// <summary>
		/// Loads suggestion list in dialog based on Suggestions list.
		/// </summary>
		private void LoadSuggestions()
		{
			string[] mySuggestions = _spellCheck.Suggestions;
			lstSuggestions.Items.Clear();

			// An empty array leaves the list empty and disables it, so no selection can be
			// double-clicked.
			if (mySuggestions.Length > 0)
			{
				foreach(string sug in mySuggestions)
				{
					lstSuggestions.Items.Add(sug);
				}
			 
				lstSuggestions.SelectedIndex = 0;
				lstSuggestions.Enabled = true;
				lstSuggestions.Select();
			}
			else
			{
				lstSuggestions.Enabled = false;
			}
		
			// Disabled after loading because the list already reflects the current word.
			btnSuggest.Enabled = false;
			
		}
		#endregion

	    private void SpellDialog_Load(object sender, System.EventArgs e)
	    {
	        // Undo starts off, and the change handlers enable it once UndoReplaceList has entries.
	        btnUndo.Enabled = false;
	    }

	}

}
