/*
 * Deletes one selected stiffener, which may be a regular, transverse or transverse-plate
 * stiffener, through a context-menu item. Execute finds the underlying Stiffener, removes it
 * through the stiffener's own Panel and, on success, publishes a CrossSectionChanged event naming
 * it and refreshes the selection. BuildMenu adds the shared delete icon to the base menu item.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;


using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

using System.Collections.Generic;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Command that deletes a single stiffener
	/// </summary>
	public class DeleteSingleStiffenerCommand : SingleStiffenerCommandBase
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			get { return "Delete stiffener"; }
		}

		/// <summary>
		/// Executes the command for the specified context.
		/// </summary>
		public override void Execute(ContextMenuContext context, System.Windows.RoutedEventArgs args)
		{
			if (context.IsSingleStiffenerSelected || context.IsSingleTrvPlateStiffenerSelected)
			{
				// The three selections are checked in order and the last non-null one wins: for
				// example, with both SelectedStiffener and SelectedTrvPlateStiffener set, the
				// transverse-plate stiffener is deleted.
				Stiffener deletedStiffener = null;
				if (context.SelectedStiffener != null)
					deletedStiffener = context.SelectedStiffener.Stiffener.Stiffener;

				if (context.SelectedTrvStiffener != null)
					deletedStiffener = context.SelectedTrvStiffener.Stiffener.Stiffener;

				if (context.SelectedTrvPlateStiffener != null)
					deletedStiffener = context.SelectedTrvPlateStiffener.TrvPlateStiffener.Stiffener;

				// Nothing is resolved or published when no stiffener could be found.
				if (deletedStiffener == null)
					return;

				var service = ServiceContainer.Current.Resolve<IEventAggregator>();
				// Removal goes through the Panel of the stiffener itself, and both the event and
				// the selection refresh depend on its result.
				if (deletedStiffener.Panel.RemoveStiffener(deletedStiffener))
				{
					if (service != null)
						service.Publish<CrossSectionChanged>(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.UpdateCrossSectionOnly, GetCrossSectionPart(context.Workspace), null as IEnumerable<object>, new List<object> { deletedStiffener }));

					context.UpdateSelection();
				}
			}
		}

		private CrossSectionPart GetCrossSectionPart(PluginWorkspace workspace)
		{
			// Yields null when the current item is not a CrossSectionPart.
			return workspace.CurrentItem as CrossSectionPart;
		}

		static readonly System.Windows.Controls.Image _delete = new System.Windows.Controls.Image()
		{
			Height = 16,
			Width = 16,
			Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
		};

		public override object BuildMenu(ContextMenuContext context)
		{
			// Each menu item gets its own Image copy; only the bitmap source is shared.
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
