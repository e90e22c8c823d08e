/*
 * Deletes the selected cross-section surfaces through a context-menu item, but only when every
 * selected surface is a geometry surface and the model is not the global model. Execute rechecks
 * that rule, then DeleteSurfaces removes each surface's parent concept inside one geometry undo
 * scope on the current CrossSectionPart. On success it publishes a CrossSectionChanged event that
 * also requests a waterline update, and then refreshes the selection. BuildMenu adds the shared
 * delete icon to the base menu item.
 */
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.SurfaceConcepts;

using GALDALOR.Nauticus.CrossSection.Plugin.Model;

using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Command that deletes the selected surfaces
	/// </summary>
	public class DeleteSurfaceCommand : ContextCommandBase
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			get { return "Delete surface"; }
		}

		/// <summary>
		/// Determines whether this command can be applied to the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsVisible(ContextMenuContext context)
		{
			// Only GrTrvSurfaceGeometry items are kept, so other surface types can be counted
			// separately.
			List<GrTrvSurface> selectedTrvSurfacesGeometry = context.SelectedTrvSurfaces.Where(
										b => b is GrTrvSurfaceGeometry).ToList();

			// Every selected surface must be a geometry surface: for example, two geometry
			// surfaces plus one other surface give counts 2 and 3, which hides the item, and an
			// empty selection gives 0, which also hides it.
			return selectedTrvSurfacesGeometry.Count > 0 && selectedTrvSurfacesGeometry.Count == context.SelectedTrvSurfaces.Count 
				&& !context.IsGlobalModel;
		}

		/// <summary>
		/// Determines whether the specified context is enabled.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsEnabled(ContextMenuContext context)
		{
			// Enablement mirrors visibility.
			return IsVisible(context);
		}

		/// <summary>
		/// Executes the command for the specified context.
		/// </summary>
		public override void Execute(ContextMenuContext context, System.Windows.RoutedEventArgs args)
		{
			// The rule is checked again against the selection as it is when the command runs.
			if (IsVisible(context))
			{
				List<GrTrvSurface> selectedTrvSurfacesGeometry = context.SelectedTrvSurfaces.Where(
											b => b is GrTrvSurfaceGeometry).ToList();

				var service = ServiceContainer.Current.Resolve<IEventAggregator>();
				// The count check short-circuits before any deletion is attempted.
				if (selectedTrvSurfacesGeometry.Count > 0 && DeleteSurfaces(context, selectedTrvSurfacesGeometry))
				{
					if (service != null)
						service.Publish<CrossSectionChanged>(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.UpdateWaterLineAndUpdateCrossSection, GetCrossSectionPart(context.Workspace), null as System.Collections.Generic.IEnumerable<object>, selectedTrvSurfacesGeometry));

					context.UpdateSelection();
				}
			}
		}

		private bool DeleteSurfaces(ContextMenuContext context, List<GrTrvSurface> selectedTrvSurfacesGeometry)
		{
			// Without a CrossSectionPart nothing is deleted and false is returned.
			CrossSectionPart csPart = GetCrossSectionPart(context.Workspace);

			if (csPart != null)
			{
				// All surfaces share one undo scope; Complete runs only after the loop, so an
				// exception in the middle disposes the scope without Complete being called.
				using (var undo = csPart.BeginGeometryUndoScope())
				{
					foreach (GrTrvSurface grTrvSurface in selectedTrvSurfacesGeometry)
					{
						// Each helper targets the parent surface concept of the selected surface
						// rather than the selected surface object itself.
						GALDALOR.Commons.SurfaceConcepts.Helpers.DeleteGeometryConceptHelper deleteConceptHelper = new GALDALOR.Commons.SurfaceConcepts.Helpers.DeleteGeometryConceptHelper(csPart, grTrvSurface.TrvSurface.ParentSurface);

						// The part is notified before DeleteConcepts runs for that surface.
						csPart.OnDeletingGeometry(new List<SurfaceConceptBase>() { grTrvSurface.TrvSurface.ParentSurface });
						
						deleteConceptHelper.DeleteConcepts(true, true);
					}
          
					undo.Complete();
				}
				// True is returned whenever the part exists, with no per-surface result checked.
				return true;
			}
			return false;
		}

		private CrossSectionPart GetCrossSectionPart(PluginWorkspace workspace)
		{
			// Yields null when the current item is not a CrossSectionPart, and DeleteSurfaces then
			// does nothing.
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
			// A new Image is made for each menu item, since a WPF element can have only one
			// parent; only the bitmap source is reused.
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
