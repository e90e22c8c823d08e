/*
 * Lets the user choose a folder by keeping a breadcrumb, a tree view and a list of recently
 * selected items in step. Once loaded, the constructor points the breadcrumb at the storage
 * service's client root and expands the top-level tree items. A change in either the breadcrumb or
 * the tree updates the other and moves the new item to the front of the list, while the
 * synchronizingSelection flag stops each update from re-entering the other handler. Set-folder
 * stores the breadcrumb path in Folder, sets Result and closes the host window, so callers read
 * both after the window closes.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Navigation;
using GALDALOR.Commons.Plugin.Storage;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls;

public partial class FolderPickerControl : UserControl
{
	private MyComputerData myComputer;

	private DeferrableObservableCollection<object> comboBoxItems = new DeferrableObservableCollection<object>();

	private bool synchronizingSelection;

	public string Folder = "";

	public bool Result;

	public DeferrableObservableCollection<object> ComboBoxItems => comboBoxItems;

	/// <summary>
	/// Creates the data object on first read and reuses it afterwards, wrapping it in a new
	/// one-element array on every call.
	/// </summary>
	public MyComputerData[] MyComputer
	{
		get
		{
			if (myComputer == null)
			{
				myComputer = new MyComputerData();
			}
			return new MyComputerData[1] { myComputer };
		}
	}

	public FolderPickerControl()
	{
		InitializeComponent();
		// Runs at Loaded priority so the tree's containers can exist; if they are not generated
		// yet at that point, nothing happens and no retry is queued.
		base.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new DispatcherOperationCallback((object arg) =>
		{
			if (treeView.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
			{
				PluginStorageService pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
				breadcrumb.SelectedPath = pluginStorageService.ClientRoot;
				foreach (object item in treeView.Items)
				{
					TreeViewItem treeViewItem2 = (TreeViewItem)treeView.ItemContainerGenerator.ContainerFromItem(item);
					if (treeViewItem2 != null)
					{
						treeViewItem2.IsExpanded = true;
					}
				}
			}
			return null;
		}), null);
	}

	private void OnBreadcrumbConvertItem(object sender, BreadcrumbConvertItemEventArgs e)
	{
		ConvertItemHelper.HandleConvertItem(sender, e);
	}

	private void OnBreadcrumbSelectedItemChanged(object sender, ObjectPropertyChangedRoutedEventArgs e)
	{
		if (synchronizingSelection)
		{
			return;
		}
		synchronizingSelection = true;
		try
		{
			UpdateComboBoxItems();
			IList trail = ConvertItemHelper.GetTrail(breadcrumb.RootItem, breadcrumb.SelectedItem);
			if (trail != null && trail.Count != 0)
			{
				SelectItem(treeView, trail, 0);
			}
		}
		finally
		{
			synchronizingSelection = false;
		}
	}

	/// <summary>
	/// Walks the trail one level per call: it finds the child equal by reference to trail[index],
	/// expands it and recurses into it, and selects and scrolls to the last one. If containers are
	/// not generated yet, it retries at Loaded priority; if no child matches, it stops. Example: a
	/// three-item trail expands the items at 0 and 1 and selects the item at 2.
	/// </summary>
	public static void SelectItem(ItemsControl control, IList trail, int index)
	{
		object obj = trail[index];
		if (control.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
		{
			control.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new DispatcherOperationCallback((object arg) =>
			{
				SelectItem(control, trail, index);
				return null;
			}), null);
			return;
		}
		foreach (object item in control.Items)
		{
			if (item != obj)
			{
				continue;
			}
			TreeViewItem treeViewItem = (TreeViewItem)control.ItemContainerGenerator.ContainerFromItem(item);
			int num = index + 1;
			index = num;
			if (num >= trail.Count)
			{
				treeViewItem.IsSelected = true;
				treeViewItem.BringIntoView();
			}
			else
			{
				treeViewItem.IsExpanded = true;
				SelectItem(treeViewItem, trail, index);
			}
			break;
		}
	}

	private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
	{
		if (!synchronizingSelection)
		{
			synchronizingSelection = true;
			try
			{
				breadcrumb.SelectedItem = ((TreeView)sender).SelectedItem;
				UpdateComboBoxItems();
			}
			finally
			{
				synchronizingSelection = false;
			}
		}
	}

	private void UpdateComboBoxItems()
	{
		if (breadcrumb.SelectedItem != null)
		{
			ComboBoxItems.BeginUpdate();
			try
			{
				// Removes every copy of the current item so it appears once, then puts it first
				// and trims the list to 15 entries.
				while (ComboBoxItems.Remove(breadcrumb.SelectedItem))
				{
				}
				ComboBoxItems.Insert(0, breadcrumb.SelectedItem);
				while (ComboBoxItems.Count > 15)
				{
					ComboBoxItems.RemoveAt(15);
				}
			}
			finally
			{
				ComboBoxItems.EndUpdate();
			}
		}
	}

	private void btnSetFolder_Click(object sender, RoutedEventArgs e)
	{
		if (breadcrumb.SelectedPath != null)
		{
			Folder = breadcrumb.SelectedPath;
			Result = true;
			Window window = Window.GetWindow(this);
			if (window != null)
			{
				window.Close();
			}
		}
	}

	private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
	{
		Window window = Window.GetWindow(this);
		if (window != null)
		{
			window.Close();
		}
	}
}
