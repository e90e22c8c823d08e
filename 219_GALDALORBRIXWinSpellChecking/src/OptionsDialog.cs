/*
 * A modal options form for the spell checker. The constructor stores the dictionary,
 * ignore-uppercase and suggest-replacements values and sets the two checkboxes from them. Apply
 * and OK copy the checkbox states back into those values, and OK then closes the form. The caller
 * reads the properties, including OptionsChanged, once the dialog is done.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.SpellChecking
{
	public class OptionsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.GroupBox groupBox1;
		private string _dictionary;
		private bool _ignoreUpperCase;
		private bool _suggestReplacements;
		/// <summary>
		/// Set to true the first time an applied value differs from the stored one, and never
		/// reset. For example, checking a box and applying, then unchecking it and applying again,
		/// leaves this true even though the value is back where it started.
		/// </summary>
		private bool _optionsChanged;
		private System.Windows.Forms.CheckBox chkIgnoreUpperCase;
		private System.Windows.Forms.CheckBox chkSuggestReplacements;
		private System.Windows.Forms.PictureBox imgGeneralOptions;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;

		private SpellCheck _spellCheck;

		private System.ComponentModel.Container components = null;

		public OptionsDialog(SpellCheck spellCheck,string dictionary , bool ignoreUpperCase, bool suggestReplacements)
		{
			_spellCheck = spellCheck;
			_dictionary = dictionary;
			_ignoreUpperCase = ignoreUpperCase;
			_suggestReplacements = suggestReplacements;
			_optionsChanged = false;
			// InitializeComponent must run before InitializeControls, because the checkboxes are
			// null until it creates them.
			InitializeComponent();
			InitializeControls();
		}

		public bool IgnoreUpperCase
		{
			get
			{
				return _ignoreUpperCase;
			}
		}
		
		public bool SuggestReplacements
		{
			get
			{
				return _suggestReplacements;
			}
		}

		public string Dictionary
		{
			get
			{
				return _dictionary;
			}
		}

		public bool OptionsChanged
		{
			get
			{
				return _optionsChanged;
			}
		}

		private void SetIgnoreUpperCase(bool value)
		{
			if(value != _ignoreUpperCase)
			{
				_optionsChanged = true;
				_ignoreUpperCase = value;
			}
		}

		private void SetSuggestReplacements(bool value)
		{
			if(value != _suggestReplacements)
			{
				_optionsChanged = true;
				_suggestReplacements = value;
			}
		}

		private void SetDictionary(string value)
		{
			if(value != _dictionary)
			{
                _optionsChanged = true;
                _dictionary = value;
			}
		}

		private void InitializeControls()
		{
			chkIgnoreUpperCase.Checked = _ignoreUpperCase;
			chkSuggestReplacements.Checked = _suggestReplacements;
		}

		private void EditCustomDictionary()
		{
            _spellCheck.LaunchCustomDictionaryEditor();	
		}

		/// <summary>
		/// Both Apply and OK call this, so values applied before a later Cancel are kept.
		/// </summary>
		private void ApplyChanges()
		{
			SetSuggestReplacements(chkSuggestReplacements.Checked);
			SetIgnoreUpperCase(chkIgnoreUpperCase.Checked);
		}
		/// <summary>
		/// Skips InitializeControls and leaves the spell checker reference null, so the checkboxes
		/// start unchecked.
		/// </summary>
		public OptionsDialog() 
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OptionsDialog));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkIgnoreUpperCase = new System.Windows.Forms.CheckBox();
			this.chkSuggestReplacements = new System.Windows.Forms.CheckBox();
			this.imgGeneralOptions = new System.Windows.Forms.PictureBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(440, 128);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(432, 102);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Spelling";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkIgnoreUpperCase);
			this.groupBox1.Controls.Add(this.chkSuggestReplacements);
			this.groupBox1.Controls.Add(this.imgGeneralOptions);
			this.groupBox1.Location = new System.Drawing.Point(16, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "General Options";
			// 
			// chkIgnoreUpperCase
			// 
			this.chkIgnoreUpperCase.Location = new System.Drawing.Point(88, 56);
			this.chkIgnoreUpperCase.Name = "chkIgnoreUpperCase";
			this.chkIgnoreUpperCase.Size = new System.Drawing.Size(256, 16);
			this.chkIgnoreUpperCase.TabIndex = 2;
			this.chkIgnoreUpperCase.Text = "Ignore words in UPPERCASE";
			// 
			// chkSuggestReplacements
			// 
			this.chkSuggestReplacements.Location = new System.Drawing.Point(88, 24);
			this.chkSuggestReplacements.Name = "chkSuggestReplacements";
			this.chkSuggestReplacements.Size = new System.Drawing.Size(288, 16);
			this.chkSuggestReplacements.TabIndex = 1;
			this.chkSuggestReplacements.Text = "Always suggest replacements for misspelled words";
			// 
			// imgGeneralOptions
			// 
			this.imgGeneralOptions.Location = new System.Drawing.Point(8, 24);
			this.imgGeneralOptions.Name = "imgGeneralOptions";
			this.imgGeneralOptions.Size = new System.Drawing.Size(56, 24);
			this.imgGeneralOptions.TabIndex = 0;
			this.imgGeneralOptions.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(144, 144);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(248, 144);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(352, 144);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(96, 23);
			this.btnApply.TabIndex = 3;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// OptionsDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(456, 173);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnApply,
																		  this.btnCancel,
																		  this.btnOK,
																		  this.tabControl1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "OptionsDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "OptionsDialog";
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			ApplyChanges();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			ApplyChanges();
			Close();
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			EditCustomDictionary();
		}

		/// <summary>
		/// Applies nothing. When the form is shown modally, the button's DialogResult closes it.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		}
	}
}
