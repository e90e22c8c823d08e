using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// The explorer's tool bar: the active tool's shortcuts and, on the right, the resource tools
	/// of the active profile tool.
	/// </summary>
	public class ExplorerResourcesToolBar : ResourcesToolBar
	{
		private ExplorerDataSet.CProfileTool _profileTool;

		/// <summary>
		/// Occurs before a resource navigation item is selected.
		/// </summary>
		[Category("Explorer tool bar")]
		[Browsable(true)]
		public event CancelEventHandler BeforeSelect;

		/// <summary>
		/// Occurs when a resource navigation item is right-clicked.
		/// </summary>
		[Category("Explorer tool bar")]
		[Browsable(true)]
		public event MouseEventHandler RightClicked;

		/// <summary>
		/// The profile tool whose resource tools the bar shows; DrawBar shows a change.
		/// </summary>
		[Browsable(false)]
		public ExplorerDataSet.CProfileTool ProfileTool
		{
			get { return _profileTool; }
			set { _profileTool = value; }
		}

		protected override NavigationItem[] CreateResources()
		{
			if (_profileTool == null)
				return null;
			List<NavigationItem> items = new List<NavigationItem>();
			foreach (ExplorerDataSet.CResourceTool resourceTool in ResourceToolDSF.GetAllResourceTools(_profileTool))
			{
				NavigationItem item = new NavigationItem(resourceTool.C_OID, resourceTool.mName, resourceTool.IsNull("mIcon") ? string.Empty : resourceTool.mIcon);
				item.ShowIcon = true;
				item.BeforeSelect += new CancelEventHandler(resourceNavigationItem_BeforeSelect);
				item.RightClicked += new MouseEventHandler(resourceNavigationItem_RightClicked);
				items.Add(item);
			}
			return items.ToArray();
		}

		/// <summary>
		/// Same selection rule as the workflow resource bar: a sticky item clears the others before
		/// listeners run, and a cancel reselects the one selected before.
		/// </summary>
		private void resourceNavigationItem_BeforeSelect(object sender, CancelEventArgs e)
		{
			NavigationItem temp = (NavigationItem)sender;
			NavigationItem lastSelectedItem = null;
			if (temp.StickySelection && ResourceItems != null)
			{
				foreach (NavigationItem item in ResourceItems)
				{
					if (item.Selected)
						lastSelectedItem = item;
					if (item != temp)
						item.Selected = false;
				}
			}

			if (BeforeSelect != null)
				BeforeSelect(sender, e);

			if (e.Cancel && lastSelectedItem != null)
				lastSelectedItem.Selected = true;
		}

		private void resourceNavigationItem_RightClicked(object sender, MouseEventArgs e)
		{
			if (RightClicked != null)
				RightClicked(sender, e);
		}
	}
}
