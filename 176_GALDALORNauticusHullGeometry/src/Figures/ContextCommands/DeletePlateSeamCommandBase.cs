/*
 * Provides the shared delete behaviour for plate-seam context commands, while subclasses supply
 * the title and the visibility rules. Execute acts only when one or more plate seams are selected.
 * It calls Remove, which removes the seams together with the plates chosen by
 * DeleteMultiplePanelsCommand, and then publishes a CrossSectionChanged event with the removed
 * seams and refreshes the selection. BuildMenu adds the shared delete icon to the base menu item.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Class that is a base class for the commands that delete plate seams
	/// </summary>
	public abstract class DeletePlateSeamCommandBase : ContextCommandBase, IDeleteMultipleObjects
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			// The title is empty here, and concrete subclasses override it with their own menu
			// text.
			get { return ""; }
		}

		/// <summary>
		/// Executes the command for the specified context.
		/// </summary>
		public override void Execute(ContextMenuContext context, System.Windows.RoutedEventArgs args)
		{
			if (context.IsSinglePlateSeamSelected || context.AreMultiplePlateSeamSelected)
			{
				List<object> deletedList = Remove(context);

				if (deletedList != null)
				{
					// When the event aggregator is missing, the seams are still removed, but only
					// the selection is refreshed.
					var service = ServiceContainer.Current.Resolve<IEventAggregator>();
					if (service != null)
						service.Publish(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.UpdateCrossSectionOnly, GetCrossSectionPart(context.Workspace), null as IEnumerable<object>, deletedList));

					context.UpdateSelection();
				}
			}
		}

		public List<object> Remove(ContextMenuContext context)
		{
			// This is a deferred LINQ query, so it is evaluated again when the returned list is
			// built after RemoveSeams has run.
			IEnumerable<PlateSeam> selectedPlateSeams = context.SelectedPlateSeams.Select(b => b.TrvPlateSeam2DIntersect.Seam);
			List<Plate> selectedPlatesToDelete = DeleteMultiplePanelsCommand.GetSelecteddPlatesToDelete(context);

			// The busy cursor is set just before the seam removal call.
			MouseCursor.SetBusyState();

			// The seams and the plates to delete are handed over together in one call.
			Panel.RemoveSeams(selectedPlateSeams, selectedPlatesToDelete);

			// No success result from RemoveSeams is checked; the selected seams are reported as
			// removed regardless.
			return selectedPlateSeams.Cast<object>().ToList();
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
			// Each menu item gets its own Image, because a WPF element can have only one parent;
			// only the bitmap source is shared.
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
