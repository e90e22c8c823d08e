using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// The Resources or Actions menu of the explorer: one entry per resource tool of the active
	/// profile tool, or per shortcut of the active tool. Entries carry the item id ItemSelected
	/// reports.
	/// </summary>
	public class ExplorerResourcesMenuItem : ExplorerMenuItem
	{
		/// <summary>
		/// Lists the resource tools of the profile tool, inherited ones first; the menu is shown
		/// only when there are some.
		/// </summary>
		public void SetResourceData(ExplorerDataSet.CProfileTool profileTool, ITool tool)
		{
			MenuItems.Clear();
			if (profileTool != null)
			{
				foreach (ExplorerDataSet.CResourceTool resourceTool in ResourceToolDSF.GetAllResourceTools(profileTool))
					AddMenuItem(resourceTool.mName, resourceTool.C_OID, this, resourceTool.IsNull("mIcon") ? string.Empty : resourceTool.mIcon, true);
			}
			Visible = MenuItems.Count > 0;
		}

		/// <summary>
		/// Lists the tool's shortcuts (separators stay separators); each entry follows its
		/// shortcut's visibility and enabled state through the given handlers.
		/// </summary>
		public void SetActionData(ExplorerDataSet.CProfileTool profileTool, ITool tool, EventHandler visibleChanged, EventHandler enabledChanged)
		{
			MenuItems.Clear();
			NavigationItem[] shortcuts = tool == null ? null : tool.Shortcuts;
			if (shortcuts != null)
			{
				foreach (NavigationItem item in shortcuts)
				{
					if (item == null)
						continue;
					if (item.IsSeparator)
					{
						MenuItems.Add("-");
						continue;
					}
					MenuItem menuItem = AddMenuItem(item.Title, item.ItemId, this, item.IconKey, item.ShowIcon);
					menuItem.Visible = item.Visible;
					menuItem.Enabled = item.Enabled;
					if (visibleChanged != null)
					{
						item.VisibleChanged -= visibleChanged;
						item.VisibleChanged += visibleChanged;
					}
					if (enabledChanged != null)
					{
						item.EnabledChanged -= enabledChanged;
						item.EnabledChanged += enabledChanged;
					}
				}
			}
			Visible = MenuItems.Count > 0;
		}
	}
}
