/*
 * Lets the user edit the tool's context in a ContextEditor and write it back, and keeps a list of
 * keys that it reports as user preference keys. EnterTool loads ToolContext into the editor, then
 * UpdateUIState shows and enables the buttons, context menu items and navigation shortcuts from
 * the ShowButtons value and the tool state. Saving pushes the editor's collection into
 * ToolContext; saving to the desktop also passes the result to DesktopController. Before the tool
 * is left or changes state, any difference between editor and ToolContext triggers a Yes/No/Cancel
 * prompt. Buttons, menu items and shortcuts all call the same public methods.
 */
using System;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Tool for viewing and editing the tool context.
	/// </summary>
	public class ToolContextTool : SimpleToolBase
	{
		#region Member intialization

		/// <summary>
		/// UpdateUIState casts this entry's Value to bool, so the entry must hold a bool when
		/// present.
		/// </summary>
		public const string ShowButtonsKey = "ShowButtons";

		/// <summary>
		/// Slots in _shortcuts, shared by CreateShortcuts, UpdateUIState and
		/// shortcuts_BeforeSelect; slot 0 is a header whose Enabled state is never changed.
		/// </summary>
		private const int HeaderShortcutIndex = 0;
		private const int AddShortcutIndex = 1;
		private const int RemoveShortcutIndex = 2;
		private const int SaveShortcutIndex = 3;
		private const int LoadShortcutIndex = 4;
		private const int SaveToDesktopShortcutIndex = 5;

		private System.Windows.Forms.Panel changeValuePanel;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button loadButton;
		private System.Windows.Forms.Button saveToDesktopButton;
		private GALDALOR.BRIX.Win.PLA.ContextEditor contextEditor;

		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem mnuAdd;
		private System.Windows.Forms.MenuItem mnuRemove;
		private System.Windows.Forms.MenuItem mnuSave;
		private System.Windows.Forms.MenuItem mnuSaveToDesktop;
		private System.Windows.Forms.MenuItem mnuLoad;
		private System.Windows.Forms.Panel userKeysPanel;
		private System.Windows.Forms.ListBox userKeysListBox;
		private System.Windows.Forms.Button addKeybutton;
		private System.Windows.Forms.Button removeKeyButton;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Stays null until the constructor calls CreateShortcuts, and UpdateUIState indexes it.
		/// </summary>
		private NavigationItem[] _shortcuts = null;		
		
			
		public ToolContextTool()
		{
			// Both calls must finish before EnterTool, because UpdateUIState reads the controls
			// and the shortcut array.
			InitializeComponent();
			CreateShortcuts();
		}

		#region IDisposable Members

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
			}
			base.Dispose( disposing );
		}
		#endregion

		private void InitializeComponent()
		{
			this.changeValuePanel = new System.Windows.Forms.Panel();
			this.saveToDesktopButton = new System.Windows.Forms.Button();
			this.loadButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			this.contextEditor = new GALDALOR.BRIX.Win.PLA.ContextEditor();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.mnuAdd = new System.Windows.Forms.MenuItem();
			this.mnuRemove = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.mnuLoad = new System.Windows.Forms.MenuItem();
			this.mnuSaveToDesktop = new System.Windows.Forms.MenuItem();
			this.userKeysPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.removeKeyButton = new System.Windows.Forms.Button();
			this.addKeybutton = new System.Windows.Forms.Button();
			this.userKeysListBox = new System.Windows.Forms.ListBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.changeValuePanel.SuspendLayout();
			this.userKeysPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// changeValuePanel
			// 
			this.changeValuePanel.Controls.Add(this.saveToDesktopButton);
			this.changeValuePanel.Controls.Add(this.loadButton);
			this.changeValuePanel.Controls.Add(this.saveButton);
			this.changeValuePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.changeValuePanel.Location = new System.Drawing.Point(0, 328);
			this.changeValuePanel.Name = "changeValuePanel";
			this.changeValuePanel.Size = new System.Drawing.Size(544, 32);
			this.changeValuePanel.TabIndex = 2;
			// 
			// saveToDesktopButton
			// 
			this.saveToDesktopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.saveToDesktopButton.BackColor = System.Drawing.SystemColors.Control;
			this.saveToDesktopButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.saveToDesktopButton.Location = new System.Drawing.Point(344, 8);
			this.saveToDesktopButton.Name = "saveToDesktopButton";
			this.saveToDesktopButton.Size = new System.Drawing.Size(184, 20);
			this.saveToDesktopButton.TabIndex = 5;
			this.saveToDesktopButton.Text = "Save to Desktop Controller";
			this.saveToDesktopButton.UseVisualStyleBackColor = true;
			this.saveToDesktopButton.Click += new System.EventHandler(this.saveToDesktop_Click);
			// 
			// loadButton
			// 
			this.loadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.loadButton.BackColor = System.Drawing.SystemColors.Control;
			this.loadButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.loadButton.Location = new System.Drawing.Point(168, 8);
			this.loadButton.Name = "loadButton";
			this.loadButton.Size = new System.Drawing.Size(168, 20);
			this.loadButton.TabIndex = 4;
			this.loadButton.Text = "Load from Tool Context";
			this.loadButton.UseVisualStyleBackColor = true;
			this.loadButton.Click += new System.EventHandler(this.load_Click);
			// 
			// saveButton
			// 
			this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.saveButton.BackColor = System.Drawing.SystemColors.Control;
			this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.saveButton.Location = new System.Drawing.Point(8, 8);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(152, 20);
			this.saveButton.TabIndex = 3;
			this.saveButton.Text = "Save to Tool Context";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.save_Click);
			// 
			// contextEditor
			// 
			this.contextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contextEditor.EnableEditing = true;
			this.contextEditor.EnablePMAImport = false;
			this.contextEditor.Location = new System.Drawing.Point(0, 0);
			this.contextEditor.Name = "contextEditor";
			this.contextEditor.Size = new System.Drawing.Size(544, 192);
			this.contextEditor.TabIndex = 1;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuAdd,
																						this.mnuRemove,
																						this.mnuSave,
																						this.mnuLoad,
																						this.mnuSaveToDesktop});
			// 
			// mnuAdd
			// 
			this.mnuAdd.Index = 0;
			this.mnuAdd.Text = "&Add Context Item";
			this.mnuAdd.Click += new System.EventHandler(this.add_Click);
			// 
			// mnuRemove
			// 
			this.mnuRemove.Index = 1;
			this.mnuRemove.Text = "&Remove Context Item";
			this.mnuRemove.Click += new System.EventHandler(this.delete_Click);
			// 
			// mnuSave
			// 
			this.mnuSave.Index = 2;
			this.mnuSave.Text = "&Save to Tool Context";
			this.mnuSave.Click += new System.EventHandler(this.save_Click);
			// 
			// mnuLoad
			// 
			this.mnuLoad.Index = 3;
			this.mnuLoad.Text = "&Load from Tool Context";
			this.mnuLoad.Click += new System.EventHandler(this.load_Click);
			// 
			// mnuSaveToDesktop
			// 
			this.mnuSaveToDesktop.Index = 4;
			this.mnuSaveToDesktop.Text = "Save to Desktop &Controller";
			this.mnuSaveToDesktop.Click += new System.EventHandler(this.saveToDesktop_Click);
			// 
			// userKeysPanel
			// 
			this.userKeysPanel.Controls.Add(this.label1);
			this.userKeysPanel.Controls.Add(this.removeKeyButton);
			this.userKeysPanel.Controls.Add(this.addKeybutton);
			this.userKeysPanel.Controls.Add(this.userKeysListBox);
			this.userKeysPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.userKeysPanel.Location = new System.Drawing.Point(0, 192);
			this.userKeysPanel.Name = "userKeysPanel";
			this.userKeysPanel.Size = new System.Drawing.Size(544, 136);
			this.userKeysPanel.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Keys to save to user preferences:";
			// 
			// removeKeyButton
			// 
			this.removeKeyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.removeKeyButton.BackColor = System.Drawing.SystemColors.Control;
			this.removeKeyButton.Location = new System.Drawing.Point(448, 40);
			this.removeKeyButton.Name = "removeKeyButton";
			this.removeKeyButton.Size = new System.Drawing.Size(88, 23);
			this.removeKeyButton.TabIndex = 2;
			this.removeKeyButton.Text = "Remove";
			this.removeKeyButton.UseVisualStyleBackColor = true;
			this.removeKeyButton.Click += new System.EventHandler(this.removeKeyButton_Click);
			// 
			// addKeybutton
			// 
			this.addKeybutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.addKeybutton.BackColor = System.Drawing.SystemColors.Control;
			this.addKeybutton.Location = new System.Drawing.Point(448, 8);
			this.addKeybutton.Name = "addKeybutton";
			this.addKeybutton.Size = new System.Drawing.Size(88, 23);
			this.addKeybutton.TabIndex = 1;
			this.addKeybutton.Text = "Add...";
			this.addKeybutton.UseVisualStyleBackColor = true;
			this.addKeybutton.Click += new System.EventHandler(this.addKeybutton_Click);
			// 
			// userKeysListBox
			// 
			this.userKeysListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.userKeysListBox.Location = new System.Drawing.Point(0, 24);
			this.userKeysListBox.Name = "userKeysListBox";
			this.userKeysListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.userKeysListBox.Size = new System.Drawing.Size(440, 108);
			this.userKeysListBox.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 189);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(544, 3);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			// 
			// ToolContextTool
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.splitter1,
																		  this.contextEditor,
																		  this.userKeysPanel,
																		  this.changeValuePanel});
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "ToolContextTool";
			this.Size = new System.Drawing.Size(544, 360);
			this.changeValuePanel.ResumeLayout(false);
			this.userKeysPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private methods

		private void CreateShortcuts()
		{
			//add shortcut contextMenu
			_shortcuts = new NavigationItem[6];

			// The header is a separator with no BeforeSelect handler, so selecting it does
			// nothing.
			_shortcuts[HeaderShortcutIndex] = NavigationItem.CreateMenuItem("Tool Context", null);		
			_shortcuts[HeaderShortcutIndex].IsSeparator = true;
			_shortcuts[HeaderShortcutIndex].ShowIcon = false;

			_shortcuts[AddShortcutIndex] = NavigationItem.CreateMenuItem("Add Context Item", null);		
			_shortcuts[AddShortcutIndex].BeforeSelect +=new System.ComponentModel.CancelEventHandler(shortcuts_BeforeSelect);
			_shortcuts[AddShortcutIndex].ShowIcon = false;

			_shortcuts[RemoveShortcutIndex] = NavigationItem.CreateMenuItem("Remove Context Item", null);		
			_shortcuts[RemoveShortcutIndex].BeforeSelect +=new System.ComponentModel.CancelEventHandler(shortcuts_BeforeSelect);
			_shortcuts[RemoveShortcutIndex].ShowIcon = false;
				
			_shortcuts[SaveShortcutIndex] = NavigationItem.CreateMenuItem("Save to Tool Context", null);		
			_shortcuts[SaveShortcutIndex].BeforeSelect +=new System.ComponentModel.CancelEventHandler(shortcuts_BeforeSelect);
			_shortcuts[SaveShortcutIndex].ShowIcon = false;

			_shortcuts[LoadShortcutIndex] = NavigationItem.CreateMenuItem("Load from Tool Context", null);		
			_shortcuts[LoadShortcutIndex].BeforeSelect +=new System.ComponentModel.CancelEventHandler(shortcuts_BeforeSelect);
			_shortcuts[LoadShortcutIndex].ShowIcon = false;

			_shortcuts[SaveToDesktopShortcutIndex] = NavigationItem.CreateMenuItem("Save to Desktop Controller", null);		
			_shortcuts[SaveToDesktopShortcutIndex].BeforeSelect +=new System.ComponentModel.CancelEventHandler(shortcuts_BeforeSelect);
			_shortcuts[SaveToDesktopShortcutIndex].ShowIcon = false;
		}

		#endregion


		#region ISimpleTool Members

		/// <summary>
		/// Returns the list box entries in list order, or an empty array when there are none;
		/// AddUserPreferenceKey only adds strings, which the string[] copy relies on.
		/// </summary>
		public override string[] UserPreferenceKeys
		{
			get
			{
				string[] keys = new string[userKeysListBox.Items.Count];
				userKeysListBox.Items.CopyTo(keys, 0);
				return keys;
			}
		}

		public override void EnterTool()
		{				
			// The editor is filled first so that the later state check and any prompt compare
			// against current data.
			LoadContext();
			UpdateUIState();

			 // The handler is attached only if the key exists on entry; a ShowButtons entry added
			 // later is not watched.
			 if (this.ToolContext.ContainsKey(ShowButtonsKey)) this.ToolContext[ShowButtonsKey].ValueChanged += new EventHandler(toolContext_ValueChanged);

		}

		public override bool BeforeLeave()
		{			
			// False, which comes only from Cancel, keeps the user in this tool.
			return AskToSaveDataChanges();
		}

		public override bool BeforeStateChange(ToolStateEnum newState)
		{
			// The base class may veto first, in which case no save prompt is shown.
			if (!base.BeforeStateChange(newState)) return false;
			return AskToSaveDataChanges();
		}

		public override void AfterStateChange()
		{
			// Editing availability depends on ToolState, so it is recomputed once the new state is
			// in place.
			UpdateUIState();
			base.AfterStateChange();
		}

		public override GALDALOR.BRIX.Win.PLA.NavigationItem[] Shortcuts
		{
			get { return _shortcuts; }
		}
		#endregion
			
		#region Public Methods

		public void AddContextItem()
		{
			contextEditor.AddContextItem();
		}

		public void RemoveContextItem()
		{
			contextEditor.RemoveContextItem();
		}

		public void SaveContext()
		{
			ContextPropertyCollection context = contextEditor.GetInternalContext();
			// The editor's collection is merged in and then passed to DeleteMissing; the UI is
			// refreshed because ShowButtons may have been edited.
			this.ToolContext.MergeFrom(context);
			this.ToolContext.DeleteMissing(context);
			UpdateUIState();
		}

		public void LoadContext()
		{
			// The editor receives ToolContext.Copy(); AskToSaveDataChanges later compares the
			// editor's collection with ToolContext to detect edits.
			contextEditor.UpdateInternalContext(this.ToolContext.Copy());
		}

		public void SaveContextToDesktop()
		{
			// Without a DesktopController neither the local save nor the desktop save happens.
			if (DesktopController != null)
			{
				SaveContext();
				DesktopController.SaveToolContext(this.ToolId, this.ToolContext);		
			}
		}

		public void AddUserPreferenceKey()
		{
			AddItemForm frm = new AddItemForm();
			// Cancelling the dialog adds nothing, and text already in the list (exact match) is
			// not added twice.
			if (frm.ShowDialog(this.ParentForm) == System.Windows.Forms.DialogResult.OK)
			{
				string text = frm.ItemText;
				if (userKeysListBox.FindStringExact(text) == -1)
					userKeysListBox.Items.Add(text);
			}
			frm.Dispose();
		}

		public void RemoveUserPreferenceKey()
		{
			// With multi-selection SelectedIndex yields the lowest selected index; removing it
			// shifts the rest down. Example: items 1 and 3 selected, item 1 goes, the old item 3
			// sits at 2 and goes next, then SelectedIndex is -1 and the loop ends.
			while (userKeysListBox.SelectedIndex >= 0)
			{
				userKeysListBox.Items.RemoveAt(userKeysListBox.SelectedIndex);
			}
		}

		/// <summary>
		/// Called by the context menu item; the navigation shortcut reaches the same method through
		/// shortcuts_BeforeSelect.
		/// </summary>
		private void add_Click(object sender, System.EventArgs e)
		{
			AddContextItem();
		}

		private void delete_Click(object sender, System.EventArgs e)
		{
			RemoveContextItem();
		}

		private void save_Click(object sender, System.EventArgs e)
		{
			SaveContext();
		}

		private void load_Click(object sender, System.EventArgs e)
		{
			LoadContext();
		}

		private void saveToDesktop_Click(object sender, System.EventArgs e)
		{
			SaveContextToDesktop();
		}
		#endregion
		
		#region Event Methods

		private bool AskToSaveDataChanges()
		{			
			ContextPropertyCollection newContext = contextEditor.GetInternalContext();
			// No differences means no prompt, and the caller may proceed.
			if (this.ToolContext.EqualsCollection(newContext)) return true;
			
			System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show("Do you want to save changes?",
				"Save tool context tool data", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
						
			if (answer == System.Windows.Forms.DialogResult.Cancel) return false;						
			if (answer == System.Windows.Forms.DialogResult.Yes) SaveContext();						
			else if (answer == System.Windows.Forms.DialogResult.No) LoadContext();
			
			return true;
		}

		private void shortcuts_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The sender matches at most one shortcut, so at most one action runs; the cancel flag
			// is never set.
			if (sender == _shortcuts[AddShortcutIndex]) AddContextItem();
			else if (sender == _shortcuts[RemoveShortcutIndex]) RemoveContextItem();
			
			if (sender == _shortcuts[SaveShortcutIndex]) SaveContext();
			else if (sender == _shortcuts[LoadShortcutIndex]) LoadContext();
			else if (sender == _shortcuts[SaveToDesktopShortcutIndex]) SaveContextToDesktop();
		}

		private void UpdateUIState()
		{
			bool showButtons = false;
			// A missing key leaves every control hidden and disabled.
			if (this.ToolContext.ContainsKey(ShowButtonsKey))
				showButtons = (bool)this.ToolContext[ShowButtonsKey].Value;
			bool enableButtons = showButtons;
			// Example: ShowButtons true but state not ReadWrite gives a visible yet disabled panel
			// with editing off.
			if (this.ToolState != ToolStateEnum.ReadWrite) enableButtons = false;

			this.changeValuePanel.Visible = showButtons;
			this.changeValuePanel.Enabled = enableButtons;
			this.contextEditor.EnableEditing = enableButtons && showButtons;

			this._shortcuts[AddShortcutIndex].Enabled = enableButtons;
			this._shortcuts[RemoveShortcutIndex].Enabled = enableButtons;
			this._shortcuts[SaveShortcutIndex].Enabled = enableButtons;
			this._shortcuts[LoadShortcutIndex].Enabled = enableButtons;
			this._shortcuts[SaveToDesktopShortcutIndex].Enabled = enableButtons;

			// The context menu follows the same flag as the panel and shortcuts.
			this.mnuAdd.Enabled = enableButtons;
			this.mnuRemove.Enabled = enableButtons;
			this.mnuSave.Enabled = enableButtons;
			this.mnuSaveToDesktop.Enabled = enableButtons;
			this.mnuLoad.Enabled = enableButtons;
		}

		private void toolContext_ValueChanged(object sender, EventArgs e)
		{
			// Reloading here replaces any unsaved edits in the editor with ToolContext's values.
			LoadContext();
			UpdateUIState();
		}

		private void addKeybutton_Click(object sender, System.EventArgs e)
		{
			AddUserPreferenceKey();
		}

		private void removeKeyButton_Click(object sender, System.EventArgs e)
		{
			RemoveUserPreferenceKey();
		}

		#endregion

	}
}
