/*
 * Lets the user search explorer profiles by the start of their name and pick one from a list, for
 * a host dialog that supplies the OK and Cancel buttons. Search asks a ProfileListController for
 * the rows, fills the list with one item per profile and keeps each row in its item's Tag. The
 * controller is found lazily from this tool's desktop or an enclosing tool's. Every selection
 * change, including the clearing done by Search, goes through OnSelectedProfileChanged, which
 * keeps the OK button in step and raises SelectedProfileChanged; a double-click on a row clicks
 * OK.
 */
using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// Searches the explorer profiles of the database by the start of their name and lists them;
	/// the selected row is the SelectedProfile. OK is enabled only while a profile is selected.
	/// </summary>
	public class ProfileSearchTool : SimpleToolBase
	{
		private Label labelHeader;
		private TextBox textBoxName;
		private CheckBox checkBoxActiveOnly;
		private Button buttonSearch;
		private ListView listViewProfiles;
		private Button _buttonOK;
		private Button _buttonCancel;
		private bool _searchOnEnter;
		/// <summary>
		/// Created once a desktop can be found, then reused for later searches.
		/// </summary>
		private ProfileListController _ctrl;

		public event EventHandler SelectedProfileChanged;

		public ProfileSearchTool()
		{
			labelHeader = new Label { Dock = DockStyle.Top, Height = 20, Text = "Profiles:" };
			Panel criteria = new Panel { Dock = DockStyle.Top, Height = 28 };
			textBoxName = new TextBox { Location = new System.Drawing.Point(0, 3), Width = 200, Name = "textBoxName" };
			checkBoxActiveOnly = new CheckBox { Location = new System.Drawing.Point(210, 3), Width = 110, Text = "Active only" };
			buttonSearch = new Button { Location = new System.Drawing.Point(325, 2), Text = "&Search" };
			criteria.Controls.AddRange(new Control[] { textBoxName, checkBoxActiveOnly, buttonSearch });
			listViewProfiles = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
			listViewProfiles.Columns.Add("Name", 200);
			listViewProfiles.Columns.Add("Version", 80);
			listViewProfiles.Columns.Add("Group", 120);
			listViewProfiles.Columns.Add("Active", 60);
			// The list is added first and the header last, so docking puts the header at the very
			// top, the criteria panel under it and the list in the space that remains.
			Controls.Add(listViewProfiles);
			Controls.Add(criteria);
			Controls.Add(labelHeader);

			buttonSearch.Click += delegate { Search(); };
			textBoxName.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) Search(); };
			listViewProfiles.SelectedIndexChanged += delegate { OnSelectedProfileChanged(); };
			// Clicks OK only when a host has set ButtonOK and a row is selected.
			listViewProfiles.DoubleClick += delegate { if (_buttonOK != null && SelectedProfile != null) _buttonOK.PerformClick(); };
		}

		public string HeaderText
		{
			get { return labelHeader.Text; }
			set { labelHeader.Text = value; }
		}

		public bool ActiveOnly
		{
			get { return checkBoxActiveOnly.Checked; }
			set { checkBoxActiveOnly.Checked = value; }
		}

		public bool ActiveOnlyEnabled
		{
			get { return checkBoxActiveOnly.Enabled; }
			set { checkBoxActiveOnly.Enabled = value; }
		}

		/// <summary>
		/// When set, the search runs as soon as the tool is entered.
		/// </summary>
		public bool SearchOnEnter
		{
			get { return _searchOnEnter; }
			set { _searchOnEnter = value; }
		}

		public Button ButtonOK
		{
			get { return _buttonOK; }
			set
			{
				// Matches the new button to the current selection at once, so a button assigned
				// after a search starts in the right state.
				_buttonOK = value;
				if (_buttonOK != null)
					_buttonOK.Enabled = SelectedProfile != null;
			}
		}

		public Button ButtonCancel
		{
			get { return _buttonCancel; }
			set { _buttonCancel = value; }
		}

		public ExplorerDataSet.CProfile SelectedProfile
		{
			get
			{
				// MultiSelect is off, so at most one item can be selected.
				if (listViewProfiles.SelectedItems.Count == 0)
					return null;
				return listViewProfiles.SelectedItems[0].Tag as ExplorerDataSet.CProfile;
			}
		}

		/// <summary>
		/// The selected profile as a search item (OID, name, version), null when none is selected.
		/// </summary>
		public SearchItem FoundItem
		{
			get
			{
				ExplorerDataSet.CProfile profile = SelectedProfile;
				if (profile == null)
					return null;
				return new SearchItem(profile.C_OID, profile.mName, profile.mVersion, string.Empty);
			}
		}

		public override void EnterTool()
		{
			base.EnterTool();
			if (_searchOnEnter)
				Search();
		}

		/// <summary>
		/// Lists the profiles matching the criteria; the selection is cleared.
		/// </summary>
		public void Search()
		{
			ProfileListController ctrl = Controller;
			listViewProfiles.BeginUpdate();
			listViewProfiles.Items.Clear();
			// With no desktop, or offline where the controller has no facade, the list is simply
			// left empty.
			if (ctrl != null && ctrl.IsEnabled)
			{
				// An empty name lists all profiles, narrowed to active ones when ActiveOnly is
				// checked.
				ExplorerDataSet ds = ctrl.SearchProfiles(textBoxName.Text.Trim(), ActiveOnly);
				foreach (ExplorerDataSet.CProfile profile in ds.CProfileTable.Rows)
				{
					ListViewItem item = new ListViewItem(new string[] { profile.mName, profile.mVersion, profile.mGroup, profile.mActive ? "Yes" : "No" });
					item.Tag = profile;
					listViewProfiles.Items.Add(item);
				}
			}
			listViewProfiles.EndUpdate();
			// Clearing the items dropped any selection, so this disables OK and tells listeners
			// even when the new list is empty.
			OnSelectedProfileChanged();
		}

		/// <summary>
		/// The desktop is this tool's own or, for a tool placed inside another, the host tool's.
		/// </summary>
		private ProfileListController Controller
		{
			get
			{
				// When no desktop is found, _ctrl stays null and the next call looks again.
				if (_ctrl == null)
				{
					IDesktopController desktop = DesktopController;
					// Stops at the first enclosing ICtrlTool whose controller gives a desktop, or
					// at the top of the parent chain.
					for (Control parent = Parent; desktop == null && parent != null; parent = parent.Parent)
					{
						ICtrlTool host = parent as ICtrlTool;
						if (host != null && host.Controller != null)
							desktop = host.Controller.DesktopController;
					}
					if (desktop != null)
						_ctrl = new ProfileListController(desktop);
				}
				return _ctrl;
			}
		}

		private void OnSelectedProfileChanged()
		{
			if (_buttonOK != null)
				_buttonOK.Enabled = SelectedProfile != null;
			if (SelectedProfileChanged != null)
				SelectedProfileChanged(this, EventArgs.Empty);
		}
	}
}
