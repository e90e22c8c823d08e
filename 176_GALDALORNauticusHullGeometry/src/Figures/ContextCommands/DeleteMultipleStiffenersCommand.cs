/*
 * Deletes the stiffeners selected in a cross-section view through a context-menu item. Execute
 * calls Remove, which gathers the underlying Stiffener objects from three selection lists and
 * passes them to Panel in a single call. When that removal succeeds, Execute publishes a
 * CrossSectionChanged event listing the removed objects and then refreshes the selection.
 * BuildMenu adds a 16 by 16 delete icon to the base menu item, reusing the bitmap from a static
 * image shared by every instance.
 */
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel.Model;

using GALDALOR.Nauticus.CrossSection.Plugin.Model;

using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;


namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Command that deletes multiple stiffeners
	/// </summary>
	public class DeleteMultipleStiffenersCommand: MultipleStiffenersCommandBase, IDeleteMultipleObjects
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			get { return "Delete stiffeners"; }
		}
		/// <summary>
		/// Executes the command for the specified context.
		/// </summary>
		public override void Execute(ContextMenuContext context, System.Windows.RoutedEventArgs args)
		{
			// Only the multiple-stiffener selection states trigger deletion; any other selection
			// leaves the model untouched.
			if (context.AreMultipleStiffenersSelected || context.AreMultipleTrvPlateStiffenersSelected)
			{
				List<object> deletedList = Remove(context);

				// A null list means nothing was selected or Panel refused the removal, so no event
				// is published and the selection is not refreshed.
				if (deletedList != null)
				{
					// If no event aggregator is resolved, the stiffeners stay removed but no
					// listener is told.
					var service = ServiceContainer.Current.Resolve<IEventAggregator>();
					if( service != null)
						service.Publish<CrossSectionChanged>(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.UpdateCrossSectionOnly, GetCrossSectionPart(context.Workspace), null as IEnumerable<object>, deletedList));

					context.UpdateSelection();
				}
			}
		}

		public List<object> Remove(ContextMenuContext context)
		{
			// Regular, transverse and transverse-plate stiffener selections are merged into one
			// list, and each source list is skipped when it is null or empty.
			List<Stiffener> selectedStiffeners = new List<Stiffener>();

			if (context.SelectedStiffeners != null && context.SelectedStiffeners.Count > 0)
				selectedStiffeners.AddRange(context.SelectedStiffeners.Select(s => s.Stiffener.Stiffener).ToList());

			if (context.SelectedTrvStiffeners != null && context.SelectedTrvStiffeners.Count > 0)
				selectedStiffeners.AddRange(context.SelectedTrvStiffeners.Select(s => s.Stiffener.Stiffener).ToList());

			if (context.SelectedTrvPlateStiffeners != null && context.SelectedTrvPlateStiffeners.Count > 0)
				selectedStiffeners.AddRange(context.SelectedTrvPlateStiffeners.Select(s => s.TrvPlateStiffener.Stiffener).ToList());

			// Returning null rather than an empty list keeps Execute from publishing a change when
			// nothing was selected.
			if (!selectedStiffeners.Any())
				return null;

			// The same stiffeners are cast to object so the list can be passed as the
			// removed-items argument of CrossSectionChanged.
			if (Panel.RemoveStiffeners(selectedStiffeners))
				return selectedStiffeners.Cast<object>().ToList();

			return null;
		}

		/// <summary>
		/// Gets GetCrossSectionPart from the given plugin workspace.
		/// </summary>
		/// <param name="workspace"></param>
		/// <returns></returns>
		private static GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart GetCrossSectionPart(GALDALOR.Commons.Plugin.Model.PluginWorkspace workspace)
		{
			// Yields null when the workspace's current item is not a CrossSectionPart, and the
			// event is then published with a null part.
			return workspace.CurrentItem as GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart;
		}

		/// <summary>
		/// One shared icon source is used by every menu this command builds.
		/// </summary>
		static readonly System.Windows.Controls.Image _delete = new System.Windows.Controls.Image()
		{
			Height = 16,
			Width = 16,
			Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
		};

		public override object BuildMenu(ContextMenuContext context)
		{
			// A fresh Image is built for each menu item because a WPF element can have only one
			// visual parent; only the bitmap source is shared.
			var menu = base.BuildMenu(context);

			if (_delete != null)
			{
				var menuItem = menu as System.Windows.Controls.MenuItem;
				if (menuItem != null)
					menuItem.Icon = new System.Windows.Controls.Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
			}

			return menu;
		}

	}
}
