/*
 * A WinForms tool control with up to three search rows (ID, Name, ID2), each made of a label, a
 * red asterisk cue, a text box and a Find button. Typing in a row re-evaluates whether its Find
 * button is enabled and may make that button the parent form's accept button. Clicking Find, or
 * leaving the field when AutoSearch is on, builds a SearchItem with only that row's value and
 * passes it to Search. Search asks an ISearcher, created lazily from SearcherCLRType, or else
 * raises SearchIsInitiated so a handler can supply the result. A non-null result is copied into
 * the shared _selectedItem, and UpdateSelection then writes that back into all three text boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	#region UI

	/// <summary>
	/// Summary description for Selector.
	/// </summary>
	public class Selector : SimpleToolBase
	{
		/// <summary>
		/// Horizontal room taken from the label width for the asterisk cue. LayoutFields subtracts
		/// it from label widths only when ShowMandatoryCue is true, but always uses it to place the
		/// cue labels.
		/// </summary>
		protected const int MandatoryCueWidth = 20;
		/// <summary>
		/// Used twice: as the top margin of the first visible row in UpdateUI, and as the gap
		/// between a text box and its Find button in LayoutFields.
		/// </summary>
		protected const int Spacing = 8;

		private const string TraceCategory = "BRIX.Selector";

		#region Event(s)

		/// <summary>
		/// SearchIsInitiated is raised only when no Searcher can be obtained; its handler reports a
		/// result by setting FoundItem on the args.
		/// </summary>
		public delegate void SearchEventHandler(object sender, SearchEventArgs e);

		public event SearchEventHandler SearchIsInitiated;
		/// <summary>
		/// Raised after each search that gets past the empty-criteria check in Search, with a null
		/// item when nothing was found.
		/// </summary>
		public event SearchEventHandler SearchIsCompleted;

		/// <summary>
		/// SearchFieldIsCleared gets the emptied text box as sender; SearchButtonEnabledChanged
		/// gets the Find button, and only when its Enabled value actually flips.
		/// </summary>
		public event EventHandler SearchFieldIsCleared;
		public event EventHandler SearchButtonEnabledChanged;

		#endregion

		#region UI Control(s)

		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblNameMandatoryCue;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btnNameFind;

		private System.Windows.Forms.Label lblID;
		private System.Windows.Forms.Label lblIDMandatoryCue;
		private System.Windows.Forms.TextBox txtID;
		private System.Windows.Forms.Button btnIDFind;
		private System.Windows.Forms.Label lblID2;
		private System.Windows.Forms.Label lblID2MandatoryCue;
		private System.Windows.Forms.TextBox txtID2;
		private System.Windows.Forms.Button btnID2Find;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		#region Instance Variable(s)/Constructor(s)

		/// <summary>
		/// ToolContext key read by UpdateUIState; its Value is cast directly to bool.
		/// </summary>
		protected const string ReadOnlyKey = "ReadOnly";

		private bool _showName = true;
		private bool _showID = true;
		private bool _showID2 = false;
		private bool _showMandatoryCue = false;
		/// <summary>
		/// X coordinate where the text boxes start once LayoutFields runs. The designer places them
		/// at 112, so the layout shifts when the control first loads.
		/// </summary>
		private int _inputFieldsLeftPosition = 120;
		private bool _readOnly = false;

		private bool _showFindButtons = true;
		/// <summary>
		/// Current selection. Within this class it is only mutated (CopyTo, Clear, the Selected*
		/// setters), so the SelectedItem getter hands out a live reference.
		/// </summary>
		protected SearchItem _selectedItem = null;
		private string _searcherCLRType = string.Empty;
		/// <summary>
		/// Kept in step with _searcherCLRType by the two properties: a differing type name drops
		/// the cached instance, and assigning an instance rewrites the type name.
		/// </summary>
		private ISearcher _searcher = null;

		private bool _autoSearch = false;
		private bool _searchOnEmptyCriteria = false;
		private bool _disableButtonOnMatchingCriteria = true;
		private ShowDialogEnum _showDialog = ShowDialogEnum.IfNotExact;
		private bool _useAcceptButton = true;
		/// <summary>
		/// Form accept button in force before a Find button took over. The flag separates a saved
		/// null from nothing saved.
		/// </summary>
		private IButtonControl _originalAcceptButton = null;
		private bool _originalAcceptButtonHasBeenSet = false;

		#region Constructor(s)

		public Selector()
		{
			InitializeComponent();

			// Handlers and UpdateUIState read _selectedItem fields without null checks, so it has
			// to exist from construction onward.
			_selectedItem = new SearchItem();
		}

		#endregion

		#endregion

		#region UI Methods

		#region Constructor/Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#endregion
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblName = new System.Windows.Forms.Label();
			this.lblNameMandatoryCue = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.btnNameFind = new System.Windows.Forms.Button();
			this.lblID = new System.Windows.Forms.Label();
			this.lblIDMandatoryCue = new System.Windows.Forms.Label();
			this.txtID = new System.Windows.Forms.TextBox();
			this.btnIDFind = new System.Windows.Forms.Button();
			this.lblID2 = new System.Windows.Forms.Label();
			this.lblID2MandatoryCue = new System.Windows.Forms.Label();
			this.txtID2 = new System.Windows.Forms.TextBox();
			this.btnID2Find = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(0, 32);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(96, 17);
			this.lblName.TabIndex = 4;
			this.lblName.Text = "Name:";
			// 
			// lblNameMandatoryCue
			// 
			this.lblNameMandatoryCue.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblNameMandatoryCue.ForeColor = System.Drawing.Color.Red;
			this.lblNameMandatoryCue.Location = new System.Drawing.Point(96, 32);
			this.lblNameMandatoryCue.Name = "lblNameMandatoryCue";
			this.lblNameMandatoryCue.Size = new System.Drawing.Size(16, 14);
			this.lblNameMandatoryCue.TabIndex = 5;
			this.lblNameMandatoryCue.Text = "*";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(112, 32);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(288, 21);
			this.txtName.TabIndex = 6;
			this.txtName.Text = "";
			this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
			this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
			this.txtName.Leave += new System.EventHandler(this.txt_Leave);
			this.txtName.Enter += new System.EventHandler(this.txtName_Enter);
			// 
			// btnNameFind
			// 
			this.btnNameFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNameFind.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
			this.btnNameFind.Location = new System.Drawing.Point(408, 32);
			this.btnNameFind.Name = "btnNameFind";
			this.btnNameFind.Size = new System.Drawing.Size(56, 20);
			this.btnNameFind.TabIndex = 7;
			this.btnNameFind.Text = "F&ind";
			this.btnNameFind.Click += new System.EventHandler(this.btnNameFind_Click);
			// 
			// lblID
			// 
			this.lblID.Location = new System.Drawing.Point(0, 8);
			this.lblID.Name = "lblID";
			this.lblID.Size = new System.Drawing.Size(96, 17);
			this.lblID.TabIndex = 0;
			this.lblID.Text = "ID:";
			// 
			// lblIDMandatoryCue
			// 
			this.lblIDMandatoryCue.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIDMandatoryCue.ForeColor = System.Drawing.Color.Red;
			this.lblIDMandatoryCue.Location = new System.Drawing.Point(96, 8);
			this.lblIDMandatoryCue.Name = "lblIDMandatoryCue";
			this.lblIDMandatoryCue.Size = new System.Drawing.Size(16, 14);
			this.lblIDMandatoryCue.TabIndex = 1;
			this.lblIDMandatoryCue.Text = "*";
			// 
			// txtID
			// 
			this.txtID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtID.Location = new System.Drawing.Point(112, 8);
			this.txtID.Name = "txtID";
			this.txtID.Size = new System.Drawing.Size(288, 21);
			this.txtID.TabIndex = 2;
			this.txtID.Text = "";
			this.txtID.Validated += new System.EventHandler(this.txtID_Validated);
			this.txtID.TextChanged += new System.EventHandler(this.txtID_TextChanged);
			this.txtID.Leave += new System.EventHandler(this.txt_Leave);
			this.txtID.Enter += new System.EventHandler(this.txtID_Enter);
			// 
			// btnIDFind
			// 
			this.btnIDFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnIDFind.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
			this.btnIDFind.Location = new System.Drawing.Point(408, 8);
			this.btnIDFind.Name = "btnIDFind";
			this.btnIDFind.Size = new System.Drawing.Size(56, 20);
			this.btnIDFind.TabIndex = 3;
			this.btnIDFind.Text = "Fi&nd";
			this.btnIDFind.Click += new System.EventHandler(this.btnIDFind_Click);
			// 
			// lblID2
			// 
			this.lblID2.Location = new System.Drawing.Point(0, 56);
			this.lblID2.Name = "lblID2";
			this.lblID2.Size = new System.Drawing.Size(96, 17);
			this.lblID2.TabIndex = 8;
			this.lblID2.Text = "ID2:";
			// 
			// lblID2MandatoryCue
			// 
			this.lblID2MandatoryCue.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblID2MandatoryCue.ForeColor = System.Drawing.Color.Red;
			this.lblID2MandatoryCue.Location = new System.Drawing.Point(96, 56);
			this.lblID2MandatoryCue.Name = "lblID2MandatoryCue";
			this.lblID2MandatoryCue.Size = new System.Drawing.Size(16, 14);
			this.lblID2MandatoryCue.TabIndex = 9;
			this.lblID2MandatoryCue.Text = "*";
			// 
			// txtID2
			// 
			this.txtID2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtID2.Location = new System.Drawing.Point(112, 56);
			this.txtID2.Name = "txtID2";
			this.txtID2.Size = new System.Drawing.Size(288, 21);
			this.txtID2.TabIndex = 10;
			this.txtID2.Text = "";
			this.txtID2.Validated += new System.EventHandler(this.txtID2_Validated);
			this.txtID2.TextChanged += new System.EventHandler(this.txtID2_TextChanged);
			this.txtID2.Leave += new System.EventHandler(this.txt_Leave);
			this.txtID2.Enter += new System.EventHandler(this.txtID2_Enter);
			// 
			// btnID2Find
			// 
			this.btnID2Find.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnID2Find.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
			this.btnID2Find.Location = new System.Drawing.Point(408, 56);
			this.btnID2Find.Name = "btnID2Find";
			this.btnID2Find.Size = new System.Drawing.Size(56, 20);
			this.btnID2Find.TabIndex = 11;
			this.btnID2Find.Text = "Fin&d";
			this.btnID2Find.Click += new System.EventHandler(this.btnID2Find_Click);
			// 
			// Selector
			// 
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblNameMandatoryCue);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.btnNameFind);
			this.Controls.Add(this.lblID);
			this.Controls.Add(this.lblIDMandatoryCue);
			this.Controls.Add(this.txtID);
			this.Controls.Add(this.btnIDFind);
			this.Controls.Add(this.lblID2);
			this.Controls.Add(this.lblID2MandatoryCue);
			this.Controls.Add(this.txtID2);
			this.Controls.Add(this.btnID2Find);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "Selector";
			this.Size = new System.Drawing.Size(472, 88);
			this.Load += new System.EventHandler(this.Selector_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Use this method to initialize and refresh this tool at tool entering point.
		/// You need to call this method within the EnterTool() implementation after property
		/// "ToolState" and "ToolContext" has been setuped.
		/// </summary>
		public override void EnterTool()
		{
			// UpdateUIState runs first so read-only flags are set. UpdateUI then lays out rows and
			// refreshes the text boxes through UpdateSelection.
			UpdateUIState();
			UpdateUI();

			base.EnterTool();
		}

		protected virtual void UpdateUIState()
		{
			// The control is locked when the context carries ReadOnly=true, when the ReadOnly
			// property is set, or when ToolState is not ReadWrite.
			bool isContextReadOnly = false;
			if (ToolContext != null && ToolContext.ContainsKey(ReadOnlyKey))
				isContextReadOnly = (bool)ToolContext[ReadOnlyKey].Value;

			bool isEnabled = !isContextReadOnly && !ReadOnly;

			if (ToolState != ToolStateEnum.ReadWrite)
				isEnabled = false;

			// The control itself stays enabled; editing is blocked through the text boxes'
			// ReadOnly flags instead.
			this.Enabled = true;

			this.txtName.ReadOnly = !isEnabled;
			this.txtID.ReadOnly = !isEnabled;
			this.txtID2.ReadOnly = !isEnabled;

			// UpdateButtonEnabled checks only the ReadOnly property. A context or tool-state lock
			// alone therefore does not change these buttons.
			UpdateButtonEnabled(btnNameFind, this.txtName.Text.Trim(), _selectedItem.Name);
			UpdateButtonEnabled(btnIDFind, this.txtID.Text.Trim(), _selectedItem.ID);
			UpdateButtonEnabled(btnID2Find, this.txtID2.Text.Trim(), _selectedItem.ID2);
		}

		protected virtual void UpdateUI()
		{
			ResetVisibility();

			// Rows stack in the fixed order ID, Name, ID2 from y = 8, each visible row adding its
			// text box height plus 3. With 21-pixel boxes this gives 8, 32 and 56, matching the
			// designer positions. A hidden row takes no space.
			int yPosition = Spacing;
			int increment = 3;

			int valuableVSpacing = yPosition;

			if (_showID)
			{
				this.lblID.Top = valuableVSpacing;
				this.txtID.Top = valuableVSpacing;
				this.lblIDMandatoryCue.Top = valuableVSpacing;
				this.btnIDFind.Top = valuableVSpacing;

				valuableVSpacing += txtID.Height + increment;
			}
			else
			{
				this.lblID.Visible = false;
				this.lblIDMandatoryCue.Visible = false;
				this.txtID.Visible = false;
				this.btnIDFind.Visible = false;
			}

			if (_showName)
			{
				this.lblName.Top = valuableVSpacing;
				this.txtName.Top = valuableVSpacing;
				this.lblNameMandatoryCue.Top = valuableVSpacing;
				this.btnNameFind.Top = valuableVSpacing;

				valuableVSpacing += txtName.Height + increment;
			}
			else
			{
				this.lblName.Visible = false;
				this.lblNameMandatoryCue.Visible = false;
				this.txtName.Visible = false;
				this.btnNameFind.Visible = false;
			}

			if (_showID2)
			{
				this.lblID2.Top = valuableVSpacing;
				this.txtID2.Top = valuableVSpacing;
				this.lblID2MandatoryCue.Top = valuableVSpacing;
				this.btnID2Find.Top = valuableVSpacing;
			}
			else
			{
				this.lblID2.Visible = false;
				this.lblID2MandatoryCue.Visible = false;
				this.txtID2.Visible = false;
				this.btnID2Find.Visible = false;
			}

			// Cues of hidden rows were already hidden above, so only shown rows need hiding here.
			if (!_showMandatoryCue)
			{
				if (_showName) this.lblNameMandatoryCue.Visible = false;
				if (_showID) this.lblIDMandatoryCue.Visible = false;
				if (_showID2) this.lblID2MandatoryCue.Visible = false;
			}

			LayoutFields();
			UpdateSelection();
		}

		/// <summary>
		/// Makes everything visible again so a row hidden on an earlier pass reappears when its
		/// Show flag returns to true. Find buttons follow ShowFindButtons.
		/// </summary>
		protected virtual void ResetVisibility()
		{
			this.lblName.Visible = true;
			this.lblNameMandatoryCue.Visible = true;
			this.txtName.Visible = true;
			this.btnNameFind.Visible = ShowFindButtons;
			
			this.lblID.Visible = true;
			this.lblIDMandatoryCue.Visible = true;
			this.txtID.Visible = true;
			this.btnIDFind.Visible = ShowFindButtons;
			
			this.lblID2.Visible = true;
			this.lblID2MandatoryCue.Visible = true;
			this.txtID2.Visible = true;
			this.btnID2Find.Visible = ShowFindButtons;
		}

		protected virtual void LayoutFields()
		{
			// Example with left position 120 and cue shown: labels are 120-20-0 = 100 wide, cues
			// sit at x = 100 and text boxes at x = 120. Without the cue, labels are 120 wide and
			// the hidden cue still sits at 100.
			int mandatoryCueWidth = 0;
			if (_showMandatoryCue)
				mandatoryCueWidth += MandatoryCueWidth;

			lblName.Width = _inputFieldsLeftPosition - mandatoryCueWidth - lblName.Left;
			lblID.Width = _inputFieldsLeftPosition - mandatoryCueWidth - lblID.Left;
			lblID2.Width = _inputFieldsLeftPosition - mandatoryCueWidth - lblID2.Left;

			this.lblNameMandatoryCue.Left = _inputFieldsLeftPosition - MandatoryCueWidth;
			this.lblIDMandatoryCue.Left = _inputFieldsLeftPosition - MandatoryCueWidth;
			this.lblID2MandatoryCue.Left = _inputFieldsLeftPosition - MandatoryCueWidth;

			this.txtName.Left = _inputFieldsLeftPosition;
			this.txtID.Left = _inputFieldsLeftPosition;
			this.txtID2.Left = _inputFieldsLeftPosition;
			
			// Find buttons keep their position either way. For a button at x = 408, the box is
			// 408-120-8 = 280 wide when buttons show; when they are hidden it reaches the button's
			// right edge: 464-120 = 344.
			if (ShowFindButtons)
			{
				this.txtName.Width = this.btnNameFind.Left - _inputFieldsLeftPosition - Spacing;
				this.txtID.Width = this.btnIDFind.Left - _inputFieldsLeftPosition - Spacing;
				this.txtID2.Width = this.btnID2Find.Left - _inputFieldsLeftPosition - Spacing;
			}
			else
			{
				this.txtName.Width = this.btnNameFind.Right - _inputFieldsLeftPosition;
				this.txtID.Width = this.btnIDFind.Right - _inputFieldsLeftPosition;
				this.txtID2.Width = this.btnID2Find.Right - _inputFieldsLeftPosition;
			}
		}

		#region UI Event Handler(s)

		/// <summary>
		/// Also fires when UpdateSelection or the Text* setters write the box, so
		/// SearchFieldIsCleared is raised for programmatic clearing too.
		/// </summary>
		private void txtName_TextChanged(object sender, EventArgs e)
		{
			string txtNameText = txtName.Text.Trim();

			if (txtNameText.Length == 0) OnSearchFieldIsCleared(txtName);

			UpdateButtonEnabled(btnNameFind, txtNameText, _selectedItem.Name);
			UpdateButtonAsAcceptButton(btnNameFind, txtNameText, _selectedItem.Name);
		}

		private void txtID_TextChanged(object sender, EventArgs e)
		{
			string txtIDText = txtID.Text.Trim();

			if (txtIDText.Length == 0) OnSearchFieldIsCleared(txtID);

			UpdateButtonEnabled(btnIDFind, txtIDText, _selectedItem.ID);
			UpdateButtonAsAcceptButton(btnIDFind, txtIDText, _selectedItem.ID);
		}

		private void txtID2_TextChanged(object sender, EventArgs e)
		{
			string txtID2Text = txtID2.Text.Trim();

			if (txtID2Text.Length == 0) OnSearchFieldIsCleared(txtID2);

			UpdateButtonEnabled(btnID2Find, txtID2Text, _selectedItem.ID2);
			UpdateButtonAsAcceptButton(btnID2Find, txtID2Text, _selectedItem.ID2);
		}

		/// <summary>
		/// AutoSearch runs only when the Find button is enabled and the box is non-empty. IsEmpty
		/// with false treats empty as empty regardless of SearchOnEmptyCriteria, so AutoSearch
		/// never searches a blank field.
		/// </summary>
		private void txtName_Validated(object sender, EventArgs e)
		{
			if (_autoSearch && this.btnNameFind.Enabled && !IsEmpty(txtName.Text.Trim(), false)) SearchName();
		}

		private void txtID_Validated(object sender, EventArgs e)
		{
			if (_autoSearch && this.btnIDFind.Enabled && !IsEmpty(txtID.Text.Trim(), false)) SearchID();
		}

		private void txtID2_Validated(object sender, EventArgs e)
		{
			if (_autoSearch && this.btnID2Find.Enabled && !IsEmpty(txtID2.Text.Trim(), false)) SearchID2();
		}

		/// <summary>
		/// Entering a row lets its Find button answer the Enter key, if the text warrants a search.
		/// </summary>
		private void txtName_Enter(object sender, EventArgs e)
		{
			UpdateButtonAsAcceptButton(btnNameFind, txtName.Text.Trim(), _selectedItem.Name);
		}

		private void txtID_Enter(object sender, EventArgs e)
		{
			UpdateButtonAsAcceptButton(btnIDFind, txtID.Text.Trim(), _selectedItem.ID);
		}

		private void txtID2_Enter(object sender, EventArgs e)
		{
			UpdateButtonAsAcceptButton(btnID2Find, txtID2.Text.Trim(), _selectedItem.ID2);
		}

		/// <summary>
		/// Shared by all three boxes; it restores whatever accept button the form had before.
		/// </summary>
		private void txt_Leave(object sender, EventArgs e)
		{
			ResetAcceptButton();
		}

		/// <summary>
		/// The search runs only when UpdateButtonEnabled has left the button enabled.
		/// </summary>
		private void btnNameFind_Click(object sender, EventArgs e)
		{
			if (this.btnNameFind.Enabled) SearchName();
		}

		private void btnIDFind_Click(object sender, EventArgs e)
		{
			if (this.btnIDFind.Enabled) SearchID();
		}

		private void btnID2Find_Click(object sender, EventArgs e)
		{
			if (this.btnID2Find.Enabled) SearchID2();
		}

		/// <summary>
		/// In the designer, sample text is written before UpdateUI lays out the rows.
		/// </summary>
		private void Selector_Load(object sender, EventArgs e)
		{
			if (this.DesignMode)
			{
				txtName.Text = "<Name>";
				txtID.Text = "<ID>";
				txtID2.Text = "<ID2>";
			}

			UpdateUI();
		}

		#endregion

		#region Event Handler(s)

		/// <summary>
		/// foundItem stays null when nobody subscribes or the handler leaves FoundItem unset.
		/// </summary>
		protected virtual void OnSearchIsInitiated(SearchItem currentItem, SearchItem searchItem, out SearchItem foundItem)
		{
			foundItem = null;

			if (SearchIsInitiated != null)
			{
				SearchEventArgs es = new SearchEventArgs(currentItem, searchItem);
				SearchIsInitiated(this, es);

				foundItem = es.FoundItem;
			}
		}

		protected virtual void OnSearchIsCompleted(SearchItem foundItem)
		{
			if (SearchIsCompleted != null)
			{
				SearchEventArgs e = new SearchEventArgs(foundItem);
				SearchIsCompleted(this, e);
			}
		}

		protected virtual void OnSearchFieldIsCleared(object sender)
		{
			if (SearchFieldIsCleared != null) SearchFieldIsCleared(sender, EventArgs.Empty);
		}

		protected virtual void OnSearchButtonEnabledChanged(object sender)
		{
			if (SearchButtonEnabledChanged != null) SearchButtonEnabledChanged(sender, EventArgs.Empty);
		}

		#endregion
		#region Search

		/// <summary>
		/// With SearchOnEmptyCriteria off and all three criteria empty, it returns without
		/// searching or raising any event.
		/// </summary>
		protected virtual void Search(SearchItem searchItem)
		{
			if (!_searchOnEmptyCriteria
				&& searchItem.Name.Length == 0
				&& searchItem.ID.Length == 0
				&& searchItem.ID2.Length == 0) return;

			SearchItem foundItem = null;

			// The ToolContext is pushed to the searcher on every call, so a later context change
			// reaches it.
			if (Searcher != null)
			{
				Searcher.ToolContext = ToolContext;
				foundItem = Searcher.Search(_selectedItem, searchItem, _showDialog);
			}
			else
			{
				OnSearchIsInitiated(_selectedItem, searchItem, out foundItem);
			}
			
			// The result is copied into the existing selection object rather than replacing it,
			// keeping SelectedItem references valid.
			if (foundItem != null) foundItem.CopyTo(this._selectedItem);
			
			// Runs even when nothing was found, so the text boxes revert to the previous
			// selection's values.
			UpdateSelection();
			OnSearchIsCompleted(foundItem);
		}

		#endregion

		/// <summary>
		/// Writing the boxes fires their TextChanged handlers, which may claim the accept button.
		/// ResetAcceptButton at the end undoes that.
		/// </summary>
		public void UpdateSelection()
		{
			this.txtName.Text = this._selectedItem.Name;
			this.txtID.Text = this._selectedItem.ID;
			this.txtID2.Text = this._selectedItem.ID2;
			
			UpdateButtonEnabled(btnNameFind, this.txtName.Text.Trim(), _selectedItem.Name);
			UpdateButtonEnabled(btnIDFind, this.txtID.Text.Trim(), _selectedItem.ID);
			UpdateButtonEnabled(btnID2Find, this.txtID2.Text.Trim(), _selectedItem.ID2);

			ResetAcceptButton();
		}

		/// <summary>
		/// Example: selection Name "Smith", box cleared, SearchOnEmptyCriteria off. IsEmpty is true
		/// but IsDifferent("", "Smith") is true, so Search is called, and it then returns early
		/// because all criteria are empty. Only the Name field of the SearchItem is filled, with an
		/// empty OID.
		/// </summary>
		public void SearchName()
		{
			string value = this.txtName.Text.Trim();
			if (!IsEmpty(value, _searchOnEmptyCriteria) || IsDifferent(value, _selectedItem.Name))
			{
				Search(new SearchItem(Guid.Empty, value, string.Empty, string.Empty));
			}
		}

		public void SearchID()
		{
			string value = this.txtID.Text.Trim();
			if (!IsEmpty(value, _searchOnEmptyCriteria) || IsDifferent(value, _selectedItem.ID))
				Search(new SearchItem(Guid.Empty, string.Empty, value, string.Empty));
		}

		public void SearchID2()
		{
			string value = this.txtID2.Text.Trim();
			if (!IsEmpty(value, _searchOnEmptyCriteria) || IsDifferent(value, _selectedItem.ID2))
				Search(new SearchItem(Guid.Empty, string.Empty, string.Empty, value));
		}

		public void Clear()
		{
			this._selectedItem.Clear();
			UpdateSelection();
		}

		/// <summary>
		/// Comparison trims and ignores case, and a null selection matches a blank entry. For
		/// example, "abc " against "ABC" is not different, so the Find button stays disabled.
		/// </summary>
		protected virtual bool IsDifferent(string visible, string selected)
		{
			if (selected == visible) return false;

			if (selected == null)
			{
				if (visible != null && visible.Trim().Length > 0) return true;
				return false;
			}
			else if (visible == null)
			{
				return true;
			}

			if (selected.Trim().ToLower() == visible.Trim().ToLower()) return false;

			return true;
		}

		/// <summary>
		/// Whenever searchOnEmptyCriteria is true this returns false, so callers treat an empty
		/// value as searchable.
		/// </summary>
		protected virtual bool IsEmpty(string val, bool searchOnEmptyCriteria)
		{
			return (val == null || val.Length == 0) && !searchOnEmptyCriteria;
		}

		/// <summary>
		/// The Find button is disabled when read-only. For non-blank text it is enabled if the text
		/// differs from the selection, or always when DisableButtonOnMatchingCriteria is off. For
		/// blank text it follows SearchOnEmptyCriteria.
		/// </summary>
		private void UpdateButtonEnabled(Button button, string visible, string selected)
		{
			bool buttonIsEnabled;

			if (ReadOnly)
			{
				buttonIsEnabled = false;
			}
			else if (visible != null && visible.Trim().Length > 0)
			{
				if (_disableButtonOnMatchingCriteria)
				{
					buttonIsEnabled = IsDifferent(visible, selected);
				}
				else
				{
					buttonIsEnabled = true;
				}
			}
			else
			{
				buttonIsEnabled = _searchOnEmptyCriteria;
			}

			if (buttonIsEnabled != button.Enabled)
			{
				button.Enabled = buttonIsEnabled;
				OnSearchButtonEnabledChanged(button);
			}
		}

		/// <summary>
		/// It compares with plain string inequality rather than IsDifferent. Text differing from
		/// the selection only in case or padding still claims the accept button while the Find
		/// button stays disabled.
		/// </summary>
		private void UpdateButtonAsAcceptButton(Button button, string visible, string selected)
		{
			Form form = this.ParentForm;
			if (form == null) return;

			if (visible == null || visible.Length > 0)
			{
				if (visible != selected)
					 SetAcceptButton(button);
				else ResetAcceptButton();
			}
			else // visible.Length == 0
			{
				if (_searchOnEmptyCriteria)
					 SetAcceptButton(button);
				else ResetAcceptButton();
			}
		}

		/// <summary>
		/// The form's button is saved only when the current accept button is none of the three Find
		/// buttons. Moving between rows therefore keeps the form's own button as the one to
		/// restore.
		/// </summary>
		private void SetAcceptButton(Button button)
		{
			if (!_useAcceptButton)
				return;

			Form form = this.ParentForm;
			if (form != null)
			{
				if (form.AcceptButton != btnNameFind
					&& form.AcceptButton != btnIDFind
					&& form.AcceptButton != btnID2Find)
				{
					_originalAcceptButton = form.AcceptButton;
					_originalAcceptButtonHasBeenSet = true;
				}
				form.AcceptButton = button;
			}
		}

		/// <summary>
		/// Does nothing unless a button was saved, and clears the saved state afterwards, so
		/// repeated calls are harmless.
		/// </summary>
		private void ResetAcceptButton()
		{
			if (!_useAcceptButton)
				return;

			Form form = this.ParentForm;
			if (form != null && _originalAcceptButtonHasBeenSet)
			{
				form.AcceptButton = _originalAcceptButton;
				_originalAcceptButton = null;
				_originalAcceptButtonHasBeenSet = false;
			}
		}

		#region Properties
		#region UI

		/// <summary>
		/// Each layout-affecting setter reruns UpdateUI, which also rewrites the text boxes from
		/// the selection and discards any unsearched typing.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowName
		{
			get { return _showName; }
			set
			{
				_showName = value;
				UpdateUI();
			}
		}
		
		[DefaultValue(true)]
		public bool ShowID
		{
			get { return _showID; }
			set
			{
				_showID = value;
				UpdateUI();
			}
		}

		[DefaultValue(false)]
		public bool ShowID2
		{
			get { return _showID2; }
			set
			{
				_showID2 = value;
				UpdateUI();
			}
		}

		/// <summary>
		/// Changes only the visible text, not the selection, so the Find button may become enabled
		/// for a pending search.
		/// </summary>
		public string TextName
		{
			get { return this.txtName.Text; }
			set
			{
				this.txtName.Text = value;
				UpdateButtonEnabled(btnNameFind, this.txtName.Text.Trim(), _selectedItem.Name);
			}
		}

		public string TextID
		{
			get { return this.txtID.Text; }
			set
			{
				this.txtID.Text = value;
				UpdateButtonEnabled(btnIDFind, this.txtID.Text.Trim(), _selectedItem.ID);
			}
		}

		public string TextID2
		{
			get { return this.txtID2.Text; }
			set
			{
				this.txtID2.Text = value;
				UpdateButtonEnabled(btnID2Find, this.txtID2.Text.Trim(), _selectedItem.ID2);
			}
		}

		[DefaultValue("Name:")]
		public string LabelName
		{
			get { return this.lblName.Text; }
			set { this.lblName.Text = value; }
		}

		[DefaultValue("ID:")]
		public string LabelID
		{
			get { return this.lblID.Text; }
			set { this.lblID.Text = value; }
		}

		[DefaultValue("ID2:")]
		public string LabelID2
		{
			get { return this.lblID2.Text; }
			set { this.lblID2.Text = value; }
		}

		[DefaultValue("F&ind")]
		public string FindNameButtonText
		{
			get { return btnNameFind.Text; }
			set { btnNameFind.Text = value; }
		}

		[DefaultValue("Fi&nd")]
		public string FindIDButtonText
		{
			get { return btnIDFind.Text; }
			set { btnIDFind.Text = value; }
		}

		[DefaultValue("Fin&d")]
		public string FindID2ButtonText
		{
			get { return btnID2Find.Text; }
			set { btnID2Find.Text = value; }
		}

		[DefaultValue(true)]
		public bool ShowFindButtons
		{
			get { return _showFindButtons; }
			set
			{
				_showFindButtons = value;
				UpdateUI();
			}
		}

		[DefaultValue(false)]
		public bool ShowMandatoryCue
		{
			get { return _showMandatoryCue; }
			set
			{
				_showMandatoryCue = value;
				UpdateUI();
			}
		}

		/// <summary>
		/// The getter reads txtName.Left rather than the field, so it reports the actual layout.
		/// The setter relayouts fields only, without changing visibility.
		/// </summary>
		[DefaultValue(120)]
		public int InputFieldsLeftPosition
		{
			get { return this.txtName.Left; }
			set
			{
				_inputFieldsLeftPosition = value;
				LayoutFields();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color InputFieldsBackColor
		{
			get { return this.txtName.BackColor; }
			set
			{
				this.txtName.BackColor = value;
				this.txtID.BackColor = value;
				this.txtID2.BackColor = value;
			}
		}

		/// <summary>
		/// Reapplies the lock to the text boxes and buttons right away.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool ReadOnly
		{
			get { return this._readOnly; }
			set
			{
				this._readOnly = value;
				UpdateUIState();
			}
		}

		#endregion UI

		#region Search

		/// <summary>
		/// OID is not displayed, but setting it still refreshes the text boxes from the selection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Guid SelectedOID
		{
			get { return _selectedItem.OID; }
			set
			{
				_selectedItem.OID = value;
				UpdateSelection();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SearchItem SelectedItem
		{
			get { return _selectedItem; }
		}

		[DefaultValue("")]
		public string SelectedName
		{
			get { return _selectedItem.Name; }
			set
			{
				_selectedItem.Name = value;
				UpdateSelection();
			}
		}

		[DefaultValue("")]
		public string SelectedID
		{
			get { return _selectedItem.ID; }
			set
			{
				_selectedItem.ID = value;
				UpdateSelection();
			}
		}

		[DefaultValue("")]
		public string SelectedID2
		{
			get { return _selectedItem.ID2; }
			set
			{
				_selectedItem.ID2 = value;
				UpdateSelection();
			}
		}

		[DefaultValue("")]
		public string SearcherCLRType
		{
			get { return _searcherCLRType; }
			set
			{
				// An instance already of the named type is kept. Any other name discards it so the
				// Searcher getter rebuilds from the new name.
				if (_searcher != null && _searcher.GetType().AssemblyQualifiedName != value)
					_searcher = null;

				_searcherCLRType = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public ISearcher Searcher
		{
			get
			{
				// Creation failures are logged rather than thrown. An object that is not an
				// ISearcher leaves _searcher null, so every later access tries again and Search
				// falls back to SearchIsInitiated.
				if (_searcher == null)
				{
					object obj = null;

					try
					{
						obj = BasisCommon.CreateObjectFromType(_searcherCLRType, true);
					}
					catch (Exception ex)
					{
						LogException(
							"Selector.Searcher (get)",
							"Could not create the searcher: " + _searcherCLRType,
							ex, null, false);
					}

					ISearcher resultSearcher = obj as ISearcher;

					if (resultSearcher != null)
						resultSearcher.DesktopController = this.DesktopController;

					_searcher = resultSearcher;
				}

				return _searcher;
			}
			// Assigning an instance records its assembly-qualified type name; null resets the name
			// to empty.
			set
			{
				_searcher = value;

				if (_searcher != null)
					_searcherCLRType = _searcher.GetType().AssemblyQualifiedName;
				else
					_searcherCLRType = string.Empty;
			}
		}

		/// <summary>
		/// These setters do not refresh the UI. A change takes effect at the next text change,
		/// selection update or UpdateUIState call.
		/// </summary>
		[DefaultValue(false)]
		public bool AutoSearch
		{
			get { return _autoSearch; }
			set { _autoSearch = value; }
		}

		[DefaultValue(false)]
		public bool SearchOnEmptyCriteria
		{
			get { return _searchOnEmptyCriteria; }
			set { _searchOnEmptyCriteria = value; }
		}

		[DefaultValue(true)]
		public bool DisableButtonOnMatchingCriteria
		{
			get { return _disableButtonOnMatchingCriteria; }
			set { _disableButtonOnMatchingCriteria = value; }
		}

		[DefaultValue(ShowDialogEnum.IfNotExact)]
		public ShowDialogEnum ShowDialog
		{
			get { return _showDialog; }
			set { _showDialog = value; }
		}

		/// <summary>
		/// When false, SetAcceptButton and ResetAcceptButton both return immediately and the form's
		/// accept button is never touched.
		/// </summary>
		[DefaultValue(true)]
		public bool UseAcceptButton
		{
			get { return _useAcceptButton; }
			set { _useAcceptButton = value; }
		}

		#endregion Search
		#endregion Properties
		#endregion UI Methods
	}

	#endregion UI
}
