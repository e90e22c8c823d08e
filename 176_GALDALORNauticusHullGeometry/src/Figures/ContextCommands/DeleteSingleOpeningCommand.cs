/*
 * Deletes one selected opening (cut-out) from the cross-section through a context-menu item.
 * Execute removes the cut-out from its parent and, on success, publishes a CrossSectionChanged
 * event naming the removed cut-out and refreshes the selection. Visibility follows the
 * single-opening selection state, and BuildMenu adds the shared delete icon to the base menu item.
 */
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.Plugin.Messages;

using GALDALOR.Nauticus.CrossSection.Plugin.Model;


using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
	/// <summary>
	/// Command that deletes a single opening
	/// </summary>
	public class DeleteSingleOpeningCommand : ContextCommandBase
	{
		/// <summary>
		/// Gets the menu item text.
		/// </summary>
		/// <value>The menu item text.</value>
		public override string DisplayTitle
		{
			get { return "Delete opening"; }
		}

		/// <summary>
		/// Executes the command for the specified context.
		/// </summary>
		public override void Execute(ContextMenuContext context, System.Windows.RoutedEventArgs args)
		{
			if (context.IsSingleOpeningSelected)
			{
				// Only the first selected cut-out is used, and it is removed from the Parent
				// reached through its nested CutOut properties.
				GrCutOut2D cutOut = context.SelectecCutOut.FirstOrDefault();
        
				// The event and the selection refresh happen only when RemoveCutOut reports
				// success.
				if (cutOut.CutOut.CutOut.Parent.RemoveCutOut(cutOut.CutOut.CutOut))
				{
					var service = ServiceContainer.Current.Resolve<IEventAggregator>();
					if (service != null)
						service.Publish<CrossSectionChanged>(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.UpdateCrossSectionOnly, GetCrossSectionPart(context.Workspace), null as IEnumerable<object>, new List<object> { cutOut.CutOut.CutOut }));

					context.UpdateSelection();
				}
			}
		}

		private CrossSectionPart GetCrossSectionPart(PluginWorkspace workspace)
		{
			// Yields null when the current item is not a CrossSectionPart.
			return workspace.CurrentItem as CrossSectionPart;
		}

		/// <summary>
		/// Determines whether the specified context is enabled.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool IsEnabled(ContextMenuContext context)
		{
			// This is always enabled, so IsVisible alone decides whether the item can be used.
			return true;
		}

		public override bool IsVisible(ContextMenuContext context)
		{
			// The item appears only when exactly one opening is selected.
			return context.IsSingleOpeningSelected;
		}

		static readonly System.Windows.Controls.Image _delete = new System.Windows.Controls.Image()
		{
			Height = 16,
			Width = 16,
			Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
		};

		public override object BuildMenu(ContextMenuContext context)
		{
			// A separate Image is created for each menu item; only the bitmap source from the
			// static field is reused.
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
