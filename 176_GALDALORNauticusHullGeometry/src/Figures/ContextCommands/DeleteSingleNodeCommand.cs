using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// CLass that handles the delete node command
	/// </summary>
	public class DeleteSingleNodeCommand : SingleNodeCommandBase
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			get { return "Delete node"; }
		}

		/// <summary>
		/// Determines whether this menu item can be applied to the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsEnabled(ContextMenuContext context)
		{
			// Disabled unless exactly one node is selected and it belongs to a panel that has
			// nodes.
			if (context == null || !context.IsSingleNodeSelected)
				return false;
			UVNode node = context.SelectedNode;
			GeneralPanel panel = node?.ParentPanel;
			if (panel == null || !panel.UVNodes.Any())
				return false;

			// The first and last nodes of the panel cannot be deleted, so the panel always keeps
			// its two end nodes.
			return base.IsEnabled(context) && node != panel.UVNodes.First() && node != panel.UVNodes.Last();
		}

		/// <summary>
		/// Executes the command for the specified context.
		/// </summary>
		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
			// Execute checks only for a single selection; the end-node rule is applied through
			// IsEnabled.
			if (context.IsSingleNodeSelected)
			{
				context.SelectedNode.ParentPanel.DeleteUVNodeCommand(context.SelectedNode);
				context.UpdateSelection();
			}
		}

		static readonly System.Windows.Controls.Image _delete = new System.Windows.Controls.Image()
		{
			Height = 16,
			Width = 16,
			Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
		};

		public override object BuildMenu(ContextMenuContext context)
		{
			var menu = base.BuildMenu(context);

			if (_delete != null)
			{
				if (menu is System.Windows.Controls.MenuItem)
				{
					(menu as System.Windows.Controls.MenuItem).Icon = new System.Windows.Controls.Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
				}
			}

			return menu;
		}
	}
}
