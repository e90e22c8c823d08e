using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.Toolbox;

using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win
{
	/// <summary>
	/// Summary description for WorkflowResourcesBar.
	/// </summary>
	public class WorkflowResourcesBar : ResourcesBar
	{
		private System.ComponentModel.Container components = null;
		private DSWorkflow.CActivity _activity = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public WorkflowResourcesBar()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Occurs before a resource navigation item is selected.
		/// </summary>
		[Category("Workflow tool bar")]
		[Description("Occurs before a resource navigation item is selected.")]
		[Browsable(true)]
		public event System.ComponentModel.CancelEventHandler BeforeSelect;

		/// <summary>
		/// Occurs when a resource navigation item is right-clicked.
		/// </summary>
		[Category("Workflow tool bar")]
		[Description("Occurs when a resource navigation item is right-clicked.")]
		[Browsable(true)]
		public event System.Windows.Forms.MouseEventHandler RightClicked;

		/// <summary>
		/// Clears every other item before listeners run when the clicked item is sticky, so a
		/// sticky tool stays the only selected one. The previously selected item is remembered so a
		/// cancel can restore it.
		/// </summary>
		private void resourceNavigationItem_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			NavigationItem temp = (NavigationItem) sender;
			NavigationItem[] items = base.ResourcePanel.NavigationItems;
			NavigationItem lastSelectedItem = null;

			if (temp.StickySelection)
			{
				foreach (NavigationItem item in items)
				{
					if (item.Selected)
						lastSelectedItem = item;
					if (item != temp)
						item.Selected = false;
				}
			}

			if (BeforeSelect != null)
				BeforeSelect(sender, e);
			
			// On cancel only the remembered item is reselected; the other items cleared above stay
			// cleared.
			if (e.Cancel)
				if (lastSelectedItem != null)
					lastSelectedItem.Selected = true;
		}

		private void resourceNavigationItem_RightClicked(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (RightClicked != null)
				RightClicked(sender, e);
		}

		/// <summary>
		/// Gets/sets the Workflow item to show resources for in the tool bar.
		/// </summary>
		[Category("Workflow tool bar")]
		[Description("Gets/sets the Workflow item to show resources for in the tool bar.")]
		[Browsable(true)]
		public DSWorkflow.CActivity Activity
		{
			set
			{
				_activity = value;
			}
			get
			{
				return _activity;
			}
		}

		/// <summary>
		/// Implementation of the virtual protected overridable function to create the resources.
		/// </summary>
		protected override NavigationItem[] CreateResources()
		{
			// With no activity set there is nothing to list; null is returned rather than an empty
			// array.
			if (_activity == null)
				return null;
			
			DSWorkflow.CResourceTool[] rTools = ResourceToolDSF.GetResourceTools(_activity);

			System.Collections.ArrayList resourceItems = new System.Collections.ArrayList();
			if (rTools.Length > 0)
			{
				NavigationItem resourceNavigationItem;

				foreach (DSWorkflow.CResourceTool rTool in rTools)
				{
					resourceNavigationItem = new NavigationItem(rTool.C_OID,rTool.mName,rTool.mIcon,"WF");
					// An empty icon name hides the icon slot instead of drawing a blank one.
					if (rTool.mIcon == string.Empty)
						resourceNavigationItem.ShowIcon = false;
					resourceNavigationItem.ShowDecoration = false;
					// Tools of type 1 get sticky selection, which makes selecting one deselect the
					// rest.
					resourceNavigationItem.StickySelection = rTool.mType == 1;
					resourceNavigationItem.BeforeSelect += new System.ComponentModel.CancelEventHandler(this.resourceNavigationItem_BeforeSelect);
					resourceNavigationItem.RightClicked += new System.Windows.Forms.MouseEventHandler(this.resourceNavigationItem_RightClicked);
					resourceItems.Add(resourceNavigationItem);
				}
			}

			// Returns an empty array, not null, when the activity has no resource tools.
			return (NavigationItem[])resourceItems.ToArray(typeof(NavigationItem));
		}
	}
}
