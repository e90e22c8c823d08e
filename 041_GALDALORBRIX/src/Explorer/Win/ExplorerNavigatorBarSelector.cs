/*
 * A WinForms control that pairs a combo box of earlier search values, taken from the preference
 * history under the property's key, with a button that searches through a searcher created lazily
 * from the property's configured CLR type. Committing a combo choice, leaving the combo with
 * unmatched text, clicking the button, or a change to the matching preference all lead to Search.
 * Search raises SelectionChanged with the context the searcher returns, or reverts the combo to
 * the last committed item. While the combo text differs from that item, the button becomes the
 * parent form's accept button, and the previous accept button is restored afterwards.
 */
using System;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Explorer.Win
{
  /// <summary>
  /// Represents a user control that can be used to search and select items.
  /// </summary>
  public class ExplorerNavigatorBarSelector : System.Windows.Forms.UserControl
  {
    #region Construction
    /// <summary>
    /// Constructs a control.
    /// </summary>
    public ExplorerNavigatorBarSelector()
    {
      // On its own this leaves the property and preferences null, so the combo stays empty and
      // Search only shows the "No searcher available" message.
      InitializeComponent();
    }

    /// <summary>
    /// Constructs a control.
    /// </summary>
    /// <param name="desktopController">The desktop controller.</param>
    /// <param name="property">The property details.</param>
    /// <param name="preferences">The preference source.</param>
    public ExplorerNavigatorBarSelector(IDesktopController desktopController, ExplorerDataSet.CProperty property, IPreferences preferences) : this()
    {
      _desktopController = desktopController;
      // The property must be assigned before Preferences, because the Preferences setter fills the
      // combo through UpdateComboBoxList, which returns early while the property is null.
      _property = property;
      Preferences = preferences;


      // The searcher config is parsed as a comma-separated context; only the
      // search-on-preference-change flag is read here, and it is false when the key is absent.
      ContextPropertyCollection context = new ContextPropertyCollection();
      context.AddCommaSeparatedContext( property.mSearcherConfig);

      _searchOnPreferenceChanged =  BxContext.GetBoolValueFromContext(ExplorerSelectorSearchOnPreferenceChangedKey, context, false);
    }

    /// <summary>
    /// Disposes of the control and its resources.
    /// </summary>
    /// <param name="disposing">True to dispose managed resources; only unmanaged resources should be disposed if false.</param>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExplorerNavigatorBarSelector));
      this.comboBox = new System.Windows.Forms.ComboBox();
      this.button = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // comboBox
      // 
      this.comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBox.Location = new System.Drawing.Point(0, 1);
      this.comboBox.MaxLength = 100;
      this.comboBox.Name = "comboBox";
      this.comboBox.Size = new System.Drawing.Size(148, 21);
      this.comboBox.TabIndex = 0;
      this.comboBox.TextChanged += new System.EventHandler(this.comboBox_TextChanged);
      this.comboBox.Leave += new System.EventHandler(this.comboBox_Leave);
      this.comboBox.Enter += new System.EventHandler(this.comboBox_Enter);
      this.comboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
      // 
      // button
      // 
      this.button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.button.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button.BackgroundImage")));
      this.button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button.ForeColor = System.Drawing.Color.Transparent;
      this.button.Location = new System.Drawing.Point(150, 1);
      this.button.Name = "button";
      this.button.Size = new System.Drawing.Size(20, 20);
      this.button.TabIndex = 1;
      this.button.Click += new System.EventHandler(this.button_Click);
      // 
      // ExplorerNavigatorBarSelector
      // 
      this.Controls.Add(this.button);
      this.Controls.Add(this.comboBox);
      this.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.ForeColor = System.Drawing.Color.Black;
      this.Name = "ExplorerNavigatorBarSelector";
      this.Size = new System.Drawing.Size(170, 23);
      this.ResumeLayout(false);

    }
    #endregion

    #region Events
    private const string ExplorerSelectorSearchOnPreferenceChangedKey = "ExplorerSelectorSearchOnPreferenceChanged";
    private const string TraceCategory = "BRIX.Explorer";

    /// <summary>
    /// The event that is raised when the selection is changed.
    /// </summary>
    public event ItemEventHandler SelectionChanged;

    /// <summary>
    /// Invokes the SelectionChanged event.
    /// </summary>
    /// <param name="context">The selection as an individual property list.</param>
    protected void OnSelectionChanged(GALDALOR.BRIX.Basis.ContextPropertyCollection context)
    {
      // With no subscribers, a found selection is dropped without notice.
      if (SelectionChanged != null )
        SelectionChanged(this, new ItemEventArgs(context));
    }
    #endregion

    #region Properties
    /// <summary>
    /// The property details.
    /// </summary>
    public ExplorerDataSet.CProperty Property
    {
      get { return _property; }
    }

    /// <summary>
    /// The preference source.
    /// </summary>
    public IPreferences Preferences
    {
      get { return _preferences; }
      set
      {
        // Unhooking the old source first means a replaced source no longer drives this control;
        // deletions use the same handler as changes.
        if (_preferences != null)
        {
          _preferences.PreferenceChanged -= new PreferenceEventHandler(_preferences_PreferenceChanged);
          _preferences.PreferenceDeleted -= new PreferenceEventHandler(_preferences_PreferenceChanged);
        }
        _preferences = value;
        if (_preferences != null)
        {
          _preferences.PreferenceChanged += new PreferenceEventHandler(_preferences_PreferenceChanged);
          _preferences.PreferenceDeleted += new PreferenceEventHandler(_preferences_PreferenceChanged);
        }
        // Setting null does not clear the combo, because UpdateComboBoxList returns early and
        // leaves the old list in place.
        UpdateComboBoxList();
      }
    }

    /// <summary>
    /// The currently selected item.
    /// </summary>
    public ContextProperty SelectedItem
    {
      get
      {
        // The cast holds because the combo's data source is a ContextProperty array; the value is
        // null when nothing is selected.
        return (ContextProperty)comboBox.SelectedItem;
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Performs a search based on the specified criteria.
    /// </summary>
    /// <remarks>If the user decides to cancel, no exception will be thrown.</remarks>
    /// <param name="searchCriteria">The criteria on which to search.</param>
    /// <param name="showDialog">Used to determine whether a dialog should be shown if no search results are found.</param>
    public void Search(string searchCriteria, ShowDialogEnum showDialog)
    {
      if (Searcher == null)
      {
        MessageBox.Show("No searcher available.", "Cannot search");
        return;
      }

      // This re-entrancy guard matters because SelectionChanged subscribers may change
      // preferences, and the preference handler calls Search again; the nested call returns
      // silently.
      if (_searchIsOngoing)
        return;

      _searchIsOngoing = true;
      // The tool context is rebuilt on every search so it reflects the current settings, even
      // though the Searcher getter already set it once on creation.
      UpdateSearcherToolContext(Searcher);

      try
      {
        SearchItem data = new SearchItem();
        SearchItem result = Searcher.Search(data, searchCriteria, showDialog);

        ContextPropertyCollection context = null;
        if (result != null)
          context = Searcher.GetContext(result);

        // A null or empty context counts as no result, so no event is raised and the last
        // committed item is reselected.
        if ((context != null) && (context.Count > 0))
        {
          OnSelectionChanged(context);
        }
        else
        {
          if (_selectedItem != null)
            comboBox.SelectedItem = _selectedItem;
        }
        // If nothing is selected after that, the first history entry is chosen, or the text is
        // cleared when the list is empty.
        if (SelectedItem == null)
        {
          if (comboBox.Items.Count > 0)
            comboBox.SelectedIndex = 0;
          else
            comboBox.Text = String.Empty;
        }

        ResetAcceptButton();
      }
      finally
      {
        // Clearing the flag in finally lets later searches run even if the searcher throws.
        _searchIsOngoing = false;
      }
    }
    #endregion

    #region implementation

    private GALDALOR.BRIX.Win.PLA.ISearcher Searcher
    {
      get
      {
        // If creation fails, the field stays null, so every later access retries and logs again.
        if (_searcher == null && _property != null)
        {
          object item = null;

          try
          {
            item = GALDALOR.BRIX.Basis.BasisCommon.CreateObjectFromType(_property.mSearcherCLRType, true);
          }
          catch (Exception e)
          {
            PLACommon.LogException("ExplorerNavigatorBarSelector.Searcher (get)", "Could not create the searcher: " + _property.mSearcherCLRType, e, null, null, false);
          }

          // An object that does not implement ISearcher is treated the same as a failed creation.
          GALDALOR.BRIX.Win.PLA.ISearcher searcher = item as GALDALOR.BRIX.Win.PLA.ISearcher;
          if (searcher != null)
          {
            searcher.DesktopController = _desktopController;
            UpdateSearcherToolContext(searcher);
          }

          _searcher = searcher;
        }
        return _searcher;
      }
    }

    private void UpdateSearcherToolContext(GALDALOR.BRIX.Win.PLA.ISearcher searcher)
    {
      ExplorerControllerBase explorer = _desktopController as ExplorerControllerBase;

      ContextPropertyCollection toolContext = null;

      // With an explorer controller, the context is built from its profile preferences, current
      // profile, user name and the searcher config; otherwise it holds only the parsed config.
      if (explorer != null)
        toolContext = PropertyDSF.CreateToolContext(explorer.ProfilePreferences, ProfileDSF.GetProfile(explorer.ExplorerDS), String.Empty, _property.mSearcherConfig, explorer.UserInfo.UserName);
      else
      {
        toolContext = new ContextPropertyCollection();
        toolContext.AddCommaSeparatedContext(_property.mSearcherConfig);
      }

      searcher.ToolContext = toolContext;
    }
    
    #region Combo box
    private void UpdateComboBoxList()
    {
      if (_property == null || _preferences == null) return;

      // Make a list of search criteria based on search criteria from user preferences
      ContextProperty[] searchParameterList = _preferences.GetPreferenceHistory(String.Empty, _property.mKey);

      // Update the list
      comboBox.DataSource = searchParameterList;
      // Each ContextProperty in the list is shown by its DisplayValue.
      comboBox.DisplayMember = "DisplayValue";

      // Select last if appropriate
      if ((searchParameterList != null) && (searchParameterList.Length > 0))
      {
        // Whatever GetPreferenceHistory returns first becomes both the visible and the committed
        // item.
        comboBox.SelectedItem = searchParameterList[0];
        _selectedItem = SelectedItem;
      }
      else
      {
        comboBox.SelectedItem = null;
        _selectedItem = null;
      }
    }
    #endregion

    #region Accept button
    /// <summary>
    /// Typing "Smit" while "Smith" is committed makes the button the accept button, so Enter runs a
    /// search. Empty text, or text equal to the committed value, resets it instead. A null text
    /// counts as non-empty.
    /// </summary>
    private void UpdateButtonAsAcceptButton(Button button, string visible, string selected)
    {
      Form parent = ParentForm;
      if (parent == null)
        return;
      if (visible == null || visible.Length > 0)
      {
        if (visible != selected)
          SetAcceptButton(button);
        else
          ResetAcceptButton();
      }
      else
        ResetAcceptButton();
    }

    private void SetAcceptButton(Button button)
    {
      Form parent = ParentForm;
      if (parent != null)
      {
        // Our own button is never saved as the original, so a later reset cannot "restore" this
        // button to itself.
        if (parent.AcceptButton != null && (object)parent.AcceptButton != (object)this.button)
          _originalAcceptButton = parent.AcceptButton;
        parent.AcceptButton = button;
      }
    }

    private void ResetAcceptButton()
    {
      Form parent = ParentForm;
      if (parent != null)
      {
        // The original is restored only if our button is still the accept button, so an accept
        // button set by other code is kept; the saved reference is cleared either way.
        if ((object)parent.AcceptButton == (object)this.button)
          parent.AcceptButton = _originalAcceptButton;
        _originalAcceptButton = null;
      }
    }
    #endregion
    #endregion

    #region Event handlers

    private void _preferences_PreferenceChanged(IPreferences sender, PreferenceEventArgs e)
    {
      // Only the preference stored under this property's key is handled.
      if ((_property == null) || (_property.mKey != e.Key))
        return;

      // The automatic search never shows a dialog and runs before the list refresh, which then
      // reselects the first history entry.
      if (_searchOnPreferenceChanged && !_searchIsOngoing)
      {
        ContextProperty cp = sender.GetPreference(String.Empty, _property.mKey);
        Search(cp.ValueAsString, ShowDialogEnum.Never);
      }
      UpdateComboBoxList();
    }

    private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
    {
      if (SelectedItem == null)
        return;

      Search(SelectedItem.ValueAsString, ShowDialogEnum.Never);

      // This is stored after the search, so a failed search inside Search can still revert to the
      // previous committed item.
      _selectedItem = SelectedItem;
    }

    private void comboBox_Enter(object sender, EventArgs e)
    {
      UpdateButtonAsAcceptButton(button, comboBox.Text, _selectedItem != null ? _selectedItem.DisplayValue : null);
    }

    private void comboBox_Leave(object sender, EventArgs e)
    {
      // This search runs when no item matches, either because text was typed or because the list
      // has entries; with empty text it searches on an empty string.
      if (SelectedItem == null && (comboBox.Items.Count > 0 || comboBox.Text.Trim().Length > 0))
        Search(comboBox.Text, ShowDialogEnum.IfNotExact);
      ResetAcceptButton();
    }

    private void button_Click(object sender, EventArgs e)
    {
      // With an item selected, the button always opens the dialog; with free text, a dialog
      // appears only when the match is not exact.
      ShowDialogEnum showDialog = SelectedItem == null ? ShowDialogEnum.IfNotExact : ShowDialogEnum.Always;
      Search(comboBox.Text, showDialog);
    }

    private void comboBox_TextChanged(object sender, EventArgs e)
    {
      UpdateButtonAsAcceptButton(button, comboBox.Text, _selectedItem != null ? _selectedItem.DisplayValue : null);
    }
    #endregion

    #region Member variables
    private ComboBox comboBox;
    private Button button;

    private GALDALOR.BRIX.Win.PLA.IDesktopController _desktopController = null;
    private ExplorerDataSet.CProperty _property = null;
    private IPreferences _preferences = null;
    private GALDALOR.BRIX.Win.PLA.ISearcher _searcher = null;
    /// <summary>
    /// The last committed combo item, used to revert after an empty search result and to compare
    /// against the typed text.
    /// </summary>
    private ContextProperty _selectedItem = null;
    private bool _searchIsOngoing = false;
    /// <summary>
    /// The form's accept button saved before this button replaced it; null when none was saved.
    /// </summary>
    private IButtonControl _originalAcceptButton = null;
    private bool _searchOnPreferenceChanged = false;
    private System.ComponentModel.IContainer components = null;
    #endregion
  }
}
