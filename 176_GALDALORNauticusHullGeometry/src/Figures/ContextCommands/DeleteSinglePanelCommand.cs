/*
 * Deletes one selected plate, either a regular plate or a transverse plate, through a context-menu
 * item. Visibility and enablement both depend on those two selection states. Execute picks the
 * plate, asks Panel to remove it and, on success, publishes a CrossSectionChanged event naming the
 * plate and refreshes the selection. BuildMenu adds the shared delete icon to the base menu item.
 */
using System.Collections.Generic;

using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Command that deletes a single plate
	/// </summary>
	public class DeleteSinglePanelCommand : SinglePanelCommandBase
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			get { return "Delete plate"; }
		}

		/// <summary>
		/// Determines whether the specified context is visible.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsVisible(ContextMenuContext context)
		{
			// Shown for either kind of single plate selection.
			return context.IsSinglePlateSelected || context.IsSingleTrvPlateSelected;
		}

		/// <summary>
		/// Determines whether the specified context is enabled.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsEnabled(ContextMenuContext context)
		{
			// Enablement mirrors visibility, so a visible item is never greyed out.
			return IsVisible(context);
		}

		/// <summary>
		/// Executes the command for the specified context.
		/// </summary>
		public override void Execute(ContextMenuContext context, System.Windows.RoutedEventArgs args)
		{
			if (context.IsSinglePlateSelected || context.IsSingleTrvPlateSelected)
			{
				Plate plateToDelete = null;
				// The two checks run in order, so if both flags are set the transverse plate
				// overwrites the regular plate and is the one deleted.
				if (context.IsSinglePlateSelected)
					plateToDelete = context.SelectedPlate.Plate.Plate;

				if (context.IsSingleTrvPlateSelected)
					plateToDelete = context.SelectedTrvPlate.TrvPlate.Plate;
				// The aggregator is resolved before the removal but used only when the removal
				// succeeds.
				var service = ServiceContainer.Current.Resolve<IEventAggregator>();
				// A null plate short-circuits before Panel.RemovePlate is called, so nothing is
				// published.
				if (plateToDelete != null && Panel.RemovePlate(plateToDelete))
				{
					if (service != null)
						service.Publish<CrossSectionChanged>(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.UpdateCrossSectionOnly, GetCrossSectionPart(context.Workspace), null as IEnumerable<object>, new List<object> { plateToDelete }));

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
			// A separate Image is made for each menu item, since a WPF element cannot have two
			// visual parents.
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
